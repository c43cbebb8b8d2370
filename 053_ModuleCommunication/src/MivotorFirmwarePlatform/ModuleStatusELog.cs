/*
 * Builds a readable audit-trail line from an ErrorLog status record. The DisplayText field serves
 * as a resource key, and the localized template found under it has its %Name placeholders filled
 * with the record's string fields. When no translation exists, the raw DisplayText value is
 * returned unchanged. When the record has no DisplayText field, the result is an empty string.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;

namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Module status with event class
    /// </summary>
    [StatusAttribute("ErrorLog")]
    [StatusFieldAttribute("Index", "Index", typeof(System.String))]
    [StatusFieldAttribute("TotalCount", "TotalCount", typeof(System.String))]
    [StatusFieldAttribute("ErrorCode", "ErrorCode", typeof(System.String))]
    [StatusFieldAttribute("DisplayText", "DisplayText", typeof(System.String))]
    [StatusFieldAttribute("ErrorCounter", "ErrorCounter", typeof(System.String))]
    [StatusFieldAttribute("BootCounter", "BootCounter", typeof(System.String))]
    [StatusFieldAttribute("OperationTime", "OperationTime", typeof(System.String))]
    [StatusFieldAttribute("SystemClock", "SystemClock", typeof(System.String))]
    [StatusFieldAttribute("ExtraData", "ExtraData", typeof(System.String))]
    public class ModuleStatusELog : ModuleStatus
    {
        public String GetAuditTrailMessage(ResourceManager res)
        {
            string auditTrailMessage = "";
            // The field values come back keyed by field name, such as DisplayText or BootCounter,
            // and those names are what the placeholders refer to.
            var objectData = GetObjectData(null);

            if (objectData != null && objectData.ContainsKey("DisplayText"))
            {
                // create localized message and if possible, include all extra data
                var key = objectData["DisplayText"]?.ToString() ?? "";
                auditTrailMessage = res.GetString(key);
                // A key with no translation yields null or an empty string here, which selects the
                // fallback branch below.
                if (string.IsNullOrEmpty(auditTrailMessage) == false)
                {
                    // replace %% identifiers in message with extra data
                    foreach (var dataPair in objectData)
                    {
                        // Only string values are substituted, so a field holding any other type
                        // leaves its placeholder untouched. For example, "Error %ErrorCode at boot
                        // %BootCounter" with ErrorCode "E7" and BootCounter "12" becomes "Error E7
                        // at boot 12".
                        if (dataPair.Key != null && dataPair.Value is string)
                        {
                            var value = dataPair.Value as string;
                            auditTrailMessage = auditTrailMessage.Replace("%" + dataPair.Key, value);
                        }
                    }
                }
                else
                {
                    // default to value received from instrument if translation is missing
                    auditTrailMessage = key;
                }
            }
            return auditTrailMessage;
        }
    }
}
