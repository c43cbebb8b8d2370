/*
 * Turns an Error status record into an audit-trail line. DisplayText selects a localized template;
 * if none exists, one of two generic templates is used, chosen by whether the Parameters list has
 * entries. Named placeholders %Field are then filled from every field, and numbered placeholders
 * %1, %2 are filled from the Parameters list in order. With no DisplayText field the result is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Text;

namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Module status with event class
    /// </summary>
    [StatusAttribute("Error")]
    [StatusFieldAttribute("Action", "Action", typeof(System.String))]
    [StatusFieldAttribute("Source", "Source", typeof(System.String))]
    [StatusFieldAttribute("Level", "Level", typeof(AuditMessageLevel))]
    [StatusFieldAttribute("ErrorCode", "ErrorCode", typeof(System.Int32))]
    [StatusFieldAttribute("Message", "Message", typeof(System.String))]
    [StatusFieldAttribute("DisplayText", "DisplayText", typeof(System.String))]
    [StatusFieldAttribute("Parameters", "Parameters", typeof(System.Collections.Generic.List<string>))]
    public class ModuleStatusError : ModuleStatus
    {
        public String GetAuditTrailMessage(ResourceManager res)
        {
            string auditTrailMessage = "";
            var objectData = GetObjectData(null);
            if (objectData != null && objectData.ContainsKey("DisplayText"))
            {
                var key = objectData["DisplayText"]?.ToString() ?? "";
                // translate
                auditTrailMessage = res.GetString(key);
                // fall back to a generic message if the translation is missing
                if (String.IsNullOrEmpty(auditTrailMessage))
                {
                    List<string> parameters = null;
                    // Parameters is read only through an as-cast, so a value of another type
                    // counts as no parameters and picks the template without a list.
                    if (objectData["Parameters"] != null)
                    {
                        parameters = objectData["Parameters"] as List<string>;
                    }
                    if (null == parameters || parameters.Count == 0)
                    {
                        auditTrailMessage = Properties.Resources.unsolicited_unknown_error_without_list;
                    }
                    else
                    {
                        auditTrailMessage = Properties.Resources.unsolicited_unknown_error_with_list;
                    }
                }
                // Unlike the error-log variant, every field is substituted through ToString, so
                // the Level enum is written as its name, for example Warning, and a null value
                // becomes empty text.
                foreach (var pair in objectData)
                {
                    if (null != pair.Key)
                    {
                        var val = pair.Value?.ToString() ?? "";
                        // replace %% identifiers in message with parameters
                        auditTrailMessage = auditTrailMessage.Replace("%" + pair.Key, val);
                    }
                }
                if (objectData.ContainsKey("Parameters"))
                {

                    var l = objectData["Parameters"] as List<string>;
                    if (l != null)
                    {
                        for (int i = 0; i < l.Count; i++)
                        {
                            // Numbered placeholders are one-based and replaced in list order. With
                            // Parameters ["valve", "3"], %1 becomes valve and %2 becomes 3.
                            auditTrailMessage = auditTrailMessage.Replace("%" + (i + 1), l[i]);
                        }
                    }
                }
            }

            return auditTrailMessage;
        }

    }
}
