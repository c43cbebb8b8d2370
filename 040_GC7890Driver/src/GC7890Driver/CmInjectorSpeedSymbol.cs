/*
 * Shows the injector speed in µl/min, while the GC stores an integer that is inversely
 * proportional to the speed for a given syringe size; named Slow and Fast settings are accepted as
 * well. Named settings travel as symbol values below zero whose negation is the raw GC value, so
 * both directions check the sign, or look up the negation, before converting. Status updates
 * derive the displayed speed and audit when it differs from the last requested speed. Method
 * transfer converts each assignment step and writes the integer into the preflight data. The
 * Syringe symbol must be assigned before either path runs.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Toolbox;
using GC7890Helper;
using GC7890Client;

namespace GC7890Driver
{
    internal class CmInjectorSpeedSymbol : CmDoubleSymbol
    {
        /// <summary>
        /// Last speed requested by an assignment step, in symbol units; the audit compares it with
        /// the read-back speed.
        /// </summary>
        private double m_DesiredValue = 0;
        private const double DUMMY_SYRINGE_SIZE = 42.0;
        private CmDoubleSymbol m_Syringe;
        internal CmDoubleSymbol Syringe
        {
            get { return m_Syringe; }
            set { m_Syringe = value; }
        }
        bool m_FistUpdate = true;
        /// <summary>
        /// Syringe size at the last accepted update; a change here forces a refresh even when the
        /// raw value is unchanged.
        /// </summary>
        private double m_OldSyringe = DUMMY_SYRINGE_SIZE;

        /// <summary>
        /// Symbol and driver units are both µl/min, and the Slow and Fast names pair with
        /// slowFastValue by position.
        /// </summary>
        public CmInjectorSpeedSymbol(IDDK ddk, IDevice ParentDevice, string sDeviceName, string sHelpString, double min, double max, int[] slowFastValue, long instrumentMap)
            : base(ddk, ParentDevice, null, sDeviceName, sHelpString, min, max, 1, "µl/min", "µl/min", new string[] { "Slow", "Fast" }, slowFastValue, instrumentMap)
        { }

        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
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

            bool newValue = !(m_CurrentValue.HasValue && m_CurrentValue.Value == rawState);
            bool syringeChanged = !(m_OldSyringe == (m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE));
            if (newValue || syringeChanged)
            {
                m_OldSyringe = m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE;
                m_CurrentValue = (double)rawState;

                double convertedValue;
                // CM already has slow/fast speed value set due to having custom name
                if (Array.Exists<int>((int[])m_sNamedValues, delegate(int value) { return value == -m_CurrentValue.Value; }))
                {
                    convertedValue = -m_CurrentValue.Value;
                }
                else
                {
                    // A raw value of zero makes ConvertCmGC throw, and the property then keeps its
                    // current value, or 0 when it has none.
                    try
                    {
                        convertedValue = ConvertCmGC((double)m_CurrentValue, m_OldSyringe);
                    }
                    catch
                    {
                        convertedValue = m_DoubleProperty.Value.GetValueOrDefault();
                    }
                }
                // Rounded to one decimal before it is displayed and compared.
                convertedValue = Math.Round(convertedValue, 1);
                m_DoubleProperty.Update(convertedValue);

                // Audits only when the raw value itself changed, not merely the syringe, and never
                // on the first update.
                if (Math.Abs(convertedValue - m_DesiredValue) > 10 * double.Epsilon && !m_FistUpdate && newValue)
                {
                    m_ParentDevice.AuditMessage(AuditLevel.Normal,
                                string.Format(Properties.Resources.MSG_OTHER_VALUE,
                                              DoubleProperty.Name,
                                              m_DesiredValue,
                                              convertedValue));
                }
                m_FistUpdate = false;
            }
            return true;
        }

        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                {
                    return false;
                }

                // Every matching assignment step is processed, and each overwrites the desired
                // speed and writes its own value.
                foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    IPropertyAssignmentStep asstStep = step as IPropertyAssignmentStep;
                    if (asstStep != null && asstStep.Property == m_DoubleProperty)
                    {
                        double value = (asstStep.Value as IDoublePropertyValue).Value.Value;
                        m_DesiredValue = value;
                        double converted = 0;
                        // Example: a symbol value of -v sends v to the GC unchanged.
                        if (value < 0) // slow/fast
                        {
                            converted = -value;
                        }
                        else // real speed
                        {
                            converted = UnitConverter.ConvertValue(value, m_sSymbolUnit, m_sDriverUnit);
                            // Example: a syringe of 10 and a speed of 100 give 6000 × 10 / 100 =
                            // 600. On a zero speed only a warning is audited, and the
                            // unit-converted speed is written as is.
                            try
                            {
                                converted = ConvertCmGC(converted, m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE);
                            }
                            catch
                            {
                                m_ParentDevice.AuditMessage(AuditLevel.Warning, Properties.InjectorResources.MSG_DIVISION_BY_ZERO);
                            }
                        }

                        PropertyReflector<int> pr = new PropertyReflector<int>();
                        // The cast truncates toward zero.
                        pr.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, (int)converted);

                        SetOldValueNullIfNeeded(converted);
                        InvokeDependendPropertyCallbacks(Data, false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same formula in both directions, since 6000 × size / x is its own inverse
        /// for a fixed size; inputs within 10 epsilon of zero throw instead of dividing.
        /// </summary>
        private double ConvertCmGC(double input, double syringeSize)
        {
            if (Math.Abs(input) >= 10 * double.Epsilon)
            {
                return (6000.0 * syringeSize) / input;
            }
            else
            {
                throw new Exception();
            }
        }
    }
}
