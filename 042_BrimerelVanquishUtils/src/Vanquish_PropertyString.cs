/*
 * Binds a device symbol's string property to an internal firmware parameter reached through an
 * IVanquish_CommunicationLink. A constructor first creates or wraps the IStringProperty.
 * InitSymbol then attaches the link and internal name and, for writeable properties, the set and
 * preflight handlers. Incoming values pass through UpdateParameter; outgoing ones go from
 * OnSetStringParameter to SendNewValue, and the reply is handled in OnSetStringParameterCallback.
 * Both paths update the symbol and raise ValueUpdated. A lone "*" from the device becomes an empty
 * string, a quoted "*" becomes a literal asterisk, and an internal name prefixed "<T>" marks a
 * read-only time value that GetDateFormatFromString reformats.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
	public class Vanquish_PropertyString : IVanquish_Property
	{
		protected bool m_isTime;
		protected IVanquish_CommunicationLink m_CommLink;
		protected string m_InternalName;
		protected int m_Length;
		protected Mivotor.Torrerix.Symbols.IStringProperty m_MyProperty;
		private Mivotor.Torrerix.Symbols.ITypeString m_MyStringType;

		protected bool m_ignoreUnsolicitedErrPackages;
        /// <summary>
        /// An index of -1 treats the whole response as the value; an index of 0 or more selects one
        /// element of a list response and is allowed only for read-only properties.
        /// </summary>
        protected int m_IndexInList;
        
        //Set the default encoding mode to escape only to maintain compatability with older code
        protected VanquishUtilities.StringEncodingMode m_EncodingMode = VanquishUtilities.StringEncodingMode.EscapeOnly;

        /// <summary>
        /// The length sizes the string type that cmDDK.CreateString builds for the new symbol.
        /// </summary>
        public Vanquish_PropertyString(Mivotor.Torrerix.DDK.IDDK cmDDK, Mivotor.Torrerix.Symbols.IDevice parentDevice, string name, string helpString, Mivotor.Torrerix.Symbols.AuditLevel level, int length)
		{
			m_Length = length;
			CreateSymbol(cmDDK, parentDevice, name, helpString, level, length);
		}
		
		public Vanquish_PropertyString(Mivotor.Torrerix.Symbols.IStringProperty prop)
		{
			m_MyProperty = prop;
			// The as-cast leaves m_MyStringType null when the wrapped property's value type is not
			// an ITypeString; m_Length stays 0 for wrapped properties.
			m_MyStringType = m_MyProperty.ValueType as Mivotor.Torrerix.Symbols.ITypeString;
			m_CommLink = null;
			m_InternalName = string.Empty;
			m_ignoreUnsolicitedErrPackages = false;
		}
		
		public Mivotor.Torrerix.Symbols.IStringProperty Property
		{
			get { return m_MyProperty; }
		}

		public bool IgnoreErrorPackages
		{
			set { m_ignoreUnsolicitedErrPackages = value; }
		}

		private void CreateSymbol(Mivotor.Torrerix.DDK.IDDK cmDDK, Mivotor.Torrerix.Symbols.IDevice parentDevice, string name, string helpString, Mivotor.Torrerix.Symbols.AuditLevel level, int length)
		{
			m_MyStringType = null;
			m_MyProperty = null;
			m_CommLink = null;
			m_InternalName = string.Empty;
			m_ignoreUnsolicitedErrPackages = false;

			// With a null device or DDK no symbol is created and m_MyProperty stays null, so
			// InitSymbol leaves the link and internal name unset.
			if (parentDevice != null && cmDDK != null)
			{
				m_MyStringType = cmDDK.CreateString(length);
				m_MyProperty = parentDevice.CreateProperty(name, helpString, m_MyStringType);
				m_MyProperty.AuditLevel = level;
			}
		}

		public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly)
        {
            InitSymbol(commLink, internalName, -1, readOnly, VanquishUtilities.StringEncodingMode.EscapeOnly);
		}

        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, bool readOnly, VanquishUtilities.StringEncodingMode encodingMode)
        {
            InitSymbol(commLink, internalName, -1, readOnly, encodingMode);
        }

        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, int index, bool readOnly)
        {
            InitSymbol(commLink, internalName, index, readOnly, VanquishUtilities.StringEncodingMode.EscapeOnly);
        }

        public void InitSymbol(IVanquish_CommunicationLink commLink, string internalName, int index, bool readOnly, VanquishUtilities.StringEncodingMode encodingMode)
		{
            m_IndexInList = index;
            m_EncodingMode = encodingMode;
            // This check runs before the null-property check, so an indexed writeable request
            // throws even when no symbol exists.
            if (!readOnly && index != -1)
            {
                throw new Exception("Not supported for this parameter type");
            }

			if (m_MyProperty != null)
			{
				m_CommLink = commLink;
				m_InternalName = internalName;

				// The "<T>" prefix is stripped after it sets the time flag, so "<T>abc" is sent
				// and matched as "abc".
				if (m_InternalName.StartsWith("<T>"))
				{
					m_isTime = true;
					if (!readOnly)
					{
						throw new Exception("Not supported for this parameter type");
					}
					m_InternalName = m_InternalName.Remove(0, 3);
				}

				// Set and preflight handlers are attached only for writeable properties, so
				// read-only symbols never reach SendNewValue through the symbol.
				if (!readOnly)
				{
					m_MyProperty.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(this.OnSetStringParameter);
					m_MyProperty.OnPreflightSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(this.OnPreflightSetStringParameter);
				}

				m_MyProperty.Writeable = !readOnly;
			}
		}

        public event ValueUpdatedEventHandler ValueUpdated;
        public event ValueUpdatedEventHandler ValueToUpdate;
        public event ValueUpdatedEventHandler PreflightValueToUpdate;

		public virtual bool UpdateParameter(VanquishCommPackage package)
		{
			if (string.IsNullOrEmpty(m_InternalName))
			{
				return false;
			}
			
            if (package != null && package.HasResponse)
            {
                // Solicited responses are handled here only for indexed properties; non-indexed
                // properties receive the replies to their own set commands in
                // OnSetStringParameterCallback.
                if (package.IsUnsolicited || m_IndexInList >= 0)
                {
                    if (package.IsStatusFromProperty(m_InternalName))
                    {
                        if (!package.IsErrorFromProperty(m_InternalName))
                        {
                            string s = VanquishUtilities.GetStringParameterFromResponse(package.Response, m_IndexInList, m_EncodingMode);

                            // A bare "*" maps to an empty string and a quoted "*" to a literal
                            // asterisk. A null result ends the method with false, and the symbol
                            // is left unchanged.
                            if ("*".Equals(s))
                            {
                                s = string.Empty;
                            }
                            else if ("\"*\"".Equals(s))
                            {
                                s = "*";
                            }
                            else if (s == null)
                            {
                                return false;
                            }

                            if (m_isTime)
                            {
                                // A time string that cannot be converted becomes empty rather than
                                // null before it reaches the symbol.
                                s = VanquishUtilities.GetDateFormatFromString(s);
                                if (s == null)
                                {
                                    s = string.Empty;
                                }
                            }

                            m_MyProperty.Update(s);
                            ValueUpdatedEventArgs args = new ValueUpdatedEventArgsString(s, null, true);
                            OnValueUpdated(args);
                        }
                        else if (!m_ignoreUnsolicitedErrPackages)
                        {
                            //Error in response, e.g. config_error
                            ParseErrorMessage.ParseAndWriteMessage(m_CommLink, package.Response);
                        }
                        // A matched package counts as consumed, returning true, only for
                        // non-indexed properties; this includes error responses. Indexed
                        // properties return false even after updating.
                        return m_IndexInList == -1;
                    }
                }
            }

		    return false;
		}
		
		public string InternalSymbolName
		{
			get { return m_InternalName; }
		}

		public virtual void SendNewValue(string value)
		{
			if (m_CommLink != null && (!string.IsNullOrEmpty(m_InternalName)))
			{
                // The value is encoded by m_EncodingMode and sent in quotes, and the reply arrives
                // in OnSetStringParameterCallback. Without a link or an internal name, the raw
                // value updates the symbol directly.
                var valueToSend = VanquishUtilities.EncodeString(value, m_EncodingMode);
				m_CommLink.TaskSend(new VanquishCommPackage(m_InternalName, "\"" + valueToSend + "\"", new VanquishCommandCallback(OnSetStringParameterCallback)));
			}
			else
			{
				m_MyProperty.Update(value);
			}
		}

		protected void OnSetStringParameter(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
		{
			Mivotor.Torrerix.Symbols.SetStringPropertyEventArgs argument = args as Mivotor.Torrerix.Symbols.SetStringPropertyEventArgs;

			if (argument != null && argument.NewValue != null)
			{
				// see if we need to check the new value
				if (ValueToUpdate != null)
				{
					ValueUpdatedEventArgs valueArgs = new ValueUpdatedEventArgsString(argument.NewValue, args.RunContext, false);

					try
					{
						ValueToUpdate(this, valueArgs);
					}
					catch (Exception ex)
					{
						m_MyProperty.Device.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Warning, ex.Message);
                        return;
					}
				}
				
                SendNewValue(argument.NewValue);

				// With no link, no reply callback will run, so ValueUpdated is raised here
				// instead.
				if (m_CommLink == null || string.IsNullOrEmpty(m_InternalName))
				{
					OnValueUpdated(new ValueUpdatedEventArgsString(argument.NewValue, args.RunContext, false));
				}
			}
		}

		protected void OnPreflightSetStringParameter(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
		{
			// A preflight only hands the value to PreflightValueToUpdate; nothing is sent and the
			// symbol is unchanged.
			if (PreflightValueToUpdate != null)
			{
				Mivotor.Torrerix.Symbols.SetStringPropertyEventArgs argument = args as Mivotor.Torrerix.Symbols.SetStringPropertyEventArgs;

				if (argument != null && argument.NewValue != null)
				{
					ValueUpdatedEventArgsString valueArgs = new ValueUpdatedEventArgsString(argument.NewValue, args.RunContext, false);
					PreflightValueToUpdate(this, valueArgs);
				}
			}
		}

		protected virtual void OnSetStringParameterCallback(VanquishCommPackage cmd)
		{
			// Busy takes this branch but returns without updating; only Ok updates the symbol.
			// Unsolicited packages always go to the failure branch.
			if (!cmd.IsUnsolicited && (cmd.Result == ECommunicationResults.Ok || cmd.Result == ECommunicationResults.Busy))
			{
				if (cmd.Result != ECommunicationResults.Ok)
				{
					return;
				}

				string s;
				
                // When the command value is a quoted string of at least two characters, the value
                // is decoded from the command itself. Otherwise it is read from the response, with
                // the same "*" mapping as UpdateParameter.
                if (string.IsNullOrEmpty(cmd.Value) || cmd.Value.Length < 2 || cmd.Value[0] != '"') // not empty string parameter
                {
                    s = VanquishUtilities.GetStringParameterFromResponse(cmd.Response,m_EncodingMode);

                    if ("*".Equals(s))
                    {
                        s = string.Empty;
                    }
                 	else if ("\"*\"".Equals(s))
                    {
                        s = "*";
                    }
                }
                else
                {
                    s = VanquishUtilities.DecodeResponseString(cmd.Value,m_EncodingMode);
                }
				
				if (m_isTime)
				{
					s = VanquishUtilities.GetDateFormatFromString(s);
				}

				m_MyProperty.Update(s);
				ValueUpdatedEventArgs args = new ValueUpdatedEventArgsString(s, null, false);
				OnValueUpdated(args);
			}
			else
			{
                // For Error results, a recognized firmware message is audited at its own level. In
                // every failure case a generic could-not-set error message follows.
                if (cmd.Result == ECommunicationResults.Error)
                {
                    string strError, strMess;

                    Mivotor.Torrerix.Symbols.AuditLevel level;
                    if (ParseErrorMessage.ParseMessage(cmd.Response, m_CommLink.FirmwareErrorList, out strError, out strMess, out level))
                    {
                        m_MyProperty.Device.AuditMessage(level, strError);
                    }
                }

                m_MyProperty.Device.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error,
                        String.Format(AuditTrailMessages.Err_internal_CouldNotSetParameter, m_MyProperty.Name));
			}
		}

		protected void OnValueUpdated(ValueUpdatedEventArgs args)
		{
			if (ValueUpdated != null)
			{
				ValueUpdated(this, args);
			}
		}
	}
}
