using System;
using System.Collections.Generic;
using System.Linq;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Threading;
using System.Management;
using System.Threading;
using System.Windows;


namespace Norrato.TOFDS.GlobalObject
{
   /// <summary>
   /// This class is shared between compilation units.
   /// </summary>
   public class UserManager
   {
      /// <summary>
      /// mapping from global user options to the default value
      /// </summary>
      static Dictionary<string, object> m_GlobalUserDefaults = new Dictionary<string, object>(); 
      
      /// <summary>
      /// Which configurable items are actually stored by the UserManager.
      /// </summary>
      static Dictionary<string, object> m_UserConfigurableItems = new Dictionary<string, object>();

      /// <summary>
      /// Which operations are available to the logged-in user.
      /// </summary>
      static Dictionary<string, bool> m_UserOperations = new Dictionary<string, bool>();

      /// <summary>
      /// Holds the current user's configuration
      /// </summary>
      static UserConfig m_ucCurrentUser = null;

      /// <summary>
      /// Holds the lock object for the XML data file access.
      /// </summary>
      static private object m_xmlLock = new object();

      /// <summary>
      /// Add a default configuration value, which will override any win registry settings.
      /// </summary>
      static public void AddDefaultUserConfigurationValue(string sSetting, object value)
      {
         // The first registration of a setting wins, and later defaults for the same name are
         // ignored.
         if (!m_GlobalUserDefaults.ContainsKey(sSetting))
         {
            m_GlobalUserDefaults.Add(sSetting, value);
         }
         
         if (!m_UserConfigurableItems.ContainsKey(sSetting))
         {
            m_UserConfigurableItems.Add(sSetting, value);

            // The current user is rebuilt so the new item is added with its stored value. Clearing
            // the field first forces the CurrentUser setter to reload even though the name is
            // unchanged.
            if (null != m_ucCurrentUser)
            {
               UserConfig cfg = m_ucCurrentUser;
               m_ucCurrentUser = null;
               CurrentUser = cfg.LoginName;
            }
         }
      } // AddDefaultUserConfigurationValue
      
      static public void AddDefaultUserConfigurationValue(Enum eItem, object value)
      {
         AddDefaultUserConfigurationValue(eItem.ToString(), value);
      } // AddDefaultUserConfigurationValue.

      /// <summary>
      /// Stores the ability for the logged-in user to perform various operations/features
      /// </summary>
      static public void AddDefaultUserOperationValue(Enum eItem, [MarshalAs(UnmanagedType.U1)] bool value)
      {
         string strKey = eItem.ToString();
         if (!m_UserOperations.ContainsKey(strKey))
         {
            m_UserOperations.Add(strKey, value);
         }
      }
      
      /// <summary>
      /// Find the UI default for the specified setting.
      /// </summary>
      static public string UserDefault(string _settingName)
      {
         // Unknown settings give an empty string rather than null.
         string sRet = string.Empty;
         if (m_GlobalUserDefaults.ContainsKey(_settingName))
         {
            sRet = m_GlobalUserDefaults[_settingName].ToString();
         }

         return sRet;
      } // UserDefault

      /// <summary>
      /// Return the UI default for the specified setting
      /// </summary>
      static public string UserDefault(Enum _settingID)
      {
         return UserDefault(_settingID.ToString());
      } // UserDefault
      
            
      /// <summary>
      /// Get user's preferred configuration value.
      /// </summary>
      static public string GetUserConfigValue(Enum item)
      {
         return GetUserConfigValue(item.ToString());
      }

      /// <summary>
      /// Get user's preferred configuration value.
      /// </summary>
      static public string GetUserConfigValue(string sSettingId)
      {
         object value = null;
         if (m_ucCurrentUser != null)
         {
            // A reload is done first if the file changed since the last load or save, so other
            // processes' edits are seen.
            m_ucCurrentUser.SyncData();
            value = m_ucCurrentUser.GetConfigValue(sSettingId);
         }

         // A stored value wins. The registered default is used only when there is no current user
         // or the item is unknown to it.
         if (null != value)
         {
            return value.ToString();
         }

         if (m_UserConfigurableItems.ContainsKey(sSettingId))
         {
            value = m_UserConfigurableItems[sSettingId];
         }

         // This returns an empty string when the setting is neither stored nor registered.
         return (value == null) ? string.Empty : value.ToString();
      } // GetUserConfigValue

      /// <summary>
      /// Get the user's preferred configuration value as a double
      /// </summary>
      static public double GetUserConfigValueDbl(Enum item)
      {
         // return custom value first, then scan list of default global user options

         double dRet = double.MinValue;

         object val = null;
         if (m_ucCurrentUser != null)
         {
            m_ucCurrentUser.SyncData();
            val = m_ucCurrentUser.GetConfigValue(item.ToString());
         }
         if (null == val && m_UserConfigurableItems.ContainsKey(item.ToString()))
         {
            val = m_UserConfigurableItems[item.ToString()];
         }
         if (null != val)
         {
            if (typeof(double).IsInstanceOfType(val))
            {
               dRet = (double)val;
            }
            else if (typeof(int).IsInstanceOfType(val))
            {
               dRet = (int)val;
            }
            else if (typeof(bool).IsInstanceOfType(val))
            {
               // A bool maps to 1 or 0.
               dRet = (bool)val ? 1 : 0;
            }
            else
            {
               if (!double.TryParse(val.ToString(), out dRet))
               {
                  dRet = double.MinValue;
               }
            }
         }

         return dRet;
      } // GetUserConfigValueDbl

      /// <summary>
      /// Get the user's preferred configuration value as a bool
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      static public bool GetUserConfigValueBool(Enum item)
      {
         // return custom value first, then scan list of default global user options

         bool bRet = false;

         object val = null;
         if (m_ucCurrentUser != null)
         {
            m_ucCurrentUser.SyncData();
            val = m_ucCurrentUser.GetConfigValue(item.ToString());
         }
         if (null == val && m_UserConfigurableItems.ContainsKey(item.ToString()))
         {
            val = m_UserConfigurableItems[item.ToString()];
         }
         if (null != val)
         {
            if (typeof(bool).IsInstanceOfType(val))
            {
               bRet = (bool)val;
            }
            else if (typeof(double).IsInstanceOfType(val))
            {
               bRet = (double)val != 0 ? true : false;
            }
            else if (typeof(int).IsInstanceOfType(val))
            {
               bRet = (int)val == 0 ? false : true;
            }
            else
            {
               // This accepts only "True"/"False" text, in any case. "1" and other strings give
               // false.
               if (!bool.TryParse(val.ToString(), out bRet))
               {
                  bRet = false;
               }
            }
         }

         return bRet;
      } // GetUserConfigValueBool
      
      /// <summary>
      /// Set the user's preferred configuration value.
      /// </summary>
      static public void SetUserConfigValue(Enum item, int iValue)
      {
         try
         {
            // Writers are serialised here because UserConfig.WriteXmlValue does no locking of its
            // own. Without a current user this throws NullReferenceException.
            System.Threading.Monitor.Enter(m_xmlLock);

            m_ucCurrentUser.SetConfigValue(item.ToString(), iValue);
         }
         finally
         {
            System.Threading.Monitor.Exit(m_xmlLock);
         }
      } // SetUserConfigValue

      /// <summary>
      /// Set the user's preferred configuration value.
      /// </summary>
      static public void SetUserConfigValue(Enum item, double dValue)
      {
         try
         {
            System.Threading.Monitor.Enter(m_xmlLock);

            m_ucCurrentUser.SetConfigValue(item.ToString(), dValue);
         }
         finally
         {
            System.Threading.Monitor.Exit(m_xmlLock);
         }
      } // SetUserConfigValue

      /// <summary>
      /// Set the user's preferred configuration value.
      /// </summary>
      static public void SetUserConfigValue(Enum item, [MarshalAs(UnmanagedType.U1)] bool bValue)
      {
         try
         {
            System.Threading.Monitor.Enter(m_xmlLock);

            m_ucCurrentUser.SetConfigValue(item.ToString(), bValue);
         }
         finally
         {
            System.Threading.Monitor.Exit(m_xmlLock);
         }
      } // SetUserConfigValue
      
      /// <summary>
      /// Set the user's preferred configuration value.
      /// </summary>
      static public void SetUserConfigValue(Enum item, string sValue)
      {
         try
         {
            System.Threading.Monitor.Enter(m_xmlLock);

            m_ucCurrentUser.SetConfigValue(item.ToString(), sValue);
         }
         finally
         {
            System.Threading.Monitor.Exit(m_xmlLock);
         }
      } // SetUserConfigValue            

      /// <summary>
      /// Set the user's preferred configuration value.
      /// </summary>
      public static void SetUserConfigValue(String item, string sValue)
      {
         try
         {
            System.Threading.Monitor.Enter(m_xmlLock);

            m_ucCurrentUser.SetConfigValue(item, sValue);
         }
         finally
         {
            System.Threading.Monitor.Exit(m_xmlLock);
         }
      } // SetUserConfigValue    
      
      /// <summary>
      /// Get a unique identifier associated with the login name.
      /// </summary>
      static public int GetUserId(String sLoginName)
      {
         // This always returns 0, whatever the name.
         return 0;
      }

      /// <summary>
      /// Get whether the current user has privileges for the specified operation.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      static public bool GetLoginUserPrivilege(Enum op)
      {
         // This throws if no user has been set. Unknown operations give false.
         return m_ucCurrentUser.GetUserPermission(op.ToString());
      }      
      
      /// <summary>
      /// This value is used to lookup specific configuration values for an individual user.
      /// </summary>
      static public string CurrentUser
      {
         set
         {
            // The user is reloaded only when the name differs, and the comparison is
            // case-sensitive. Setting the same name again keeps the cached values.
            if ((null == m_ucCurrentUser) || (string.Compare(value, m_ucCurrentUser.LoginName) != 0))
            {
               // The new user is built from the defaults and operations registered so far. Items
               // added later rebuild it via AddDefaultUserConfigurationValue.
               m_ucCurrentUser = new UserConfig(m_UserConfigurableItems, m_UserOperations);
               m_ucCurrentUser.Load(value);
            }

         }
         get
         {
            // This gives an empty string before any user is set.
            return (null == m_ucCurrentUser) ? string.Empty : m_ucCurrentUser.LoginName;
         }
      } // CurrentUser

   } // Class UserManager

} // namespace Norrato.TOFDS.GlobalObject
