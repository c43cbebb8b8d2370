using System;
using System.Resources;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.DAD3000
{
	/// <summary>
	/// Turns a device error reply into an audit text, an optional error number and a severity. It
	/// has no state and is never instantiated.
	/// </summary>
	internal class ParseErrorMessage
	{
		private ParseErrorMessage()
		{}

		// Example message from the DAD.
		// "=!,1,4,4,list,errCode4,VendorMessage1,PendingBlocks=" returns "unknown error 4: errCode4VendorMessage1, PendingBlocks"
		// "=!,3,4,4,list,errCode4,VendorMessage1,PendingBlocks=" returns "errCode4VendorMessage in warning"
		// where the message string looks like "=!,1,4,4,list,errCode4,%1,%2" the %1 and %2 are place holders for the parameters in the list
		// and a message string could be =errCode4=PendingBlocks

		public static bool ParseMessage(string message, ResourceManager rm, out int? errNumber, out string result, out AuditLevel level)
		{
			// The outputs are set before any check, so callers see no number, an empty text and
			// Warning whenever false is returned.
			errNumber = null;
			result = string.Empty;
			level = AuditLevel.Warning;
			if (rm == null || string.IsNullOrEmpty(message))
				return false;
            try
            {
                // each token is seperated by ,
                string[] errorParams = message.Split(new string[] { "=!", ",", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // Fewer than five tokens is not treated as an error reply, and the method returns
                // false without touching the outputs again.
                if (errorParams != null && errorParams.Length >= 5)
                {
                    // 4 is copy of =! 5 is the source of the error error number 4  and 5 or more is the variable parameters
                    var errSeverity = Convert.ToInt32(errorParams[2]);
                    // Only severities 0 to 4 are accepted. Any other value throws, and the catch
                    // below reports the raw message instead.
                    switch (errSeverity)
                    {
                        case 0:
                            level = AuditLevel.Normal;
                            break;
                        case 1:
                            level = AuditLevel.Message;
                            break;
                        case 2:
                            level = AuditLevel.Warning;
                            break;
                        case 3:
                            level = AuditLevel.Error;
                            break;
                        case 4:
                            level = AuditLevel.Debug;
                            break;
                        default:
                            throw new FormatException(Mivotor.DAD3000.Properties.Resources.unknown_error_level);
                    }

                    errNumber = Convert.ToInt32(errorParams[3]);
                    string s = string.Format("errCode{0}", errNumber);
                    s = rm.GetString(s);

                    // if a resource value for the string is found, as in the string is there
                    // then s wont be empty
                    // process the message by replacing all the %1 %2 with the actual parameters.
                    // The actual parameters start at entry 5 of the array.
                    if (!string.IsNullOrEmpty(s) && errorParams.Length > 5)
                    {
                        // From index 5 the tokens come in pairs. Placeholder %n takes token
                        // 5+2(n-1)+1, so tokens 6, 8 and 10 fill %1, %2 and %3. An odd count of
                        // trailing tokens makes i+1 run past the end, which also lands in the
                        // catch.
                        for (int i = 5; i < errorParams.Length; i += 2)
                        {
                            s = s.Replace(string.Format("%{0:d}", (i - 5) / 2 + 1), errorParams[i + 1].Trim(new char[] { '\"' }));
                        }
                    }

                    if (!string.IsNullOrEmpty(s))
                    {
                        result = s;
                        return true;
                    }

                    // No resource text was found for this error number, so the reply is reported
                    // as an unknown error. Tokens 5, 7, 9 and so on are joined with "; ".
                    if (errorParams.Length > 5)
                    {
                        string buffer =
                            string.Format(Mivotor.DAD3000.Properties.Resources.unsolicited_unknown_error_with_list,
                                          errorParams[3], errorParams[4]);
                        for (int i = 5; i < errorParams.Length; i += 2)
                        {
                            if (i != 5)
                                buffer += "; ";
                            buffer += errorParams[i];
                        }
                        buffer += ".";
                        result = buffer;
                        return true;
                    }
                    else
                    {
                        result = string.Format(Mivotor.DAD3000.Properties.Resources.unsolicited_unknown_error_without_list, errorParams[3],
                                               errorParams[4]);
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                try
                {
                    // The last fallback embeds the whole raw message. If even this format fails,
                    // the method gives up and returns false.
                    result = string.Format(Mivotor.DAD3000.Properties.Resources.unknown_error_format, message);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

		}
	}
}
