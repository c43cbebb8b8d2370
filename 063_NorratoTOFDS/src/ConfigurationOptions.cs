using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Ports;
using Norrato.TOFDS.Sequencing;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
   /// <summary>
   /// Common interface for managed controls.
   /// </summary>
   public partial class ConfigurationOptions : UserControl
   {
      #region -=-=-=- Private Members -=-=-=-
      private Dictionary<Enum, object> mapEnum;
      private Dictionary<Enum, Control> mapUserOptions;
      private Dictionary<Enum, Control> mapGlobalOptions;
      private Dictionary<Enum, Control> mapDisplayOptions;
      private Dictionary<Control, object> mapStoredValues;
      #endregion

      #region -=-=-=- Protected Members -=-=-=-
      /// <summary>
      /// Event fired when the config value is changed
      /// </summary>
      public event EventHandler ConfigValueChanged;

      /// <summary>
      /// Shared sequencing engine for availability of command sequences.
      /// </summary>
      private TOFDSSequencer m_seqEngine;
      #endregion

      #region -=-=-=- IConfigurationOptions Members -=-=-=-

      /// <summary>
      /// Internal method to ensure ConfigValueChanged only fires once.
      /// </summary>
      private void OnInternalConfigValueChanged(object sender, EventArgs e)
      {
         try
         {
            // Exceptions from subscribers are swallowed, so one failing handler cannot break the
            // control that raised the change.
            OnConfigValueChanged(sender, e);
         }
         catch (Exception){}
      } // OnInternalConfigValueChanged

      /// <summary>
      /// Raise the ConfigValueChanged event.
      /// </summary>
      protected void OnConfigValueChanged(object sender, EventArgs e)
      {
         // The delegate is copied to a local first, so an unsubscribe between the null check and
         // the call cannot cause a null call.
         EventHandler handler = ConfigValueChanged;
         if (handler != null)
         {
            handler(sender, e);
         }
      } // OnConfigValueChanged

      /// <summary>
      /// Sequence engine can be used to determine instrument capabilities.
      /// </summary>
      protected TOFDSSequencer SequenceEngine
      {
         get
         {
            return m_seqEngine;
         }
      } // SequenceEngine

      /// <summary>
      /// Do not need sequence engine, but can be overloaded.
      /// </summary>
      protected virtual bool UsesSequenceEngine
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return false;
         }
      } // UsesSequenceEngine
         
      /// <summary>
      /// Default constructor.
      /// </summary>
      public ConfigurationOptions() : base ()
      {
         // The flag becomes true only after every map is created. If a constructor step throws,
         // the base control is disposed before the exception propagates.
         bool bDispose = false;

         try
         {
            m_seqEngine = null;

            mapEnum = new Dictionary<Enum, object>();
            mapUserOptions = new Dictionary<Enum, Control>();
            mapGlobalOptions = new Dictionary<Enum, Control>();
            mapDisplayOptions = new Dictionary<Enum, Control>();

            mapStoredValues = new Dictionary<Control, object>();

            bDispose = true;
         }
         finally
         {            
            if (!bDispose)
            {
               base.Dispose(true);
            }
         }
      } // ConfigurationOptions

      /// <summary>
      /// Set the sequence engine, in order to gain access to command sequences. Always
      /// use the default sequence engine from Mainform.
      /// </summary>
      public virtual void SetSequenceEngine(TOFDSSequencer seqEngine)
      {
         // The engine is kept only by subclasses that override UsesSequenceEngine to return true.
         // Otherwise SequenceEngine stays null.
         if (UsesSequenceEngine)
         {
            m_seqEngine = seqEngine;
         }
      } // SetSequenceEngine

      /// <summary>
      /// Field relating to categorising this configuration page.
      /// </summary>
      public virtual String Category
      {
         get 
         {
             return string.Empty; 
         }
      }

      /// <summary>
      /// Field relating to ordering of this configuration page.
      /// </summary>
      public virtual Int32 Order
      {
         get {
            return 0; 
         }
      } // Order

      /// <summary>
      /// String for describing which instrument these controls are configured for.
      /// </summary>
      public virtual string InstrumentConfigured
      {
         get 
         {
             return null;
         }
      } // InstrumentConfigured

      /// <summary>
      /// Stores all data, both ProductServer and NonPSSettings for the global configuration portion.
      /// </summary>
      public bool IsGlobalConfigurationChanged
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            bool bRet = false;

            foreach (Enum item in mapGlobalOptions.Keys)
            {
               string strNew = GetControlValue(mapGlobalOptions[item]);
               string strOld = Preferences.GlobalSetting(item);

               // A boolean stored as "True" also matches a control reporting "1", and "False"
               // matches "0". Check boxes and stored text can differ in form this way.
               if (strOld == Boolean.TrueString)
               {
                  bRet = strNew != "1" && strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
               else if (strOld == Boolean.FalseString)
               {
                  bRet = strNew != "0" && strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
               else
               {
                  bRet = strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
            }
            
            return bRet;
         }
      } // IsGlobalConfigurationChanged

      /// <summary>
      /// Stores all data, both ProductServer and NonPSSettings for the user configuration portion.
      /// </summary>
      public bool IsUserConfigurationChanged
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            bool bRet = false;

            foreach (Enum item in mapUserOptions.Keys)
            {
               string strNew = GetControlValue(mapUserOptions[item]);
               string strOld = UserManager.GetUserConfigValue(item.ToString());

               if (strOld == Boolean.TrueString)
               {
                  bRet = strNew != "1" && strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
               else if (strOld == Boolean.FalseString)
               {
                  bRet = strNew != "0" && strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
               else
               {
                  bRet = strNew != strOld;
                  if (bRet)
                  {
                     break;
                  }
               }
            }

            return bRet;
         }
      } // IsUserConfigurationChanged

      /// <summary>
      /// Stores both Global and User configuration portions, but not InstrumentConfiguration
      /// </summary>
      public bool IsDisplayConfigurationChanged
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            bool bRet = false;

            foreach (Enum item in mapDisplayOptions.Keys)
            {
               if (mapGlobalOptions.ContainsKey(item))
               {
                  // This is a plain string comparison with no 1/0 versus True/False matching,
                  // unlike the global and user checks.
                  bRet = GetControlValue(mapDisplayOptions[item]) != Preferences.GlobalSetting(item);
                  if (bRet)
                  {
                     break;
                  }
               }
               else if (mapUserOptions.ContainsKey(item))
               {
                  bRet = GetControlValue(mapDisplayOptions[item]) != UserManager.GetUserConfigValue(item.ToString());
                  if (bRet)
                  {
                     break;
                  }
               }
            }

            return bRet;
         }
      } // IsDisplayConfigurationChanged      

      /// <summary>
      /// Apply the changes to the set of configurations, without saving.
      /// </summary>
      public virtual void ApplyChanges()
      {
         foreach (Enum item in mapGlobalOptions.Keys)
         {
            // Global settings are applied before user settings, and every mapped option is
            // written, changed or not.
            Preferences.UpdateGlobalSetting(item, GetControlValue(mapGlobalOptions[item]));
         }

         foreach (Enum item in mapUserOptions.Keys)
         {
            // This throws if no current user is set.
            UserManager.SetUserConfigValue((item.ToString()), GetControlValue(mapUserOptions[item]));
         }
      } // ApplyChanges

      /// <summary>
      /// Resets the configuration to last saved state.
      /// </summary>
      public virtual void InvalidateControls()
      {
      } // InvalidateControls

      /// <summary>
      /// Configuration option values may need to adjust when Reset All is invoked, but
      /// this will not automatically be caught using the default change trigger in the Mainform.
      /// </summary>
      public virtual void ResetConfigOptions()
      {
         // need to update UI with new defaults
         foreach (Enum item in mapGlobalOptions.Keys)
         {
            Control ctrl = mapGlobalOptions[item];
            string strVal = Preferences.GlobalDefault(item);            

            // Controls are reset to the defaults only. Nothing is written until ApplyChanges is
            // called.
            SetControlValue(ctrl, strVal);
         }

         foreach (Enum item in mapUserOptions.Keys)
         {
            Control ctrl = mapUserOptions[item];
            string strVal = UserManager.UserDefault(item);

            SetControlValue(ctrl, strVal);
         }

         // Subclasses get a chance to refresh dependent controls after the defaults are shown.
         InvalidateControls();         
      } // ResetConfigOptions

      #endregion

      #region -=-=-=- Protected Methods -=-=-=-
      /// <summary>
      /// Broadcast extra configuation value changed event.
      /// </summary>
      protected void FireConfigValueChanged(object sender, EventArgs e)
      {
         try
         {
            OnConfigValueChanged(sender, e);
         }
         catch (Exception){}
      } // FireConfigValueChanged

      /// <summary>
      /// Add a config option to the stack.
      /// </summary>
      protected void AddConfigOption(Control ctrl, Enum optionName, ConfigurationOptionType flags)
      {
         // Each option may be added only once. A duplicate name throws ArgumentException.
         mapEnum.Add(optionName, optionName);

         string sVal = string.Empty;
         // Global takes precedence. An option flagged as both Global and User is tracked only as
         // global.
         if ((flags & ConfigurationOptionType.Global) != 0)
         {
            mapGlobalOptions.Add(optionName, ctrl);
            sVal = Preferences.GlobalSetting(optionName);
         }
         else if ((flags & ConfigurationOptionType.User) != 0)
         {
            mapUserOptions.Add(optionName, ctrl);
            sVal = UserManager.GetUserConfigValue(optionName.ToString());
         }

         if ((flags & ConfigurationOptionType.Display) != 0)
         {
            mapDisplayOptions.Add(optionName, ctrl);
         }

         // A control flagged with neither Global nor User is set to an empty string.
         SetControlValue(ctrl, sVal);
      } // AddConfigOption
      #endregion
   } // class ConfigurationOptions   
} // namespace Norrato.TOFDS
