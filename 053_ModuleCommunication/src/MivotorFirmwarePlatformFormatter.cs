/*
 * Translates between communication transactions and the line-based text protocol of the
 * MivotorFirmwarePlatform firmware. It sits between the CommunicationManager in Previous and the
 * transport layer in Next. On the way out, ForwardMessage flattens a transaction's ModuleStatus
 * into comma-separated fields with SerializeProperty, then prefixes a hex id from GetNextMessageId
 * and the action or status name. On the way in, MessageReceived sorts each line by its first
 * character and its '~' and '=' separators, rebuilds values with ParseProperty, ParseError or
 * ParseELog, and reports them to Previous as a CommunicationEvent. Lines starting with '@' are
 * base64 binary data packages, which ExtractDataPackage decodes into DataSet objects through
 * ParseDataSets, and parse failures are reported as audit events through EventManager rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ModuleCommunication
{
  /// <summary>
  /// This class serializes and deserializes transactions and transport layer communication of the MivotorFirmwarePlatform protocol.
  /// </summary>
  public class MivotorFirmwarePlatformFormatter : BaseFormatter
  {
    /// <summary>
    /// Last message id handed out. It starts at 0, so the first id produced is "0001", and only
    /// GetNextMessageId changes it, while holding m_transactionIdMutex.
    /// </summary>
    int m_transactionId;
    /// <summary>
    /// Lock object for m_transactionId, so that callers on different threads each get a distinct
    /// id.
    /// </summary>
    object m_transactionIdMutex = new object();

    /// <summary>
    /// The MivotorFirmwarePlatformFormatter Serializes and Deserializes communication transactions.
    /// </summary>
    public MivotorFirmwarePlatformFormatter()
    {
    }

    /// <summary>
    /// Gets the next message id.
    /// </summary>
    /// <returns>The next message id.</returns>
    public override string GetNextMessageId()
    {
      string messageId = "0000";

      lock (this.m_transactionIdMutex)
      {
        // The counter is incremented and then wrapped: after 0xFFFF (65535) it drops to 0. The ids
        // therefore run ..., "FFFE", "FFFF", "0000", "0001" and always fit in four hex digits.
        this.m_transactionId++;

        if (this.m_transactionId > 0xFFFF)
        {
          this.m_transactionId = 0;
        }

        // The id is formatted inside the lock so the text matches the value this caller
        // incremented. "X4" gives upper-case hex padded to four digits, so 26 becomes "001A".
        messageId = this.m_transactionId.ToString("X4");
      }

      return messageId;
    }

    /// <summary>
    /// This function converts the communication transaction into a text message for the next communication layer.
    /// </summary>
    /// <param name="transaction">The communication transaction to be forwarded.</param>
    /// <param name="messageId">The id of the serialized text message.</param>
    /// <returns>The status of the communication transaction serialization and next layer communication.</returns>
    public override TransactionStatus ForwardMessage(CommunicationTransaction transaction, string messageId)
    {
      CommunicationTransactionType transactionType;
      string name;
      ModuleStatus moduleStatus;
      Dictionary<string, object> objectData = null;
      Dictionary<string, StatusFieldAttribute> fieldAttributes = null;
      string messageContent = "";
      // Stays NotExecuted when the transaction is null or no text is built; in that case the
      // transport layer is never called.
      TransactionStatus status = TransactionStatus.NotExecuted;

      if (transaction != null)
      {
        moduleStatus = transaction.Value;
        transactionType = transaction.TransactionType;
        name = transaction.Name;

        if (moduleStatus != null)
        {
          // The status object supplies its field values as a dictionary keyed by field position
          // ("0", "1", ...), and the loop below looks up those keys.
          objectData = moduleStatus.GetObjectData("Serialize");
        }

        // Get-status requests carry no parameters, so their values are never serialized even when
        // a status object is attached.
        if ((objectData != null) && (transactionType != CommunicationTransactionType.GetModuleStatus))
        {
          if (transactionType == CommunicationTransactionType.SetModuleStatus)
          {
            // For a set request the field layout is looked up by status name. When the transaction
            // has no name, the name registered for the status object's type is used, and that name
            // also appears in the message built below.
            if (name == null)
            {
              name = ModuleStatus.GetModuleStatusName(moduleStatus.GetType());
            }
            fieldAttributes = ModuleStatus.GetFieldAttribute(name);
          }
          else
          {
            // Commands and any other non-set type take the layout from the status object's own
            // type.
            fieldAttributes = ModuleStatus.GetFieldAttribute(moduleStatus.GetType());
          }

          messageContent = "";
          // There is one output slot per layout attribute, in position order. A position missing
          // from the values leaves an empty slot, and a value that is present but null becomes
          // "*". For example, attributes 0..2 with values {"0": 5, "1": "ab"} give 5,"ab", before
          // the trailing comma is trimmed.
          for (int i = 0; i < fieldAttributes.Count; i++)
          {
            string serializedProperty = "";
            string key = i.ToString() ?? "";
            if (objectData.ContainsKey(key))
            {
              string format = "";
              if ((fieldAttributes != null) && (fieldAttributes.ContainsKey(key)))
              {
                format = fieldAttributes[key].Format;
              }
              serializedProperty = SerializeProperty(objectData[key], format);
            }

            // Each slot except the first is preceded by a separator, so empty slots still keep
            // later fields at their positions.
            if (i > 0)
            {
              messageContent += ",";
            }

            messageContent += serializedProperty;
          }

          // Remove extra commas that are added if the status doesn't have all the values filled out
          messageContent = messageContent.TrimEnd(',');
        }

        // The message id and name are added only here. A transaction type not listed falls through
        // with the bare field list unchanged.
        switch (transactionType)
        {
          case CommunicationTransactionType.Command:
            // Format a command message.
            // Example: [transaction_id]~[action]=[parameters]

            if (string.IsNullOrEmpty(messageContent))
            {
              // With id "0001" and action "Start", no parameters give "0001~Start", and the fields
              // from the example above give 0001~Start=5,"ab".
              messageContent = messageId + "~" + name;
            }
            else
            {
              messageContent = messageId + "~" + name + "=" + messageContent;
            }
            break;
          case CommunicationTransactionType.GetModuleStatus:
            // Format a get status message.
            // Example: [transaction_id]~[status_type]?
            messageContent = messageId + "~" + name + "?";
            break;
          case CommunicationTransactionType.SetModuleStatus:
            // Format a set status message.
            // Example: [transaction_id]~[status_type]=[parameters]
            if (string.IsNullOrEmpty(messageContent) == false)
            {
              messageContent = messageId + "~" + name + "=" + messageContent;
            }
            // If no fields were serialized, messageContent is still empty here, so the set request
            // is dropped below and NotExecuted is returned.
            break;
        }
      }

      if (string.IsNullOrEmpty(messageContent) == false)
      {
        // No protocol header is passed on; the transport layer's return value becomes this
        // method's status.
        status = Next.ForwardMessage(messageContent, null);
      }

      return status;
    }

    /// <summary>
    /// This function receives text messages from the next communication layer and invokes the command dispatcher.
    /// </summary>
    /// <param name="messageText">The text message received</param>
    /// <param name="header">The header of the next layer communication protocol (never used by the MivotorFirmwarePlatform)</param>
    public override void MessageReceived(string messageText, Dictionary<string, string> header)
    {
      string transactionId = null;
      string message;

      // An empty line is reported as an audit error and dropped, and no event reaches Previous.
      if (string.IsNullOrEmpty(messageText))
      {
        message = Properties.Resources.Failure_empty_message_received;
        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "EmptyMessage",
          new object[] { AuditMessageLevel.Error, message }));
        return;
      }

      // Binary data packages take their own path and skip all of the text parsing below.
      if (messageText.StartsWith("@"))
      {
        ExtractDataPackage(messageText);
        return;
      }

      string messageContent = null;

      // Message does not start with '@' and thus is an event, error or response
      if (messageText.StartsWith("~"))
      {
        // Message is the response to a get status request and will not hae a message id. 
        messageContent = messageText.Substring(1);
      }
      else if (messageText.Contains("~"))
      {
        // Message is the response to a command or set status request and have a message id.
        string[] splitMessage = messageText.Split(new char[] { '~' }, 2);
        // The split is at the first '~' only, so a '~' inside the content stays in it. For
        // example, "0001~Start=OK" gives id "0001" and content "Start=OK".
        transactionId = splitMessage[0];
        messageContent = splitMessage[1];
      }
      else
      {
        // Message is an event or tunnling message and will not have a message id.
        string[] splitMessage = messageText.Split(new char[] { '=' }, 2);
        // The whole text is the content, so the later split yields the event name and the value.
        transactionId = null;
        // Without '~', the line must contain '=' to count as content. A line with neither
        // separator leaves messageContent null and is reported as malformed below.
        messageContent = (splitMessage.Length > 1) ? messageText : null;
      }

      if (string.IsNullOrEmpty(messageContent))
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_message_format, messageText);
        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "InvalidMessageFormat",
            new object[] { AuditMessageLevel.Error, message }));
        return;
      }

      // next extract the action and then the property list
      char[] separators = "=".ToCharArray();
      // The split is at the first '=' only, so commas, further '=' signs and quotes in the value
      // list all stay in splits[1].
      string[] splits = messageContent.Split(separators, 2);
      bool valid = true;
      if (transactionId != null)
      {
        long tid;
        // The id is read as hex and rewritten in the same "X4" form that GetNextMessageId
        // produces, so "1", "01" and "0001" all become "0001" and match the outgoing id. A non-hex
        // id makes the line invalid.
        if (long.TryParse(transactionId, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out tid))
        {
          transactionId = tid.ToString("X4");
        }
        else
        {
          valid = false;
        }
      }

      if (valid == false)
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_message_format, messageText);
        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "InvalidMessageFormat",
            new object[] { AuditMessageLevel.Error, message }));
        return;
      }
      // The name part must not contain a quote, and the content must have an '=' separator;
      // otherwise the line is rejected.
      if ((splits[0].Contains("\"")) || (splits.Length < 2))
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_message_format, messageText);
        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "InvalidMessageFormat",
            new object[] { AuditMessageLevel.Error, message }));
        return;
      }

      // Firmware errors arrive as "Err=!" followed by the error fields. An "Err=!" with nothing
      // after it raises no event at all.
      if ((splits[0] == "Err") && (splits[1].StartsWith("!")))
      {
        if (splits[1].Length > 1)
        {
          // an error can be triggered without an id 
          Previous.MessageReceived(new CommunicationEvent(Communication.Error, "ERROR", ParseError(splits[0], splits[1].Substring(1)), transactionId));
        }
      }
      else
      {
        // Error log entries arrive as "ELog=" followed by the comma-separated log fields.
        if (splits[0] == "ELog")
        {
          // the error log has been triggered to the module
          Previous.MessageReceived(new CommunicationEvent(Communication.ErrorLog, "ERRORLOG", ParseELog(splits[1]), transactionId));
        }
        else
        {
          // A single "." as the whole value means the named transaction is still running.
          if (splits[1] == ".")
          {
            // transaction is currently executing if there are more responses.
            Previous.MessageReceived(new CommunicationEvent(Communication.TransactionExecuting, splits[0], null, transactionId));
          }
          else
          {
            // For example, "0001~Start=OK" reaches this branch and raises TransactionSucceeded for
            // "Start" with id "0001".
            if (splits[1] == "OK")
            {
              // transaction has been completed successfully
              Previous.MessageReceived(new CommunicationEvent(Communication.TransactionSucceeded, splits[0], null, transactionId));
            }
            else
            {
              // A failure is "!" plus optional error fields. When the value is only "!", the event
              // carries a null error.
              if (splits[1].StartsWith("!"))
              {
                // transaction has failed in some way
                object error = null;
                if (splits[1].Length > 1)
                {
                  error = ParseError(splits[0], splits[1].Substring(1));
                }
                Previous.MessageReceived(new CommunicationEvent(Communication.TransactionFailed, splits[0], error, transactionId));
              }
              else
              {
                // message is a status response
                separators = ",".ToCharArray();
                // Any other value is a status reply. Its values are split on every comma and keyed
                // by position, matching the layout ForwardMessage writes. Quoted strings survive
                // this split only when their commas are escaped as "&2c", the form
                // SerializeProperty writes and ParseProperty decodes.
                string[] properties = splits[1].Split(separators);
                Communication eventType = Communication.ModuleStatusReceived;
                Dictionary<string, object> objectData = new Dictionary<string, object>();
                for (int i = 0; i < properties.Length; i++)
                {
                  // A "." in any field turns the whole reply into TransactionExecuting, while
                  // ParseProperty still stores that field itself as null.
                  if (properties[i] == ".")
                  {
                    // transaction is currently executing
                    eventType = Communication.TransactionExecuting;
                  }
                  objectData[i.ToString() ?? ""] = ParseProperty(properties[i]);
                }

                // The status class is looked up by the name before '='. When none is registered,
                // the event is still raised, but without a value.
                Type type = ModuleStatus.GetModuleStatusType(splits[0]);
                object moduleStatus = null;
                if (type != null)
                {
                  try
                  {
                    // CreateModuleStatus logs its own failures and returns null, so the event
                    // below may carry a null status even when no exception reaches this catch.
                    moduleStatus = CreateModuleStatus(type, objectData, "MivotorFirmwarePlatformDeserializer");
                  }
                  catch
                  {
                    string str = string.Format(Properties.Resources.ModuleStatusAssignmentError, splits[0], type);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "InvalidMessageFormat",
                        new object[] { AuditMessageLevel.Error, str }));
                  }
                  // The event is raised after the try/catch, so Previous is notified whether or
                  // not the status object could be built.
                  Previous.MessageReceived(new CommunicationEvent(eventType, splits[0], moduleStatus, transactionId));
                }
                else
                {
                  Previous.MessageReceived(new CommunicationEvent(eventType, splits[0], null, transactionId));
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Parse a property
    /// </summary>
    /// <param name="valueText">The property of a message</param>
    /// <returns>The object parsed from the valueText</returns>
    /// <remarks>
    ///  0,           (byte)
    ///  32767,       (int)
    ///  -9223372036854775807,  (long)
    ///  2546.2343242, (double)
    ///  4.22533e-12,  (double)
    ///  0x7fffffff, (hex - int)
    ///  "Name of String",  (string)
    ///  True,
    ///  False,
    ///  2008-01-15T23:35:02.042-06:00 (DateTime)
    /// </remarks>
    private object ParseProperty(string valueText)
    {
      string str;
      object property = null;
      // Empty fields and the "." in-progress marker both decode to null.
      if (string.IsNullOrEmpty(valueText) || (valueText == "."))
      {
        property = null;
      }
      else if (valueText.StartsWith("0x"))
      {
        // hexadecimal value
        int intVal;
        // The text after "0x" is read as hex into an int, so "0x7fffffff" gives 2147483647. Text
        // that does not parse leaves null.
        if (int.TryParse(valueText.Remove(0, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intVal))
        {
          property = intVal;
        }
      }
      else if (valueText.StartsWith("\"") && valueText.EndsWith("\""))
      {
        // it's a string
        string text = "";
        // The loop walks the characters between the surrounding quotes, copying them and decoding
        // each '&' plus two hex digits into one character. This reverses SerializeProperty, so
        // "a&2cb" in quotes gives a,b.
        for (int i = 1; i < valueText.Length - 1; i++)
        {
          var val = valueText[i];
          if (val != '&')
          {
            text += val;
          }
          else
          {
            // After the '&' there must be room for two digits and the closing quote. If the two
            // digits are not hex, no character is added, but they are still skipped.
            if (i + 3 < valueText.Length)
            {
              int number;
              if (int.TryParse(valueText.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out number))
              {
                text += Convert.ToChar(number);
              }
              i += 2;
            }
            else
            {
              // A '&' too close to the closing quote is logged. The skip then moves the index past
              // the last inner character, so the loop ends.
              str = CommunicationHelper.FormatString(Properties.Resources.Failure_invalid_escape_sequence, valueText);
              EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorParsingProperty",
                  new object[] { AuditMessageLevel.Error, str }));
              i += 2;
            }
          }
        }
        property = text;
      }
      else if ((valueText.Contains(":")) && (!valueText.Contains("-")))
      {
        // Text with ':' but no '-' is read as a duration. The '-' test keeps dates, including ones
        // with a negative UTC offset, out of this branch.
        char[] separator = ":".ToCharArray();
        string[] timeParts = valueText.Split(separator);

        // it's a time
        int totalSeconds = 0;
        int part;
        // Hours, minutes and seconds are summed into seconds, and missing or non-numeric parts
        // count as zero. "1:02:05" gives 3600 + 120 + 5 = 3725, the value that SerializeProperty's
        // "clock" format turns back into "1:02:05".
        if ((timeParts.Length != 0) && int.TryParse(timeParts[0], out part))
        {
          totalSeconds = part * 60 * 60;
        }
        if ((timeParts.Length > 1) && int.TryParse(timeParts[1], out part))
        {
          totalSeconds += part * 60;
        }
        if ((timeParts.Length > 2) && int.TryParse(timeParts[2], out part))
        {
          totalSeconds += part;
        }
        property = totalSeconds;
      }
      else
      {
        // could be DateTime, Int64, double and if none of these it wont be assigned
        System.Globalization.DateTimeFormatInfo dateTimeFormat = new System.Globalization.DateTimeFormatInfo();
        // These patterns are set on a new format object passed to DateTime.TryParse. It is tried
        // before the numeric parses, so any text it accepts comes back as a DateTime.
        dateTimeFormat.LongDatePattern = @"yyyy'-'MM'-'dd'";
        dateTimeFormat.LongTimePattern = @"hh':'mm':'ss";
        dateTimeFormat.ShortTimePattern = @"mm:ss";
        dateTimeFormat.FullDateTimePattern = @"yyyy'-'MM'-'dd'T'hh':'mm':'sszzz";
        DateTime time;
        if (DateTime.TryParse(valueText, dateTimeFormat, System.Globalization.DateTimeStyles.None, out time))
        {
          property = time;
        }
        else if (valueText.Contains("."))
        {
          double doubleValue;
          // Signs, a decimal point and an exponent are accepted, in invariant culture. Text that does not
          // parse leaves null.
          if (double.TryParse(valueText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out doubleValue))
          {
            property = doubleValue;
          }
        }
        else
        {
          // Without a '.', the text is read as a decimal integer that may only have a leading
          // sign; exponents or other characters leave null.
          long longValue;
          if (long.TryParse(valueText, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out longValue))
          {
            // The result is narrowed to the smallest of short, int or long that holds it. "0" and
            // "32767" give a short, "40000" an int, and "-9223372036854775807" a long.
            if ((longValue >= short.MinValue) && (longValue <= short.MaxValue))
            {
              property = (short)longValue;
            }
            else if ((longValue >= int.MinValue) && (longValue <= int.MaxValue))
            {
              property = (int)longValue;
            }
            else
            {
              property = longValue;
            }
          }
        }
      }

      return property;
    }

    /// <summary>
    /// Parse an error message from the firmware.
    /// </summary>
    /// <param name="action">The command supplying the module status parameters.</param>
    /// <param name="message">The text message received from the module containing the error status.</param>
    /// <returns>The deserialized error status message.</returns>
    private object ParseError(string action, string message)
    {
      // Fields are split on commas and line breaks with empty entries removed, so an empty field
      // moves every later field one position lower.
      string[] splits = message.Split(new string[] { ",", "\n" }, StringSplitOptions.RemoveEmptyEntries);
      Dictionary<string, object> objectData = new Dictionary<string, object>();

      // Action is always set, even when the message has too few fields for the rest.
      objectData["Action"] = action;
      // The first four fields are the source, a numeric level, a decimal error code and the
      // message text. With fewer than four fields, only Action is filled.
      if (splits != null && splits.Length >= 4)
      {
        objectData["Source"] = splits[0];
        int levelValue;
        if (int.TryParse(splits[1], out levelValue))
        {
          // The level number is cast straight to AuditMessageLevel.
          objectData["Level"] = (AuditMessageLevel)levelValue;
        }
        int errorCodeValue;
        if (int.TryParse(splits[2], out errorCodeValue))
        {
          objectData["ErrorCode"] = errorCodeValue;
          // DisplayText joins the module type read in Connect with the error code in lower-case
          // hex, so module type "X" and code 255 give "X_ErrorCode_ff". Before Connect has set the
          // module type, it is null and drops out of the concatenation.
          var errorCode = string.Format("{0:x}", errorCodeValue);
          objectData["DisplayText"] = this.m_moduleType + "_ErrorCode_" + errorCode;
        }
        objectData["Message"] = splits[3];

        List<string> parameters = new List<string>();
        if (splits.Length > 4)
        {
          // After the fourth field, the remaining fields are read as pairs, and only the second of
          // each pair is kept, with its quotes trimmed. Fields a, "b", c, "d" give parameters b
          // and d; an unpaired last field is ignored.
          for (var i = 4; i + 1 < splits.Length; i += 2)
          {
            parameters.Add(splits[i + 1].Trim('"'));
          }
        }

        objectData["Parameters"] = parameters;
      }
      // The data is turned into the status class registered as "Error". If none is registered,
      // null is returned, and the event carries no error object.
      Type type = ModuleStatus.GetModuleStatusType("Error");
      object error = null;
      if (type != null)
      {
        error = CreateModuleStatus(type, objectData, "MivotorFirmwarePlatformFormatter");
      }

      return error;
    }

    /// <summary>
    /// Parse an ELog message from the firmware.
    /// </summary>
    /// <param name="response">The text message received from the module containing the error log status.</param>
    /// <returns>The deserialized error log status message.</returns>
    private object ParseELog(string response)
    {
      // The split is on every comma with empty fields kept, so positions stay fixed; ParseProperty
      // decodes each field.
      string[] splits = response.Split(new char[] { ',' });
      Dictionary<string, object> objectData = new Dictionary<string, object>();
      // Index, total count, error code and error counter need at least four fields. Boot counter,
      // operation time, system clock and extra data are added only when their fields are present.
      if (splits.Length > 3)
      {
        objectData["Index"] = ParseProperty(splits[0]);
        objectData["TotalCount"] = ParseProperty(splits[1]);
        objectData["ErrorCode"] = ParseProperty(splits[2]);
        // DisplayText uses the decoded error code's text form, so "0x12C" (read as an int) and
        // "300" (read as a short) both give the module type plus "_300".
        objectData["DisplayText"] = this.m_moduleType + "_" + objectData["ErrorCode"];
        objectData["ErrorCounter"] = ParseProperty(splits[3]);
      }
      if (splits.Length > 4)
      {
        objectData["BootCounter"] = ParseProperty(splits[4]);
      }
      if (splits.Length > 5)
      {
        objectData["OperationTime"] = ParseProperty(splits[5]);
      }
      if (splits.Length > 6)
      {
        objectData["SystemClock"] = ParseProperty(splits[6]);
      }
      if (splits.Length > 7)
      {
        objectData["ExtraData"] = ParseProperty(splits[7]);
      }

      Type type = ModuleStatus.GetModuleStatusType("ErrorLog");
      object error = null;
      if (type != null)
      {
        error = CreateModuleStatus(type, objectData, "MivotorFirmwarePlatformFormatter");
      }

      return error;
    }

    /// <summary>
    /// Decodes a line made of '@', three type characters, eight hex digits of size, four hex digits
    /// of timestamp and a base64 payload starting at position 16. The resulting DataPackage goes to
    /// Previous; on failure an audit event is raised instead.
    /// </summary>
    public void ExtractDataPackage(string messageText)
    {
      string message;

      EventManager em = EventManager.GetInstance();

      string transactionId = null;

      // Sixteen characters is the header alone, so at least one payload character is required.
      if (messageText.Length <= 16)
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_datapackage, messageText);
        em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage",
          new object[] { AuditMessageLevel.Error, message }));
        return;
      }

      string packageType = messageText.Substring(1, 3);
      long size = 0;
      // A bad size or timestamp is logged, but parsing goes on with that value left at 0.
      if (!long.TryParse(messageText.Substring(4, 8), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out size))
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_datapackage, messageText);
        em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage", 
          new object[] { AuditMessageLevel.Error, message }));
      }
      long timestamp = 0;
      if (!long.TryParse(messageText.Substring(12, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out timestamp))
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Failure_datapackage, messageText);
        em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage", 
          new object[] { AuditMessageLevel.Error, message }));
      }

      byte[] data = null;
      try
      {
        // Check for null char
        int posNullChar = messageText.IndexOf('\0');
        // A NUL character ends the usable text: it is logged, and everything from it onward is cut
        // off before the base64 decode. If it falls inside the 16-character header, Substring(16)
        // throws, and the generic catch below reports it.
        if (posNullChar >= 0)
        {
          message = CommunicationHelper.FormatString(Properties.Resources.UnexpectedNullChar, messageText, posNullChar);
          em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage",
            new object[] { AuditMessageLevel.Error, message }));

          messageText = messageText.Substring(0, posNullChar);
        }

        // Invalid base64 throws FormatException, which the first catch handles.
        data = Convert.FromBase64String(messageText.Substring(16));

        // Package types without a registered DataSet class are dropped without any event.
        Type dataSetType =DataSet.GetDataSetType(packageType);

        if (dataSetType != null)
        {
          List<DataSet> dataSets = ParseDataSets(dataSetType, data);
          DataPackage dataPackage = new DataPackage(packageType, size, timestamp, dataSets);

          // The package is raised with a null transaction id, since the package line carries none.
          Previous.MessageReceived(new CommunicationEvent(Communication.DataPackageReceived, packageType, dataPackage, transactionId));
        }
      }
      catch (FormatException formatException)
      {
        message = CommunicationHelper.FormatString(Properties.Resources.Encoding_Exception_Occurred, formatException.Message, messageText, formatException.StackTrace);
        Trace.WriteLine(message);
        string dataAsString = "";
        // For diagnosis, each payload character is written to the trace as its ASCII code in
        // lower-case hex, so '=' gives " 3d". Characters outside ASCII show as the code of '?'.
        string test = messageText.Substring(16);
        for (int i = 0; i < test.Length; i++)
        {
          var c = test[i];
          System.Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(c.ToString() ?? "");
          int value = bytes[0];
          dataAsString = dataAsString + " " + string.Format("{0:x}", value);
        }
        Trace.WriteLine(dataAsString);

        em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage", 
          new object[] { AuditMessageLevel.Error, message }));
      }
      catch (Exception genericException)
      {
        // Any other exception, including one from ParseDataSets or SetObjectData, ends extraction
        // with an audit event and no DataPackage.
        message = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, genericException.Message, genericException.StackTrace);
        em.RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorExtractingDataPackage", 
          new object[] { AuditMessageLevel.Error, message }));
      }

    }

    /// <summary>
    /// Walks the decoded bytes from index 0, building one DataSet after another until fewer than
    /// two bytes remain. Multi-byte values are big-endian on the wire: the first byte goes into the
    /// union's highest byte, so on a little-endian host the bytes 0x01, 0x02 read as Int16 give
    /// 0x0102 = 258. Any exception, such as reading past the end of data, is logged, and the sets
    /// parsed so far are returned.
    /// </summary>
    private List<DataSet> ParseDataSets(Type dataSetType, byte[] data)
    {
      var fieldAttributes = DataSet.GetFieldAttribute(dataSetType);

      // The unions are reused for every value; each read overwrites all of their bytes before
      // result or uresult is taken.
      UnionInt16 unionInt16;
      unionInt16 = new UnionInt16();

      UnionInt32 unionInt32;
      unionInt32 = new UnionInt32();

      UnionInt64 unionInt64;
      unionInt64 = new UnionInt64();

      List<DataSet> dataSets = new List<DataSet>();

      int i = 0;
      int length = data.Length;

      try
      {
        // Support compact mode data sets
        if (fieldAttributes.Count == 1 && fieldAttributes.ContainsKey("") && fieldAttributes[""].IsArray)
        {
          // Compact mode applies when the type has a single attribute under the empty key, marked
          // as an array. Each data set is then ArrayLength values of one element type, passed to
          // SetObjectData as an object array in wire order.
          do
          {
            DataSet dataSet = null;

            StatusFieldAttribute statusFieldAttribute = fieldAttributes[""];

            int numberOfElements = statusFieldAttribute.ArrayLength;
            var start = i;
            var values = new object[numberOfElements];

            ElementType elementType = statusFieldAttribute.ElementType;
            switch (elementType)
            {
              case ElementType.Byte:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  values[index] = data[i++];
                }
                break;
              case ElementType.Int16:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt16.byte1 = data[i++];
                  unionInt16.byte0 = data[i++];
                  values[index] = unionInt16.result;
                }
                break;
              case ElementType.UInt16:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt16.byte1 = data[i++];
                  unionInt16.byte0 = data[i++];
                  values[index] = unionInt16.uresult;
                }
                break;
              case ElementType.Int32:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt32.byte3 = data[i++];
                  unionInt32.byte2 = data[i++];
                  unionInt32.byte1 = data[i++];
                  unionInt32.byte0 = data[i++];
                  values[index] = unionInt32.result;
                }
                break;
              case ElementType.UInt32:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt32.byte3 = data[i++];
                  unionInt32.byte2 = data[i++];
                  unionInt32.byte1 = data[i++];
                  unionInt32.byte0 = data[i++];
                  values[index] = unionInt32.uresult;
                }
                break;
              case ElementType.Int64:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt64.byte7 = data[i++];
                  unionInt64.byte6 = data[i++];
                  unionInt64.byte5 = data[i++];
                  unionInt64.byte4 = data[i++];
                  unionInt64.byte3 = data[i++];
                  unionInt64.byte2 = data[i++];
                  unionInt64.byte1 = data[i++];
                  unionInt64.byte0 = data[i++];
                  values[index] = unionInt64.result;
                }
                break;
              case ElementType.UInt64:
                for (int index = 0; index < numberOfElements; ++index)
                {
                  unionInt64.byte7 = data[i++];
                  unionInt64.byte6 = data[i++];
                  unionInt64.byte5 = data[i++];
                  unionInt64.byte4 = data[i++];
                  unionInt64.byte3 = data[i++];
                  unionInt64.byte2 = data[i++];
                  unionInt64.byte1 = data[i++];
                  unionInt64.byte0 = data[i++];
                  values[index] = unionInt64.uresult;
                }
                break;
              default:
                // An unknown element type reads no bytes, so the loop is left instead of repeating
                // at the same position.
                values = null;
                break;
            }
            if (values == null)
            {
              // Unknown element type
              break;
            }

            dataSet = Activator.CreateInstance(dataSetType) as DataSet;
            dataSet.SetObjectData(values, "MivotorFirmwarePlatformFormatter");
            dataSets.Add(dataSet);

            // When the type states its raw size, the position is moved to start plus that size,
            // which skips bytes not mapped to values. For example, four UInt16 values read 8
            // bytes, and a raw size of 10 skips 2 more.
            int numberOfRawBytesForDataSet = dataSet.GetAmountOfRawBytes();
            if (numberOfRawBytesForDataSet > 0)
            {
              // To be able to include byte sizes not assigned to data fields, like bookkeeping information 
              // for arrays (as when the DataSet.Count is more than 1), we need to check the actual number of 
              // bytes that was deserialized for this DataSet instance.
              var numerOfBytesDeserialized = i - start;
              i += numberOfRawBytesForDataSet - numerOfBytesDeserialized;
            }
          }
          while (i < length - 1);
        }
        else
        {
          do
          {
            DataSet dataSet = null;

            // Deserialize the given amount of data sets (normally data sets which are written in expanded mode)
            // where the property order is specified using the StatusField attribute
            Dictionary<string, object> objectData = new Dictionary<string, object>();
            var start = i;
            // In expanded mode, attributes are keyed by position "0", "1", ... and read in that
            // order, and each value is stored under the attribute's Meaning. Positions without an
            // attribute, and element types not listed in the switch, read no bytes.
            for (int index = 0; index < fieldAttributes.Count; index++)
            {
              if (fieldAttributes != null)
              {
                if (fieldAttributes.ContainsKey(index.ToString() ?? ""))
                {
                  if (fieldAttributes[index.ToString() ?? ""] != null)
                  {
                    StatusFieldAttribute statusFieldAttribute = fieldAttributes[index.ToString() ?? ""];
                    if (statusFieldAttribute != null)
                    {
                      ElementType elementType = statusFieldAttribute.ElementType;
                      switch (elementType)
                      {
                        case ElementType.Byte:
                          objectData[statusFieldAttribute.Meaning] = data[i++];
                          break;
                        case ElementType.Int16:
                          unionInt16.byte1 = data[i++];
                          unionInt16.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt16.result;
                          break;
                        case ElementType.UInt16:
                          unionInt16.byte1 = data[i++];
                          unionInt16.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt16.uresult;
                          break;
                        case ElementType.Int32:
                          unionInt32.byte3 = data[i++];
                          unionInt32.byte2 = data[i++];
                          unionInt32.byte1 = data[i++];
                          unionInt32.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt32.result;
                          break;
                        case ElementType.UInt32:
                          unionInt32.byte3 = data[i++];
                          unionInt32.byte2 = data[i++];
                          unionInt32.byte1 = data[i++];
                          unionInt32.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt32.uresult;
                          break;
                        case ElementType.Int64:
                          unionInt64.byte7 = data[i++];
                          unionInt64.byte6 = data[i++];
                          unionInt64.byte5 = data[i++];
                          unionInt64.byte4 = data[i++];
                          unionInt64.byte3 = data[i++];
                          unionInt64.byte2 = data[i++];
                          unionInt64.byte1 = data[i++];
                          unionInt64.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt64.result;
                          break;
                        case ElementType.UInt64:
                          unionInt64.byte7 = data[i++];
                          unionInt64.byte6 = data[i++];
                          unionInt64.byte5 = data[i++];
                          unionInt64.byte4 = data[i++];
                          unionInt64.byte3 = data[i++];
                          unionInt64.byte2 = data[i++];
                          unionInt64.byte1 = data[i++];
                          unionInt64.byte0 = data[i++];
                          objectData[statusFieldAttribute.Meaning] = unionInt64.uresult;
                          break;
                      }
                    }
                  }
                }
              }
            }

            // If no field produced a value, no bytes were read either, so the loop stops here
            // instead of repeating at the same position.
            if (objectData.Count > 0)
            {
              dataSet = Activator.CreateInstance(dataSetType) as DataSet;
              dataSet.SetObjectData(objectData, "MivotorFirmwarePlatformFormatter");
              dataSets.Add(dataSet);

              int numberOfRawBytesForDataSet = dataSet.GetAmountOfRawBytes();
              if (numberOfRawBytesForDataSet > 0)
              {
                // To be able to include byte sizes not assigned to data fields, like bookkeeping information 
                // for arrays (as when the DataSet.Count is more than 1), we need to check the actual number of 
                // bytes that was deserialized for this DataSet instance.
                var numerOfBytesDeserialized = i - start;
                i += numberOfRawBytesForDataSet - numerOfBytesDeserialized;
              }
            }
            else
            {
              break;
            }
          }
          while (i < length - 1);
        }
      }
      catch (Exception exception)
      {
        string message = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, exception.Message, exception.StackTrace);
        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "Deserialize data package",
            new object[] { AuditMessageLevel.Error, message }));
      }

      // The list is also returned after an exception, holding the data sets completed before it.
      return dataSets;
    }

    /// <summary>
    /// Turns one field value into its protocol text, choosing the format by the runtime type name.
    /// A null value becomes "*", and a type with no case is logged and yields an empty field.
    /// </summary>
    private string SerializeProperty(object property, string format)
    {
      string message;   

      string serializedProperty = "";
      if (property != null)
      {
        // get the type
        string typeName = property.GetType().Name;
        switch (typeName)
        {
          case "string":
          case "String":
            {
              serializedProperty = "";

              // escape the characters '"', '&', ',' and control codes as '&' followed by their hexadecimal code
              string text = property as string;

              for (int i = 0; i < text.Length; i++)
              {
                char ch = text[i];

                // Printable characters pass through. Control codes below 0x20, '"', '&' and ','
                // become '&' plus two lower-case hex digits, so a,b becomes a&2cb and the value
                // cannot break the comma list or the quotes; ParseProperty reverses this.
                if (ch > 0x1f && ch != '"' && ch != '&' && ch != ',')
                {
                  serializedProperty += ch;
                }
                else
                {
                  System.Byte[] bytes = System.Text.Encoding.ASCII.GetBytes(ch.ToString() ?? "");
                  int value = bytes[0];
                  serializedProperty = serializedProperty + "&" + string.Format("{0:x2}", value);
                }
              }

              if (string.IsNullOrEmpty(format) == false)
              {
                // A format string is applied to the already escaped text, before the surrounding
                // quotes are added.
                serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, serializedProperty);
              }

              serializedProperty = string.Format("\"{0}\"", serializedProperty);
            }
            break;
          case "byte":
          case "int":
          case "long":
          case "Byte":
          case "Int16":
          case "Int32":
          case "Int64":
          case "UInt16":
          case "UInt32":
          case "UInt64":
            {
              if (string.IsNullOrEmpty(format) == false)
              {
                // The "clock" format writes a count of seconds as hours:mm:ss. 3725 gives 1 hour,
                // 125 seconds left, 2 minutes and 5 seconds, so "1:02:05"; hours are not capped at
                // 24.
                if (format == "clock")
                {
                  // timers are delivered in seconds but should be displayed using hours:minutes:seconds
                  long secs = Convert.ToInt64(property);
                  long hours = secs / 60 / 60;
                  long remSecs = secs - (hours * 60 * 60);
                  long mins = remSecs / 60;
                  long seconds = remSecs - (mins * 60);
                  serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, mins, seconds);
                }
                else
                {
                  serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, property);
                }
              }
              else
              {
                // Without a format, integers are written as plain decimal in invariant culture, so
                // -5 gives "-5" and 0 gives "0".
                serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#0}", property);
              }
            }
            break;
          case "bool":
          case "boolean":
          case "Boolean":
            {
              if (string.IsNullOrEmpty(format) == false)
              {
                serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, property);
              }
              else
              {
                // Without a format, booleans are written as "1" and "0".
                serializedProperty = ((bool)property) ? "1" : "0";
              }
            }
            break;
          case "DateTime":
            {
              var time = (DateTime)property;
              if (string.IsNullOrEmpty(format))
              {
                // The default format is date and time with a 'T' separator and the UTC offset,
                // using 24-hour time.
                format = @"yyyy'-'MM'-'dd'T'HH':'mm':'sszzz";
              }
              serializedProperty = time.ToString(format);
            }
            break;
          case "Single":
          case "Double":
            {
              if (string.IsNullOrEmpty(format))
              {
                // Floating-point values default to two decimals with a '.' separator, so 3.14159
                // gives "3.14".
                format = "{0:0.00}";
              }
              serializedProperty = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, property);
            }
            break;
          case "FirmwareData":
            {
              // FirmwareData values supply their own text through ToString.
              serializedProperty = property.ToString();
              break;               
            }
          default:
            // The unhandled value is reported with the data-package failure text, and the field
            // stays empty.
            message = CommunicationHelper.FormatString(Properties.Resources.Failure_datapackage, property);
            EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "ErrorSerializingProperty",
              new object[] { AuditMessageLevel.Error, message }));
            break;
        }
      }
      else
      {
        // Null is sent as "*", which keeps the field's slot distinct from a missing value.
        serializedProperty = "*";
      }

      return serializedProperty;
    }
  }
}
