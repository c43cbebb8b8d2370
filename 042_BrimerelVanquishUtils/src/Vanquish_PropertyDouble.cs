using System;
using System.Globalization;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using CmHelpers;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// VanquishProperty integrates a chromeleon APIs property dealing with a double
    /// value into the Vanquish infrastructure. It provides all the methods to interact with a double property.
    /// </summary>
    public class Vanquish_PropertyDouble : IVanquish_Property
    {
        /// <summary>
        /// Every value that crosses the link is converted. The device integer is Factor * (value +
        /// Offset), and a reply is read back as device integer / Factor - Offset. With Offset 2.5
        /// and Factor 10, a value of 1.0 is sent as 35, and a reply of 35 reads back as 1.0. Factor
        /// must be non-zero, because every reply is divided by it.
        /// </summary>
        private ITypeDouble m_MyDoubleType;                     ///< the double type of the property
        protected IDoubleProperty m_MyProperty;                 ///< the double property itself
        protected IVanquish_CommunicationLink m_CommLink = null;///< the link to communicate with the device where this property is attached to
        protected string m_InternalName;                       ///< the name of the property in the device
        protected double m_Offset = 0.0;                       ///< having to use an offset to get to the value used by the device
        protected double m_Factor = 1.0;                       ///< a eventually needed factor to multiply values with
        protected int m_IndexInList;                           ///< if this property is a list, which index, -1 if not a list
        /// <summary>
        /// InitSymbol sets this when the internal name starts with "&lt;T&gt;". Such a property
        /// reads time replies and keeps them as whole seconds.
        /// </summary>
        protected bool m_isTime;

        protected bool m_useRounding = false;                   ///< use rounding before converting value
        protected bool m_ignoreUnsolicitedErrPackages = false; ///< unsolicited error packages are not written to the audit trail


        /// <summary>
        /// propery
        /// </summary>
        public IDoubleProperty Property
        {
            // get
            get { return m_MyProperty; }
        }

        /// <summary>
        /// use rounding before sending a value
        /// </summary>
        public bool UseRounding
        {
            // CheckForValidValue only runs its preflight check while this is true.
            set { m_useRounding = value; }
            get { return m_useRounding; }
        }

        /// <summary>
        /// set to true if unsolicited error packages are to be ignored
        /// </summary>
        public bool IgnoreErrorPackages
        {
            set { m_ignoreUnsolicitedErrPackages = value; }
        }

        /// <summary>
        /// Constructor for creating symbol structure of the double property
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="digits">the precsision </param>
        /// <param name="unit">unit </param>
        public Vanquish_PropertyDouble(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, double min, double max, int digits, string unit)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, null, null);
        }

        /// <summary>
        /// Constructor for creating symbol structure of the double property with enum values
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="digits">the precsision </param>
        /// <param name="unit">unit </param>
        /// <param name="enumValues">named values for this type of property</param>
        public Vanquish_PropertyDouble(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, double min, double max, int digits, string unit, double[] enumValues)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, null, enumValues);
        }

        /// <summary>
        /// Constructor for creating symbol structure of the double property with enum values
        /// </summary>
        /// <param name="cmDDK">the chromeleon ddk object</param>
        /// <param name="parentDevice">the parent symbol of this property</param>
        /// <param name="name">The name of the property</param>
        /// <param name="helpString">help description</param>
        /// <param name="level">the audit trail level of this property</param>
        /// <param name="min">min value for the property</param>
        /// <param name="max">maximum value for the property</param>
        /// <param name="digits">the precsision </param>
        /// <param name="unit">unit </param>
        /// <param name="enumType">the enum type </param>
        public Vanquish_PropertyDouble(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString,
            AuditLevel level, double min, double max, int digits, string unit, Type enumType)
        {
            CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, enumType, null);
        }

        /// <summary>
        /// contruct symbol with preexisting symbol
        /// </summary>
        /// <param name="prop">the preexisting symbol</param>
        public Vanquish_PropertyDouble(IDoubleProperty prop)
        {
            // Wraps a symbol created elsewhere, so no type or property is created here. Until
            // InitSymbol runs, the internal name stays empty. In that state UpdateParameter
            // ignores every package, and SendNewValue only writes to the symbol.
            m_CommLink = null;
            m_Offset = 0.0;
            m_Factor = 1.0;
            m_InternalName = string.Empty;
            m_useRounding = false;
            m_ignoreUnsolicitedErrPackages = false;

            // The type comes from the existing property, so the Digits used by CheckForValidValue
            // are the symbol's own.
            m_MyDoubleType = prop.DataType;
            m_MyProperty = prop;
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
        /// <param name="digits">the precsision </param>
        /// <param name="unit">unit </param>
        /// <param name="enumType">the enum type </param>
        /// <param name="namedValues">named values for this type of property</param>
        private void CreateSymbol(IDDK cmDDK, IDevice parentDevice,
            string name, string helpString, AuditLevel level,
            double min, double max, int digits, string unit, Type enumType, double[] namedValues)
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

            // The fields are reset before the null check, so a skipped creation still leaves
            // neutral offset and factor.
            m_CommLink = null;
            m_Offset = 0.0;
            m_Factor = 1.0;
            m_InternalName = string.Empty;

            m_MyDoubleType = null;
            m_MyProperty = null;
            m_useRounding = false;
            m_ignoreUnsolicitedErrPackages = false;

            // Without a parent device or DDK nothing is created and m_MyProperty stays null.
            // InitSymbol then attaches no link, name or handlers.
            if (parentDevice != null && cmDDK != null)
            {
                // create double type and property
                m_MyDoubleType = cmDDK.CreateDouble(min, max, digits);
                if(!string.IsNullOrEmpty(unit))
                    m_MyDoubleType.Unit = unit;

                if (enumValues != null)
                {
                    for (int i = 0; i < enumValues.Length;++ i )
                    {
                        string valueName = (enumNames != null) ? enumNames[i] : string.Empty;
                        m_MyDoubleType.AddNamedValue(valueName, Convert.ToDouble(enumValues.GetValue(i)));
                    }

                }
                // Unit and named values are added to the type before the property is created from
                // it.
                m_MyProperty = parentDevice.CreateProperty(name, helpString, m_MyDoubleType);
                // after creating Property set audit level
                m_MyProperty.AuditLevel = level;
            }
        }



        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetDoubleParameter and OnPreflightSetDoubleParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="readOnly">is the property read only?</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly)
        {
            // Index -1 marks a property that holds the whole value of a package rather than one
            // list entry. Offset and factor keep their current values.
            InitSymbol(commLink, internalName, -1, readOnly);
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetDoubleParameter and OnPreflightSetDoubleParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="readOnly">is the property read only?</param>
        /// <param name="offset">the offset to get to values used by the device</param>
        /// <param name="factor">the factor to get to values used by the device</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly, double offset, double factor)
        {
            // Offset and factor are stored before delegating, because the delegated overload does
            // not touch them.
            m_Offset = offset;
            m_Factor = factor;

            InitSymbol(commLink, internalName, -1, readOnly);
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetDoubleParameter and OnPreflightSetDoubleParameter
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
                // A "<T>" prefix marks a time value. The three prefix characters are removed so
                // the stored name is the one the device uses. A time property must be read-only. A
                // writable one throws after link and name were stored, but before handlers are
                // attached or Writeable is set.
                if(m_InternalName.StartsWith("<T>"))
                {
                    m_isTime = true;
                    if(!readOnly)
                    {
                        throw new Exception("Not supported for this parameter type");
                    }
                    m_InternalName = m_InternalName.Remove(0, 3);

                }
                else
                {
                    m_isTime = false;    
                }

                // if not readonly register event handler
                if (!readOnly)
                {
                    // Set and preflight handlers are attached only for writable properties. A
                    // read-only property never sends a value to the device from a user set.
                    m_MyProperty.OnSetProperty += OnSetDoubleParameter;
                    m_MyProperty.OnPreflightSetProperty += OnPreflightSetDoubleParameter;    
                }

                m_MyProperty.Writeable = !readOnly;
            }
        }

        /// <summary>
        /// registers to the OnSetProperty event handler, depending on the parameter readOnly
        /// if readOnly != true the assigned functions are OnSetDoubleParameter and OnPreflightSetDoubleParameter
        /// if readOnly = true the symbol won't be set (those readOnly symbols of course have no counter)
        /// </summary>
        /// <param name="commLink">the link to communicate to the device</param>
        /// <param name="internalName">the property's id in the device</param>
        /// <param name="index">the index in a list</param>
        /// <param name="readOnly">is the property read only?</param>
        /// <param name="offset">the offset to get to values used by the device</param>
        /// <param name="factor">the factor to get to values used by the device</param>
        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, int index, bool readOnly, double offset, double factor)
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
        /// Event for update the given parameter
        /// </summary>
        public event ValueUpdatedEventHandler PreflightValueToUpdate;


        /// <summary>
        /// Checks for my entry in package, sets value in symbol as appropriate, call ours and subscribers OnValueupdated with effective value
        /// </summary>
        /// <param name="package">the package to handle as response of the device (eg using GEL-command)</param>
        /// <returns>true, if the package was handled in this vanquish propertyint, false else</returns>
        public virtual bool UpdateParameter(VanquishCommPackage package)
        {
            // No package is claimed until InitSymbol has given an internal name. Only unsolicited
            // packages are handled, or any reply when this is a list entry. A solicited reply for
            // a single value is left to OnSetDoubleParameterCallback.
            if (string.IsNullOrEmpty(m_InternalName))
                return false;

            //is the package valid and contains necessary informations, and is it unsolicited or to be updated based on its list position we will do something
            if (package != null &&
                package.HasResponse &&
                (package.IsUnsolicited || (m_IndexInList >= 0)))
            {
                // holt das X aus dem package der uns betrifft
                if(package.IsStatusFromProperty(InternalSymbolName))
                {
                    // wenn keine corrupt nachricht, dann das X zur property im symbol schreiben und SetParameter aufrufen
                    if(!package.IsErrorFromProperty(InternalSymbolName))
                    {
                        int? internalValue = null;

                        // is it the only parameter of the package or one of lists?
                        if (m_IndexInList == -1)
                        {
                            // A time reply becomes whole seconds. Convert.ToInt32 rounds halves to
                            // the even number, so 90.5 s is stored as 90.
                            if (m_isTime == false)
                            {
                                internalValue = VanquishUtilities.GetIntParameterFromResponse(package.Response);
                            }
                            else
                            {
                                var tmp =  VanquishUtilities.GetTimeFromResponse(package.Response);
                                internalValue = (tmp == null) ? null : (int?)Convert.ToInt32(tmp.Value.TotalSeconds);
                            }
                        }
                        else
                        {
                            if (m_isTime == false)
                            {
                                internalValue = VanquishUtilities.GetIntParameterFromResponse(package.Response, m_IndexInList);    
                            }
                            else
                            {
                                var tmp = VanquishUtilities.GetTimeFromResponse(package.Response, m_IndexInList);
                                internalValue = (tmp == null) ? null : (int?)Convert.ToInt32(tmp.Value.TotalSeconds);
                            }
                            
                        }
                    
                        // A reply without a readable value sets the symbol to null but raises no
                        // ValueUpdated. With Offset 2.5 and Factor 10, a reply of 40 updates the
                        // symbol to 1.5.
                        m_MyProperty.Update(
                            internalValue == null ? (double?)null : ((double?)internalValue.Value / m_Factor - m_Offset));

                        // call subscribers
                        if (internalValue != null)
                        {
                            ValueUpdatedEventArgs args = new ValueUpdatedEventArgsDouble((double)((double)internalValue.Value / m_Factor - m_Offset), null, true);
                            OnValueUpdated(args);
                        }
                    }
                    else // was corrupt message, try to parse it and communicate it as audit message
                    {
                        // An error reported for this property is audited unless
                        // IgnoreErrorPackages was set. The package counts as handled either way.
                        if(!m_ignoreUnsolicitedErrPackages)
                            ParseErrorMessage.ParseAndWriteMessage(this.m_CommLink, package.Response);
                    }
                    // List entries also return true here once the status belongs to this property.
                    return true;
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
        /// resets the offset for the device internal representation and calculates the proper new double value for symbol
        /// (must not be used when symbol has been handle over to chromeleon)
        /// </summary>
        /// <param name="newValue"></param>
        public void ResetOffset(double newValue)
        {
            // Shifts the offset but keeps the device-side number unchanged. A value of 10 with old
            // offset 0 and new offset 2 becomes 8, since Factor * (8 + 2) equals Factor * (10 +
            // 0). Factor does not enter the calculation because both sides share it. A null symbol
            // value is left as it is.
            double oldoffset = m_Offset;
            
            m_Offset = newValue;
            if (m_MyProperty != null && m_MyProperty.Value != null)
            {
                double tmp = (double)m_MyProperty.Value - (m_Offset - oldoffset);
                m_MyProperty.Update(tmp);
            }
        }

        /// <summary>
        /// send the new double value to the device
        /// </summary>
        /// <param name="value">the new value</param>
        public virtual void SendNewValue(double value)
        {
            // Without a link or internal name, the value is only written to the symbol. No
            // conversion takes place and no callback follows.
            if (m_CommLink != null && !string.IsNullOrEmpty(m_InternalName))
            {
                // Convert.ToInt32 rounds halves to the even number, so 2.5 is sent as 2. With
                // UseRounding the value is first rounded away from zero, so 2.5 is sent as 3. A
                // result outside the Int32 range makes Convert.ToInt32 throw OverflowException
                // before anything is sent.
                double help = m_Factor * (value + m_Offset);
                if (m_useRounding)
                    help = Math.Round(help, MidpointRounding.AwayFromZero);
                int send = Convert.ToInt32(help);
                // Index -1 and index 0 both send the bare number. A higher index is prefixed with
                // that many commas to place the number at its list position, so index 2 and 70
                // give ",,70".
                if (m_IndexInList <= 0)
                {
                    m_CommLink.TaskSend(
                        new VanquishCommPackage(m_InternalName, send, new VanquishCommandCallback(OnSetDoubleParameterCallback)));
                }
                else
                {
                    string outStr = new string(',', m_IndexInList);
                    outStr += send.ToString(CultureInfo.InvariantCulture);
                    m_CommLink.TaskSend(
                        new VanquishCommPackage(m_InternalName, outStr, new VanquishCommandCallback(OnSetDoubleParameterCallback)));
                }
            }
            else
                m_MyProperty.Update(value);
        }

        /// <summary>
        /// calles when the property class detects a set property command
        /// </summary>
        /// <param name="args">the arguments </param>
        protected void OnSetDoubleParameter(SetPropertyEventArgs args)
        {
            // Arguments of another type, or a null new value, are ignored.
            SetDoublePropertyEventArgs doubleArg = args as SetDoublePropertyEventArgs;

            if (doubleArg != null)
            {
                if (doubleArg.NewValue != null)
                {
                    // A ValueToUpdate subscriber can stop the set by throwing. The message is then
                    // audited as optional information and nothing is sent.
                    if (ValueToUpdate != null)
                    {
                        ValueUpdatedEventArgs evtArg = new ValueUpdatedEventArgsDouble((double)doubleArg.NewValue, args.RunContext, false);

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

                    // With a link, the symbol and ValueUpdated are updated later by
                    // OnSetDoubleParameterCallback, once the device acknowledges.
                    SendNewValue((double)doubleArg.NewValue);

                    // if no communication then update the property directly
                    if ((m_CommLink == null) || string.IsNullOrEmpty(m_InternalName))
                    {
                        // Without a link, SendNewValue has already written the symbol, so only the
                        // subscribers are told here.
                        OnValueUpdated(new ValueUpdatedEventArgsDouble((double)doubleArg.NewValue, args.RunContext, false));
                    }
                }
            }
        }

        /// <summary>
        /// called when the property class detects a preflight command
        /// </summary>
        /// <param name="args">the arguments</param>
        protected void OnPreflightSetDoubleParameter(SetPropertyEventArgs args)
        {
            // Preflight only audits a value that cannot be represented exactly; it never rejects
            // it. Exceptions thrown by PreflightValueToUpdate subscribers are not caught here.
            SetDoublePropertyEventArgs doubleArg = args as SetDoublePropertyEventArgs;

            if (doubleArg != null)
            {
                if (doubleArg.NewValue != null)
                {
                    CheckForValidValue((double)doubleArg.NewValue);

                    if (PreflightValueToUpdate != null)
                    {
                        ValueUpdatedEventArgsDouble evtArg = new ValueUpdatedEventArgsDouble((double)doubleArg.NewValue, args.RunContext, false);
                        PreflightValueToUpdate(this, evtArg);
                    }
                }
            }
        }


        /// <summary>
        /// check floating point numbers that can only have limited 
        /// accuracy and generate a warning if a 
        /// slightly deviating floating point number is set, that could
        /// result in deviation during the run, especially with 
        /// offsets
        /// </summary>
        /// <param name="newVal"></param>
        protected void CheckForValidValue(double newVal)
        {
            // Repeats the round trip that SendNewValue and the reply path perform, and reports any
            // difference. Take Factor 10, Offset 0 and a requested 1.23. 12.3 rounds to 12 and 1.2
            // comes back, so with two digits the audit reads "1.23 cannot be set exactly, using
            // 1.20 instead".
            if (m_useRounding)
            {

                double recalculatedValue = Math.Round(m_Factor * (newVal + m_Offset), MidpointRounding.AwayFromZero)
                    / m_Factor - m_Offset;

                if (CmHelpers.PropertyHelpers.CompareDoubles(m_MyProperty, recalculatedValue, newVal) != 0)
                {
                    // Both placeholders take their precision from the property's Digits. The inner
                    // Format inserts them into the text, and the outer one then fills in the two
                    // numbers.
                    string fmt1 = "{0:f" + m_MyProperty.DataType.Digits.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}";
                    string fmt2 = "{1:f" + m_MyProperty.DataType.Digits.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}";
                    string msg = string.Format(string.Format("{0} cannot be set exactly, using {1} instead", fmt1, fmt2), newVal, recalculatedValue);
                    m_MyProperty.Device.AuditMessage(AuditLevel.AuditExceptionCommand, msg);
                }
            }
        }

        /// <summary>
        /// called when the setting of a parameter happened, and the device sends back the acknowledgment of that
        /// </summary>
        /// <param name="cmd">the command that updates the value</param>
        protected virtual void OnSetDoubleParameterCallback(VanquishCommPackage cmd)
        {
            // Only the reply to a command sent by SendNewValue is processed here. Unsolicited
            // packages, and results other than Ok or Busy, fall through to the audit messages
            // below.
            if (cmd.IsUnsolicited == false)
            {
                if (cmd.Result == ECommunicationResults.Ok || cmd.Result == ECommunicationResults.Busy)
                {
                    // Busy is accepted without changing the symbol or raising ValueUpdated.
                    if (cmd.Result == ECommunicationResults.Ok)
                    {
                        int? newValue = null;
                        if (m_IndexInList == -1)
                        {
                            if (m_isTime == false)
                            {
                                // A value echoed in cmd.Value takes precedence over parsing the
                                // response. It must be an integer string in invariant format,
                                // otherwise Convert.ToInt32 throws.
                                if(string.IsNullOrEmpty(cmd.Value))
                                    newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response);
                                else
                                    newValue = Convert.ToInt32(cmd.Value, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                var tmp = VanquishUtilities.GetTimeFromResponse(cmd.Response);
                                newValue = (tmp == null) ? null : (int?)Convert.ToInt32(tmp.Value.TotalSeconds);
                            }
                        }
                        else
                        {
                            if (m_isTime == false)
                            {
                                newValue = VanquishUtilities.GetIntParameterFromResponse(cmd.Response, m_IndexInList);
                            }
                            else
                            {
                                var tmp = VanquishUtilities.GetTimeFromResponse(cmd.Response, m_IndexInList);
                                newValue = (tmp == null) ? null : (int?)Convert.ToInt32(tmp.Value.TotalSeconds);
                            }
                        }


                        if (newValue != null)
                        {
                            // This is the same inverse conversion as in UpdateParameter. Here the
                            // event is raised with false as last argument, where UpdateParameter
                            // passes true.
                            double updateValue = ((int)newValue / m_Factor) - m_Offset;
                            
                            m_MyProperty.Update(updateValue);

                            ValueUpdatedEventArgs args = 
                                new ValueUpdatedEventArgsDouble(updateValue, null, false);
                            OnValueUpdated(args);
                        }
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
                if (ParseErrorMessage.ParseMessage(cmd.Response, m_CommLink.FirmwareErrorList, out returnmessage, out symbolname, out messageLevel))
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
