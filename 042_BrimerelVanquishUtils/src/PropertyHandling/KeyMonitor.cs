/*
 * Turns "~Keys=" status reports into audit messages. The number after "=" is read as a bitmask of
 * key states and compared with the mask stored from the previous report. For every changed bit
 * among the low eight, a key name comes from the event handler or a resource format, and a pressed
 * or released message is audited. The stored mask starts at 0, so the first report audits each set
 * bit as pressed.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.PropertyHandling
{
    public delegate String GetKeyNameFromIndex(Int32 idx);   

    public class KeyMonitor
    {
        int m_CurrentMap = 0;
        IDevice m_device = null;
        public KeyMonitor(IDevice dev)
        {
            m_device = dev;
        }

        public event GetKeyNameFromIndex OnGetKeyNameFromIndex;
        
        public void OnStatusChange(VanquishCommPackage package)
        {
            OnStatusChange(package.Response);
        }

        /// <summary>
        /// Package should include "~Keys=..."
        /// </summary>
        /// <param name="package"></param>
        public void OnStatusChange(string package)
        {
            if ((m_device != null) && !String.IsNullOrEmpty(package) && package.Contains("~Keys="))
            {
              int? newValue = VanquishUtilities.GetIntParameterFromResponse(package);
              if (newValue.HasValue && newValue.Value != m_CurrentMap)
              {
                  // Example: stored 5 (binary 101) and new 6 (binary 110) give xor 3, so bits 0
                  // and 1 changed. Bit 1 is now set, so key 2 is audited as pressed; bit 0 is now
                  // clear, so key 1 is audited as released.
                  int xor = newValue.Value ^ m_CurrentMap;
                  // Changes above bit 7 produce no message, but the new mask is still stored at
                  // the end.
                  for (int i = 0; i < 8; i++)
                  {
                      int indexFlag = (1 << i);
                      if ((xor & indexFlag) != 0)
                      {
                          String eventKeyName = string.Empty;
                          if (OnGetKeyNameFromIndex != null)
                          {
                              try
                              {
                                  // Handlers get the 1-based key number. An exception from a
                                  // handler is swallowed and, like an empty name, leads to the
                                  // resource fallback.
                                  eventKeyName = OnGetKeyNameFromIndex(i + 1);
                              }
                              catch { }
                          }
                          if (String.IsNullOrEmpty(eventKeyName))
                          {
                              eventKeyName = String.Format(Resources.KeyNo, i + 1);
                          }
                          String message;
                          if ((indexFlag & newValue.Value) != 0)
                              message = string.Format(AuditTrailMessages.MSG_KeyPressed, eventKeyName);
                          else
                              message = string.Format(AuditTrailMessages.MSG_KeyReleased, eventKeyName);

                          m_device.AuditMessage(AuditLevel.Action, message);
                      }
                  }
                  m_CurrentMap = newValue.Value;
              }
            }
        }
    }
}
