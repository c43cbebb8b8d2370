/*
 * Exposes one string-typed property of a fixed maximum length and keeps it in step with the GC in
 * both directions. The property is created under a parent struct or, failing that, a parent
 * device. Construction creates the property at once. UpdateSymbolValue reads the current string
 * from the status object by reflection under the shared lock and updates the property only when
 * the value differs. The preflight transfer walks the program steps in order, writes each
 * assignment of this property back by reflection, and then runs the dependent-property callbacks.
 */
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GC7890Helper;

using GC7890Toolbox;

using IDevice = Mivotor.Torrerix.Symbols.IDevice;

namespace GC7890Driver
{
    class CmStringSymbol : BaseCmSymbol
    {
        /// <summary>
        /// Stays null until CreateSymbol runs; IsMyProperty and both update paths compare against
        /// this instance.
        /// </summary>
        protected IStringProperty m_StringProperty;
        /// <summary>
        /// Maximum string length handed to the DDK when the string data type is created.
        /// </summary>
        protected int m_StringLength;

        public IStringProperty StringProperty => m_StringProperty;

        public CmStringSymbol(IDDK ddk, IDevice ParentDevice, string sDeviceName, string sHelpString, int stringLength)
            : base(ddk, ParentDevice, default, sDeviceName)
        {
            m_sHelpString = sHelpString;
            m_StringLength = stringLength;
            // Must follow the two assignments above, because CreateSymbol reads m_sHelpString and
            // m_StringLength.
            CreateSymbol();
        }

        /// <summary> Update the CM symbol at the end of a scan </summary>
        /// <param name="GCStatusInformation"> GC/WS status information object </param>
        /// <returns> <c>true</c> if symbols updated successfully, <c>false</c> otherwise </returns>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            string newValue;

            // Only the argument check and the reflection read are inside the lock; the comparison
            // and property update run after it is released.
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                    return false;

                newValue = new PropertyReflector<string>().GetPropertyValueByReflection(
                                m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }

            // Equal values are skipped, so an unchanged reflected string causes no update call.
            if (m_StringProperty.Value != newValue)
                m_StringProperty.Update(newValue);

            return true;
        }

        /// <summary> Transfer the Preflight string value to the GC/WS object. </summary>
        /// <param name="Data"> The data for the preflight gc method. </param>
        /// <returns> <c>true</c> if assignment succeeded; <c>false</c> otherwise. </returns>
        public override bool OnTransferPreflightToRun_PropertyAssignment(PreflightData Data)
        {
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_OnTransferPreflightToRun_PropertyAssignment(Data))
                    return false;

                // Set once any port or device broadcast step has been passed and never cleared, so
                // it holds for every later step in the loop.
                bool processingThisPort = false;
                foreach (IProgramStep programStep in Data.PreflightEventArguments.RunContext.ProgramSteps) //use this because the sequence of different properties is important
                {
                    if (programStep is IBroadcastStep bcastThisPort)
                        if (bcastThisPort.Broadcast == Broadcast.ForPort || bcastThisPort.Broadcast == Broadcast.ForDevice)
                            processingThisPort = true;

                    if (programStep is IPropertyAssignmentStep assignmentStep)
                        if (assignmentStep.Property == m_StringProperty)
                        {
                            // For an event-type symbol, the first assignment of this property met
                            // after such a broadcast ends the whole loop, so neither it nor any
                            // later assignment is written.
                            if (SemanticType == BaseCmSymbol.semanticType.EVENT & processingThisPort) //ignore external events for this port
                                break;

                            // The cast relies on this property having been created with a string
                            // data type.
                            var stringPropertyValue = (IStringPropertyValue)assignmentStep.Value;
                            var reflector = new PropertyReflector<string>();

                            AssignProperyValue<string>(m_sReflectionPropertyAssignmentQualifier, Data,
                                                        stringPropertyValue.Value, reflector, m_StringProperty);
                            // Runs after every matching assignment, so a program that assigns this
                            // property twice triggers the callbacks twice.
                            InvokeDependendPropertyCallbacks(Data, false); //examine also the broadcastleveling where there is no Bcast step!
                        }
                }
            }
            return true;
        }

        protected override bool IsMyProperty(IProperty property)
        {
            return m_StringProperty == property;
        }

        protected override double GetValueInDriverUnits(IPropertyValue propertyValue)
        {
            // A string has no numeric driver-unit form, so every value yields 0.
            return 0;
        }

        /// <summary>
        /// Create the symbols for the device and the properties.
        /// </summary>
        /// <returns>success</returns>
        public override bool CreateSymbol()
        {
            if (m_DDK is null)
                return false;

            var dataType = m_DDK.CreateString(m_StringLength);

            // A parent struct takes precedence; the device is used only when no struct is set.
            if (m_ParentStruct != null)
            {
                // Without a standard ID a named property is created with its help text; with one,
                // the standard property is created and the help text is set afterwards, since
                // CreateStandardProperty takes no help text.
                if (!m_StandardPropertyID.HasValue)
                    m_StringProperty = m_ParentStruct.CreateProperty(m_sDeviceName, m_sHelpString, dataType);
                else
                {
                    m_StringProperty = m_ParentStruct.CreateStandardProperty(m_StandardPropertyID.Value, dataType);
                    m_StringProperty.HelpText = m_sHelpString;
                }
            }
            else
            if (m_ParentDevice != null)
            {
                if (!m_StandardPropertyID.HasValue)
                    m_StringProperty = m_ParentDevice.CreateProperty(m_sDeviceName, m_sHelpString, dataType);
                else
                {
                    m_StringProperty = m_ParentDevice.CreateStandardProperty(m_StandardPropertyID.Value, dataType);
                    m_StringProperty.HelpText = m_sHelpString;
                }
            }

            m_StringProperty.AuditLevel = AuditLevel.BelowInfo;
            AddPropertySymbol(m_StringProperty);

            // The base work runs last, after the property has been registered through
            // AddPropertySymbol.
            return base.CreateSymbol();
        }
    }
}
