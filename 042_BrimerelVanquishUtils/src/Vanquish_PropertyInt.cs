using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// VanquishProperty integrates a chromeleon APIs property dealing with a int
    /// value into the Vanquish infrastructure. It provides all the methods to interact with a int property.
    /// </summary>
    public class Vanquish_PropertyInt : IVanquish_Property
    {

        /// <summary>
        /// The integer variant uses whole-number arithmetic throughout. The device integer is
        /// (value + Offset) * Factor, and a reply is read back as device integer / Factor - Offset.
        /// The division truncates toward zero. With Offset 2 and Factor 10, 5 is sent as 70, and
        /// replies of 70 and 79 both read back as 5. Factor must be non-zero, because a zero
        /// divisor throws DivideByZeroException on every reply.
        /// </summary>
        private ITypeInt m_MyIntType;                              ///< the typeint property itself
        protected IIntProperty m_MyProperty;                       /// the property itself
        protected IVanquish_CommunicationLink m_CommLink = null;   /// the link to communicate with the device where this property is attached to
        protected string m_InternalName;                           /// the name of the property in the device
        protected int m_Offset = 0;                                /// having to use an offset to get to the value used by the device
        protected int m_Factor = 1;                                /// a eventually needed factor to multiply values with
        protected int m_IndexInList;                               /// if this property is a list, which index, -1 if not a list

        protected bool m_ignoreCorrupt = false;                    ///< corrupted messages with correct values can be ignored by that param
        protected bool m_ignoreUnsolicitedErrPackages = false;     /// unsolicited error packages are not written to the audit trail

        /// <summary>
        /// property
        /// </summary>
        public IIntProperty Property
        {
            get { return m_MyProperty; }
        }

        /// <summary>
        /// When set, a Corrupt result to a set command is treated like a success, and its value is
        /// parsed if possible.
        /// </summary>
        public bool IgnoreCorrupt
        {
            set { m_ignoreCorrupt = value; }
        }

        /// <summary>
        /// set to true if unsolicited error packages are to be ignored
        /// </summary>
        public bool IgnoreErrorPackages
        {
            set { m_ignoreUnsolicitedErrPackages = value; }
        }

        /// <summary>
        /// Constructor for creating symbol structure of the int property
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        public Vanquish_PropertyInt(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, int min, int max)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, null, null, null);
        }

        /// <summary>
        /// Constructor for creating symbol structure of the int property
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="unit">unit </param>
        public Vanquish_PropertyInt(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, int min, int max, string unit)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, unit, null, null);
        }

        /// <summary>
        /// Constructor for creating symbol structure of the int property with enum values
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="unit">unit </param>
        /// <param name="enumValues">named values for this type of property</param>
        public Vanquish_PropertyInt(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, int min, int max, string unit, int[] enumValues)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, unit, null, enumValues);
        }

        /// <summary>
        /// Constructor for creating symbol structure of the int property with enum values
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="unit">unit </param>
        /// <param name="enumType">the enum type </param>
        public Vanquish_PropertyInt(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, int min, int max, string unit, Type enumType)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, unit, enumType, null);

        }

        /// <summary>
        /// required for the ONlyNamedValues property
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="enumType">the enum type </param>
        public Vanquish_PropertyInt(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, Type enumType)
        {
            // determine min max by enum
            Array myValues = Enum.GetValues(enumType);
            // The enum must have at least one member; GetValue(0) throws on an empty one. Min and
            // max become the smallest and largest member values, so the range covers every name.
            int min = Convert.ToInt32(myValues.GetValue(0));
            int max = min;

            for (int i = 1; i < myValues.Length; ++i)
            {
                int awert = Convert.ToInt32(myValues.GetValue(i));
                if (min > awert)
                    min = awert;
                if (max < awert)
                    max = awert;
            }

            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, null, enumType, null);
            // This is set after CreateSymbol because the type only exists once it has run.
            // Afterwards only the named values are accepted.
            if (m_MyIntType != null)
                m_MyIntType.NamedValuesOnly = true;
        }

        /// <summary>
        /// constructs the class with an preexsting symbol structure
        /// </summary>
        /// <param name="prop">the symbol wich should be contained in the vanquish property</param>
        public Vanquish_PropertyInt(IIntProperty prop)
        {
            // Wraps a symbol created elsewhere. Until InitSymbol gives an internal name, no
            // package is claimed and SendNewValue only writes to the symbol.
            m_MyProperty = prop;
            m_MyIntType = prop.DataType;

            m_CommLink = null;
            m_InternalName = string.Empty;
            m_ignoreCorrupt = false;
            m_ignoreUnsolicitedErrPackages = false;
            m_Offset = 0;
            m_Factor = 1;
        }

        /// <summary>
        /// do not ever call this
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="unit">unit </param>
        /// <param name="enumType">the enum type </param>
        /// <param name="namedValues">named values for this type of property</param>
        private void CreateSymbol(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString, AuditLevel level,
            int min, int max, string unit, Type enumType, int[] namedValues)
        {
            // An enum type takes precedence over namedValues. Enum.GetNames and Enum.GetValues
            // list the members in the same order, so index i pairs a name with its value.
            string[] enumNames = null;
            Array enumValues = null;

            if (enumType != null)
            {
                enumNames = Enum.GetNames(enumType);
                enumValues = Enum.GetValues(enumType);
            }
            else if (namedValues != null)
            {
                enumValues = namedValues;
            }

            // können auch außerhalb der Classe passieren
            m_CommLink = null;
            m_InternalName = string.Empty;
            m_ignoreCorrupt = false;
            m_ignoreUnsolicitedErrPackages = false;

            m_Offset = 0;
            m_Factor = 1;
            m_MyIntType = null;
            m_MyProperty = null;

            // Without a parent device or DDK nothing is created and m_MyProperty stays null.
            // InitSymbol then attaches no link, name or handlers.
            if (parentDevice != null && cmDDK != null)
            {
                // create int property
                m_MyIntType = cmDDK.CreateInt(min, max);
                if (!string.IsNullOrEmpty(unit))
                    m_MyIntType.Unit = unit;

                if (enumValues != null)
                {
                    for (int i = 0; i < enumValues.Length; ++i)
                    {
                        // The unboxing cast needs int elements: either an int[] or an enum whose
                        // underlying type is int. Any other underlying type throws
                        // InvalidCastException.
                        string valueName = (enumNames != null) ? enumNames[i] : string.Empty;
                        m_MyIntType.AddNamedValue(valueName, (int)enumValues.GetValue(i));
                    }

                }
                m_MyProperty = parentDevice.CreateProperty(name, helpString, m_MyIntType);
                // after creating Property set audit level
                m_MyProperty.AuditLevel = level;
            }
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetIntParameter and OnPreflightSetIntParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="readOnly">is the property read only?</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly)
        {
            // Index -1 marks a property that holds the whole value of a package. Offset and factor
            // keep their current values.
            InitSymbol(commLink, internalName, -1, readOnly);
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetIntParameter and OnPreflightSetIntParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="readOnly">is the property read only?</param>
        /// <param name="offset">the offset to get to values used by the device</param>
        /// <param name="factor">the factor to get to values used by the device</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly, int offset, int factor)
        {
            // Offset and factor are stored before delegating, because the delegated overload does
            // not touch them.
            m_Offset = offset;
            m_Factor = factor;

            InitSymbol(commLink, internalName, -1, readOnly);
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetIntParameter and OnPreflightSetIntParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="index">the index in a list</param>
        /// <param name="readOnly">is the property read only?</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, int index, bool readOnly)
        {
            // The index is stored even when no property exists; everything else below is skipped
            // in that case.
            m_IndexInList = index;

            if (m_MyProperty != null)
            {
                m_CommLink = commLink;
                m_InternalName = internalName;

                // if not readonly register event handler
                if (!readOnly)
                {
                    // Handlers are attached only for writable properties. A read-only one never
                    // sends a value from a user set.
                    m_MyProperty.OnSetProperty += OnSetIntParameter;
                    m_MyProperty.OnPreflightSetProperty += OnPreflightSetIntParameter;
                }

                m_MyProperty.Writeable = !readOnly;
            }
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetIntParameter and OnPreflightSetIntParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="index">the index in a list</param>
        /// <param name="readOnly">is the property read only?</param>
        /// <param name="offset">the offset to get to values used by the device</param>
        /// <param name="factor">the factor to get to values used by the device</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, int index, bool readOnly, int offset, int factor)
        {
            m_Offset = offset;
            m_Factor = factor;

            InitSymbol(commLink, internalName, index, readOnly);
        }

        /// <summary>
        /// Event for updating a value
        /// </summary>
        public event ValueUpdatedEventHandler ValueUpdated;

        /// <summary>
        /// Event for update the given parameter
        /// </summary>
        public event ValueUpdatedEventHandler ValueToUpdate;

        /// <summary>
        /// Event for preflight update the given parameter
        /// </summary>
        public event ValueUpdatedEventHandler PreflightValueToUpdate;


        /// <summary>
        /// Checks for my entry in package, sets value in symbol as appropriate, call ours and subscribers OnValueupdated with effective value
        /// </summary>
        /// <param name="package">the package to handle as response of the device (eg using GEL-command)</param>
        public virtual bool UpdateParameter(VanquishCommPackage package)
        {
            // No package is claimed until InitSymbol has given an internal name. Only unsolicited
            // packages are handled, or any reply when this is a list entry.
            if (string.IsNullOrEmpty(m_InternalName))
                return false;

            //is the package valid and contains necessary informations, and is it unsolicited or to be updated based on its list position we will do something
            if (package != null &&
                package.HasResponse &&
                (package.IsUnsolicited || (m_IndexInList >= 0)))
            {
                // holt das X aus dem package der uns betrifft
                if (package.IsStatusFromProperty(InternalSymbolName))
                {
                    // wenn keine corrupt nachricht, dann das X zur property im symbol schreiben und SetParameter aufrufen
                    if (!package.IsErrorFromProperty(InternalSymbolName))
                    {
                        // Unlike the double property, a list entry returns false even after
                        // handling the status below. Only a single-value property reports the
                        // package as handled.
                        int? internalValue = null;

                        // is it the only parameter of the package or one of lists?
                        if (m_IndexInList == -1)
                        {
                            internalValue = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                        }
                        else
                        {
                            internalValue = VanquishUtilities.GetIntParameterFromResponse(package.Response, m_IndexInList);
                        }

                        // A reply without a readable value sets the symbol to null and raises no
                        // ValueUpdated. With Factor 10 and Offset 2, a reply of 79 updates the
                        // symbol to 5.
                        m_MyProperty.Update(internalValue == null ? (int?)null : (int?)((int)internalValue.Value / m_Factor - m_Offset));

                        // call subscribers
                        if (internalValue != null)
                        {
                            ValueUpdatedEventArgs args = new ValueUpdatedEventArgsInt((int)((int)internalValue.Value / m_Factor - m_Offset), null, true);
                            OnValueUpdated(args);
                        }
                    }
                    else // was corrupt message, try to parse it and communicate it as audit message
                    {
                        // An error reported for this property is audited unless
                        // IgnoreErrorPackages was set.
                        if (!m_ignoreUnsolicitedErrPackages)
                            ParseErrorMessage.ParseAndWriteMessage(this.m_CommLink, package.Response);
                    }
                    // when the package is too old/we don't want to react to unsolicited packages we need not return true
                    return (m_IndexInList == -1);
                }
            }
            return false;
        }

        /// <summary>
        /// returns the internal name of the property
        /// </summary>
        public string InternalSymbolName
        {
            get { return m_InternalName; }
        }

        /// <summary>
        /// send the new int value to the device
        /// </summary>
        /// <param name="value">the new value</param>
        public virtual void SendNewValue(int value)
        {
            // Without a link or internal name, the value is only written to the symbol,
            // unconverted.
            if (m_CommLink != null && !string.IsNullOrEmpty(m_InternalName))
            {

                // Offset is added before multiplying: with Offset 2 and Factor 10, 5 becomes 70.
                int send = value + m_Offset;
                send *= m_Factor;
                // Index -1 and index 0 both send the bare number. A higher index is prefixed with
                // that many commas, so index 3 and 70 give ",,,70".
                if (m_IndexInList <= 0)
                {
                    m_CommLink.TaskSend(
                        new VanquishCommPackage(m_InternalName, send, new VanquishCommandCallback(OnSetIntParameterCallback)));
                }
                else
                {
                    string sendStr = new string(',', m_IndexInList);
                    sendStr += send.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    m_CommLink.TaskSend(
                        new VanquishCommPackage(m_InternalName, sendStr, new VanquishCommandCallback(OnSetIntParameterCallback)));
               }

            }
            else
            {
                m_MyProperty.Update(value);
            }
        }

        /// <summary>
        /// calles when the property class detects a set property command
        /// </summary>
        /// <param name="args">the arguments</param>
        protected void OnSetIntParameter(SetPropertyEventArgs args)
        {
            // Arguments of another type, or a null new value, are ignored.
            SetIntPropertyEventArgs intArg = args as SetIntPropertyEventArgs;

            if (intArg != null)
            {
                if (intArg.NewValue != null)
                {
                    // A ValueToUpdate subscriber can stop the set by throwing. The message is then
                    // audited as optional information and nothing is sent.
                    if (ValueToUpdate != null)
                    {
                        ValueUpdatedEventArgs evtArg = new ValueUpdatedEventArgsInt((int)intArg.NewValue, args.RunContext, false);

                        try
                        {
                            ValueToUpdate(this, evtArg);
                        }
                        catch (Exception e)
                        {
                            m_MyProperty.Device.AuditMessage(AuditLevel.AuditInformationOptional, e.Message);
                            return;
                        }
                    }

                    // With a link, the symbol and ValueUpdated follow from
                    // OnSetIntParameterCallback once the device acknowledges.
                    SendNewValue((int)intArg.NewValue);

                    // if no communication then update the property directly
                    if ((m_CommLink == null) || string.IsNullOrEmpty(m_InternalName))
                    {
                        // Without a link, SendNewValue has already written the symbol, so only the
                        // subscribers are told here.
                        OnValueUpdated(new ValueUpdatedEventArgsInt((int)intArg.NewValue, args.RunContext, false));
                    }
                }
            }
        }

        /// <summary>
        /// called when the property class detects a preflight command
        /// </summary>
        /// <param name="args">the arguments</param>
        protected void OnPreflightSetIntParameter(SetPropertyEventArgs args)
        {
            // This only notifies; integers get no range or rounding check here. Exceptions from
            // subscribers are not caught.
            if (PreflightValueToUpdate != null)
            {
                SetIntPropertyEventArgs intArg = args as SetIntPropertyEventArgs;

                if (intArg != null)
                {
                    if (intArg.NewValue != null)
                    {
                        // tell the observers the new possible value, but nothing is applied
                        ValueUpdatedEventArgsInt evtArg = new ValueUpdatedEventArgsInt((int)intArg.NewValue, args.RunContext, false);
                        PreflightValueToUpdate(this, evtArg);
                    }
                }
            }
        }

        /// <summary>
        /// called when the setting of a parameter happened, and the device sends back the acknowledgment of that
        /// </summary>
        /// <param name="cmd">the command that updates the value</param>
        public virtual void OnSetIntParameterCallback(VanquishCommPackage cmd)
        {
            // Only replies to this property's own commands are processed. Unsolicited packages,
            // and results other than Ok, Busy or an accepted Corrupt, fall through to the audit
            // messages below.
            if (cmd.IsUnsolicited == false)
            {
                if (cmd.Result == ECommunicationResults.Ok || cmd.Result == ECommunicationResults.Busy || (m_ignoreCorrupt && cmd.Result == ECommunicationResults.Corrupt))
                {
                    int? newValue = null;
                    if (cmd.Result == ECommunicationResults.Ok)
                    {

                        if (m_IndexInList == -1)
                        {
                            // A value echoed in cmd.Value takes precedence over parsing the
                            // response. It must be an integer string in invariant format,
                            // otherwise Convert.ToInt32 throws.
                            if(string.IsNullOrEmpty(cmd.Value))
                                newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response);
                            else
                                newValue = Convert.ToInt32(cmd.Value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response, m_IndexInList);
                        }
                    }
                    else if (m_ignoreCorrupt && cmd.Result == ECommunicationResults.Corrupt)
                    {
                        // Parsing a corrupt reply is best effort. Any exception leaves newValue
                        // null, so the symbol is not changed and nothing is audited.
                        try
                        {
                            if (m_IndexInList == -1)
                            {
                                newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response);
                            }
                            else
                            {
                                newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response, m_IndexInList);
                            }
                        }
                        catch 
                        {
                            
                        }
                    }


                    // Busy leaves newValue null, so the symbol stays unchanged.
                    if (newValue != null)
                    {
                        m_MyProperty.Update((int?)(((int)newValue / m_Factor) - m_Offset));

                        ValueUpdatedEventArgs args = new ValueUpdatedEventArgsInt((int)((int)newValue / m_Factor - m_Offset), null, false);
                        OnValueUpdated(args);
                    }
                    return;
                }
            }

            // wenn ich keine NACK Response auf mein command bin (cmd ist Antwort auf mein gesendetes) und != OK ist dann kann value keinen neuen WErt haben
            // sonst kann im cmd.Value.. der neue wert stehen (falls alles o.k.)
            
            // der folgende String kann nicht null sein,  neuer syntax:  [ACK,FehlerName,Fehlerzahl,Reaktion]

            // try to parse audit message
            string returnmessage;
            string symbolname;
            AuditLevel messageLevel;
            // A parsed firmware error is audited at its own level first. The generic could-not-set
            // warning is written in every case that reaches this point. m_CommLink is set here,
            // because only SendNewValue registers this callback, and only when a link exists.
            if (cmd.Result == ECommunicationResults.Error)
            {
                if (ParseErrorMessage.ParseMessage(cmd.Response, m_CommLink.FirmwareErrorList , out returnmessage, out symbolname, out messageLevel))
                {
                    m_MyProperty.Device.AuditMessage(messageLevel, returnmessage);
                }
            }
            m_MyProperty.Device.AuditMessage(AuditLevel.AuditWarningCommand, string.Format(Properties.AuditTrailMessages.Err_internal_CouldNotSetParameter, m_MyProperty.Name));

        }

        /// <summary>
        /// is called when the value of the property has been updated
        /// </summary>
        /// <param name="args">relevant arguments</param>
        protected void OnValueUpdated(ValueUpdatedEventArgs args)
        {
            if (ValueUpdated != null)
            {
                ValueUpdated(this, args);
            }
        }

    }
}
