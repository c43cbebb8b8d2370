using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Norrato.TOFDS;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;

namespace Norrato.TOFDS.GlobalObject
{
   /// <summary>
   /// Class for loading and unloading user-configurable items.
   /// </summary>
   public class UserConfig
   {
      /// <summary>
      /// Collection of user-configurable items
      /// </summary>
      Dictionary<string, object> m_ConfigurableItems;

      /// <summary>
      /// Holds the authrorized operations/features for a user.
      /// </summary>
      Dictionary<string, bool> m_Operations;

      /// <summary>
      /// Holds the user's unique ID.
      /// </summary>
      int m_nUserId = 0;

      /// <summary>
      /// Holds the last write time of the data file.
      /// </summary>
      DateTime m_lastWriteTime = DateTime.MinValue;

      /// <summary>
      /// Holds the current login name.
      /// </summary>
      string m_strLoginName;

      /// <summary>
      /// Holds whether the user is an admin.
      /// </summary>
      bool m_bIsAdmin = false;

      /// <summary>
      /// Builds an XPath string literal for the supplied value, coping with embedded quotes.
      /// </summary>
      private static string XPathLiteral(string sValue)
      {
         if (null == sValue)
         {
            // A null value is matched as an empty string, so a user with a blank Logon element is
            // the one found.
            return "''";
         }
         // Without a single quote the value can sit inside single quotes as it is.
         if (!sValue.Contains("'"))
         {
            return "'" + sValue + "'";
         }
         // It has a single quote but no double quote, so double quotes can enclose it.
         if (!sValue.Contains("\""))
         {
            return "\"" + sValue + "\"";
         }
         // Both quote kinds are present, so each single quote becomes its own double-quoted piece
         // inside concat. For example, a'b"c gives concat('a',"'",'b"c').
         return "concat('" + sValue.Replace("'", "',\"'\",'") + "')";
      } // XPathLiteral
      
      /// <summary>
      /// Writes an updated config value to an XML file.
      /// </summary>
      private void WriteXmlValue(string item, object oValue)
      {
         // note that we are not synchronising this function here, because it must be called within
         // a synchronised block to ensure that the data is consistent.

         // convert oValue to string.
         // special case logic for bool
         string sVal = oValue.ToString();
         // The format is chosen by the type of the value already held, not the type of oValue. The
         // cast below throws if the caller passes a different type.
         if (typeof(bool).IsInstanceOfType(m_ConfigurableItems[item]))
         {
            // Booleans are written as 1 and 0, because Load reads only "1" as true.
            sVal = ((bool)oValue) ? "1" : "0";
         }
         else if (typeof(double).IsInstanceOfType(m_ConfigurableItems[item]))
         {
            double dVal = (double)oValue;
            // This keeps up to eight decimals and drops trailing zeros, so 0.125 is written as
            // 0.125 and 2.0 as 2.
            sVal = dVal.ToString("0.########"); // for percent style configs
         }
         else if (typeof(int).IsInstanceOfType(m_ConfigurableItems[item]))
         {
            int iVal = (int)oValue;
            sVal = iVal.ToString("0");
         }


         
         
         // extract existing data file, in order to modify.
         string sFile = Preferences.AppDataPath("Data");
         // The path may or may not end with a backslash, so one is added only when it is missing.
         sFile += (sFile.EndsWith(@"\")) ? "" : @"\";
         sFile += @"users.xml";

         // load the entire data file into memory
         XmlDocument oXml = new XmlDocument();
         // No external entities or DTDs are resolved when the shared file is loaded.
         oXml.XmlResolver = null;
         
         // check file exists, otherwise need to create...
         if (File.Exists(sFile))
         {
            // The whole shared file is rewritten. Concurrent writers can lose each other's changes
            // unless callers hold the lock.
            oXml.Load(sFile);
            
            // find the right node
            System.Xml.XmlNode root = oXml.SelectSingleNode("XML/User[Logon = " + XPathLiteral(m_strLoginName) + "]");
            // If the file or the user's node is missing, nothing is written, and the value changes
            // in memory only.
            if (null != root)
            {
               // find the sub-node
               System.Xml.XmlNode child = root.SelectSingleNode(item);
               if (null != child)
               {
                  // update it
                  if (null != child.FirstChild)
                  {
                     // This replaces only the first child node. An element holding mixed content
                     // keeps its other children.
                     child.FirstChild.Value = sVal;
                  }
                  else
                  {
                     child.AppendChild(oXml.CreateTextNode(sVal));
                  }
               }
               else
               {
                  // not found, create
                  root.AppendChild(oXml.CreateNode(XmlNodeType.Element, item, "")).AppendChild(oXml.CreateTextNode(sVal));
               }
            
               // save it 
               oXml.Save(sFile);
               // The new write time is recorded so that SyncData does not treat our own save as an
               // outside change and reload.
               m_lastWriteTime = File.GetLastWriteTime(sFile);
            }
         }         
      } // WriteXmlValue
         

      /// <summary>
      /// This returns sDefault when the key element or the requested attribute is missing. Without
      /// an attribute it returns the element's text, with entities unescaped.
      /// </summary>
      private static string ExtractXmlValue(System.Xml.XmlNode node, string sKey, string sAttribute, string sDefault)
      {
         string sRet = sDefault;

         System.Xml.XmlNode child = node.SelectSingleNode(sKey);
         if (null != child)
         {
            if (!string.IsNullOrEmpty(sAttribute)) // attribute is set
            {
               if (null != child.Attributes[sAttribute])
               {
                  sRet = child.Attributes[sAttribute].Value;
               }
            }
            else
            {
               sRet = child.InnerText;
            }
         }

         return sRet;
      }

      /// <summary>
      /// Extract configuration details from the XmlNode.
      /// </summary>
      static private string ExtractXmlValue(System.Xml.XmlNode node, string sKey, string sDefault)
      {
         // A null attribute selects the element's inner text.
         return ExtractXmlValue(node, sKey, null, sDefault);
      }


      #region -=-=-=- Managed functions for C++/CLI in-process objects -=-=-=-

      /// <summary>
      /// Specify the User Id.
      /// </summary>
      public int UserId
      {
         get
         {
            return m_nUserId;
         }
         set
         {
            m_nUserId = value;
         }
      }
      /// <summary>
      /// Specify the Login Name
      /// </summary>
      public string LoginName
      {
         get
         {
            return m_strLoginName;
         }
         set
         {
            m_strLoginName = value;
         }
      }
      
      /// <summary>
      /// Check if the logged-in user is an Admin
      /// </summary>
      public bool IsAdmin
      {
         // A single byte is marshalled for bool, to suit C++/CLI callers that use a one-byte bool.
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return m_bIsAdmin;
         }
         [param: MarshalAs(UnmanagedType.U1)]
         set
         {
            m_bIsAdmin = value;
         }
      }
      #endregion -=-=-=-=-=-=-=-=-=-=-=-=-=-

      /// <summary>
      /// Constructor passing in a list of configurable items to return.
      /// </summary>
      public UserConfig(Dictionary<string,object> defItems, Dictionary<string,bool> defOperations)
      {
         // create list of configurable items
         m_ConfigurableItems = new Dictionary<string,object>();
         
         // The defaults are copied, so the caller's dictionaries are never changed by later loads
         // or sets.
         foreach (string key in defItems.Keys)
         {
            m_ConfigurableItems.Add(key, defItems[key]);
         }

         // add custom status layout sequences - do not overwrite loaded preferences if already set.
         if (!m_ConfigurableItems.ContainsKey("CustomStatusLayout"))
            m_ConfigurableItems.Add("CustomStatusLayout", "");

         // create operations
         m_Operations = new Dictionary<string, bool>();
         foreach (string key in defOperations.Keys)
         {
            m_Operations.Add(key, defOperations[key]);
         }
      } // UserConfig

      /// <summary>
      /// Get the requested configurable item.
      /// </summary>
      public object GetConfigValue(string sSettingId)
      {
         // "Name" is answered from the login name and never from the configurable items.
         if (sSettingId == "Name")
            return m_strLoginName;

         // check configurable item exists, we can have missing settings which are fine as
         // we always re-set
         object oRet = null;
         if (m_ConfigurableItems.ContainsKey(sSettingId))
         {
            oRet = m_ConfigurableItems[sSettingId];
         }

         return oRet;
      } // GetConfigValue

      /// <summary>
      /// Set specified configurable item to the supplied value.
      /// </summary>
      public void SetConfigValue(string sSettingId, object oValue)
      {
         // check configurable item exists.
         if (m_ConfigurableItems.ContainsKey(sSettingId) && (typeof(bool).IsInstanceOfType(m_ConfigurableItems[sSettingId])))
         {
            // convert to boolean type
            if (typeof(string).IsInstanceOfType(oValue))
            {
               // A string counts as true when it is "true" in any case or exactly "1". Any other
               // string becomes false.
               oValue = (string.Compare(oValue.ToString(), "true", true) == 0) || (oValue.ToString() == "1");
            }
            else if (!typeof(bool).IsInstanceOfType(oValue))
            {
               // Any type other than string or bool resets the value to false.
               oValue = false;
            }

            // The stored value is a bool at this point, which WriteXmlValue relies on for its
            // cast.
            m_ConfigurableItems[sSettingId] = oValue; 
            WriteXmlValue(sSettingId, m_ConfigurableItems[sSettingId]);
         } // if                  
         else if (m_ConfigurableItems.ContainsKey(sSettingId) && (typeof(double).IsInstanceOfType(m_ConfigurableItems[sSettingId])))
         {
            // convert to double type
            double val = double.MinValue;
            if (typeof(string).IsInstanceOfType(oValue))
            {
               if (!double.TryParse(oValue.ToString(), out val))
               {
                  // An unparsable string becomes double.MinValue, the same sentinel that Load and
                  // GetUserConfigValueDbl use.
                  val = double.MinValue;
               }
            }
            else if (typeof(double).IsInstanceOfType(oValue) || typeof(int).IsInstanceOfType(oValue))
            {
               val = Convert.ToDouble(oValue);
            }
            m_ConfigurableItems[sSettingId] = val;
            WriteXmlValue(sSettingId, m_ConfigurableItems[sSettingId]);           
         } // elseif (double)

         else if (m_ConfigurableItems.ContainsKey(sSettingId) && (typeof(int).IsInstanceOfType(m_ConfigurableItems[sSettingId])))
         {
            // convert to int type
            int val = 0;
            if (typeof(string).IsInstanceOfType(oValue))
            {
               if (!int.TryParse(oValue.ToString(), out val))
               {
                  val = 0;
               }
            }
            else if (typeof(double).IsInstanceOfType(oValue) || typeof(int).IsInstanceOfType(oValue))
            {
               // A double is rounded to the nearest int with banker's rounding, so 2.5 becomes 2.
               // Values outside the int range throw OverflowException.
               val = Convert.ToInt32(oValue);
            }
            m_ConfigurableItems[sSettingId] = val;
            WriteXmlValue(sSettingId, m_ConfigurableItems[sSettingId]);           
         } // elseif (int)
         else if (m_ConfigurableItems.ContainsKey(sSettingId))
         {
            // Any other item is stored as text. A null oValue throws here.
            m_ConfigurableItems[sSettingId] = oValue.ToString();
            WriteXmlValue(sSettingId, m_ConfigurableItems[sSettingId]);            
         }
      } // SetConfigValue


      /// <summary>
      /// Check permission for specified operation, eg "ChangePassword"
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool GetUserPermission(string sOp)
      {
         bool bRet = false;

         if (m_Operations.ContainsKey(sOp))
         {
            bRet = m_Operations[sOp];
         }

         return bRet;
      } // GetUserPermission
            
      /// <summary>
      /// Get the user-configurable items from the user's preferences file.
      /// </summary>
      public void Load(string sName)
      {
         m_strLoginName = sName;
         
         // find the user's preferences file
         string sFile = Preferences.AppDataPath("Data");
         sFile += (sFile.EndsWith(@"\")) ? "" : @"\";
         sFile += @"users.xml";

         // check file exists, if not recreate
         XmlDocument oXml = new XmlDocument();
         oXml.XmlResolver = null;
         if (!System.IO.File.Exists(sFile))
         {
            // A new file gets only the root element and a control node. This user has no User node
            // yet, so defaults stay in effect and writes are dropped.
            System.IO.File.WriteAllText(sFile, "<XML>\r\n    <Control sig=\"\" nextid=\"0\" />\r\n</XML>");
         }

         if (System.IO.File.Exists(sFile))
         {
            m_lastWriteTime = File.GetLastWriteTime(sFile);
            oXml.Load(sFile);            
                        
            // The first User element whose Logon matches is used. Duplicate logons after it are
            // ignored.
            XmlNode root = oXml.SelectSingleNode("XML/User[Logon = " + XPathLiteral(sName) + "]");
            if (root != null)
            {
               // load up existing values into our dictionary
               Dictionary<string, object> UserConfigItems = new Dictionary<string, object>();
               foreach (string item in m_ConfigurableItems.Keys)
               {
                  // "n/a" marks an absent element. A stored literal "n/a" is treated the same way
                  // and falls back to the default.
                  string sDefault = "n/a";
                  string sVal = ExtractXmlValue(root, item, sDefault);
                  if (string.Compare(sVal, "n/a") != 0)
                  {
                     if (typeof(bool).IsInstanceOfType(m_ConfigurableItems[item]))
                     {
                        // Only "1" reads as true, matching what WriteXmlValue writes. "true" reads
                        // as false.
                        UserConfigItems.Add(item, (string.Compare(sVal, "1") == 0) ? true : false);
                     }
                     else if (typeof(double).IsInstanceOfType(m_ConfigurableItems[item]))
                     {
                        double val = 0;
                        if (!double.TryParse(sVal, out val))
                        {
                           val = double.MinValue;
                        }
                        UserConfigItems.Add(item, val);
                     }
                     else if (typeof(int).IsInstanceOfType(m_ConfigurableItems[item]))
                     {
                        int iVal = 0;
                        if (!int.TryParse(sVal, out iVal))
                        {
                           iVal = 0;
                        }
                        UserConfigItems.Add(item, iVal);
                     }
                     else
                     {
                        UserConfigItems.Add(item, sVal);
                     }
                  }
                  else
                     UserConfigItems.Add(item, m_ConfigurableItems[item]);                  
               }
               // The dictionary is replaced as a whole rather than edited entry by entry. If the
               // user node is missing, the previous values are kept.
               m_ConfigurableItems = UserConfigItems;
            }
         }
      } // Load

      /// <summary>
      /// Check for external change, and reload if so.
      /// </summary>
      public void SyncData()
      {
         // find the user's preferences file
         string sFile = Preferences.AppDataPath("Data");
         sFile += (sFile.EndsWith(@"\")) ? "" : @"\";
         sFile += @"users.xml";

         if (System.IO.File.Exists(sFile))
         {
            DateTime lastAccess = File.GetLastWriteTime(sFile);
            // Any difference in the write time triggers a full reload, not only a newer time.
            if (m_lastWriteTime != lastAccess)
            {
               Load(m_strLoginName);
            }
         }
         return;
      }
   } // class UserConfig
}
