/*
 * Represents a fraction collector device. Its setter methods send values to the driver side as
 * fifo elements tagged with the device index, and its Handle... methods raise subscribed handlers
 * when collection events arrive. Handler exceptions are caught and reported rather than passed on,
 * and the tube-position request falls back to the plain tube number. Submit adds the collector
 * options as attributes to the device XML node after the base device has written its part.
 */
using System;
using System.Xml;
using System.Globalization;



namespace Mivotor.Torrerix.DDK.Implementation
{ 
	/// <summary>
	/// Definition of a Fraction Collection
	/// </summary>
	public class FractionCollection: Device, Mivotor.Torrerix.Symbols.IFractionCollection
	{
		private bool m_UseInternalTubePosition;
		private int m_MaximumNumberOfDetectionChannels;
        private bool m_SupportFlush;
        private bool m_SuppressTubeChangeOnFracEnd;
        private bool m_UseCustomizedSecureDelayTime;
		private Mivotor.Torrerix.Symbols.FractionCollectionEventHandlerS m_OnGetCurrentTubeNumberAsPositionString;
		private Mivotor.Torrerix.Symbols.FractionCollectionEventHandler m_OnStartCollect;
		private Mivotor.Torrerix.Symbols.FractionCollectionEventHandler m_OnSwitchTube;
		private Mivotor.Torrerix.Symbols.FractionCollectionEventHandler m_OnEndCollect;

		public void SetCurrentTubeNumber(int currentTubeNumber)
		{
			// Each setter wraps its value in its own fifo element type and queues it on the reply
			// fifo for this device's index; nothing is kept locally.
			Mivotor.Torrerix.DDK.Implementation.SetCurrentTubeNumberFE fe = new Mivotor.Torrerix.DDK.Implementation.SetCurrentTubeNumberFE();
			fe.Value = currentTubeNumber;
			MyDDKImpl.WriteToReplyFifo(fe, this.Index);
		}

		// the tube of a preflight goes on the preflight fifo, under the run context the preflight checks
		public void PreflightSetCurrentTubeNumber(Mivotor.Torrerix.Symbols.IRunContext runContext, int currentTubeNumber)
		{
			Mivotor.Torrerix.DDK.Implementation.SetCurrentTubeNumberFE fe = new Mivotor.Torrerix.DDK.Implementation.SetCurrentTubeNumberFE();
			fe.Value = currentTubeNumber;
			fe.DeviceIndex = this.Index;
			// The run context must be a RunContextImpl or the cast throws InvalidCastException;
			// its PfContext ties the element to the run being checked.
			fe.Context = ((RunContextImpl)runContext).PfContext;
			MyDDKImpl.WriteToPreflightFifo(fe);
		}

		public void SetTotalNumberOnRacks(int totalNumberOnRacks)
		{
			Mivotor.Torrerix.DDK.Implementation.SetTotalNumberOnRacksFE fe = new Mivotor.Torrerix.DDK.Implementation.SetTotalNumberOnRacksFE();
			fe.Value = totalNumberOnRacks;
			MyDDKImpl.WriteToReplyFifo(fe, this.Index);
		}

		public void SetTotalNumberInstalled(int totalNumberInstalled)
		{
			Mivotor.Torrerix.DDK.Implementation.SetTotalNumberInstalledFE fe = new Mivotor.Torrerix.DDK.Implementation.SetTotalNumberInstalledFE();
			fe.Value = totalNumberInstalled;
			MyDDKImpl.WriteToReplyFifo(fe, this.Index);
		}

		public void SetNeedleVolume(double needleVolume)
		{
			Mivotor.Torrerix.DDK.Implementation.SetNeedleVolumeFE fe = new Mivotor.Torrerix.DDK.Implementation.SetNeedleVolumeFE();
			fe.Value = needleVolume;
			MyDDKImpl.WriteToReplyFifo(fe, this.Index);
		}

		/// <summary>
		/// Explicit accessors keep the handlers in private fields so the Handle... methods below
		/// can invoke them directly.
		/// </summary>
		public event Mivotor.Torrerix.Symbols.FractionCollectionEventHandlerS OnGetCurrentTubeNumberAsPositionString
		{
			add { m_OnGetCurrentTubeNumberAsPositionString += value; }
			remove { m_OnGetCurrentTubeNumberAsPositionString -= value; }
		}

		public event Mivotor.Torrerix.Symbols.FractionCollectionEventHandler OnStartCollect
		{
			add { m_OnStartCollect += value; }
			remove { m_OnStartCollect -= value; }
		}
		
		public event Mivotor.Torrerix.Symbols.FractionCollectionEventHandler OnSwitchTube
		{
			add { m_OnSwitchTube += value; }
			remove { m_OnSwitchTube -= value; }
		}

		public event Mivotor.Torrerix.Symbols.FractionCollectionEventHandler OnEndCollect
		{
			add { m_OnEndCollect += value; }
			remove { m_OnEndCollect -= value; }
		}

		public Mivotor.Torrerix.Symbols.IRackLayoutDescriptionBuilder CreateRackLayoutDescriptionBuilder()
		{
			return (new Mivotor.Torrerix.DDK.Implementation.RackLayoutDescriptionBuilder());
		}

		/// <summary>
		/// Only name, help text, tube-position flag and channel count come from arguments; the
		/// flush, tube-change suppression and secure-delay flags keep the setting object's
		/// defaults.
		/// </summary>
		internal FractionCollection(int index, string name, string helpText, Symbol owner, DDK myDDK, bool useInternalTubePosition, int maximumNumberOfDetectionChannels, long instrumentMap):
            this(new Mivotor.Torrerix.DDK.FractionCollectionSetting()
                {
                    Name = name,
                    HelpText = helpText,
                    UserInternalTubePosition = useInternalTubePosition,
                    MaximumNumberOfDetectionChannels = maximumNumberOfDetectionChannels
                }, 
            index, owner, myDDK, instrumentMap)
		{
		}

        internal FractionCollection(Mivotor.Torrerix.DDK.FractionCollectionSetting setting, int index, Symbol owner, DDK myDDK, long instrumentMap)
            : base(index, setting.Name, setting.HelpText, owner, myDDK, instrumentMap)
		{
            m_UseInternalTubePosition = setting.UserInternalTubePosition;
            m_MaximumNumberOfDetectionChannels = setting.MaximumNumberOfDetectionChannels;
            m_SupportFlush = setting.SupportFlush;
            m_SuppressTubeChangeOnFracEnd = setting.SuppressTubeChangeOnFracEnd;
            m_UseCustomizedSecureDelayTime = setting.UseCustomizedSecureDelayTime;

		}

		internal override int Submit( XmlDocument doc, XmlNode parentNode)
		{	
			// An excluded device writes nothing and returns 0 instead of DevPropSize.
			if(ExcludeFromSymbolTable) return 0;

			base.Submit(doc, parentNode);

			// Flags are written as "1" or "0" onto m_xmlNode, not onto parentNode.
			AppendXmlAttribute(doc, "FCUseInternalTubePosition", this.m_UseInternalTubePosition?"1":"0");
			AppendXmlAttribute(doc, "FCMaximumNumberOfDetectionChannels", this.m_MaximumNumberOfDetectionChannels.ToString());
            AppendXmlAttribute(doc, "FCSupportFlush", this.m_SupportFlush ? "1" : "0");
            AppendXmlAttribute(doc, "FCSuppressTubeChangeOnFracEnd", this.m_SuppressTubeChangeOnFracEnd ? "1" : "0");
            AppendXmlAttribute(doc, "FCUseCustomizedSecureDelayTime", this.m_UseCustomizedSecureDelayTime ? "1" : "0");

			return DevPropSize;
		}

		internal string HandleOnGetCurrentTubeNumberAsPositionString(Mivotor.Torrerix.Symbols.FractionCollectionEventArgs args)
		{
			if (m_OnGetCurrentTubeNumberAsPositionString != null)
			{
				try
				{
					// With several subscribers only the last one's return value comes back, and an
					// exception in one stops the rest from running.
					return m_OnGetCurrentTubeNumberAsPositionString(args);
				}
				catch(Exception exception)
				{
					// Method names the last subscriber in the invocation list, which need not be
					// the one that threw.
					MyDDKImpl.ReportHandlerError(m_OnGetCurrentTubeNumberAsPositionString.Method.ToString(), exception);
				}
			}
			// Reached when no handler is subscribed or the handler threw; tube number 12 yields
			// "12".
			return args.TubeNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);;
		}

		internal void HandleStartCollect(Mivotor.Torrerix.Symbols.FractionCollectionEventArgs args)
		{
			if (m_OnStartCollect != null)
			{
				try
				{
					// A reported exception is swallowed, so the caller continues as if the event
					// had completed normally.
					m_OnStartCollect(args);
				}
				catch(Exception exception)
				{
					MyDDKImpl.ReportHandlerError(m_OnStartCollect.Method.ToString(), exception);
				}
			}
		}

		internal void HandleSwitchTube(Mivotor.Torrerix.Symbols.FractionCollectionEventArgs args)
		{
			if (m_OnSwitchTube != null)
			{
				try
				{
					m_OnSwitchTube(args);
				}
				catch(Exception exception)
				{
					MyDDKImpl.ReportHandlerError(m_OnSwitchTube.Method.ToString(), exception);
				}
			}
		}

		internal void HandleEndCollect(Mivotor.Torrerix.Symbols.FractionCollectionEventArgs args)
		{
			if (m_OnEndCollect != null)
			{
				try
				{
					m_OnEndCollect(args);
				}
				catch(Exception exception)
				{
					MyDDKImpl.ReportHandlerError(m_OnEndCollect.Method.ToString(), exception);
				}
			}
		}

		private void AppendXmlAttribute(XmlDocument doc, string attribute, string value)
		{
			XmlAttribute xmlAttribute = doc.CreateAttribute(attribute);
			xmlAttribute.InnerText = value;
			m_xmlNode.Attributes.Append(xmlAttribute);
		}
	}
}
