/*
 * Maintains the total injection volume shown to the user, while the GC stores a per-injection
 * volume as an integer percentage of the syringe size. Status updates multiply the per-injection
 * volume by the current inject count. Method transfer divides the requested total by the count
 * after replacing it with the value InjectorDevice.NearestPossibleVolume returns, then writes the
 * percentage into the preflight data. Both paths dereference the Syringe symbol without a check,
 * so it must be assigned before either runs. They also take inject counts from InjectorDevice,
 * unless the symbol is a normal method parameter, in which case the count is fixed at 1.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Toolbox;
using GC7890Helper;
using GC7890Client;
using Agilent.Analytical.WS7890.Client;


namespace GC7890Driver
{
    internal class CmInjectVolumeSymbol : CmDoubleSymbol
    {
        /// <summary>
        /// Dummy value, used only as initialization value
        /// </summary>
        private const double DUMMY_SYRINGE_SIZE = 42.0;
        /// <summary>
        /// Total requested injection vomule
        /// </summary>
        private double m_TotalInjectVolume;
        /// <summary>
        /// Setting this through the property also flags that the next preflight transfer must write
        /// the value; direct writes to the field do not.
        /// </summary>
        internal double TotalDesiredValue
        {
            get { return m_TotalInjectVolume; }
            set { m_TotalInjectVolume = value; m_DoAssignment = true; }
        }

        /// <summary>
        /// While set, the next accepted status update re-derives the desired total from the GC;
        /// Connected sets it again.
        /// </summary>
        bool m_firstUpdate = true;
        /// <summary>
        /// Syringe size seen at the last accepted status update; starts at the fallback size, so a
        /// syringe property without a value does not count as a change.
        /// </summary>
        private double m_OldSyringe = DUMMY_SYRINGE_SIZE;
        /// <summary>
        /// Inject count seen at the last accepted update; starting at 0 makes the first update
        /// count as a change whenever the count read is not 0.
        /// </summary>
        private int m_OldInjectCount = 0;

        private CmDoubleSymbol m_Syringe;
        internal CmDoubleSymbol Syringe
        {
            get { return m_Syringe; }
            set { m_Syringe = value; }
        }
        /// <summary>
        /// Set by TotalDesiredValue and cleared once a transfer has written a value.
        /// </summary>
        private bool m_DoAssignment = false;
        private NumberOfStops m_NumberOfStops;
        /// <summary>
        /// When true, the inject count is always 1 and the desired total is taken from the run
        /// context at every transfer.
        /// </summary>
        private bool m_UseAsNormalMethodParameter;
        private InjectorDevice m_InjectorDevice;

        public CmInjectVolumeSymbol(IDoubleProperty ExistingDoubleProperty, long instrumentMap, NumberOfStops numberOfStops, bool useAsNormalMethodParameter, InjectorDevice injectorDevice)
            : base(ExistingDoubleProperty, instrumentMap)
        {
            m_NumberOfStops = numberOfStops;
            m_UseAsNormalMethodParameter = useAsNormalMethodParameter;
            m_InjectorDevice = injectorDevice;
        }

        /// <summary>
        /// The upper limit is half the syringe property's maximum; minimum, digits and unit come
        /// from the existing inject volume property.
        /// </summary>
        public CmInjectVolumeSymbol(IDDK ddk, IDevice ParentDevice, string sDeviceName, 
                                    string sHelpString, IDoubleProperty injectVolumeSymbol, IDoubleProperty syringeSymbol, 
                                    long instrumentMap,
                                    NumberOfStops numberOfStops, bool useAsNormalMethodParameter, InjectorDevice injectorDevice)
            : base(ddk, ParentDevice, null, sDeviceName, sHelpString, injectVolumeSymbol.DataType.Minimum.Value, syringeSymbol.DataType.Maximum.Value / 2,
                   injectVolumeSymbol.DataType.Digits,  injectVolumeSymbol.DataType.Unit, null, null, instrumentMap)
        {
            m_NumberOfStops = numberOfStops;
            m_UseAsNormalMethodParameter = useAsNormalMethodParameter;
            m_InjectorDevice = injectorDevice;       
        }

        /// <summary>
        /// Updates the Symbol value by reading the value of a method struct
        /// </summary>
        /// <param name="GCStatusInformation">The current method status read from GC by GCMethodStatusChecker</param>
        /// <returns>True</returns>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            // Without an update qualifier there is nothing to read, so the symbol keeps its value.
            if (string.IsNullOrEmpty(m_sReflectionPropertyUpdateQualifier))
            {
                return true;
            }

            int rawState;
            lock (m_ReflectionStringAccessMutex)
            {
                PropertyReflector<int> pr = new PropertyReflector<int>();
                rawState = pr.GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }

            // A refresh happens when the raw percentage, the syringe size or the inject count
            // differs from what was last applied.
            bool newValue = !(m_CurrentValue.HasValue && m_CurrentValue.Value == rawState);
            bool syringeChanged = !(m_OldSyringe == (m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE));
            int injectCount = 1;
            if (!m_UseAsNormalMethodParameter)
            {
                injectCount = m_InjectorDevice.GetInjectCountUsed();
            }
            bool injectCountChanged = !(m_OldInjectCount == injectCount);

            if (newValue || syringeChanged || injectCountChanged)
            {
                m_OldSyringe = m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE;
                m_CurrentValue = (double)rawState;
                m_OldInjectCount = injectCount;

                double readValue;
                // Example: a raw 20 with a syringe of 10 gives 2.0 per injection; with an inject
                // count of 3 the property shows 6.0, after the unit conversion from driver to
                // symbol units.
                readValue = ConvertRelative((double)m_CurrentValue, ConvertDirection.FROM_GC);
                readValue = UnitConverter.ConvertValue(readValue, m_sDriverUnit, m_sSymbolUnit);
                m_DoubleProperty.Update(readValue * m_OldInjectCount);

                // A change in the raw value alone leaves the desired total as it was. It is
                // re-derived only on the first update after construction or Connected, or when the
                // syringe or the count changed.
                if (m_firstUpdate || syringeChanged || injectCountChanged)
                {
                    // update desired volume to read absolute value
                    m_TotalInjectVolume = readValue * m_OldInjectCount;
                }

                m_firstUpdate = false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the argument check fails or when a manual run holds no assignment for
        /// this property; otherwise it returns true, even when nothing was written.
        /// </summary>
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                {
                    return false;
                }

                // In a manual run the first matching assignment step becomes the desired total,
                // which also flags the write below.
                if (Data.PreflightEventArguments.RunContext.IsManual)
                {
                    bool hasPAssStep = false;
                    foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                    {
                        IPropertyAssignmentStep asstStep = step as IPropertyAssignmentStep;
                        if (asstStep != null && asstStep.Property == m_DoubleProperty)
                        {
                            hasPAssStep = true;
                            IDoublePropertyValue value = asstStep.Value as IDoublePropertyValue;
                            TotalDesiredValue = value.Value.Value;
                            break;
                        }
                    }
                    if (!hasPAssStep)
                    {
                        return false;
                    }
                }

                // Outside normal-parameter mode, a write happens only when a total has been set
                // since the last transfer.
                if (m_DoAssignment || m_UseAsNormalMethodParameter)
                {
                    if (m_UseAsNormalMethodParameter)
                    {
                        TotalDesiredValue = Preflighting.GetPgmOrActualValue(Data.PreflightEventArguments.RunContext,
                                                                             m_DoubleProperty);
                    }
                    m_DoAssignment = false;

                    int injectCount = 1;
                    if (!m_UseAsNormalMethodParameter)
                    {
                        injectCount = m_InjectorDevice.GetInjectCount(Data.PreflightEventArguments.RunContext);
                    }

                    // The syringe size here comes from the run context, while ConvertRelative
                    // below uses the syringe property's current value.
                    double syringeSize = Preflighting.GetPgmOrActualValue(Data.PreflightEventArguments.RunContext, m_Syringe.DoubleProperty);

                    // Any difference above 1e-10 between the returned volume and the requested
                    // total is audited, with the message chosen by mode.
                    double nearestVol = InjectorDevice.NearestPossibleVolume(TotalDesiredValue, injectCount, syringeSize, m_NumberOfStops);
                    if (Math.Abs(nearestVol - TotalDesiredValue) > 1e-10)
                    {
                        if (m_UseAsNormalMethodParameter)
                        {
                            m_ParentDevice.AuditMessage(AuditLevel.Normal,
                               string.Format(Properties.Resources.MSG_OTHER_VALUE,
                                             DoubleProperty.Name,
                                             nearestVol,
                                             TotalDesiredValue));
                        }
                        else
                        {
                            m_ParentDevice.AuditMessage(AuditLevel.Normal,
                                string.Format(Properties.InjectorResources.MSG_USED_OTHER_VOLUME,
                                              TotalDesiredValue, nearestVol));
                        }
                    }
                    m_DoubleProperty.Update(nearestVol);
                    m_TotalInjectVolume = nearestVol;
                    // Example: a total of 6.0 over 3 injections with a syringe of 10 gives 2.0,
                    // then 20 percent; Convert.ToInt32 rounds to the nearest integer, with ties
                    // going to even.
                    double finalVol = UnitConverter.ConvertValue(nearestVol / injectCount, m_sSymbolUnit, m_sDriverUnit);
                    finalVol = ConvertRelative(finalVol, ConvertDirection.TO_GC);
                    PropertyReflector<int> pr = new PropertyReflector<int>();
                    pr.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, Convert.ToInt32(finalVol));

                    SetOldValueNullIfNeeded(finalVol);
                }
            }
            return true;
        }

        /// <summary>
        /// Converts between an absolute volume and a percentage of the syringe size. When the
        /// syringe property has no value, it falls back to the fixed dummy size.
        /// </summary>
        private double ConvertRelative(double input, ConvertDirection dir)
        {
            double syringeSize = m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE;

            switch (dir)
            {
                case ConvertDirection.FROM_GC:
                    return input / 100.0 * syringeSize;
                case ConvertDirection.TO_GC:
                    return input / syringeSize * 100.0;
                default:
                    return double.NaN;
            }
        }

        private enum ConvertDirection
        {
            FROM_GC,
            TO_GC
        }

        /// <summary>
        /// Clears the cache and re-arms the first-update flag, so the next status read refreshes
        /// the display and re-derives the desired total.
        /// </summary>
        internal void Connected()
        {
            m_firstUpdate = true;
            m_CurrentValue = null;
        }
    }
}
