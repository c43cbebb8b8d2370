/*
 * Presents an air gap volume in microliters, while the GC holds it as an integer scaled against
 * the syringe size of the Syringe symbol. Status updates convert the GC value back to microliters
 * whenever it or the syringe size changes. They audit a message when the GC reports a value other
 * than the one the program requested. Program transfer does the reverse conversion and records the
 * requested value for that comparison.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using CmHelpers;
using GC7890Toolbox;
using GC7890Helper;

namespace GC7890Driver
{
    class CmAirGapSymbol : CmDoubleSymbol
    {
        /// <summary>
        /// Last microliter value taken from a program assignment; status updates compare against
        /// it.
        /// </summary>
        private double m_DesiredValue;
        private CmDoubleSymbol m_Syringe;

        //this is a dummy value that is used to prevent exceptions below if the syringe is set to null by the driver
        private const double DUMMY_SYRINGE_SIZE = 42.0;

        /// <summary>
        /// Suppresses the mismatch message on the first status update.
        /// </summary>
        private bool m_FistUpdate = true;
        /// <summary>
        /// Syringe size used for the last conversion, so a syringe change alone triggers
        /// reconversion of an unchanged GC value.
        /// </summary>
        private double m_OldSyringe = DUMMY_SYRINGE_SIZE;

        public CmAirGapSymbol(IDDK ddk, IDevice ParentDevice, string sDeviceName, string sHelpString, double min, double max, long instrumentMap) :
            base(ddk, ParentDevice, null, sDeviceName, sHelpString, min, max, 2, "µl", "µl", null, null, instrumentMap) { }

        /// <summary>
        /// Must be set before updates or transfers run, since both read its value.
        /// </summary>
        internal CmDoubleSymbol Syringe { set { m_Syringe = value; } get { return m_Syringe; } }

        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            if (string.IsNullOrEmpty(m_sReflectionPropertyUpdateQualifier))
                return true; // not needed so OK

            int gcValue;
            lock (m_ReflectionStringAccessMutex)
                gcValue = new PropertyReflector<int>().GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);

            double syringe = m_Syringe.DoubleProperty.Value ?? DUMMY_SYRINGE_SIZE;


            // A reconversion happens when the GC value is new or different, or when the syringe
            // size changed.
            var gcNewValue = !GCValue.HasValue || GCValue.Value != gcValue;
            var newSyringe = this.m_OldSyringe != syringe;

            if (gcNewValue || newSyringe)
            {
                this.m_OldSyringe = syringe;
                GCValue = gcValue;
                double value = ConvertGCtoCM((double)GCValue, m_Syringe.DoubleProperty);
                value = Math.Round(value, 2);
                m_DoubleProperty.Update(value);

                // Half of the smallest displayed step, e.g. 2 digits give 0.005; smaller
                // differences from the desired value count as equal.
                double step = Math.Pow(10.0, -m_DoubleProperty.DataType.Digits) / 2.0;
                bool notSameValue = Math.Abs(value - m_DesiredValue) >= step;
                // Only a changed GC value after the first update can raise the message; a syringe
                // change alone cannot.
                if (notSameValue && !m_FistUpdate && gcNewValue)
                    m_ParentDevice.AuditMessage(AuditLevel.INFORMATION, string.Format(Properties.Resources.MSG_OTHER_VALUE, m_DoubleProperty.Name, m_DesiredValue, value));
                m_FistUpdate = false;
            }
            return true;
        }

        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data) == false)
                    return false;

                foreach (IProgramStep step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
                    if (assignment == null)
                        continue;
                    if (assignment.Property == m_DoubleProperty)
                    {
                        // For example, 2 µl on a 10 µl syringe becomes 20 and is sent as an
                        // integer.
                        double value = (assignment.Value as IDoublePropertyValue).Value.Value;
                        m_DesiredValue = value;
                        value = ConvertCMtoGC(value, m_Syringe.DoubleProperty);
                        PropertyReflector<int> pr = new PropertyReflector<int>();
                        // Adding 0.5 before the cast rounds half up for non-negative values, e.g.
                        // 20.6 gives 21.
                        pr.AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, (int)(value + 0.5));

                        SetOldValueNullIfNeeded(value);

                        InvokeDependendPropertyCallbacks(Data, false);
                    }
                }
            }
            return true;
        }

        // CM value to gc
        public static double ConvertCMtoGC(double cmValue, IDoubleProperty syringeSize)
        {
            // Expresses the volume as a percentage of the syringe size, falling back to the dummy
            // size when none is set.
            return cmValue * 100.0 / (syringeSize.Value ?? DUMMY_SYRINGE_SIZE);
        }

        // gc value to CM
        public static double ConvertGCtoCM(double gcValue, IDoubleProperty syringeSize)
        {
            // Inverse of ConvertCMtoGC, e.g. 20 on a 10 µl syringe gives 2 µl.
            return gcValue * (syringeSize.Value ?? DUMMY_SYRINGE_SIZE) / 100.0;
        }
    }
}
