/*
 * Turns a HermesMethod and its HermesConfig into a tree of FormattedObject sections and
 * FormattedProperty rows, which is XML-serialized under the root element CmFormattedData. The
 * second constructor drives the whole build. It appends sections in this order: acquisition time,
 * oven, each present inlet, up to four detectors, aux devices and events. They all go into one
 * ArrayList that finally becomes the inherited Items array. Each Add...Items helper fills its own
 * ArrayList of rows, may nest sub-sections or ramp tables, then wraps the rows with
 * CreateFormattedObject and appends the result to the list it was given. Every displayed value
 * passes through an AddFormattedProperty overload, which turns a quantity into text with a
 * Resources format string in fixed units (minutes, Celsius, kPa, MilPerMinute).
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Brimerel.GCMS.Chromeleon.Hermes.Editor.Properties;
using Brimerel.GCMS.Data;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes;
using static Brimerel.GCMS.Hermes.EventsMethod;
using Brimerel.GCMS.ExtensionMethods;

namespace Brimerel.GCMS.Chromeleon.Hermes.Editor
{
    /// <summary>
    /// XmlRoot fixes the serialized root element name as CmFormattedData, whatever the class itself
    /// is called.
    /// </summary>
    [XmlRoot("CmFormattedData")]
    public class HermesMethodFormattedData : CmFormattedDataEx<HermesMethodFormattedData>
    {
        #region Constants
        /// <summary>
        /// Written into FormattedObject.type for titled groups of rows or nested groups:
        /// acquisition, oven, inlet, detector, carrier, backflush, aux and event-default sections
        /// all use it.
        /// </summary>
        private const string Type_DeviceSection = "DeviceSection";

        /// <summary>
        /// Written into FormattedObject.type for row lists. The oven and carrier ramp tables start
        /// with a column-header row; the run-time event list has no header row.
        /// </summary>
        private const string Type_Table = "table";

        #endregion


        #region Public Constructors

        /// <summary>
        /// Leaves Items unset. XmlSerializer needs a public parameterless constructor to create
        /// instances when deserializing.
        /// </summary>
        public HermesMethodFormattedData()
        {

        }

        /// <summary>
        /// Builds the whole formatted tree in one pass. Sections are appended in display order and
        /// Items is assigned once at the end. config is only passed on to the aux and events
        /// helpers.
        /// </summary>
        public HermesMethodFormattedData(HermesMethod method, HermesConfig config)
        {
            // Top-level section list; the order of Add calls here is the order sections appear in
            // Items.
            ArrayList methodItems = new ArrayList();
            AddGeneralItems(methodItems, method);
            AddOvenItems(methodItems, method.Oven);
            // Exactly two inlet slots are read, indexes 0 and 1, so method.Inlet must hold at
            // least two entries. The index is cast to Location so each section gets a location
            // label.
            for (int i = 0; i < 2; i++)
            {
                InletMethod inlet = method.Inlet[i];
                // A null slot means no inlet there and produces no section.
                if (inlet != null)
                {
                    // Inlet types other than SSL and PTV also produce no section, because the
                    // switch has no default branch.
                    switch (inlet.InletType)
                    {
                        case InletType.SSL:
                            // The as-cast relies on InletType agreeing with the runtime class of
                            // the inlet object; the helper dereferences what it receives.
                            AddSSLItems(methodItems, inlet as SSLMethod, (Location)i);
                            break;

                        case InletType.PTV:
                            AddPTVItems(methodItems, inlet as PTVMethod, (Location)i);
                            break;
                    }
                }
            }

            // Caps the detector loop at four entries: a Detector array of length 6 gives 4
            // iterations, one of length 2 gives 2.
            int numDetectors = Math.Min(method.Detector.Length, 4);

            for (int i = 0; i < numDetectors; i++)
            {
                DetectorMethod detector = method.Detector[i];
                // Null detector slots and detector types not listed below are skipped without a
                // section. Slot i is cast to Location for the title, just as for inlets.
                if (detector != null)
                {
                    switch (detector.DetectorType)
                    {
                        case DetectorType.FID:
                            AddFIDItems(methodItems, detector as FIDMethod, (Location)i);
                            break;

                        case DetectorType.ECD:
                            AddECDItems(methodItems, detector as ECDMethod, (Location)i);
                            break;

                        case DetectorType.NPD:
                            AddNPDItems(methodItems, detector as NPDMethod, (Location)i);
                            break;

                        case DetectorType.TCD:
                            AddTCDItems(methodItems, detector as TCDMethod, (Location) i);
                            break;

                        case DetectorType.FPD:
                            AddFPDItems(methodItems, detector as FPDMethod, (Location)i);
                            break;
                    }
                }
            }

            // Aux and events come last. The aux section is left out when it collects no rows,
            // while the events section is always appended.
            AddAuxItems(methodItems, method.Aux, config);
            AddEventsItems(methodItems, method.Events, config);

            // ToArray copies the finished list into the Items array inherited from the base class.
            this.Items = methodItems.ToArray();
        }

        #endregion 

        #region Creation Functions

        /// <summary>
        /// Wraps a row list in a titled FormattedObject. items.ToArray copies the list's contents
        /// at this moment, so anything added to items afterwards is not part of the object. Callers
        /// therefore finish and attach every nested table or sub-section before they wrap.
        /// </summary>
        private FormattedObject CreateFormattedObject(String displayName, String type, ArrayList items)
        {
            FormattedObject formattedObject = new FormattedObject();
            formattedObject.DisplayName = new RequiredStringElement();
            formattedObject.DisplayName.value = displayName;
            formattedObject.type = type;
            formattedObject.Items = items.ToArray();
            return formattedObject;
        }

        #endregion

        #region Add Formatted Property

        /// <summary>
        /// Base overload that all the typed overloads below funnel into. It builds one
        /// FormattedProperty from a label and already-formatted text and appends it to items; the
        /// value is assigned exactly as given.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, String value)
        {
            FormattedProperty prop = new FormattedProperty();
            prop.DisplayName = new RequiredStringElement();
            prop.DisplayName.value = displayName;
            prop.Value = new ValueElement();
            prop.Value.value = value;
            items.Add(prop);
        }

        /// <summary>
        /// Converts with Int32.ToString, which uses the current culture.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, Int32 value)
        {
            AddFormattedProperty(items, displayName, value.ToString());
        }

        /// <summary>
        /// Times are shown in minutes via TotalMinutes, so a 90-second TimeSpan reaches the format
        /// string as 1.5.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, TimeSpan time)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_Time, time.TotalMinutes));
        }

        /// <summary>
        /// Temperatures are always passed to the format string in Celsius.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, Temperature temperature)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_Temperature, temperature.Celsius));
        }

        /// <summary>
        /// A rate is first taken per minute and then read in Celsius, matching the rate column of
        /// the oven ramp rows.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, TemperatureRate rate)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_TempRate, rate.PerMinute.Celsius));
        }

        /// <summary>
        /// Flows are passed in MilPerMinute units.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, VolumeFlow flow)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_Flow, flow.MilPerMinute));
        }

        /// <summary>
        /// Flow rates are taken per minute and then read in MilPerMinute.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, VolumeFlowRate flowRate)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_FlowRate, flowRate.PerMinute.MilPerMinute));
        }

        /// <summary>
        /// Pressures are passed in kPa via KPA.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, Pressure pressure)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_Pressure, pressure.KPA));
        }

        /// <summary>
        /// Pressure rates are taken per minute and then read in kPa.
        /// </summary>
        private void AddFormattedProperty(IList items, String displayName, PressureRate pressureRate)
        {
            AddFormattedProperty(items, displayName, String.Format(Resources.MethodValue_PressureRate, pressureRate.PerMinute.KPA));
        }

        #endregion

        #region General + Oven Functions
        /// <summary>
        /// Acquisition-time section. The UseOvenRunTime flag is always shown as yes/no.
        /// </summary>
        private void AddGeneralItems(IList methodItems, HermesMethod method)
        {
            ArrayList propItems = new ArrayList();
            AddFormattedProperty(propItems, Resources.Method_UseOvenRunTime, method.UseOvenRunTime.ToYesNo());
            // The explicit DataAcqTime row appears only when UseOvenRunTime is false.
            if (!method.UseOvenRunTime)
            {
                AddFormattedProperty(propItems, Resources.Method_RunTime, method.DataAcqTime);
            }
            // This section gets the Method_AcquisitionTime title and is the first entry in Items.
            FormattedObject generalItems = CreateFormattedObject(Resources.Method_AcquisitionTime, Type_DeviceSection, propItems);
            methodItems.Add(generalItems);
        }

        /// <summary>
        /// Oven section: six fixed setting rows, then the ramp table nested as the last child.
        /// </summary>
        private void AddOvenItems(IList methodItems, OvenMethod oven)
        {
            ArrayList propItems = new ArrayList();
            // These six rows are shown unconditionally. The cryogenics threshold is listed even
            // when cryogenics is off.
            AddFormattedProperty(propItems, Resources.Method_MaxTemperature, oven.MaxTemperature);
            AddFormattedProperty(propItems, Resources.Method_PrepRunTimeout, oven.PrepRunTimeout);
            AddFormattedProperty(propItems, Resources.Method_EquilibrationTime, oven.EquilibrationTime);
            AddFormattedProperty(propItems, Resources.Method_ReadyDelay, oven.ReadyDelay);
            AddFormattedProperty(propItems, Resources.Method_CryogenicsEnable, oven.CryogenicsEnable.ToOnOff());
            AddFormattedProperty(propItems, Resources.Method_CryogenicsThreshold, oven.CryogenicsThreshold);

            // The table's first row holds the column header text under the Method_ColumnHeader
            // label; data rows follow.
            ArrayList rampItems = new ArrayList();
            AddFormattedProperty(rampItems, Resources.Method_ColumnHeader, Resources.Method_OvenRamp_Header);
            // Row 0 is the initial segment and is formatted with final value and hold time only.
            // Later rows put the rate before those two values. Labels count from 1, so three ramps
            // give rows labelled with 1, 2 and 3. An empty Ramps list still yields a table holding
            // just the header row.
            for (int i = 0; i < oven.Ramps.Count; i++)
            {
                TemperatureRamp ramp = oven.Ramps[i];
                String rampInfo = (i == 0)
                    ? String.Format(Resources.Method_OvenRamp_ValueInitial, ramp.FinalValue.Celsius, ramp.HoldTime.TotalMinutes)
                    : String.Format(Resources.Method_OvenRamp_Value, ramp.Rate.PerMinute.Celsius, ramp.FinalValue.Celsius, ramp.HoldTime.TotalMinutes);
                AddFormattedProperty(rampItems, String.Format(Resources.Method_Row, i + 1), rampInfo);
            }

            FormattedObject rampTable = CreateFormattedObject(Resources.Method_OvenRamps, Type_Table, rampItems);
            // The table must join propItems before the oven section is created, because
            // CreateFormattedObject copies propItems at that point.
            propItems.Add(rampTable);

            FormattedObject ovenItems = CreateFormattedObject(Resources.Method_OvenMethod, Type_DeviceSection, propItems);
            methodItems.Add(ovenItems);
        }


        #endregion 

        #region Inlet Support

        /// <summary>
        /// Shared by SSL and PTV. The enable row is always shown; the setpoint only when
        /// temperature control is enabled.
        /// </summary>
        private void AddInletTemperatureItems(IList items, InletMethod inlet)
        {
            AddFormattedProperty(items, Resources.Method_TemperatureEnable, inlet.TemperatureEnable.ToOnOff());
            if (inlet.TemperatureEnable)
            {
                AddFormattedProperty(items, Resources.Method_Temperature, inlet.Temperature);
            }
        }

        /// <summary>
        /// The two surge rows always come as a pair; the callers decide through IsSurge whether to
        /// call this at all.
        /// </summary>
        private void AddInletSurgeItems(IList items, InletMethod inlet)
        {
            AddFormattedProperty(items, Resources.Method_SurgePressure, inlet.SurgePressure);
            AddFormattedProperty(items, Resources.Method_SurgeDuration, inlet.SurgeDuration);
        }
        /// <summary>
        /// Purge flow and the septum-purge flag are always shown.
        /// </summary>
        private void AddInletPurgeItems(IList items, InletMethod inlet)
        {
            AddFormattedProperty(items, Resources.Method_PurgeFlow, inlet.PurgeFlow);
            AddFormattedProperty(items, Resources.Method_ConstantSeptumPurge, inlet.ConstantSeptumPurge.ToOnOff());
            // StopPurgeTime is listed only without constant septum purge.
            if (!inlet.ConstantSeptumPurge)
            {
                AddFormattedProperty(items, Resources.Method_StopPurgeTime, inlet.StopPurgeTime);
            }
        }

        /// <summary>
        /// Builds a nested Carrier section and appends it as one child of the inlet's rows. Order
        /// inside: mode row, mode-specific rows, then vacuum compensation and gas saver rows, which
        /// follow for every mode.
        /// </summary>
        private void AddInletCarrierItems(IList items, InletMethod inlet)
        {
            ArrayList carrierItems = new ArrayList();

            // The mode row is written first, whatever the mode.
            AddFormattedProperty(carrierItems, Resources.Method_CarrierMode, inlet.CarrierMode.ToStringMsg());
            // A mode not listed in this switch contributes only the mode row before the common
            // rows.
            switch (inlet.CarrierMode)
            {

                // Constant modes show an enable row and, when enabled, a single setpoint.
                case Brimerel.GCMS.GC.CarrierMode.Flow:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierFlowEnable, inlet.FlowEnable.ToOnOff());
                        if (inlet.FlowEnable)
                        {
                            AddFormattedProperty(carrierItems, Resources.Method_CarrierFlow, inlet.ConstantFlow);
                        }
                        break;
                    }
                case Brimerel.GCMS.GC.CarrierMode.Pressure:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierPressureEnable, inlet.PressureEnable.ToOnOff());
                        if (inlet.PressureEnable)
                        {
                            AddFormattedProperty(carrierItems, Resources.Method_CarrierPressure, inlet.ConstantPressure);
                        }
                        break;
                    }
                // Ramped modes replace the single setpoint with a ramp table built like the oven
                // table: header row, row 1 without a rate, later rows with rate, final value and
                // hold time. The whole table is omitted when the enable flag is off.
                case Brimerel.GCMS.GC.CarrierMode.RampedFlow:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierFlowEnable, inlet.FlowEnable.ToOnOff());

                        if (inlet.FlowEnable)
                        {
                            ArrayList rampItems = new ArrayList();

                            AddFormattedProperty(rampItems, Resources.Method_ColumnHeader, Resources.Method_CarrierRampFlow_Header);
                            for (int i = 0; i < inlet.FlowRamps.Count; i++)
                            {
                                VolumeFlowRamp ramp = inlet.FlowRamps[i];
                                String rampInfo = (i == 0)
                                    ? String.Format(Resources.Method_CarrierRampFlow_ValueInitial, ramp.FinalValue.MilPerMinute, ramp.HoldTime.TotalMinutes)
                                    : String.Format(Resources.Method_CarrierRampFlow_Value, ramp.Rate.PerMinute.MilPerMinute, ramp.FinalValue.MilPerMinute, ramp.HoldTime.TotalMinutes);
                                AddFormattedProperty(rampItems, String.Format(Resources.Method_Row, i + 1), rampInfo);
                            }
                            FormattedObject rampTable = CreateFormattedObject(Resources.Method_CarrierRamps, Type_Table, rampItems);
                            carrierItems.Add(rampTable);

                        }
                        break;
                    }
                // Pressure ramps mirror the flow ramps, but every value is read in kPa.
                case Brimerel.GCMS.GC.CarrierMode.RampedPressure:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierPressureEnable, inlet.PressureEnable.ToOnOff());
                        if (inlet.PressureEnable)
                        {
                            ArrayList rampItems = new ArrayList();

                            AddFormattedProperty(rampItems, Resources.Method_ColumnHeader, Resources.Method_CarrierRampPressure_Header);
                            for (int i = 0; i < inlet.PressureRamps.Count; i++)
                            {
                                PressureRamp ramp = inlet.PressureRamps[i];
                                String rampInfo = (i == 0)
                                    ? String.Format(Resources.Method_CarrierRampPressure_ValueInitial, ramp.FinalValue.KPA, ramp.HoldTime.TotalMinutes)
                                    : String.Format(Resources.Method_CarrierRampPressure_Value, ramp.Rate.PerMinute.KPA, ramp.FinalValue.KPA, ramp.HoldTime.TotalMinutes);
                                AddFormattedProperty(rampItems, String.Format(Resources.Method_Row, i + 1), rampInfo);
                            }
                            FormattedObject rampTable = CreateFormattedObject(Resources.Method_CarrierRamps, Type_Table, rampItems);
                            carrierItems.Add(rampTable);
                        }
                        break;
                    }
            }

            // Vacuum compensation and the gas saver flag are shown for every carrier mode.
            AddFormattedProperty(carrierItems, Resources.Method_CarrierVacuumCompensation, inlet.VacuumCompensation.ToOnOff());
            AddFormattedProperty(carrierItems, Resources.Method_CarrierGasSaverEnable, inlet.GasSaverEnable.ToOnOff());
            // Gas saver flow and time are listed only while the gas saver is enabled.
            if (inlet.GasSaverEnable)
            {
                AddFormattedProperty(carrierItems, Resources.Method_CarrierGasSaverFlow, inlet.GasSaverFlow);
                AddFormattedProperty(carrierItems, Resources.Method_CarrierGasSaverTime, inlet.GasSaverTime);
            }


            FormattedObject carrier = CreateFormattedObject(Resources.Method_Carrier, Type_DeviceSection, carrierItems);
            // The carrier section lands at the position in the caller's list where this helper was
            // invoked.
            items.Add(carrier);
        }

        /// <summary>
        /// Nested Backflush section. When backflush is off, only the enable row appears.
        /// </summary>
        private void AddInletBackflushItems(IList items, InletMethod inlet)
        {
            ArrayList backflushItems = new ArrayList();

            AddFormattedProperty(backflushItems, Resources.Method_BackflushEnable, inlet.BackflushEnable.ToOnOff());
            if (inlet.BackflushEnable)
            {
                AddFormattedProperty(backflushItems, Resources.Method_BackflushStartTime, inlet.BackflushStartTime);
                // This row shows the inverse of BackflushUseCustomDuration. With a custom duration
                // it reads off and the duration row follows; without one it reads on and no
                // duration is shown.
                AddFormattedProperty(backflushItems, Resources.Method_BackflushUseGCRunTime, (!inlet.BackflushUseCustomDuration).ToOnOff());
                if (inlet.BackflushUseCustomDuration)
                {
                    AddFormattedProperty(backflushItems, Resources.Method_BackflushDuration, inlet.BackflushCustomDuration);
                }
            }

            FormattedObject backflush = CreateFormattedObject(Resources.Method_Backflush, Type_DeviceSection, backflushItems);
            items.Add(backflush);
        }

        #endregion
        #region Inlet Method Functions

        /// <summary>
        /// SSL inlet section, titled by location. Rows follow a fixed order: mode, temperature,
        /// split flow, then optional splitless time and surge rows, then purge. The nested carrier
        /// and backflush sections come last.
        /// </summary>
        private void AddSSLItems(IList methodItems, SSLMethod ssl, Location location)
        {
            ArrayList propItems = new ArrayList();
            AddFormattedProperty(propItems, Resources.Method_SSLMode, ssl.SplitMode.ToStringMsg());
            // Split mode comes first, then the shared temperature rows.
            AddInletTemperatureItems(propItems, ssl);
            AddFormattedProperty(propItems, Resources.Method_SplitFlowEnable, ssl.SplitFlowEnable.ToOnOff());
            // The split flow value appears only when split flow is enabled.
            if (ssl.SplitFlowEnable)
            {
                AddFormattedProperty(propItems, Resources.Method_SplitFlow, ssl.SplitFlow);
            }

            // IsSplitless and IsSurge are read from the method object and each gates its own rows
            // on its own.
            if (ssl.IsSplitless)
            {
                AddFormattedProperty(propItems, Resources.Method_SplitlessTime, ssl.SplitlessTime);
            }

            if (ssl.IsSurge)
            {
                AddInletSurgeItems(propItems, ssl);
            }

            // The purge rows are flat rows; the carrier and backflush helpers that follow each add
            // one nested section.
            AddInletPurgeItems(propItems, ssl);


            AddInletCarrierItems(propItems, ssl);
            AddInletBackflushItems(propItems, ssl);

            // The location text fills the Method_SSLMethod format, so the two inlet slots get
            // distinct titles.
            String pTVMeth = String.Format(Resources.Method_SSLMethod, location.ToStringMsg());
            FormattedObject sslItems = CreateFormattedObject(pTVMeth, Type_DeviceSection, propItems);

            methodItems.Add(sslItems);
        }

        /// <summary>
        /// PTV inlet section. The opening rows match SSL, and cryogenics rows follow the carrier
        /// section. What comes next depends on IsPTVMode. Outside PTV mode the section ends with a
        /// backflush sub-section as for SSL. In PTV mode the phase settings are listed instead and
        /// there is no backflush sub-section.
        /// </summary>
        private void AddPTVItems(IList methodItems, PTVMethod ptv, Location location)
        {
            ArrayList propItems = new ArrayList();
            AddFormattedProperty(propItems, Resources.Method_PTVMode, ptv.SplitMode.ToStringMsg());
            AddInletTemperatureItems(propItems, ptv);
            AddFormattedProperty(propItems, Resources.Method_SplitFlowEnable, ptv.SplitFlowEnable.ToOnOff());
            if (ptv.SplitFlowEnable)
            {
                AddFormattedProperty(propItems, Resources.Method_SplitFlow, ptv.SplitFlow);
            }

            if (ptv.IsSplitless)
            {
                AddFormattedProperty(propItems, Resources.Method_SplitlessTime, ptv.SplitlessTime);
            }

            if (ptv.IsSurge)
            {
                AddInletSurgeItems(propItems, ptv);
            }

            AddInletPurgeItems(propItems, ptv);
            AddInletCarrierItems(propItems, ptv);

            // The cryogenics enable flag is always shown.
            AddFormattedProperty(propItems, Resources.Method_PTVCryoEnable, ptv.CryogenicsEnable.ToOnOff());
            // Cool stage, threshold and timeout are shown only with cryogenics on.
            if (ptv.CryogenicsEnable)
            {
                AddFormattedProperty(propItems, Resources.Method_PTVCryoCoolStage, ptv.CryogenicsCoolStage.ToStringMsg());
                AddFormattedProperty(propItems, Resources.Method_PTVCryoThreshold, ptv.CryogenicsThreshold);
                AddFormattedProperty(propItems, Resources.Method_PTVCryoTimeout, ptv.CryogenicsTimeout);
            }


            // IsPTVMode picks between the backflush sub-section and the flat list of phase rows
            // below.
            if (!ptv.IsPTVMode)
            {
                AddInletBackflushItems(propItems, ptv);
            }
            else
            {
                // Ramped pressure counts only in splitless operation: UseRampedPressure true with
                // IsSplitless false gives false here. This derived value, not the raw flag, is
                // both displayed and used to gate the inject, evaporation and transfer pressure
                // rows.
                bool useRampedPressure = ptv.UseRampedPressure && ptv.IsSplitless;

                // The three phase flags are always listed in PTV mode, followed by the transfer
                // temperature delay.
                AddFormattedProperty(propItems, Resources.Method_PTVUseEvapPhase, ptv.UseEvaporationPhase.ToYesNo());
                AddFormattedProperty(propItems, Resources.Method_PTVUseCleanPhase, ptv.UseCleaningPhase.ToYesNo());
                AddFormattedProperty(propItems, Resources.Method_PTVUseRampedPressure, useRampedPressure.ToYesNo());
                AddFormattedProperty(propItems, Resources.Method_PTVTransferTemperatureDelay, ptv.TransferTemperatureDelay);

                // IsSolventSplitOrLargeVolume gates the post-cycle temperature mode, inject flow
                // and inject backflush, evaporation flow and cleaning flow.
                if (ptv.IsSolventSplitOrLargeVolume)
                {
                    AddFormattedProperty(propItems, Resources.Method_PTVPostCycleTempMode, ptv.PostCycleTemperatureMode.ToStringMsg());
                }

                // Phases are listed as inject, evaporation, transfer, cleaning. Inside each phase
                // the optional pressure row comes first.
                if (useRampedPressure)
                {
                    AddFormattedProperty(propItems, Resources.Method_PTVInjectPressure, ptv.InjectPressure);
                }
                AddFormattedProperty(propItems, Resources.Method_PTVInjectTime, ptv.InjectTime);
                if (ptv.IsSolventSplitOrLargeVolume)
                {
                    AddFormattedProperty(propItems, Resources.Method_PTVInjectFlow, ptv.InjectFlow);
                    AddFormattedProperty(propItems, Resources.Method_PTVInjectBackflush, ptv.InjectBackflush.ToOnOff());
                }

                // Evaporation rows appear only when that phase is used, in the order pressure,
                // rate, temperature, time, flow.
                if (ptv.UseEvaporationPhase)
                {
                    if (useRampedPressure)
                    {
                        AddFormattedProperty(propItems, Resources.Method_PTVEvapPressure, ptv.EvapPressure);
                    }
                    AddFormattedProperty(propItems, Resources.Method_PTVEvapRate, ptv.EvapRate);
                    AddFormattedProperty(propItems, Resources.Method_PTVEvapTemperature, ptv.EvapTemperature);
                    AddFormattedProperty(propItems, Resources.Method_PTVEvapTime, ptv.EvapTime);
                    if (ptv.IsSolventSplitOrLargeVolume)
                    {
                        AddFormattedProperty(propItems, Resources.Method_PTVEvapFlow, ptv.EvapFlow);
                    }
                }

                // The transfer rows are always shown in PTV mode; only their pressure row is
                // conditional.
                if (useRampedPressure)
                {
                    AddFormattedProperty(propItems, Resources.Method_PTVTransferPressure, ptv.TransferPressure);
                }
                AddFormattedProperty(propItems, Resources.Method_PTVTransferRate, ptv.TransferRate);
                AddFormattedProperty(propItems, Resources.Method_PTVTransferTemperature, ptv.TransferTemperature);
                AddFormattedProperty(propItems, Resources.Method_PTVTransferTime, ptv.TransferTime);

                // Cleaning rows appear only when the cleaning phase is used. Its backflush flag is
                // shown in every volume mode, unlike the cleaning flow.
                if (ptv.UseCleaningPhase)
                {
                    AddFormattedProperty(propItems, Resources.Method_PTVCleanRate, ptv.CleanRate);
                    AddFormattedProperty(propItems, Resources.Method_PTVCleanTemperature, ptv.CleanTemperature);
                    AddFormattedProperty(propItems, Resources.Method_PTVCleanTime, ptv.CleanTime);
                    if (ptv.IsSolventSplitOrLargeVolume)
                    {
                        AddFormattedProperty(propItems, Resources.Method_PTVCleanFlow, ptv.CleanFlow);
                    }
                    AddFormattedProperty(propItems, Resources.Method_PTVCleanBackflush, ptv.CleanBackflush.ToOnOff());
                }
            }

            // The title is built from Method_PTVMethod and the location text, as for SSL.
            String pTVMeth = String.Format(Resources.Method_PTVMethod, location.ToStringMsg());
            FormattedObject ptvItems = CreateFormattedObject(pTVMeth, Type_DeviceSection, propItems);

            methodItems.Add(ptvItems);
        }
        #endregion
        #region Detector Method Functions
        /// <summary>
        /// Same enable/setpoint pattern as the inlet temperature rows, applied to detectors.
        /// </summary>
        private void AddDetectorTemperatureItems(IList items, DetectorMethod detector)
        {
            AddFormattedProperty(items, Resources.Method_TemperatureEnable, detector.TemperatureEnable.ToOnOff());
            if (detector.TemperatureEnable)
            {
                AddFormattedProperty(items, Resources.Method_Temperature, detector.Temperature);
            }
        }

        /// <summary>
        /// The three flags choose which gas blocks a detector type shows. Each shown block is an
        /// enable row plus, when enabled, its flow, in the order air, hydrogen, makeup. FID and NPD
        /// pass all three true, ECD passes makeup only, FPD passes air and hydrogen only. TCD does
        /// not call it.
        /// </summary>
        private void AddDetectorFlowItems(IList items, DetectorMethod detector, bool air, bool hydrogen, bool makeup)
        {
            if (air)
            {
                AddFormattedProperty(items, Resources.Method_AirEnable, detector.AirEnable.ToOnOff());
                if (detector.AirEnable)
                {
                    AddFormattedProperty(items, Resources.Method_AirFlow, detector.AirFlow);
                }
            }
            if (hydrogen)
            {
                AddFormattedProperty(items, Resources.Method_HydrogenEnable, detector.HydrogenEnable.ToOnOff());
                if (detector.HydrogenEnable)
                {
                    AddFormattedProperty(items, Resources.Method_HydrogenFlow, detector.HydrogenFlow);
                }
            }
            if (makeup)
            {
                AddFormattedProperty(items, Resources.Method_MakeupGasEnable, detector.MakeupGasEnable.ToOnOff());
                if (detector.MakeupGasEnable)
                {
                    AddFormattedProperty(items, Resources.Method_MakeupGasFlow, detector.MakeupGasFlow);
                }
            }
        }

        /// <summary>
        /// Closing rows shared by every detector section; TCD adds its polarity row after them.
        /// </summary>
        private void AddDetectorSignalItems(IList items, DetectorMethod detector)
        {
            AddFormattedProperty(items, Resources.Method_AcquireData, detector.AcquireData.ToYesNo());

            // The filter row shows one of two resource texts chosen by UseDigitalFilter, not an
            // on/off value.
            String digitalFilter = detector.UseDigitalFilter ? Resources.SignalProcessing_UseFilter : Resources.SignalProcessing_NoFilter;
            AddFormattedProperty(items, Resources.Method_SignalProcessing, digitalFilter);
        }

        /// <summary>
        /// FID section: flame, temperature, ignition threshold in picoamps, all three gas blocks,
        /// then the signal rows.
        /// </summary>
        private void AddFIDItems(IList methodItems, FIDMethod fid, Location location)
        {
            ArrayList propItems = new ArrayList();
            AddFormattedProperty(propItems, Resources.Method_FlameOn, fid.FlameOn.ToYesNo());
            AddDetectorTemperatureItems(propItems, fid);

            // The threshold is formatted here with its own resource string, not through an
            // AddFormattedProperty overload, because it is passed in picoamps.
            String ignitionThreshold = String.Format(Resources.MethodValue_IgnitionThreshold, fid.IgnitionThreshold.PicoAmps);
            AddFormattedProperty(propItems, Resources.Method_IgnitionThreshold, ignitionThreshold);

            AddDetectorFlowItems(propItems, fid, true, true, true);
            AddDetectorSignalItems(propItems, fid);

            String fidMeth = String.Format(Resources.Method_FIDMethod, location.ToStringMsg());
            FormattedObject fidItems = CreateFormattedObject(fidMeth, Type_DeviceSection, propItems);

            methodItems.Add(fidItems);
        }

        /// <summary>
        /// ECD section: temperature, then reference current in nanoamps, pulse amplitude in volts
        /// and pulse width as its plain microsecond number. Only the makeup gas block is shown.
        /// </summary>
        private void AddECDItems(IList methodItems, ECDMethod ecd, Location location)
        {
            ArrayList propItems = new ArrayList();

            AddDetectorTemperatureItems(propItems, ecd);

            String refCurrent = String.Format(Resources.MethodValue_ECDReferenceCurrent, ecd.ReferenceCurrent.NanoAmps);
            AddFormattedProperty(propItems, Resources.Method_ECDReferenceCurrent, refCurrent);
            String pulseAmp = String.Format(Resources.MethodValue_ECDPulseAmplitude, ecd.PulseAmplitude.Volts);
            AddFormattedProperty(propItems, Resources.Method_ECDPulseAmplitude, pulseAmp);
            String pulseWidth = String.Format(Resources.MethodValue_ECDPulseWidth, ecd.PulseWidthMicroseconds);
            AddFormattedProperty(propItems, Resources.Method_ECDPulseWidth, pulseWidth);

            AddDetectorFlowItems(propItems, ecd, false, false, true);
            AddDetectorSignalItems(propItems, ecd);

            String ecdMeth = String.Format(Resources.Method_ECDMethod, location.ToStringMsg());
            FormattedObject ecdItems = CreateFormattedObject(ecdMeth, Type_DeviceSection, propItems);

            methodItems.Add(ecdItems);
        }

        /// <summary>
        /// NPD section. Unlike the other detectors, its source current row (in amps) comes before
        /// the temperature rows.
        /// </summary>
        private void AddNPDItems(IList methodItems, NPDMethod npd, Location location)
        {
            ArrayList propItems = new ArrayList();

            String sourceCurrent = String.Format(Resources.MethodValue_NPDSourceCurrent, npd.SourceCurrent.Amps);
            AddFormattedProperty(propItems, Resources.Method_NPDSourceCurrent, sourceCurrent);

            AddDetectorTemperatureItems(propItems, npd);

            String polarizationVoltage = String.Format(Resources.MethodValue_NPDPolarizationVoltage, npd.PolarizationVoltage.Volts);
            AddFormattedProperty(propItems, Resources.Method_NPDPolarizationVoltage, polarizationVoltage);

            AddDetectorFlowItems(propItems, npd, true, true, true);
            AddDetectorSignalItems(propItems, npd);

            String npdMeth = String.Format(Resources.Method_NPDMethod, location.ToStringMsg());
            FormattedObject npdItems = CreateFormattedObject(npdMeth, Type_DeviceSection, propItems);

            methodItems.Add(npdItems);
        }

        /// <summary>
        /// TCD section. It has no AddDetectorFlowItems gas blocks; a reference gas enable/flow pair
        /// takes their place.
        /// </summary>
        private void AddTCDItems(IList methodItems, TCDMethod tcd, Location location)
        {
            ArrayList propItems = new ArrayList();


            AddDetectorTemperatureItems(propItems, tcd);



            // Filament power and filament temperature are always listed.
            AddFormattedProperty(propItems, Resources.Method_TCDFilamentPowerOn, tcd.FilamentPowerOn.ToYesNo());
            AddFormattedProperty(propItems, Resources.Method_TCDFilamentTemperature, tcd.FilamentTemperature);
            AddFormattedProperty(propItems, Resources.Method_ReferenceGasEnable, tcd.ReferenceGasEnable.ToOnOff());
            if (tcd.ReferenceGasEnable)
            {
                AddFormattedProperty(propItems, Resources.Method_ReferenceGasFlow, tcd.ReferenceGasFlow);
            }
            // The carrier source row comes before the shared signal rows; the negative polarity
            // row comes after them.
            AddFormattedProperty(propItems, Resources.Method_TCDCarrierSource, tcd.CarrierSource.ToStringMsg());
            AddDetectorSignalItems(propItems, tcd);
            AddFormattedProperty(propItems, Resources.Method_TCDNegativePolarity, tcd.SignalNegativePolarity.ToYesNo());

            String tcdMeth = String.Format(Resources.Method_TCDMethod, location.ToStringMsg());
            FormattedObject tcdItems = CreateFormattedObject(tcdMeth, Type_DeviceSection, propItems);

            methodItems.Add(tcdItems);
        }

        /// <summary>
        /// FPD section: like FID, but with a cell temperature pair and a photomultiplier voltage in
        /// volts, and without the makeup gas block.
        /// </summary>
        private void AddFPDItems(IList methodItems, FPDMethod fpd, Location location)
        {
            ArrayList propItems = new ArrayList();

            AddFormattedProperty(propItems, Resources.Method_FlameOn, fpd.FlameOn.ToYesNo());
            AddDetectorTemperatureItems(propItems, fpd);

            AddFormattedProperty(propItems, Resources.Method_FPDCellTemperatureEnable, fpd.CellTemperatureEnable.ToOnOff());
            if (fpd.CellTemperatureEnable)
            {
                AddFormattedProperty(propItems, Resources.Method_FPDCellTemperature, fpd.CellTemperature);
            }

            String ignitionThreshold = String.Format(Resources.MethodValue_IgnitionThreshold, fpd.IgnitionThreshold.PicoAmps);
            AddFormattedProperty(propItems, Resources.Method_IgnitionThreshold, ignitionThreshold);

            String pmtvoltage = String.Format(Resources.MethodValue_FPDPMTVoltage, fpd.PhotoMultiplierVoltage.Volts);
            AddFormattedProperty(propItems, Resources.Method_FPDPMTVoltage, pmtvoltage);

            AddDetectorFlowItems(propItems, fpd, true, true, false);
            AddDetectorSignalItems(propItems, fpd);

            String fpdMeth = String.Format(Resources.Method_FPDMethod, location.ToStringMsg());
            FormattedObject fpdItems = CreateFormattedObject(fpdMeth, Type_DeviceSection, propItems);

            methodItems.Add(fpdItems);
        }

        #endregion 
        #region Aux Method Functions

        /// <summary>
        /// Aux section collecting heater zones and up to six aux carrier sub-sections, each part
        /// gated by a capability flag on aux. When no flag is set nothing is collected and the
        /// section is left out entirely.
        /// </summary>
        private void AddAuxItems(IList methodItems, AuxMethod aux, HermesConfig config)
        {
            ArrayList propItems = new ArrayList();
            if (aux.HasAuxControlHeater)
            {
                // Two zones per heater type, labelled 1 and 2. TemperatureZone and ValveOvenZone
                // must hold at least two entries when their flag is set.
                for (int i = 0; i < 2; i++)
                {
                    AddFormattedProperty(propItems, String.Format(Resources.Method_AuxTempZoneEnable, i + 1), aux.TemperatureZone[i].Enable.ToOnOff());
                    // A zone's value row appears only when that zone is enabled.
                    if (aux.TemperatureZone[i].Enable)
                    {
                        AddFormattedProperty(propItems, String.Format(Resources.Method_AuxTempZoneValue, i + 1), aux.TemperatureZone[i].Value);
                    }
                }
            }

            if (aux.HasValveOvenHeater)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddFormattedProperty(propItems, String.Format(Resources.Method_ValveOvenZoneEnable, i + 1), aux.ValveOvenZone[i].Enable.ToOnOff());
                    if (aux.ValveOvenZone[i].Enable)
                    {
                        AddFormattedProperty(propItems, String.Format(Resources.Method_ValveOvenZoneValue, i + 1), aux.ValveOvenZone[i].Value);
                    }
                }
            }

            // Indexes 0 to 2 map to Carrier1[0..2] and 3 to 5 map to Carrier2[0..2]. Since i
            // itself is passed on, labels run 1 to 6 across both modules: i = 4 reads Carrier2[1]
            // and is labelled 5. With only Carrier2 present, the labels start at 4.
            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    if (aux.HasAuxCarrier1)
                    {
                        AddAuxCarrierItems(propItems, aux.Carrier1[i], i);
                    }
                }
                else
                {
                    if (aux.HasAuxCarrier2)
                    {
                        AddAuxCarrierItems(propItems, aux.Carrier2[i - 3], i);
                    }
                }
            }

            

            // Leaving out an empty list keeps a titled but empty aux block out of the output.
            if (propItems.Count > 0)
            {
                FormattedObject auxItems = CreateFormattedObject(Resources.Method_AuxMethod, Type_DeviceSection, propItems);
                methodItems.Add(auxItems);
                
            }


        }

        /// <summary>
        /// Same mode-specific layout as the inlet carrier section, but without the vacuum
        /// compensation and gas saver rows. Each aux carrier gets its own sub-section inside the
        /// aux section.
        /// </summary>
        private void AddAuxCarrierItems(IList items, AuxMethod.Carrier carrier, int index) 
        {
            ArrayList carrierItems = new ArrayList();

            AddFormattedProperty(carrierItems, Resources.Method_CarrierMode, carrier.CarrierMode.ToStringMsg());
            switch (carrier.CarrierMode)
            {

                case Brimerel.GCMS.GC.CarrierMode.Flow:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierFlowEnable, carrier.FlowEnable.ToOnOff());
                        if (carrier.FlowEnable)
                        {
                            AddFormattedProperty(carrierItems, Resources.Method_CarrierFlow, carrier.ConstantFlow);
                        }
                        break;
                    }
                case Brimerel.GCMS.GC.CarrierMode.Pressure:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierPressureEnable, carrier.PressureEnable.ToOnOff());
                        if (carrier.PressureEnable)
                        {
                            AddFormattedProperty(carrierItems, Resources.Method_CarrierPressure, carrier.ConstantPressure);
                        }
                        break;
                    }
                // Ramp table built as for inlets: header row, first row without a rate, later rows
                // with rate, final value and hold time.
                case Brimerel.GCMS.GC.CarrierMode.RampedFlow:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierFlowEnable, carrier.FlowEnable.ToOnOff());

                        if (carrier.FlowEnable)
                        {
                            ArrayList rampItems = new ArrayList();

                            AddFormattedProperty(rampItems, Resources.Method_ColumnHeader, Resources.Method_CarrierRampFlow_Header);
                            for (int i = 0; i < carrier.FlowRamps.Count; i++)
                            {
                                VolumeFlowRamp ramp = carrier.FlowRamps[i];
                                String rampInfo = (i == 0)
                                    ? String.Format(Resources.Method_CarrierRampFlow_ValueInitial, ramp.FinalValue.MilPerMinute, ramp.HoldTime.TotalMinutes)
                                    : String.Format(Resources.Method_CarrierRampFlow_Value, ramp.Rate.PerMinute.MilPerMinute, ramp.FinalValue.MilPerMinute, ramp.HoldTime.TotalMinutes);
                                AddFormattedProperty(rampItems, String.Format(Resources.Method_Row, i + 1), rampInfo);
                            }
                            FormattedObject rampTable = CreateFormattedObject(Resources.Method_CarrierRamps, Type_Table, rampItems);
                            carrierItems.Add(rampTable);

                        }
                        break;
                    }
                case Brimerel.GCMS.GC.CarrierMode.RampedPressure:
                    {
                        AddFormattedProperty(carrierItems, Resources.Method_CarrierPressureEnable, carrier.PressureEnable.ToOnOff());
                        if (carrier.PressureEnable)
                        {
                            ArrayList rampItems = new ArrayList();

                            AddFormattedProperty(rampItems, Resources.Method_ColumnHeader, Resources.Method_CarrierRampPressure_Header);
                            for (int i = 0; i < carrier.PressureRamps.Count; i++)
                            {
                                PressureRamp ramp = carrier.PressureRamps[i];
                                String rampInfo = (i == 0)
                                    ? String.Format(Resources.Method_CarrierRampPressure_ValueInitial, ramp.FinalValue.KPA, ramp.HoldTime.TotalMinutes)
                                    : String.Format(Resources.Method_CarrierRampPressure_Value, ramp.Rate.PerMinute.KPA, ramp.FinalValue.KPA, ramp.HoldTime.TotalMinutes);
                                AddFormattedProperty(rampItems, String.Format(Resources.Method_Row, i + 1), rampInfo);
                            }
                            FormattedObject rampTable = CreateFormattedObject(Resources.Method_CarrierRamps, Type_Table, rampItems);
                            carrierItems.Add(rampTable);
                        }
                        break;
                    }
            }

            // The title comes from Method_AuxCarrier with index + 1, so index 0 is shown as 1.
            FormattedObject carrierObj = CreateFormattedObject(String.Format(Resources.Method_AuxCarrier, (index + 1)), Type_DeviceSection, carrierItems);
            items.Add(carrierObj);
        }
        #endregion 

        #region Events Functions
        /// <summary>
        /// Formats one detector event line from run time, detector, location and a parameter text
        /// chosen by the action.
        /// </summary>
        private String GetDetectorEventString(DetectorEvent evt)
        {
            String paramInfo;
            // Autozero has no parameter. Flame shows on/off, NPD shows the source current in amps,
            // and TCD shows a polarity word.
            switch (evt.Action)
            {
                case DetectorEvent.ActionType.Autozero:
                    paramInfo = Resources.Method_Event_DetectorAutozero;
                    break;
                case DetectorEvent.ActionType.Flame:
                    paramInfo = String.Format(Resources.Method_Event_DetectorFlameOnOff, evt.On.ToOnOff());
                    break;
                case DetectorEvent.ActionType.NPD:
                    paramInfo = String.Format(Resources.Method_Event_NPDSourceCurrent, evt.NPDSourceCurrent.Amps);
                    break;
                case DetectorEvent.ActionType.TCD:
                    // For TCD events, On true means negative polarity and false means positive.
                    paramInfo = String.Format(Resources.Method_Event_TCDPolarity, evt.On ? Resources.Polarity_Negative : Resources.Polarity_Positive);
                    break;
                default:
                    paramInfo = null;
                    break;
            }

            // For an unlisted action paramInfo stays null, which String.Format renders as an empty
            // string. The line is still produced with run time, detector and location.
            String info = String.Format(Resources.Method_Event_Detector,
                evt.RunTimeString, evt.Detector.ToStringMsg(), evt.Location.ToStringMsg(), paramInfo);
            return info;
        }

        /// <summary>
        /// Returns null for an action not listed, which makes AddEventsItems drop the event. The
        /// zero-based Index is shown plus one.
        /// </summary>
        private String GetAuxCarrierEventString(AuxCarrierEvent evt)
        {
            String info;
            switch (evt.Action)
            {
                case AuxCarrierEvent.ActionType.OnOff:
                    info = String.Format(Resources.Method_Event_AuxCarrierOnOff, evt.RunTimeString, evt.Index + 1, evt.On.ToOnOff());
                    break;
                case AuxCarrierEvent.ActionType.Pressure:
                    info = String.Format(Resources.Method_Event_AuxCarrierPressure, evt.RunTimeString, evt.Index + 1, evt.Pressure.KPA);
                    break;
                case AuxCarrierEvent.ActionType.Flow:
                    info = String.Format(Resources.Method_Event_AuxCarrierFlow, evt.RunTimeString, evt.Index + 1, evt.Flow.MilPerMinute);
                    break;
                default:
                    info = null;
                    break;
            }

            return info;
        }

        /// <summary>
        /// External events always produce a line: run time, index plus one, and on/off.
        /// </summary>
        private String GetExternalEventString(ExternalEvent evt)
        {
            String info = String.Format(Resources.Method_Event_External, evt.RunTimeString, evt.Index + 1, evt.On.ToOnOff());
            return info;
        }

        /// <summary>
        /// Switching valves show on/off; air-actuated sample valves show their duration in minutes
        /// instead. Other valve types return null and are dropped.
        /// </summary>
        private String GetValveOvenEventString(ValveOvenEvent evt)
        {
            String info;
            switch (evt.ValveType)
            {
                case Brimerel.GCMS.GC.ValveType.Switching:
                    info = String.Format(Resources.Method_Event_ValveOvenSwitching, evt.RunTimeString, evt.Index + 1, evt.On.ToOnOff());
                    break;
                case Brimerel.GCMS.GC.ValveType.AirActuatedSampleValve:
                    info = String.Format(Resources.Method_Event_ValveOvenSampling, evt.RunTimeString, evt.Index + 1, evt.Duration.TotalMinutes);
                    break;
                default:
                    info = null;
                    break;
            }

            return info;
        }

        /// <summary>
        /// Events section: optional tables of default values for external and valve-oven events,
        /// then the run-time event table. Both the event table and this section are always
        /// appended, even with no events.
        /// </summary>
        private void AddEventsItems(IList methodItems, EventsMethod events, HermesConfig config)
        {
            ArrayList methItems = new ArrayList();

            // External-event defaults need both the module and its events in config. Eight entries
            // are always read, so ExternalEventDefaults must hold at least eight values.
            if (config.HasAuxControlModule && config.HasExternalEvents)
            {
                ArrayList initialValues = new ArrayList();
                for (int i = 0; i < 8; i++)
                {
                    AddFormattedProperty(initialValues, String.Format(Resources.Method_ExternalEventInitialValue, i + 1), events.ExternalEventDefaults[i].ToOnOff());
                }
                FormattedObject initialValuesTable = CreateFormattedObject(Resources.Method_ExternalEventsInitial, Type_DeviceSection, initialValues);
                methItems.Add(initialValuesTable);
            }

            // Valve-oven defaults follow the same rule: both config flags are required, and eight
            // entries of ValveOvenEventDefaults are read.
            if (config.HasValveOvenModule && config.HasValveOvenEvents)
            {
                ArrayList initialValues = new ArrayList();
                for (int i = 0; i < 8; i++)
                {
                    AddFormattedProperty(initialValues, String.Format(Resources.Method_ValveOvenEventInitialValue, i + 1), events.ValveOvenEventDefaults[i].ToOnOff());
                }
                FormattedObject initialValuesTable = CreateFormattedObject(Resources.Method_ValveOvenEventsInitial, Type_DeviceSection, initialValues);
                methItems.Add(initialValuesTable);
            }

            ArrayList eventitems = new ArrayList();
            // Each event is dispatched on its runtime type. Unrecognised types, and helpers that
            // return null, give no row.
            for (int i = 0; i < events.Events.Count; i++)
            {
                Event evt = events.Events[i];
                String evtString;
                if (evt is DetectorEvent)
                {
                    evtString = GetDetectorEventString(evt as DetectorEvent);
                }
                else if (evt is AuxCarrierEvent)
                {
                    evtString = GetAuxCarrierEventString(evt as AuxCarrierEvent);
                }
                else if (evt is ExternalEvent)
                {
                    evtString = GetExternalEventString(evt as ExternalEvent);
                }
                else if (evt is ValveOvenEvent)
                {
                    evtString = GetValveOvenEventString(evt as ValveOvenEvent);
                }
                else
                {
                    evtString = null;
                }
                if (evtString != null)
                {
                    // The row label uses the event's position in the full list, not a count of
                    // rows shown, so skipped events leave gaps. A detector event, an unrecognised
                    // event and an external event give rows labelled 1 and 3.
                    AddFormattedProperty(eventitems, string.Format(Resources.Method_RunTimeEventNo, i + 1), evtString);
                }
            }
            // Unlike the ramp tables, this table has no column-header row.
            FormattedObject eventTable = CreateFormattedObject(Resources.Method_RunTimeEvents, Type_Table, eventitems);
            methItems.Add(eventTable);

            // Wraps the default tables and the event table; this is always the last top-level
            // section in Items.
            FormattedObject eventsItems = CreateFormattedObject(Resources.Method_EventsMethod, Type_DeviceSection, methItems);
            methodItems.Add(eventsItems);

        }
        #endregion 
    }
}
