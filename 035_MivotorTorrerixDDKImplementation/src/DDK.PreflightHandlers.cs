/*
 * Routes preflight messages from the FIFO to the run contexts, properties, commands and devices
 * they target, and keeps the shared dictionaries of single-run and batch preflight contexts. Each
 * single-run handler locks m_Preflights, checks the element's Context with CheckPfRunContext and
 * then locks that context; most then move its program time to the element's retention time, append
 * a matching program step and call the property, command or device. When the context is unknown,
 * the setter, command, ramp and broadcast handlers pass the element on to m_PreflightFifo, while
 * the other handlers drop it after the audit message. Batch preflights are use-counted: each begin
 * adds or reuses an entry and raises the device's batch events, and each delete releases one use.
 * Transfers compare an old and a new batch context to raise a sequence start, change or end on the
 * device.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// The DDK class which is the main communication facility between the driver and Chromeleon.
    /// It implements both the DDK to Chromeleon Api and the Chromeleon to DDK Api. This type is 
    /// available as a singleton object in every driver process and can be retrieved from a static
    /// function in Driver. It provides access to all other facilities which are also singletons.
    /// </summary>
    public partial class DDK : IDDK
    {
        #region PreRun

        #region PreRun Handle Cases

        /// <summary>
        /// Records a double property assignment in the preflight run context and forwards the value
        /// to the property's PfSet. The m_Preflights lock is held across the check and the indexer
        /// read, so HandlePreflightDelete, which takes the same lock, cannot remove the context in
        /// between. Every handler in this file locks the dictionary first and the context second.
        /// If the check fails, the method leaves both locks and writes the element to
        /// m_PreflightFifo.
        /// </summary>
        private void HandlePfSetDoubleProperty(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfSetDoubleProperty"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        // The element must be a SetDoublePropertyFE, because the as-cast gives
                        // null for any other type. DeviceIndex and Index together select the
                        // property through FindProperty.
                        SetDoublePropertyFE fifoElementTyped = fifoElement as SetDoublePropertyFE;
                        IProperty property = FindProperty(fifoElementTyped.DeviceIndex, fifoElementTyped.Index);
                        RetentionTime rt = new RetentionTime(fifoElementTyped.Retention);

                        // we do not want to add the duplicated programSteps
                        if (context.ProgramTime.Initial || fifoElementTyped.Retention != int.MinValue)
                        {
                            (context as IRunContextInternal).ProgramTimeInternal = rt;
                            // The step and the program time update are skipped only when
                            // ProgramTime is no longer Initial and Retention is int.MinValue. For
                            // example, with ProgramTime not Initial, Retention 250 records a step
                            // at 250, while Retention int.MinValue records none. PfSet below runs
                            // in both cases.
                            context.ProgramSteps.Add(new PropertyAssignmentStep(rt, new DoublePropertyValue(property as IDoubleProperty, fifoElementTyped.Value)));
                        }
                        
                        (property as Property).PfSet(fifoElementTyped.Value, context, rt);
                    }
                    // This return sits outside the context lock but inside the check, so a found
                    // context never reaches the FIFO write below.
                    return;
                }
            }

            // Reached only when the run context is unknown; the element is passed on unchanged
            // after the error audit.
            m_PreflightFifo.Write(fifoElement);
        }
        /// <summary>
        /// Integer counterpart of HandlePfSetDoubleProperty, with the same duplicate-step guard,
        /// lock order and FIFO fallback. The element must be a SetIntPropertyFE.
        /// </summary>
        private void HandlePfSetIntProperty(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfSetIntProperty"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        SetIntPropertyFE fifoElementTyped = fifoElement as SetIntPropertyFE;
                        IProperty property = FindProperty(fifoElementTyped.DeviceIndex, fifoElementTyped.Index);
                        RetentionTime rt = new RetentionTime(fifoElementTyped.Retention);

                        // we do not want to add the duplicated programSteps
                        if (context.ProgramTime.Initial || fifoElementTyped.Retention != int.MinValue)
                        {
                            (context as IRunContextInternal).ProgramTimeInternal = rt;
                            // The value is wrapped in an IntPropertyValue bound to the property
                            // cast to IIntProperty. As in the double handler, an element with
                            // Retention int.MinValue after ProgramTime stops being Initial adds no
                            // step.
                            context.ProgramSteps.Add(new PropertyAssignmentStep(rt, new IntPropertyValue(property as IIntProperty, fifoElementTyped.Value)));
                        }
                        (property as Property).PfSet(fifoElementTyped.Value, context, rt);
                        return;
                    }
                }
            }

            m_PreflightFifo.Write(fifoElement);
        }
        /// <summary>
        /// Records a string assignment. The value comes from the separate text argument rather than
        /// from the element. Unlike the numeric handlers, every call appends a step and moves
        /// ProgramTime, with no test for int.MinValue.
        /// </summary>
        private void HandlePfSetStringProperty(FifoElement fifoElement, string text)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfSetStringProperty"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        SetStringPropertyFE fifoElementTyped = fifoElement as SetStringPropertyFE;
                        IProperty property = FindProperty(fifoElementTyped.DeviceIndex, fifoElementTyped.Index);
                        RetentionTime rt = new RetentionTime(fifoElementTyped.Retention);
                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        // The same text is stored in the step and passed to PfSet, so the recorded
                        // program and the property's preflight check see identical values.
                        context.ProgramSteps.Add(new PropertyAssignmentStep(rt, new StringPropertyValue(property as IStringProperty, text)));

                        (property as Property).PfSet(text, context, rt);
                        return;
                    }
                }
            }

            m_PreflightFifo.Write(fifoElement);
        }
        /// <summary>
        /// Records a command call as a CommandStep and runs the command's preflight check through
        /// PfExec with the same parameter string. The element must be an ExecCommandFE, whose
        /// DeviceIndex and Index select the command through FindCommand. An unknown context sends
        /// the element on to m_PreflightFifo.
        /// </summary>
        private void HandlePfCommand(FifoElement fifoElement, string parameterString)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfCommand"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        ExecCommandFE fifoElementTyped = fifoElement as ExecCommandFE;
                        ICommand command = FindCommand(fifoElementTyped.DeviceIndex, fifoElementTyped.Index);
                        RetentionTime rt = new RetentionTime(fifoElementTyped.Retention);

                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        context.ProgramSteps.Add(new CommandStep(rt, command, parameterString));

                        (command as Command).PfExec(context, rt, parameterString);
                        return;
                    }
                }
            }

            m_PreflightFifo.Write(fifoElement);
        }

        /// <summary>
        /// Records a ramp. The step holds the start time, a duration built from the element's
        /// Duration as its own RetentionTime, and start and end values wrapped as nullable doubles
        /// on the same property. PfSetDoubleRamp then receives the plain start and end values
        /// together with that duration. The element must be a SetDoubleRampFE.
        /// </summary>
        private void HandlePfDoubleRamp(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfDoubleRamp"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        SetDoubleRampFE fifoElementTyped = fifoElement as SetDoubleRampFE;
                        IProperty property = FindProperty(fifoElementTyped.DeviceIndex, fifoElementTyped.Index);
                        RetentionTime rt = new RetentionTime(fifoElementTyped.Retention);

                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        context.ProgramSteps.Add(new RampStep(rt, new RetentionTime(fifoElementTyped.Duration), 
                            new DoublePropertyValue(property as IDoubleProperty,  new double?(fifoElementTyped.StartValue)),
                            new DoublePropertyValue(property as IDoubleProperty, new double?(fifoElementTyped.EndValue))));

                        (property as Property).PfSetDoubleRamp(context, rt,
                                                               new RetentionTime(fifoElementTyped.Duration),
                                                               fifoElementTyped.StartValue,
                                                               fifoElementTyped.EndValue);
                        return;
                    }
                }
            }

            m_PreflightFifo.Write(fifoElement);
        }


        /// <summary>
        /// Passes a broadcast to the device named by the element. For device 0 only, it also moves
        /// ProgramTime and appends one BroadcastStep, so elements for other device indexes get the
        /// callback but add no step to the context.
        /// </summary>
        private void HandlePreflightBroadcast(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePreflightBroadcast"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        // An unknown device index gives null here. The element is then consumed
                        // without a callback or a step, and it is not written to the FIFO, because
                        // the return below still runs.
                        Device device = FindDevice(fifoElement.DeviceIndex);
                        if (device != null)
                        {
                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                // The element's Subtype is read as a Broadcast value, both for
                                // this log text and for the recorded step.
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("PreflightBroadcast: {0}, RT={1}", (Broadcast)fifoElement.Subtype, fifoElement.Retention), false);
                                RetentionTime rt = new RetentionTime(fifoElement.Retention);
                                (context as IRunContextInternal).ProgramTimeInternal = rt;
                                context.ProgramSteps.Add(new BroadcastStep(rt, (Broadcast)fifoElement.Subtype));
                            }

                            // Every found device, not only device 0, receives the broadcast with
                            // the run context attached.
                            BroadcastEventArgs args = new BroadcastEventArgs((Broadcast)fifoElement.Subtype, context);
                            device.HandlePreflightBroadcast(args);
                        }
                        return;
                    }
                }
            }
            
            m_PreflightFifo.Write(fifoElement);
        }

        /// <summary>
        /// Handles a sync point. ProgramTime moves to the element's retention time before the
        /// device lookup, so it changes even when no device is found. Only device 0 appends a
        /// SyncStep. Unlike the setter handlers, an unknown context is only audited, and the
        /// element is not forwarded to m_PreflightFifo.
        /// </summary>
        private void HandlePreflightSync(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePreflightSync"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        RetentionTime rt = new RetentionTime(fifoElement.Retention);
                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        Device device = FindDevice(fifoElement.DeviceIndex);
                        if (device != null)
                        {
                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("PreflightSync: RT={0}", fifoElement.Retention), false);
                                context.ProgramSteps.Add(new SyncStep(rt));
                            }
                           // Every found device is called, but only device 0's call above added
                           // the step, so a sync appears once in ProgramSteps however many devices
                           // handle it.
                           PreflightEventArgs args = new PreflightEventArgs(context);
                            device.HandlePreflightSync(args);
                        }
                        return;
                    }
                }
            }

        }
        /// <summary>
        /// Handles a latch point the same way as HandlePreflightSync. It adds a LatchStep for
        /// device 0 and calls the device's HandlePreflightLatch. An unknown context ends with the
        /// audit message only.
        /// </summary>
        private void HandlePreflightLatch(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePreflightLatch"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        RetentionTime rt = new RetentionTime(fifoElement.Retention);
                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        Device device = FindDevice(fifoElement.DeviceIndex);
                        if (device != null)
                        {
                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("PreflightLatch: RT={0}", fifoElement.Retention), false);
                                context.ProgramSteps.Add(new LatchStep(rt));
                            }
                            PreflightEventArgs args = new PreflightEventArgs(context);
                            device.HandlePreflightLatch(args);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the end of a preflight. ProgramTime is moved to the final retention time, but no
        /// step is appended, and each found device gets HandlePreflightEnd with the context. An
        /// unknown context is audited and the element is dropped.
        /// </summary>
        private void HandlePreflightEnd(FifoElement fifoElement)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePreflightEnd"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        RetentionTime rt = new RetentionTime(fifoElement.Retention);
                        (context as IRunContextInternal).ProgramTimeInternal = rt;
                        Device device = FindDevice(fifoElement.DeviceIndex);
                        if (device != null)
                        {
                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("PreflightEnd, RT={0}", fifoElement.Retention), false);
                            }
                            PreflightEventArgs args = new PreflightEventArgs(context);
                            device.HandlePreflightEnd(args);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Hands a raw time table to the device. A TimeTable is built from the device, the element
        /// and the byte data, then passed with the context to HandlePreflightSetTimeTable.
        /// ProgramTime and ProgramSteps are left untouched, and an unknown context or device drops
        /// the element.
        /// </summary>
        private void HandlePfSetTimeTable(FifoElement fifoElement, byte[] data)
        {
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePfSetTimeTable"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        Device device = FindDevice(fifoElement.DeviceIndex);
                        if (device != null)
                        {
                            ITimeTable timeTable = new TimeTable(device, fifoElement, data);

                            SetTimeTableEventArgs args = new SetTimeTableEventArgs(device, context, timeTable);
                            device.HandlePreflightSetTimeTable(args);
                        }
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Releases one use of a run context. The entry stays in m_Preflights until UseCount
        /// reaches zero. For example, a count of 2 becomes 1 on the first delete and the context
        /// remains; the second delete brings it to 0 and removes it.
        /// </summary>
        private void HandlePreflightDelete(FifoElement fifoElement)
        {
            Trace.WriteLine("DDK: PF: HandlePreflightDelete(" + fifoElement.Context.ToString() + "): ");
            lock (m_Preflights)
            {
                if (this.CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandlePreflightDelete"))
                {
                    RunContextImpl context = m_Preflights[fifoElement.Context];
                    lock (context)
                    {
                        context.UseCount--;
                        Trace.WriteLine("DDK: PF: rc.UseCount--, Value is now " + context.UseCount.ToString());
                        if (context.UseCount == 0)
                        {
                            // Driver data stored as CustomData is disposed only on the last
                            // release, and only when it implements IDisposable. Exceptions from
                            // Dispose are discarded here, so the removal below still happens.
                            IDisposable disposable = context.CustomData as IDisposable;
                            if (disposable != null)
                            {
                                try
                                {
                                    Trace.WriteLine("DDK: PF: HandlePreflightDelete disposing rc.CustomData " + context.CustomData.GetHashCode().ToString());
                                    disposable.Dispose();
                                }
                                catch { } // the driver is responsible for thrown exceptions!
                            }
                            // Removal happens while the dictionary lock is still held, so no
                            // handler in this file can look the context up between its count
                            // reaching zero and its removal.
                            m_Preflights.Remove(fifoElement.Context);
                            Trace.WriteLine("DDK: PF: Remove.");
                            Trace.WriteLine("DDK: PF: m_Preflights.Count = " + m_Preflights.Count.ToString());
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether m_Preflights holds the element's context. If it does not, the method
        /// writes an error audit for the element's device, made of the calling method name, the
        /// unknown-context resource text, a space and the context value. Every caller holds the
        /// m_Preflights lock, so its later indexer read sees the same contents as this check.
        /// </summary>
        private bool CheckPfRunContext(FifoElement fifoElement, string callingMethod)
        {
            bool found = m_Preflights.ContainsKey(fifoElement.Context);
            if (!found)
            {
                StringBuilder sb = new StringBuilder(callingMethod);
                sb.Append(Properties.Resources.UnknownRunContext + " ");
                sb.Append(fifoElement.Context.ToString());
                this.AuditMessage(fifoElement.DeviceIndex, AuditLevel.Error, sb.ToString(), null);
            }
            return found;
        }

        /// <summary>
        /// Handles the dispatching of batch preflight messages.
        /// </summary>
        /// <param name="fifoElement">The preflight message element.</param>
        private void HandleBpfControl(FifoElement fifoElement, string text)
        {
            // A begin is processed here and then also forwarded to m_PreflightFifo, while a delete
            // is processed only here. TransferBatchPreflightToRun is consumed without action in
            // this switch, and any other subtype is forwarded unchanged.
            switch ((BatchPreflightControl)fifoElement.Subtype)
            {
                case BatchPreflightControl.BatchPreflightBegin:
                    HandleBatchPreflightBegin(fifoElement, text);
                    m_PreflightFifo.Write(fifoElement);
                    break;

                case BatchPreflightControl.BatchPreflightDelete:
                    HandleBatchPreflightDelete(fifoElement);
                    break;

                case BatchPreflightControl.TransferBatchPreflightToRun:
                    break;

                default:
                    m_PreflightFifo.Write(fifoElement);
                    break;
            }
        }

        /// <summary>
        /// Handles the begin of a batch preflight.
        /// </summary>
        /// <param name="fifoElement">The preflight begin FIFO element.</param>
        private void HandleBatchPreflightBegin(FifoElement fifoElement, string text)
        {
            // Creates or reuses the batch preflight for the element's context, counts one more use
            // and raises the device's batch events. All of this runs under the m_BatchPreflights
            // lock and then the lock on the batch preflight.
            Trace.WriteLine("DDK: BPF: HandleBatchPreflightBegin(" + fifoElement.Context.ToString() + "): ");

            // Reduce spamming of the sys log by just displaying this for the first instrument.
            if (fifoElement.DeviceIndex == 0)
            {
                LoggerImpl.LogMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("BatchPreflightBegin, RT={0}", fifoElement.Retention));
            }

            // The dictionary lock covers both the lookup and the add, so two begins for the same
            // context share one BatchPreflight instead of both adding it.
            lock (m_BatchPreflights)
            {
                BatchPreflight bpf;
                if (!m_BatchPreflights.ContainsKey(fifoElement.Context))
                {
                    // The element is read as a BatchPreflightContextInitFE only on this path.
                    // Later begins for an existing context reuse the first instance, and their
                    // text argument is not used.
                    BatchPreflightContextInitFE fftyped = fifoElement as BatchPreflightContextInitFE;
                    bpf = new BatchPreflight(this, fftyped.Context, fftyped.RunningIndex, fftyped.PreparingIndex, fftyped.InstrumentID, text);
                    m_BatchPreflights.Add(fifoElement.Context, bpf);
                    Trace.WriteLine("DDK: BPF: Added.");
                }
                else
                {
                    bpf = m_BatchPreflights[fifoElement.Context];
                }

                lock (bpf)
                {
                    // Each begin adds one use, whether or not a device is found below.
                    // HandleBatchPreflightDelete removes the entry once as many deletes have
                    // arrived.
                    bpf.UseCount++;
                    Trace.WriteLine("DDK: BPF: UseCount++, Value is now " + bpf.UseCount.ToString());

                    Device device = FindDevice(fifoElement.DeviceIndex);
                    if (device != null)
                    {
                        BatchPreflightEventArgs args = new BatchPreflightEventArgs(bpf);
                        // Device callbacks run in a fixed order: batch begin, then the emergency
                        // program if one is present, then one call per entry in the order of
                        // Entries, and finally batch end.
                        device.HandleBatchPreflightBegin(args);

                        // events for the samples and programs
                        if (bpf.EmergencyProgramPreflight != null)
                        {
                            BatchEntryPreflightEventArgs eargs = new BatchEntryPreflightEventArgs(bpf.EmergencyProgramPreflight, bpf);
                            device.HandleBatchPreflightEmergencyProgram(eargs);
                        }

                        foreach (IBatchEntryPreflight entry in bpf.Entries)
                        {
                            // The exact-type test sends only SamplePreflight instances, not
                            // subclasses, to the sample handler. Every other entry type is
                            // reported as a stand-alone program.
                            if (entry.GetType() == typeof(SamplePreflight))
                            {
                                SamplePreflightEventArgs perargs = new SamplePreflightEventArgs(entry, bpf);
                                device.HandleBatchPreflightSample(perargs);
                            }
                            else
                            {
                                BatchEntryPreflightEventArgs eargs = new BatchEntryPreflightEventArgs(entry, bpf);
                                device.HandleBatchPreflightStandAloneProgram(eargs);
                            }
                        }

                        args = new BatchPreflightEventArgs(bpf);
                        device.HandleBatchPreflightEnd(args);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Tells the device how the running sequence moves between batch preflights, keyed by the
        /// element's OldContext and NewContext. If only the new context is known, it raises a
        /// sequence start; if both are known, a change; if only the old one is known, an end. If
        /// neither is known, nothing happens.
        /// </summary>
        private void ExecTransferBatchPreflightToRun(FifoElement fifoElement)
        {
            Trace.WriteLine("DDK: BPF: ExecTransferBatchPreflightToRun(" + fifoElement.Context.ToString() + ", " + fifoElement.Retention.ToString() + ")");
            // The element must be a BatchPreflightToRunFE, because both context keys are read from
            // the typed element.
            BatchPreflightToRunFE fifoElementTyped = fifoElement as BatchPreflightToRunFE;
            lock (m_BatchPreflights)
            {
                BatchPreflight oldBpf = null;
                BatchPreflight newBpf = null;
                SequencePreflightEventArgs oldargs = null;
                SequencePreflightEventArgs args = null;
                if (m_BatchPreflights.ContainsKey(fifoElementTyped.OldContext))
                {
                    oldBpf = m_BatchPreflights[fifoElementTyped.OldContext];
                    oldargs = new SequencePreflightEventArgs(oldBpf);
                }
                if (m_BatchPreflights.ContainsKey(fifoElementTyped.NewContext))
                {
                    newBpf = m_BatchPreflights[fifoElementTyped.NewContext];
                    args = new SequencePreflightEventArgs(newBpf);
                }

                Device device = FindDevice(fifoElement.DeviceIndex);
                if (device != null)
                {
                    if (oldBpf == null && newBpf != null)
                    {
                        lock (newBpf)
                        {
                            // The new batch preflight is converted before the device callback, so
                            // HandleSequenceStart receives it in its sequence preflight form.
                            newBpf.ConvertToSequencePreflight();

                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                // The instrument name in this log line is resolved from the new
                                // sequence preflight's InstrumentID.
                                InstrumentID guid = (InstrumentID)args.SequencePreflight.InstrumentID;
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Sequence", "Sequence Start on instrument " + this.GetInstrumentName(guid), false);
                            }
                            device.HandleSequenceStart(args);
                        }
                    }
                    else if (oldBpf != null && newBpf != null)
                    {
                        // Locks are taken on the old context and then the new one, both inside the
                        // dictionary lock. The new preflight is converted and then updated from
                        // the element before HandleSequenceChange receives both argument sets.
                        lock (oldBpf)
                        {
                            lock (newBpf)
                            {
                                newBpf.ConvertToSequencePreflight();
                                newBpf.Update(fifoElementTyped);

                                // Reduce spamming of the sys log by just displaying this for the first instrument.
                                if (fifoElement.DeviceIndex == 0)
                                {
                                    InstrumentID guid = (InstrumentID)args.SequencePreflight.InstrumentID;
                                    LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Sequence", "Sequence Change on instrument " + this.GetInstrumentName(guid), false);
                                }
                                device.HandleSequenceChange(oldargs, args);
                            }
                        }
                    }
                    else if (oldBpf != null && newBpf == null)
                    {
                        lock (oldBpf)
                        {
                            // Reduce spamming of the sys log by just displaying this for the first instrument.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                InstrumentID guid = (InstrumentID)oldargs.SequencePreflight.InstrumentID;
                                LoggerImpl.LogDDKMessage(LogLevel.FinerDebug, "DDK:Sequence", "Sequence End on instrument " + this.GetInstrumentName(guid), false);
                            }
                            // The old preflight is passed to HandleSequenceEnd as it is, with no
                            // conversion or update.
                            device.HandleSequenceEnd(oldargs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the first sequence change for a batch preflight. The element's Retention and
        /// RunningIndex become its SequenceChangedInfo only while that value still equals NotSet,
        /// so later changes are ignored. An unknown context is skipped without an audit message.
        /// </summary>
        private void ExecTransferBatchPreflightRelevantChanges(FifoElement fifoElement)
        {
            BatchPreflightContextInitFE fftyped = fifoElement as BatchPreflightContextInitFE;
            Trace.WriteLine("DDK: BPF: ExecTransferBatchPreflightRelevantChanges(" 
                + string.Format("Sequence changed info: {0}, newContextID: {1}", fftyped.RunningIndex, fftyped.Context));
            lock (m_BatchPreflights)
            {
                if (m_BatchPreflights.ContainsKey(fftyped.Context))
                {
                    BatchPreflight bpf = m_BatchPreflights[fftyped.Context];
                    if (SequenceChangedInfo.NotSet == bpf.SequenceChangedInfo)
                    {
                        bpf.SequenceChangedInfo = new SequenceChangedInfo(fftyped.Retention, fftyped.RunningIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Releases one use of a batch preflight. At zero, its CustomData is disposed and the entry
        /// is removed. Unlike HandlePreflightDelete, an exception from Dispose is traced with its
        /// message and stack before the removal goes ahead.
        /// </summary>
        private void HandleBatchPreflightDelete(FifoElement fifoElement)
        {
            // Reduce spamming of the sys log by just displaying this for the first instrument.
            if (fifoElement.DeviceIndex == 0)
            {
                LoggerImpl.LogMessage(LogLevel.FinerDebug, "DDK:Preflight", String.Format("BatchPreflightDelete, RT={0}", fifoElement.Retention));
            }

            lock (m_BatchPreflights)
            {
                if (this.CheckBpfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandleBatchPreflightDelete"))
                {
                    BatchPreflight bpf = m_BatchPreflights[fifoElement.Context];
                    Trace.WriteLine("DDK: BPF: HandleBatchPreflightDelete(" + fifoElement.Context.ToString() + "): ");
                    lock (bpf)
                    {
                        // The count pairs with the increment in HandleBatchPreflightBegin. For
                        // example, begins from two devices give 2, so only the second delete
                        // reaches zero and removes the entry.
                        bpf.UseCount--;
                        Trace.WriteLine("DDK: BPF: UseCount--, Value is now " + bpf.UseCount.ToString());
                        if (bpf.UseCount == 0)
                        {
                            if (bpf.CustomData != null)
                            {
                                try
                                {
                                    IDisposable disposable = bpf.CustomData as IDisposable;
                                    if (disposable != null)
                                    {
                                        disposable.Dispose();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine("DDK: BPF: Remove: Exception in HandleBatchPreflightDelete thrown by driver: " + ex.Message);
                                    Trace.WriteLine("DDK: BPF: Call Stack: " + ex.StackTrace);
                                }
                            }
                            // Removal happens under the m_BatchPreflights lock, so a begin for the
                            // same context that runs afterwards creates a fresh BatchPreflight
                            // instead of reusing the disposed one.
                            m_BatchPreflights.Remove(fifoElement.Context);
                            Trace.WriteLine("DDK: BPF: Remove.");
                            Trace.WriteLine("DDK: BPF: m_BatchPreflights.Count = " + m_BatchPreflights.Count.ToString());
                        }
                    }
                    return;
                }
            }
        }

        #endregion

        #endregion
    }
}
