using System;
using System.Collections.Generic;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS.Sequencing
{
	/// <summary>This class is responsible for maintaining a queue of sequences, which can then be run automatically on
	/// a TOFDS instrument</summary>
    public abstract class TOFDSSequencer
    {
		/// <summary>
		/// The class is abstract; the constructor does no set-up, so every member's behaviour comes
		/// from the subclass.
		/// </summary>
		public TOFDSSequencer()
		{
		}

		#region Public Methods
		/// <summary>
		/// Start and Stop control the sequencer as a whole, whereas QueueStart and QueueCommand act
		/// on a single queue.
		/// </summary>
		public abstract void Start();
		public abstract void Stop();

		/// <summary>Retrieves the current status for the specified queue</summary>
		/// <param name="_queue">The name of the queue required</param>
		public abstract string[] QueueStatus(string _queue);
        /// <summary>Retrieves the content for the specified queue</summary>
        /// <param name="_queue">The name of the queue required</param>
        public abstract ISequence[] QueueContent(string _queue);
        /// <summary>Retrieves the results for the specified queue</summary>
        /// <param name="_queue">The name of the queue required</param>
        public abstract KeyValuePair<ISequence,SequenceProperties>[] QueueResults (
            string _queue);
        /// <summary>Issues a CANCEL or RESTART command to the specified queue</summary>
        /// <param name="_queue">The name of the queue using an empty string implies the active queue</param>
        /// <param name="_command">The command to issue to the queue</param>
		public abstract void QueueCommand(string _queue, string _command);
        /// <summary>Starts the specified queue</summary>
        /// <param name="_queue">The name of the queue required</param>
        /// <param name="_sequenceIds">The GUIDS of the sequences required</param>
        /// <param name="_sampleIndices">The indices of the samples required</param>
        /// <param name="_sequenceProperties">The custom properties for the root node</param>
		public abstract void QueueStart(ApplicationFlavour _flavour, string _queue, Guid[] _sequenceIds, int[] _sampleIndices, SequenceProperties _sequenceProperties);
		/// <summary>
		/// Lets a caller fetch the outcome of one sample, identified by queue, sequence Guid and
		/// sample index together, without fetching the whole queue's results.
		/// </summary>
		public abstract object QueuedEventResult(string _queue, Guid _sequenceId, int _sampleIndex);
        /// <summary>Adds a queue with the specified name</summary>
        /// <param name="_queue">
        /// The name of the queue to create, normally the path of the account database in
        /// standalone applications
        /// </param>
		public abstract void AddQueue(string _queue);
        /// <summary>Removes the queue with the specified name</summary>
        /// <param name="_queue">The name of the queue to remove</param>
        /// <remarks>
        /// This operation is only allowed on queues which are not the ActiveQueue
        /// </remarks>
		public abstract void RemoveQueue(string _queue);
        /// <summary>Updates the current queue with a new active sequence</summary>
        /// <param name="_sequence">The new active sequence to place in the current queue</param>
		public abstract void UpdateActiveSequence(string _queue, ISequence _sequence, SequenceProperties _properties);
		/// <summary>
		/// The handler and the two opaque parameters are passed through for the implementation to
		/// use while recalculating; their meaning is defined by the implementation.
		/// </summary>
		public abstract void RecalculateResult(ApplicationFlavour _flavour, string _path, Guid _resultId, ModifyResultHandler _modifyFn, object _param, object _lsParam);
		/// <summary>
		/// _methodId is passed by reference, so the implementation may overwrite the caller's Guid
		/// with the method the result file was produced with.
		/// </summary>
		public abstract List<KeyValuePair<string,string>> LoadResultFile(ApplicationFlavour _flavour, string _path, Guid _responseId, ISample _sample, ref Guid _methodId);
		/// <summary>
		/// Runs a sample directly from a path and response Guid, outside any named queue.
		/// </summary>
		public abstract void NonQueueStart(ApplicationFlavour _flavour, string _path, Guid _responseId, ISample _sample);
		public abstract PreviewData SamplePreviewData(ApplicationFlavour _flavour, string _project, Guid _resultId, ISample _sample);
		/// <summary>Adds sequences to the specified queue allowing for ordering by specifying the location of existing sequences</summary>
		/// <param name="_queue">The name of the queue required</param>
		/// <param name="_insertAtId">
		/// The sequence ID to place the inserted sequences before, specify Guid.Empty to add to the end of the given queue
		/// </param>
		/// <param name="_sequences">The array of sequences to add to the queue</param>
		public abstract void AddSequences(string _queue, Guid _insertAtId, ISequence[] _sequences);
		/// <summary>Removes a sequence from a specifed queue</summary>
		/// <param name="_queue">The name of the queue to remove the sequence from</param>
		/// <param name="_sequenceId">The Guid of the sequence to be removed</param>
		public abstract void RemoveSequence(string _queue, Guid _sequenceId);
		/// <summary>Updates a sequence in a given queue</summary>
		/// <param name="_queue">The name of the queue required</param>
		/// <param name="_sequence">A sequence object containing valid properties for the sequence</param>
		/// <remarks>The _sequence parameter should have a valid GUID</remarks>
		public abstract void UpdateSequence(string _queue, ISequence _sequence);
		/// <summary>Asks the sequencer to check a sequence is suitable for running on a TOFDS instrument</summary>
		/// <param name="_queue">The queue containing the sequence to validate</param>
		/// <param name="_sequenceId">The ID of the sequence to be validated</param>
		public abstract void ValidateSequence(string _queue, Guid _sequenceId);
		/// <summary>
		/// Unlike QueueCommand, which addresses a whole queue, this targets one sequence by its
		/// Guid.
		/// </summary>
		public abstract void CancelSequence(string _queue, Guid _sequenceId);
		public abstract void ImportSequence(string _file, string _project, string _queue, string _sequenceName);
		public abstract void ExportSequence(string _file, string _queue, Guid _sequenceId);
        /// <summary>
        /// Answers a prompt raised through SampleQueryUser; _processId ties the answer back to the
        /// query that asked it.
        /// </summary>
        public abstract void QueryUserResult(string _queue, Guid _processId, string _result);
		/// <summary>
		/// Disconnect and Connect take no instrument name, so they act on every instrument the
		/// sequencer manages.
		/// </summary>
		public abstract void DisconnectInstruments ();
		public abstract void ConnectInstruments ();
        /// <summary>Returns the names and status of queued instruments</summary>
        /// <param name="_instrument">The instrument of which the status is required</param>
        /// <return>
        /// The array of name-status pairs of the instruments being monitored by a specified queue
        /// </return>
        public abstract KeyValuePair<string,DPAStatus>[] InstrumentStatus(string _instrument);
        /// <summary>Returns the components that are monitored by the instrument</summary>
        /// <returns>The list of components that are monitored by the instrument</returns>
        public abstract string[] InstrumentConfiguration();
		/// <summary>
		/// Returns the method currently held by the named instrument, unlike the stored methods
		/// looked up by Guid.
		/// </summary>
		public abstract VolatileData InstrumentMethod(string _instrument);
		/// <summary>
		/// IsInstrumentMethod and UploadInstrumentMethod work per queue, since each queue is tied
		/// to the instruments it monitors.
		/// </summary>
		public abstract bool IsInstrumentMethod(string _queue, Guid _method);
		public abstract void UploadInstrumentMethod(string _queue, Guid _method);

		/// <summary>Imports a method from a file query and returns it's new ID</summary>
		/// <param name="_file">The path of the method file query</param>
		/// <returns>The new ID of the method</returns>
		public abstract Guid MethodFromFile(string _file);
		/// <summary>Returns the local name of the method specified by a given id</summary>
		/// <param name="_methodId">The id of the method of which the name is desired</param>
		public abstract string MethodName(Guid _methodId);
		/// <summary>Returns the variables for a given method</summary>
		/// <param name="_methodId">The Guid of the method for which the variables should be found</param>
		/// <returns>
		/// A string-string dictionary containing the variable name as the key and the information as the value
		/// </returns>
		public abstract Dictionary<string, string> MethodVariables(Guid _methodId, ISample _sample);
		/// <summary>Returns the variables for a given method</summary>
		/// <param name="_methodId">The Guid of the method for which the variables should be found</param>
		/// <returns>
		/// A ListItemHolder dictionary containing the result query variable name and it's CodedListItem
		/// </returns>
		public abstract List<Norrato.TOFDS.GlobalObject.ListItemHolder> MethodReportItems(Guid _methodId, ISample _sample);

		/// <summary>
		/// The method lookups return Guid-name pairs so callers can list methods by name and keep
		/// the Guid as the stable key for later calls.
		/// </summary>
		public abstract KeyValuePair<Guid,string>[] DefaultMethodIds();
        public abstract KeyValuePair<Guid,string>[] AllMethodIds();
		public abstract KeyValuePair<Guid,string>[] MRUMethodIds();
		public abstract KeyValuePair<Guid,string>[] UserMethods();
		public abstract void SetMethod(Guid _methodId, IMethod _method);
        /// <summary>Imports a method; the application should be able to tell which instrument it comes from</summary>
		/// <param name="_methodId">The guid to use for the method, if known</param>
        /// <param name="_method">The method to import</param>
		/// <remarks>The method will only be stored if it derives from the current instrument</remarks>
        public abstract void ImportMethod(Guid _methodId, IMethod _method);
		/// <summary>
		/// Overload of GetMethod keyed by name that returns only the Guid; the Guid overload below
		/// returns the method itself.
		/// </summary>
		public abstract Guid GetMethod(string _method);
        /// <summary>Returns the method for a given guid</summary>
        /// <param name="_methodId">The Guid of the method required</param>
        /// <param name="_useExact">True indicates that only an exact match will do, but false indicates that
        /// a method saved from an older, compatible version will do
        /// </param>
        /// <returns>A copy of the method required</returns>
        public abstract IMethod GetMethod(Guid _methodId, bool _useExact);
		public abstract ColumnFieldDef MethodColumnDef(Guid _methodId, string _column);
		/// <summary>
		/// Returns earlier saved versions of one method, all sharing the same Guid.
		/// </summary>
		public abstract IMethod[] MethodHistory(Guid _methodId);
		/// <summary>
		/// Hiding is reversible through _hide, unlike removing a project method.
		/// </summary>
		public abstract void SetMethodHidden (Guid _methodId, bool _hide);
		/// <summary>Fetches the name and path of all the projects in the current database</summary>
		/// <returns>An array of key-value pairs containing the project 'Name' and 'Path'</returns>
		public abstract KeyValuePair<string,string>[] AllProjects();
		/// <summary>Returns the Guid, file name and last update time of all old sequences from a specified project</summary>
        /// <param name="_project">The project from which to obtain the information on old sequences</param>
        /// <returns>The Guid, file name and last update time of all the old sequences</returns>
		public abstract KeyValuePair<Guid,KeyValuePair<string,DateTime>>[] ProjectSequences(string _project);
		/// <summary>
		/// Sequences within a project are identified by Guid together with their time stamp,
		/// matching the pairs returned by ProjectSequences.
		/// </summary>
		public abstract string ProjectSequencePath(string _project, Guid _sequenceId, DateTime _sequenceDateTime);
		/// <summary>
		/// _includeAll selects whether methods outside the project's own links are also listed.
		/// </summary>
		public abstract KeyValuePair<Guid,string>[] ProjectMethods(string _project, bool _includeAll);
		public abstract void AddProject(string _project, string _path);
        /// <summary>Links a method to a specified project; this means the method will only be used by the project</summary>
		/// <param name="_method">The method to link to the project</param>
		public abstract void AddProjectMethod(string _project, Guid _method);
		public abstract void RemoveProject(string _project);
		public abstract void RemoveProjectMethod(string _project, Guid _method);
		public abstract void RenameProject(string _project, string _newname);
		/// <summary>
		/// Returns a success flag rather than throwing, so callers must check it before assuming
		/// the result has moved.
		/// </summary>
		public abstract bool MoveResult(string _sourceProject, string _sourcePath, Guid _resultId, string _resultName, string _destinationProject, DateTime _resultDateTime);
		/// <summary>
		/// Takes the same Guid and time stamp pair as ProjectSequencePath to pick one saved
		/// sequence.
		/// </summary>
		public abstract ISample[] ProjectSamples(string _project, Guid _sequenceId, DateTime _sequenceDateTime);
		/// <summary>Retrieves the available reports and their descriptions</summary>
		/// <returns>Returns a dictionary of report keys and their descriptions</returns>
		public abstract Dictionary<string,ReportFileDescription> AllReports();
		/// <summary>
		/// Returns the Guids of methods matching a component class, for use with the other method
		/// lookups.
		/// </summary>
		public abstract List<Guid> FilterMethods(string _componentClass);

		/// <summary>Archives the specified samples to the specified archive file</summary>
		/// <param name="_file">The file to which to archive the samples to</param>
		/// <param name="_sampleList">The list of samples to archive</param>
		public abstract void ArchiveSamples (string _file, bool _removeAfterArchive, List<Object[]> _sampleList,
			ArchiveParameters _callbackSettings);

		/// <summary>Archive all sequences older than the given number of days</summary>
		public abstract void ArchiveOldSamples(object _parameters);

		/// <summary>Opens the specified archive file and returns the archive/sample details</summary>
		/// <param name="_file">The archive file to open</param>
		/// <returns>
		/// An XmlDocument of the archive index and sample details, returns null if there was a problem with the archive file
		/// </returns>
		public abstract System.Xml.XmlDocument OpenArchive (string _file);

		/// <summary>
		/// Like SamplePreviewData, but the data is read from an archive file without restoring it
		/// first.
		/// </summary>
		public abstract PreviewData PreviewArchiveData(ApplicationFlavour _flavour, string _file, string _project, Guid _resultId, ISample _sample);

		/// <summary>
		/// Each object array identifies one sample, in the same form as the list given to
		/// ArchiveSamples.
		/// </summary>
		public abstract void RestoreSamples (string _file, List<object[]> _sampleIds);

		/// <summary>
		/// Returns a success flag; the meaning and order of the string parameters are left to the
		/// implementation.
		/// </summary>
		public abstract bool GenerateReportFromHistory(string [] param);
		#endregion


		#region Events
		public event ProjectListChangedEventHandler ProjectListChanged;
        protected void raise_ProjectListChanged(object sender, ProjectListChangedEventArgs e) {
			// The handler is copied to a local first so that a listener unsubscribing on another
			// thread between the null check and the call cannot leave a null delegate to invoke.
			ProjectListChangedEventHandler handler = ProjectListChanged;
			// With no subscribers the event field is null, and the raise is then silently skipped
			// rather than throwing.
			if(handler != null) {
				// Handlers run synchronously on the calling thread, in subscription order, and an
				// exception from one handler stops the rest and propagates to the caller.
				handler(sender, e);
			}
		}

		public event SampleStartedEventHandler SampleStarted;
		protected void raise_SampleStarted(object sender, SampleStartedEventArgs e) {
			SampleStartedEventHandler handler = SampleStarted;
			if(handler != null) {
				handler(sender, e);
			}
		}

		public event SampleCompletedEventHandler SampleCompleted;
		protected void raise_SampleCompleted(object sender, SampleCompletedEventArgs e) {
			SampleCompletedEventHandler handler = SampleCompleted;
			if(handler!=null) {
				handler(sender, e);
			}
		}
		public event SampleMessageEventHandler SampleMessage;
		protected void raise_SampleMessage (object sender, SampleMessageEventArgs e)
		{
			SampleMessageEventHandler handler = SampleMessage;
			if (handler != null)
			{
				handler (sender, e);
			}
		}

		public event SampleReportItemEventHandler SampleReportItem;
		protected void raise_SampleReportItem(object sender, SampleReportItemEventArgs e) {
			SampleReportItemEventHandler handler = SampleReportItem;
			if(handler!=null) {
				handler(sender, e);
			}
		}

		public event SampleStatusChangedEventHandler SampleStatusChanged;
		protected void raise_SampleStatusChanged(object sender, SampleStatusChangedEventArgs e) {
			SampleStatusChangedEventHandler handler = SampleStatusChanged;
			if(handler!=null) {
				handler(sender, e);
			}
		}
		
		public event QueryUserEventHandler SampleQueryUser;
		protected void raise_SampleQueryUser(object sender, QueryUserEventArgs e) {
			QueryUserEventHandler handler = SampleQueryUser;
			if(handler!=null) {
				handler(sender, e);
			}
		}

		/// <summary>
		/// RunStarted and RunStopped share one handler and argument type, so a listener can
		/// subscribe the same method to both and tell them apart only by which event it was
		/// attached to.
		/// </summary>
		public event QueueStatusChangedEventHandler RunStarted;
		protected void raise_RunStarted(object sender, QueueStatusChangedEventArgs e) {
			QueueStatusChangedEventHandler handler = RunStarted;
			if(handler!=null) {
				handler(sender, e);
			}
		}

		public event QueueStatusChangedEventHandler RunStopped;
		protected void raise_RunStopped(object sender, QueueStatusChangedEventArgs e) {
			QueueStatusChangedEventHandler handler = RunStopped;
			if(handler!=null) {
				handler(sender, e);
			}
		}
		
		public event InstrumentConfigurationChangedEventHandler InstrumentConfigurationChanged;
		protected void raise_InstrumentConfigurationChanged(object sender, InstrumentConfigurationChangedEventArgs e) {
			InstrumentConfigurationChangedEventHandler handler = InstrumentConfigurationChanged;
			if(handler!=null) {
				handler(sender, e);
			}
		}
	
		public event InstrumentStatusChangedEventHandler InstrumentStatusChanged;
		protected void raise_InstrumentStatusChanged(object sender, InstrumentStatusChangedEventArgs e) {
			InstrumentStatusChangedEventHandler handler = InstrumentStatusChanged;
			if(handler!=null) {
				handler(sender, e);
			}
		}
		
		/// <summary>
		/// Carries no detail of what changed; listeners are expected to re-query the results they
		/// show.
		/// </summary>
		public event EventHandler ResultListChanged;
		protected void raise_ResultListChanged(object sender, EventArgs e) {
			EventHandler handler = ResultListChanged;
			if(handler!=null) {
				handler(sender, e);
			}
		}

		public event ArchiveEventHandler ArchiveProgressChanged;
		protected void raise_ArchiveProgressChanged (object sender, ArchiveEventArgs e)
		{
			ArchiveEventHandler handler = ArchiveProgressChanged;
			if (handler != null)
			{
				handler (sender, e);
			}
		}

		/// <summary>
		/// Raised with plain EventArgs, so listeners learn only that archiving ended and must hold
		/// any result themselves from the preceding progress events.
		/// </summary>
		public event EventHandler ArchiveProgressCompleted;
		protected void raise_ArchiveProgressCompleted (object sender, EventArgs e)
		{
			EventHandler handler = ArchiveProgressCompleted;
			if (handler != null)
			{
				handler (sender, e);
			}
		}

		public event ValidationCompleteEventHandler ValidationComplete;
		protected void raise_ValidationComplete(object sender, ValidationCompleteEventArgs e)
		{
			ValidationCompleteEventHandler handler = ValidationComplete;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Public counterpart of raise_ArchiveProgressChanged, so that code outside the class
		/// hierarchy, such as an archiving worker, can raise the event; C# only lets the declaring
		/// class invoke an event directly.
		/// </summary>
		public void FireArchiveProgressChanged (object _sender, ArchiveEventArgs _args)
		{
			ArchiveEventHandler handler = ArchiveProgressChanged;
			if (handler != null)
			{
				handler (_sender, _args);
			}
		}

		public void FireArchiveProgressCompleted (object _sender, EventArgs _args)
		{
			EventHandler handler = ArchiveProgressCompleted;
			if (handler != null)
			{
				handler (_sender, _args);
			}
		}

		/// <summary>
		/// The Fire methods repeat the protected raise_ methods but are public, so any holder of
		/// the sequencer can raise its events on its behalf; the sender is passed through unchanged
		/// rather than forced to this instance.
		/// </summary>
		public void FireSampleStarted(object _sender, SampleStartedEventArgs _args) {
			SampleStartedEventHandler handler = SampleStarted;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireSampleCompleted(object _sender, SampleCompletedEventArgs _args) {
			SampleCompletedEventHandler handler = SampleCompleted;
			if(handler != null) {
				handler(_sender, _args);
			}
		}

		public void FireSampleMessage (object _sender, SampleMessageEventArgs _args)
		{
			SampleMessageEventHandler handler = SampleMessage;
			if (handler != null) {
				handler (_sender, _args);
			}
		}

		public void FireSampleReportItem(object _sender, SampleReportItemEventArgs _args) {
			SampleReportItemEventHandler handler = SampleReportItem;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireSampleStatusChanged(object _sender, SampleStatusChangedEventArgs _args) {
			SampleStatusChangedEventHandler handler = SampleStatusChanged;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireSampleQueryUser(object _sender, QueryUserEventArgs _args) {
			QueryUserEventHandler handler = SampleQueryUser;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireRunStarted(object _sender, QueueStatusChangedEventArgs _args) {
			QueueStatusChangedEventHandler handler = RunStarted;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireRunStopped(object _sender, QueueStatusChangedEventArgs _args) {
			QueueStatusChangedEventHandler handler = RunStopped;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireInstrumentConfigurationChanged(object _sender, InstrumentConfigurationChangedEventArgs _args) {
			InstrumentConfigurationChangedEventHandler handler = InstrumentConfigurationChanged;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireInstrumentStatusChanged(object _sender, InstrumentStatusChangedEventArgs _args) {
			InstrumentStatusChangedEventHandler handler = InstrumentStatusChanged;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireProjectListChanged(object _sender, ProjectListChangedEventArgs _args) {
			ProjectListChangedEventHandler handler = ProjectListChanged;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
		
		public void FireResultListChanged(object _sender, EventArgs _args) {
			EventHandler handler = ResultListChanged;
			if(handler != null) {
				handler(_sender, _args);
			}
		}
        #endregion
    }
}
