using System;
using System.Linq;
using GC7890Toolbox;
using GC7890Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Driver.Properties;
using Agilent.Analytical.WS7890.Client;
using GC7890Helper;
using GC7890Communication;


namespace GC7890Driver
{
    /// <summary>
    /// A class to handle the gc int, uint and ulong symbols.
    /// CmDoubleGcIntSymbol extends CmDoubleSymbol class and does not contain
    /// the ramp step create and reflection method qualifier for ramp step.
    /// </summary>
    class CmDoubleGcIntSymbol : CmDoubleSymbol
    {
        /// <summary>
        ///  Take/create a driver symbol for the object. 
        /// </summary>
        /// <param name = "ddk">DDK pointer</param>
        /// <param name = "ParentDevice">Parent device of the object in Chromeleon view</param>
        /// <param name = "StandardPropID">if this object corresponds to a chromeleon standard symbol 
        /// this is its ID otherwise it should be NULL</param> 
        /// <param name = "sDeviceName">name in Chromeleon view</param>
        /// <param name = "sHelpString">help information text for the method editor and audit</param>
        /// <param name = "Min">minimum allowed value</param>
        /// <param name = "Max">maximum value</param>
        /// <param name = "Digits">number of digit after '.'</param>
        /// <param name = "sSymbolUnit">unit for presentation within Chromeleon. e.g. %</param>
        /// <param name = "sDriverUnit">unit for presentation within the driver and towards the GC. e.g. KPa</param>
        /// <param name = "sNamedNames">named value name</param>
        /// <param name = "sNamedValues">named value content, must be integers</param>
        /// <param name="instrumentMap"> a bit mask to define in what instruments this symbol might be created</param>
        public CmDoubleGcIntSymbol(IDDK ddk, IDevice ParentDevice, StandardPropertyID? StandardPropID,
            string sDeviceName, string sHelpString, double Min, double Max, int Digits, 
            string sSymbolUnit, string sDriverUnit, string[] sNamedNames, System.Array sNamedValues, long instrumentMap)
            : base(ddk, ParentDevice, StandardPropID, sDeviceName, sHelpString, Min, Max, Digits, sSymbolUnit, sDriverUnit, sNamedNames, sNamedValues, instrumentMap)
        {
        }

        /*! Takes list of events and sets up value update.*/
        public override bool UpdateSymbolValue(Object GCStatusInformation)
        {
            // The GC reports this value as an integer, so it is read through an int reflector
            // rather than the double? one used by the base class.
            int iValue = 0;
            lock (m_ReflectionStringAccessMutex)
            {
                // Argument check and reflection read stay inside the lock because
                // ClearAllReflectionStrings can null the qualifier from another thread.
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                    return false;
                //the user has selected in the instrument's .ini file to take the GC's nominals for
                //the workstation method entries -> update these values
                iValue = new PropertyReflector<int>()
                    .GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }
            
            // Only pushes to Chromeleon when the value changed or nothing was reported before,
            // avoiding redundant symbol updates on every status packet.
            if( !m_OldValue.HasValue || m_OldValue.Value != iValue )
            {
                m_OldValue = iValue;
                // Converts from the driver unit the GC uses to the unit shown in Chromeleon.
                double dValue = UnitConverter.ConvertValue(iValue, m_sDriverUnit, m_sSymbolUnit);
                m_DoubleProperty.Update(dValue);
            }
            return true;
        }

        /*! Transforms PropertyAssignments found in method into a GC method.*/
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                    return false;

                //check all steps of the method preflighted from chromeleon
                foreach (var Step in Data.PreflightEventArguments.RunContext.ProgramSteps)
                {
                    //look for our property assignments
                    IPropertyAssignmentStep PropertyAssignStep = Step as IPropertyAssignmentStep;
                    // Reference comparison: only steps assigning this exact property instance are
                    // handled. Several matching steps each overwrite the method value, so the last
                    // one wins.
                    if (null != PropertyAssignStep
                        && PropertyAssignStep.Property == m_DoubleProperty)
                    {//the instrument's workstation method contains create this step and 
                        // contains information regardinmg the instrument item represented via this class
                        //found an entry in the chromeleon version of the method for our symbol
                        double dNewValue = UnitConverter.ConvertValue(
                            (PropertyAssignStep.Value as IDoublePropertyValue).Value.Value, m_sSymbolUnit, m_sDriverUnit);
                        //pack into method. The chromeleon symbol type is double'd so no integer loss here
                        //chromeleon symbols are double: transfer to value to an integer
                        new PropertyReflector<int>()
                            .AssignPropertyValueByReflection(m_sReflectionPropertyAssignmentQualifier, Data, Convert.ToInt32(dNewValue));
                        // Convert.ToInt32 rounds to the nearest even integer on .5, so 2.5 becomes
                        // 2 and 3.5 becomes 4; values outside the Int32 range throw
                        // OverflowException.
                        SetOldValueNullIfNeeded(dNewValue);
                        // Dependent symbols are notified as a plain assignment (false), not a
                        // ramp.
                        InvokeDependendPropertyCallbacks(Data, false);
                    }
                }
            }
            return true;
        }

    }
}
