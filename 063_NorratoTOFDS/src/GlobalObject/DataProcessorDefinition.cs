using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Norrato.TOFDS.Sequencing;

namespace Norrato.TOFDS.GlobalObject
{
  /// <summary>
  /// A class to store various pieces of key data relating to a GlobalObject
  /// </summary>
  public class DataProcessorDefinition
  {
    private bool m_bSupportsDPAInterface;
    private bool m_bSupportsDFDInterface;
    private bool m_bSupportsINSInterface;
    private bool m_bSupportsCNVInterface;
    private bool m_bSupportsQQInterface;
    private bool m_bSupportsSaveAsLSC;
    private string m_sHRSectionName;
    private Type m_sdType;

    private MethodInfo m_miDefaultMethods;
    private MethodInfo m_miHideMethods;
    private MethodInfo m_miMethodFromFile;
    private MethodInfo m_miMethodFromPD;
    private MethodInfo m_miNewMethod;
    private MethodInfo m_miModifySnapshot;
    private MethodInfo m_miCombinedMethod;
    private MethodInfo m_miLoadMethod;
    private MethodInfo m_miSaveMethod;
    private MethodInfo m_miValidateMethodArray;
    private MethodInfo m_miStatusPages;
    private MethodInfo m_miStatusPage;
    private MethodInfo m_miConfigPages;
    private MethodInfo m_miConfigPage;
    private MethodInfo m_miInputType;
    private MethodInfo m_miQueryOutputType;
    private MethodInfo m_miDPAIcon;
    private MethodInfo m_miAnimationIcons;
    private MethodInfo m_miDPAMenu;
    private MethodInfo m_miColumnDef;
    private MethodInfo m_miMethodProcessField;
    private MethodInfo m_miDataStoreValue;
    private MethodInfo m_miInstrumentConnectionSetup;
    private MethodInfo m_miInstrumentCategory;
    private MethodInfo m_miInstrumentVerifyConfiguration;
    private MethodInfo m_miInstrumentStatusCode;
    private MethodInfo m_miInstrumentStatusBar;
    private MethodInfo m_miInstrumentHandleError;
    private MethodInfo m_miPreferredDisplay;
    private MethodInfo m_miSelectHotSpot;
    private MethodInfo m_miHotSpotDragRange;
    private MethodInfo m_miReportData;
    private MethodInfo m_miReportColumns;
    private MethodInfo m_miAllTools;
    private MethodInfo m_miGetMethodVariables;
    private MethodInfo m_miRenderMethodReport;
    private MethodInfo m_miCalcRunTime;
    private MethodInfo m_miAboutInfo;
    private MethodInfo m_miCustomStatusPanels;
    private MethodInfo m_miCreateCustomPanel;
    private MethodInfo m_miCreateQuantResultCharts;
    private MethodInfo m_miCreatePreviewChart;
    private MethodInfo m_miDefaultCustomStatus;
    private MethodInfo m_miStatusDigest;
    private MethodInfo m_miAllMethods;
    private MethodInfo m_miPreSequenceMessage;
    private MethodInfo m_miCreateInstance;
    private MethodInfo m_miCreateInstrumentInstance;

    /// <summary>
    /// Looks up a public static member by name on the module type, walking up through base classes
    /// until it reaches object. It returns the getter for a property when bProperty is true, or
    /// otherwise the method whose parameter types match exactly. A name found only as an instance
    /// member yields null, so the wrapper for it falls back to its default.
    /// </summary>
    private MethodInfo FindMethod(Type type, string sName, bool bProperty, Type[] arrParams)
    {
        MethodInfo mi = null;

        if (bProperty)
        {
            PropertyInfo pi=null;

            Type curType = type;
            // pi is always null at this point, so the loop always runs.
            if (pi == null)
            {
                // The loop stops at object, so members declared only on System.Object are never
                // picked up.
                while (curType != null && curType != typeof(object))
                {
                    // The first class up the chain that declares a public property of this name
                    // wins, even if its getter is an instance getter and is then rejected below.
                    pi = curType.GetProperty(sName);
                    if (pi == null)
                        curType = curType.BaseType;
                    if (pi != null)
                        break;
                }
            }
            if (pi != null)
            {
                // GetGetMethod returns only a public getter, so a property with no getter or a
                // non-public getter counts as absent.
                mi = pi.GetGetMethod();
                if (mi != null)
                {
                    // Every call site invokes with a null target, so only a static getter can be
                    // used.
                    if (mi.IsStatic == false)
                        mi = null;
       }
            }
        }
        else
        {
            Type curType = type;
            if (mi == null)
            {
                while (curType != null && curType != typeof(object))
                {
                    // Passing null for arrParams means the method must take no parameters. Exact
                    // parameter types are required, so a routine whose signature differs even
                    // slightly, such as a value parameter where a ref one is expected, is treated
                    // as missing.
                    if (arrParams != null)
                        mi = curType.GetMethod(sName, arrParams);
                    else
                        mi = curType.GetMethod(sName, new Type[0]);
                    if (mi == null)
                        curType = curType.BaseType;
                    if (mi != null)
                        break;
                }
            }

          if (mi != null)
            {
          // As with properties, an instance method is dropped because it is always invoked with a
          // null target.
          if (mi.IsStatic == false)
                    mi = null;
            }
        }

        return mi;
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the Data Processing Interface
        /// </summary>
    virtual public bool supportsDataProcessingInterface
    {
      get {return m_bSupportsDPAInterface;}
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the Data File Interface
        /// </summary>
    virtual public bool supportsDataFileInterface
    {
      get { return m_bSupportsDFDInterface; }
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the Instrument Interface
        /// </summary>
    virtual public bool supportsInstrumentInterface
    {
      get {return m_bSupportsINSInterface;}
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the Data Conversion Interface
        /// </summary>
    virtual public bool supportsDataConversionInterface
    {
      get { return m_bSupportsCNVInterface; }
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the Qual/Quant Interface
        /// </summary>
    virtual public bool supportsQualQuantInterface
    {
      get { return m_bSupportsQQInterface; }
    }

        /// <summary>
        /// Indicates whether the GlobalObject supports/implements the SaveAs LSC functionality
        /// </summary>
    virtual public bool supportsSaveAsLSC
    {
        get { return m_bSupportsSaveAsLSC; }
    }

        /// <summary>
        /// Indicates the human readable section name for the GlobalObject (as displayed on the application UI)
        /// </summary>
    virtual public string humanReadableSectionName
    {
      get{return m_sHRSectionName;}
    }

        /// <summary>
        /// The constructor for DataProcessorDefinition.
        /// Analyses the GlobalObject type to see which interfaces are supported and then calls various methods
        /// to obtain and cache key information about the GlobalObject.
        /// </summary>
        /// <param name="sdType">The GlobalObject type</param>
    public DataProcessorDefinition(Type sdType)
    {
      m_bSupportsDPAInterface = false;
      m_bSupportsDFDInterface = false;
      m_bSupportsINSInterface = false;
      m_bSupportsCNVInterface = false;
      m_bSupportsQQInterface = false;
            m_bSupportsSaveAsLSC = false;
      m_sHRSectionName = "";

      m_sdType = sdType;

      // The flags are read from public static fields, not from implemented interfaces. A field
      // that exists but is not static is ignored.
      FieldInfo fi = sdType.GetField( "supportsDataProcessingInterface" );
            if ((fi != null) && (fi.IsStatic == true))
        m_bSupportsDPAInterface = Convert.ToBoolean( fi.GetValue( null ) );


            // All other discovery depends on this flag. If it is false, the other flags stay
            // false, the section name stays empty and every routine stays null, so the object then
            // only reports defaults.
            if (m_bSupportsDPAInterface == true)
            {
                FieldInfo fin;

                fin = m_sdType.GetField("supportsDataFileInterface");
                if ((fin != null) && (fin.IsStatic == true))
                    m_bSupportsDFDInterface = Convert.ToBoolean(fin.GetValue(null));

                fin = m_sdType.GetField("supportsInstrumentInterface");
                if ((fin != null) && (fin.IsStatic == true))
                    m_bSupportsINSInterface = Convert.ToBoolean(fin.GetValue(null));

                fin = m_sdType.GetField("supportsDataConversionInterface");
                if ((fin != null) && (fin.IsStatic == true))
                    m_bSupportsCNVInterface = Convert.ToBoolean(fin.GetValue(null));

                fin = m_sdType.GetField("supportsQualQuantInterface");
                if ((fin != null) && (fin.IsStatic == true))
                    m_bSupportsQQInterface = Convert.ToBoolean(fin.GetValue(null));

                // This reuses fi, which is then reassigned again below if the section name falls
                // back to the field.
                fi = m_sdType.GetField("supportsSaveAsLSC");
                if ((fi != null) && (fi.IsStatic == true))
                    m_bSupportsSaveAsLSC = Convert.ToBoolean(fi.GetValue(null));

        // The section name is taken from the first source found, in this order: a static
        // LocalizedSectionName property, then a static humanReadableSectionName field, then the
        // type's full name.
        MethodInfo mi = FindMethod(m_sdType, "LocalizedSectionName", true, null);
                if (mi != null)
                {
          // ToString is called directly on the result, so the property must not return null.
          m_sHRSectionName = mi.Invoke(null, null).ToString();
        }
                else
        {
                    fi = m_sdType.GetField("humanReadableSectionName");
                    if ((fi != null) && (fi.IsStatic == true))
                        m_sHRSectionName = Convert.ToString(fi.GetValue(null));
                    else
                        m_sHRSectionName = sdType.FullName;

        }

        // Each lookup needs the exact parameter list shown. Changing a signature in a module, or
        // here, silently turns that feature off rather than causing an error.
        m_miDefaultMethods = FindMethod(m_sdType, "DefaultMethods", false, new Type[] { typeof(string) });
                m_miHideMethods = FindMethod(m_sdType, "HideMethods", false, new Type[] { typeof(List<Guid>), typeof(byte[]) });
        m_miMethodFromFile = FindMethod(m_sdType, "MethodFromFile", false, new Type[] { typeof(string) });
        m_miMethodFromPD = FindMethod(m_sdType, "MethodFromPD", false, new Type[] { typeof(string) });
        m_miNewMethod = FindMethod(m_sdType, "NewMethod", false, new Type[] { typeof(VolatileData) });
        m_miModifySnapshot = FindMethod(m_sdType, "ModifySnapshot", false, new Type[] { typeof(string) });
        m_miCombinedMethod = FindMethod(m_sdType, "CombinedMethod", false, new Type[] { typeof(VolatileData) });
        m_miLoadMethod = FindMethod(m_sdType, "LoadMethod", false, new Type[] { typeof(VolatileData), typeof(BinaryReader), typeof(string) });
        // SaveMethod's third parameter is by reference. Its result is read back from the argument
        // array after the call.
        m_miSaveMethod = FindMethod(m_sdType, "SaveMethod", false, new Type[] { typeof(VolatileData), typeof(BinaryWriter), typeof(string).MakeByRefType() });
        m_miValidateMethodArray = FindMethod(m_sdType, "ValidateMethod", false,  new Type[] {typeof(Dictionary<VolatileData, List<int>>), typeof(ComponentValidationData[]), typeof(VolatileData), typeof(bool)});
        m_miStatusPages = FindMethod(m_sdType, "StatusPages", true, null);
        // The caption is by reference. The module may return a new caption through the argument
        // array.
        m_miStatusPage = FindMethod(m_sdType, "StatusPage", false, new Type[] { typeof(int), typeof(string).MakeByRefType() });
        m_miConfigPages = FindMethod(m_sdType, "ConfigPages", true, null);
        // The seven parameter types must match the module's ConfigPage exactly, including the
        // by-reference caption last.
        m_miConfigPage = FindMethod(m_sdType, "ConfigPage", false, new Type[] { typeof(List<Control>), typeof( Dictionary<int, List<RegionOfInterest>>), typeof(int), typeof(object), typeof(int), typeof(bool), typeof(string).MakeByRefType() });
        m_miInputType = FindMethod(m_sdType, "InputType", true, null);
        m_miQueryOutputType = FindMethod(m_sdType, "QueryOutputType", false, new Type[] { typeof(DataType) });
        m_miDPAIcon = FindMethod(m_sdType, "DPAIcon", true, null);
        m_miDPAMenu = FindMethod(m_sdType, "DPAMenu", true, null);
        m_miAnimationIcons = FindMethod(m_sdType, "AnimationIcons", true, null);
        m_miColumnDef = FindMethod(m_sdType, "ColumnDef", false, new Type[] { typeof(string), typeof(ColumnFieldDef), typeof(VolatileData) });
        m_miMethodProcessField = FindMethod(m_sdType, "MethodProcessField", false, new Type[] { typeof(IntPtr), typeof(string), typeof(object), typeof(ISample[]) });
        m_miDataStoreValue = FindMethod(m_sdType, "DataStoreValue", false, new Type[] { typeof(object), typeof(string) });
        m_miSelectHotSpot = FindMethod(m_sdType, "SelectHotSpot", false, new Type[] { typeof(Form), typeof(IChartDataSource), typeof(int), typeof(object) });
        m_miHotSpotDragRange = FindMethod(m_sdType, "HotSpotDragRange", false, new Type[] {typeof(Form), typeof(IChartDataSource), typeof(int), typeof(object), typeof(string).MakeByRefType()});
        m_miReportData = FindMethod(m_sdType, "ReportData", false, new Type[] { typeof(int), typeof(VolatileData), typeof(object), typeof(ChartData), typeof(ChartData) });
        m_miReportColumns = FindMethod(m_sdType, "ReportColumns", false, new Type[] { typeof(int) });
        // A null parameter list here means a routine with no parameters, not one with any
        // signature.
        m_miAllTools = FindMethod(m_sdType, "AllTools", false, null);
        m_miRenderMethodReport = FindMethod(m_sdType, "RenderMethodReport", false, new Type[] { typeof(VolatileData[]), typeof(int) }); 
        m_miGetMethodVariables = FindMethod(m_sdType, "GetMethodVariables", false, new Type[] { typeof(VolatileData[]) }); 
        m_miCalcRunTime = FindMethod(m_sdType, "CalcRunTime", false,  new Type[] { typeof(VolatileData),  typeof(double).MakeByRefType()});
        m_miPreferredDisplay = FindMethod(m_sdType, "PreferredDisplay", true, null);
        m_miAboutInfo = FindMethod(m_sdType, "AboutInfo", true, null);
        m_miAllMethods = FindMethod(m_sdType, "AllMethods", false, new Type[] { typeof(string) });
        m_miPreSequenceMessage = FindMethod(m_sdType, "PreSequenceMessage", false, new Type[] { typeof(Form) });
        m_miCreateInstance = FindMethod(m_sdType, "CreateInstance", false, new Type[] { typeof(string) });
        m_miCreateInstrumentInstance = FindMethod(m_sdType, "CreateInstrumentInstance", false, new Type[] { typeof(string), typeof(string)});


        // Instrument routines are looked up only when the module declares the instrument feature.
        // Otherwise they stay null even if the module defines them.
        if (m_bSupportsINSInterface)
        {
          m_miInstrumentConnectionSetup = FindMethod(m_sdType, "InstrumentConnectionSetup", false, new Type[] { typeof(Form) });
          m_miInstrumentCategory = FindMethod(m_sdType, "InstrumentCategory", true, null);
          m_miInstrumentStatusCode = FindMethod(m_sdType, "InstrumentStatusCode", true, null);
          m_miInstrumentStatusBar = FindMethod(m_sdType, "InstrumentStatusBar", false, new Type[] { typeof(object) });
          m_miInstrumentHandleError = FindMethod(m_sdType, "InstrumentHandleError", false, new Type[] { typeof(Form) });
          m_miCustomStatusPanels = FindMethod(m_sdType, "CustomStatusPanels", true, null);
          m_miCreateCustomPanel = FindMethod(m_sdType, "CreateCustomPanel", false, new Type[] { typeof(string) });
          m_miDefaultCustomStatus = FindMethod(m_sdType, "DefaultCustomStatus", true, null);
          m_miStatusDigest = FindMethod(m_sdType, "StatusDigest", true, null);
          // InstrumentVerifyConfiguration must take no parameters.
          m_miInstrumentVerifyConfiguration = FindMethod(m_sdType, "InstrumentVerifyConfiguration", false, null);
        }

        // The chart routines are looked up only when the qual/quant flag is set.
        if (m_bSupportsQQInterface)
        {
          // The last parameter is a by-reference object. The wrapper copies it back from the
          // argument array.
          m_miCreateQuantResultCharts = FindMethod(m_sdType, "CreateQuantResultCharts", false, new Type[] {typeof(IChartDataSource), typeof(IChartDataSource), typeof(object), typeof(CalibParam), typeof(IdentMethodParamInfo), typeof(string), typeof(RIColTypes), typeof(bool), typeof(Delegate), typeof(object).MakeByRefType()});
          m_miCreatePreviewChart = FindMethod(m_sdType, "CreatePreviewChart", false, new Type[] {typeof(IChartDataSource), typeof(IChartDataSource), typeof(object), typeof(IdentMethodParamInfo), typeof(string), typeof(RIColTypes), typeof(bool), typeof(bool), typeof(PreviewChartEventHandler), typeof(object).MakeByRefType()});
        }
      }
    }

        /// <summary>
        /// Return the GlobalObject type
        /// </summary>
    public virtual Type GetType()
    {
      return m_sdType;
    }

        /// <summary>
        /// Allows the GlobalObject to return its new/default method list
        /// </summary>
        /// <param name="sFile">A path to a .TMETHBD file containing the custom method tree for the instrument</param>
    public virtual MethodDefinition[] DefaultMethods( string sFile )
    {
            // If the module has no DefaultMethods routine, the result is null rather than an empty
            // array.
            MethodDefinition[] arrMethodDefinition = null;
      if (m_miDefaultMethods != null)
            {
        object[] oargs = new object[] { sFile };
                arrMethodDefinition = (MethodDefinition[])m_miDefaultMethods.Invoke(null, oargs);
      }
            return arrMethodDefinition;
    }
    /// <summary>
    /// Allows the GlobalObject to short list the new method tree based on instrument capabilities
    /// </summary>
    /// <param name="_methods">A list of current items in the new method tree</param>
    /// <param name="_instrumentKey">Instrument unique key that can be validate with IDK</param>
    /// <returns>A list containing methods to hide</returns>
    public virtual List<Guid> HideMethods(List<Guid> _methods, byte[] _instrumentKey)
    {
        List<Guid> l = null;
        if (m_miHideMethods != null)
        {
            object[] oargs = new object[] { _methods, _instrumentKey };
            l = (List<Guid>)m_miHideMethods.Invoke(null, oargs);
        }

        return l;
    }

        /// <summary>
        /// Allows the GlobalObject to return a full list of its available methods, including a list of which instruments they are supported by
        /// </summary>
        /// <param name="sFile">A path to a .TMETHBD file containing the custom method tree for the instrument</param>
    public virtual MethodDefinition[] AllMethods( string sFile )
    {
            MethodDefinition[] arrMethodDefinition = null;
      if (m_miAllMethods != null)
            {
        object[] oargs = new object[] { sFile };
                arrMethodDefinition = (MethodDefinition[])m_miAllMethods.Invoke(null, oargs);
      }
            return arrMethodDefinition;
    }

    /// <summary>
    /// This does nothing when the module has no PreSequenceMessage routine.
    /// </summary>
    public virtual void PreSequenceMessage(Form _parent)
    {
      if (m_miPreSequenceMessage != null)
      {
        object[] oargs = new object[] { _parent };
        m_miPreSequenceMessage.Invoke(null, oargs);
      }
    }

        /// <summary>
        /// Returns an instance of the Instrument type class
        /// </summary>
        /// <param name="sFile">A path to a .TMETHBD file containing the custom method tree for the instrument</param>
    public virtual object CreateInstance( string sFile )
    {
            if (m_miCreateInstance != null)
            {
                object[] oargs = new object[] { sFile };
                return m_miCreateInstance.Invoke(null, oargs);
            }
      // Calls the constructor of the module type returned by the GetType above, not of this
      // wrapper.
      return Activator.CreateInstance(GetType(), new object[] {sFile});
    }

    /// <summary>
    /// As for CreateInstance, but the fallback needs a public constructor taking two strings, in
    /// the order given.
    /// </summary>
    public virtual object CreateInstrumentInstance(string sIP, string sFile)
    {
      if (m_miCreateInstrumentInstance != null)
      {
        object[] oargs = new object[] { sIP, sFile };
        return m_miCreateInstrumentInstance.Invoke(null, oargs);
      }
      return Activator.CreateInstance(GetType(), new object[] { sIP, sFile });
    }

        /// <summary>
        /// Returns a new VolatileData instance based on MethodDefinition detail returned from a specified method file
        /// </summary>
        /// <param name="sPath">A path to a .TMETHBD file containing the custom method tree for the instrument</param>
    public virtual MethodDefinition MethodFromFile( string sPath )
    {
            MethodDefinition md = null;
      if (m_miMethodFromFile != null)
            {
        object[] oargs = new object[] { sPath };
                md = (MethodDefinition)m_miMethodFromFile.Invoke(null, oargs);
      }
            return md;
    }

        /// <summary>
        /// Returns a new VolatileData instance based on a snapshot string returned from a specified PD01 field
        /// </summary>
        /// <param name="sPD01">A .PD01 field containing information pertaining to a methodDefinition</param>
    public virtual VolatileData MethodFromPD( string sPD01 )
    {
            VolatileData vim = null;
      if (m_miMethodFromPD != null)
            {
        object[] oargs = new object[] { sPD01 };
                vim = (VolatileData)m_miMethodFromPD.Invoke(null, oargs);
      }
            return vim;
    }

        /// <summary>
        /// Returns a modified snapshot string based on the snapshot string passed in to introduce any dependent changes in parameters
        /// </summary>
        /// <param name="snapshot">The method snapshot string</param>
    public virtual string ModifySnapshot(string snapshot)
    {
            // Without a routine, the snapshot is returned unchanged rather than null.
            if (m_miModifySnapshot == null)
                return snapshot;
            object[] oargs = new object[] { snapshot };
      return (string)m_miModifySnapshot.Invoke(null, oargs);
    }

        /// <summary>
        /// Returns a new VolatileData instance with default parameters based on knowledge passed in via the old VolatileData instance.
        /// This is a similar function to the MethodDefinitionFromFile method, but instead of an external file containing method information, a blank VolatileData instance 
        /// is created and populated with default information
        /// </summary>
        public virtual VolatileData NewMethod(VolatileData objOldVData)
    {
            VolatileData objNewVData = null;
      if (m_miNewMethod != null)
            {
        object[] oargs = new object[] { objOldVData };
                objNewVData = (VolatileData)m_miNewMethod.Invoke(null, oargs);
      }
            return objNewVData;
    }

        /// <summary>
        /// An optional method that allows GlobalObjects to define how their knowledge pieces individual files into a combined method.
        /// This was incorporated as default method passing was not adequate for all GlobalObjects
        /// </summary>        
        public virtual VolatileData CombinedMethod(VolatileData objOldVData)
    {
            VolatileData objNewVData = null;
      object[] oargs;
      if (m_miCombinedMethod != null)
            {
        // A fresh argument array is built for each call, so the second routine always sees the
        // original objOldVData.
        oargs = new object[] { objOldVData };
                objNewVData = (VolatileData)m_miCombinedMethod.Invoke(null, oargs);
      }
            if ((objNewVData == null) && (m_miNewMethod != null))
            {
        oargs = new object[] { objOldVData };
                objNewVData = (VolatileData)m_miNewMethod.Invoke(null, oargs);
      }
            return objNewVData;
    }

        /// <summary>
        /// Unpacks a VolatileData instance from an external file containing serialized algorithm method data
        /// </summary>
        /// <param name="objOldVData">An old VolatileData instance to pass parameter information to (not always used)</param>
        /// <param name="archive">A BinaryReader reference pointing to the exteranl method file containing serialized method information</param>
        /// <param name="description">A human-readable description or source of where this archive is being read - e.g. an archive file on disk, and embedded resource etc</param>
    public virtual VolatileData LoadMethod(VolatileData objOldVData, BinaryReader archive, string description)
    {
            VolatileData objNewVData = null;
      if (m_miLoadMethod != null)
            {
        object[] oargs = new object[] { objOldVData, archive, description };
                objNewVData = (VolatileData)m_miLoadMethod.Invoke(null, oargs);
      }
            return objNewVData;
    }

    /// <summary>
    /// The description is passed by reference. It is replaced only when the module has a SaveMethod
    /// routine, and is otherwise left as the caller passed it.
    /// </summary>
    public virtual void SaveMethod(VolatileData objVData, BinaryWriter archive, ref string description)
    {
            if (m_miSaveMethod != null)
            {
                // The value written by the module to a by-reference parameter appears only in this
                // array, so it has to be read back after Invoke.
                object[] oargs = new object[] { objVData, archive, description};
                m_miSaveMethod.Invoke(null, oargs);
                // A null description from the module becomes an empty string.
                description = oargs[2] == null ? "" : oargs[2].ToString();
            }
        }

        /// <summary>
        /// Calls the external GlobalObject instance's ValidateMethod function
        /// </summary>
        /// <returns>A list of strings in the event of method validation errors</returns>
    public virtual List<string> ValidateMethod(Dictionary<VolatileData, List<int>> _methodData, ComponentValidationData[] _componentData, VolatileData _lastRunnigSample, bool _methodFlag)
    {
            List<string> sMsg = null;
      if (m_miValidateMethodArray != null)
            {
        object[] oargs = new object[] { _methodData, _componentData, _lastRunnigSample, _methodFlag};
                sMsg = (List<string>)m_miValidateMethodArray.Invoke(null, oargs);
      }
            return sMsg;
    }

    /// <summary>
    /// Indicates the number of simple method status pages that this data processor
    /// can provide.
    /// </summary>
    virtual public int StatusPages
    {
      get
            {
        int iRes = 0;
        if (m_miStatusPages != null)
                {
          // Convert.ToInt32 accepts any numeric return type from the module's property. Without
          // the property, the count is 0.
          iRes = Convert.ToInt32(m_miStatusPages.Invoke(null, null));
                }
        return iRes;
      }
    }

        /// <summary>
        /// Returns a Windows form control hosting
        /// a specified simple status page, along with a string label for the page.
        /// This allows a data processor to provide its own set of UI components
        /// for configuring method status during acquisition.
        /// </summary>
        /// <param name="sCaption">A string label for the status page</param>
        /// <param name="iPage">The index of the status page, from 0..Limit-1, where Limit is the value of the StatusPages property</param>
    public virtual Control StatusPage( int iPage, ref string sCaption )
    {
            Control c = null;
      if (m_miStatusPage != null)
            {
        object[] oargs = new object[] { iPage, sCaption };
                c = (Control)m_miStatusPage.Invoke(null, oargs);
                // The caption comes back through the argument array. The module must leave it
                // non-null, because ToString is called on it directly.
                sCaption = oargs[1].ToString();
      }
            return c;
    }

    /// <summary>
    /// The number of configuration pages, or 0 when the module does not define the count. Callers
    /// use it as the upper bound for the page index.
    /// </summary>
    public virtual int ConfigPages
    {
      get {
        if (m_miConfigPages != null)
        {
          return Convert.ToInt32(m_miConfigPages.Invoke(null, null));
        }
        return 0;
      }
    }


        /// <summary>
        /// Returns a Windows form control hosting
        /// a specified configuration  page, along with a string label for the page.
        /// This allows a data processor to provide its own set of UI components for
        /// obtaining and configuring algorithm and method parameter data. The data
        /// processing will call each hosted control's Commit function when it is
        /// time to commit data to the target method. 
        /// </summary>
        /// <param name="sCaption">A string label for the configuration page</param>
        /// <param name="iPage">The index of the configuration page, from 0..Limit-1, where Limit is the value of the ConfigPages property</param>
        public virtual Control ConfigPage(List<Control> pred, Dictionary<int, List<RegionOfInterest>> rois, int _multiIndex, object objVData, int iPage, bool method, ref string sCaption)
    {
      Control c = null;
            if (m_miConfigPage != null)
            {
        object[] oargs = new object[] { pred, rois, _multiIndex, objVData, iPage, method, sCaption };
                c = (Control)m_miConfigPage.Invoke(null, oargs);
                // Index 6 is the by-reference caption. It must not come back as null.
                sCaption = oargs[6].ToString();
            }
            return c;
    }

        /// <summary>
        /// Determines which type of GlobalObject is required in order to process a specified data type
        /// </summary>
        /// <param name="uiInput">Any bitwise combination of GOTypes.GOConst components</param>
        /// <return>This function returns the highest level GlobalObject type needed to process the input data</return>
    public virtual DataType QueryOutputType( ulong uiInput )
    {
            // The default is the data type whose value is 1, both when the routine is missing and
            // as the starting value.
            long llRet = 1;
            if (m_miQueryOutputType != null)
            {
                object[] oargs = new object[] { (DataType)uiInput };
                // The result is cast from DataType and then to long, so the module's routine must
                // return a DataType value. Another enum or number fails the unbox.
                llRet = (long)(DataType)m_miQueryOutputType.Invoke(null, oargs);
            }
            return (DataType)llRet;
    }

        /// <summary>
        /// Indicates what input the top level data processor requires, to be specified in terms of
        /// the data processing constants member with bits OR'd together to indicate what input this
        /// data processor can deal with as its top level data input.
        /// </summary>
    virtual public DataType InputType
    {
      get
            {
                // The same default of 1 applies when the module does not define InputType.
                long llRet = 1;
        if (m_miInputType != null)
                {
                    llRet = (long)(DataType)m_miInputType.Invoke(null, null);
        }
                return (DataType)llRet;
      }
    }

        /// <summary>
        /// Provides a Bitmap image representing the data processor
        /// </summary>
    virtual public Bitmap DPAIcon
    {
      get
      {
        Bitmap bmp = null;
        if (m_miDPAIcon != null)
        {
          bmp = (Bitmap)m_miDPAIcon.Invoke(null, null);
        }
        return bmp;
      }
    }

        /// <summary>
        /// Provides an array of Bitmap images representing animation frames for the data processor
        /// </summary>
    virtual public Bitmap[] AnimationIcons
    {
      get
      {
        Bitmap[] barr = null;
        if (m_miAnimationIcons != null)
        {
          barr = (Bitmap[])m_miAnimationIcons.Invoke(null, null);
        }
        return barr;
      }
    }

        /// <summary>
        /// Provides a menustrip with any menu items relating to this data processor
        /// </summary>
    virtual public MenuStrip DPAMenu
    {
      get
            {
        MenuStrip ms = null;
        if (m_miDPAMenu != null)
                {
          ms = (MenuStrip)m_miDPAMenu.Invoke(null, null);
                }
        return ms;
      }
    }

        /// <summary>
        /// Enquires about a field
        /// </summary>
        /// <param name="sField">Field name</param>
        /// <param name="cfd">ColumnFieldDef structure to store column definition for grid</param>
        /// <param name="vd">Volatile data text and definition to query</param>
        /// <returns>A bool indicating whether the query was handled</returns>
    public virtual bool ColumnDef( string sField, ColumnFieldDef cfd, VolatileData vd )
    {
            bool bRes = false;
      if (m_miColumnDef != null)
            {
        object[] oargs = new object[] { sField, cfd, vd };
                // When the routine is missing, the query counts as not handled.
                bRes = Convert.ToBoolean(m_miColumnDef.Invoke(null, oargs));;
            }
            return bRes;
    }

    /// <summary>
    /// Without a routine, the caller's array is returned as is. When the routine returns null, an
    /// empty array is returned, so a null from the module means "no samples" rather than
    /// "unchanged".
    /// </summary>
    public virtual ISample[] MethodProcessField(IntPtr parentHandle, string sField, object args, ISample[] arrSamples)
    {
      ISample[] modifiedSamples = arrSamples;
      if (m_miMethodProcessField != null)
      {
        object[] oargs = new object[] { parentHandle, sField, args, arrSamples };
                var result = m_miMethodProcessField.Invoke(null, oargs); 
                if (result != null)
                {
                    modifiedSamples = (ISample[])result;
                }
                else
                {
                    modifiedSamples = new ISample[] { };
                }
      }
      return modifiedSamples;
    }

        /// <summary>
        /// Determines the value of a variable within a data processor.  An example would be to return the string value of the
        /// named peak index's IdentifiedData, with selected scan number from the $PEAKINDEX[n;NAME:Required] custom variable text
        /// within a MS data processor
        /// </summary>
        /// <param name="objData">Source data for the query</param>
        /// <param name="sVar">The name of the variable to determine the value for</param>
        /// <returns>A string representation of the value for the variable</returns>

    public virtual string DataStoreValue(object objData, string sVar)
    {
            // Returns null when the routine is missing but an empty string when the routine
            // returns null. Callers can use this to tell "not supported" from "no value".
            string sRes = null;
      if (m_miDataStoreValue != null)
            {
        object[] oargs = new object[] { objData, sVar };
        object oRes = m_miDataStoreValue.Invoke(null, oargs);
                sRes = (oRes == null) ? string.Empty : oRes.ToString();
      }
            return sRes;
    }

    public virtual object SelectHotSpot(Form parent, IChartDataSource cds, int iFlavour, object objData)
    {
            object objRes = null;
      if (m_miSelectHotSpot!=null)
            {
        object[] oargs=new object[] {parent, cds, iFlavour, objData};
                objRes = m_miSelectHotSpot.Invoke(null, oargs);
      }
            return objRes;
    }

    /// <summary>
    /// The hint is always cleared, and the range is an empty rectangle when the routine is missing.
    /// </summary>
    public virtual RectangleF HotSpotDragRange(Form parent, IChartDataSource cds, int iFlavour, object objData, ref string sHint)
    {
      RectangleF rect = new RectangleF(0, 0, 0, 0);
      sHint="";
      
            if (m_miHotSpotDragRange != null)
            {
        object[] oargs = new object[] { parent, cds, iFlavour, objData, sHint };
        rect = (RectangleF)m_miHotSpotDragRange.Invoke(null, oargs); ;
        object objHint = oargs[4];
        // The hint comes back through index 4 of the argument array. A null hint becomes an empty
        // string.
        sHint = (objHint == null) ? string.Empty : objHint.ToString();
      }
            return rect;
    }

    public virtual List<object[]> ReportData(int iReportId, VolatileData vData, object sett, ChartData cData, ChartData cBaseData)
    {
            List<object[]> lRes = null;
            if (m_miReportData != null)
            {
        object[] oargs = new object[] { iReportId, vData, sett, cData, cBaseData};
                lRes = (List<object[]>)m_miReportData.Invoke(null, oargs);
      }
            return lRes;
    }

    public virtual List<KeyValuePair< string,ColumnFieldDef >> ReportColumns(int iReportId)
    {
            List<KeyValuePair<string, ColumnFieldDef>> lRes = null;
            if (m_miReportColumns != null)
            {
        object[] oargs = new object[] { iReportId };
                lRes = (List<KeyValuePair<string, ColumnFieldDef>>)m_miReportColumns.Invoke(null, oargs);
      }
            return lRes;
    }

    public virtual List<string> AllTools()
    {
            // Without a routine, this returns an empty list. With one, it returns whatever the
            // module gives, which may be null.
            List<string> lRes = new List<string>();
            if (m_miAllTools != null)
            {
                lRes = (List<string>)m_miAllTools.Invoke(null, null);
            }
            return lRes;
    }

    public virtual Image RenderMethodReport(VolatileData[] vd, int iWidth)
    {
      Image img = null;
            if (m_miRenderMethodReport != null)
            {
                object[] oargs = new object[] { vd, iWidth };
                img = (Image)m_miRenderMethodReport.Invoke(null, oargs);
            }
      return img;
    }

    public virtual string[] GetMethodVariables(VolatileData[] vd)
    {
      // The same pattern applies: an empty array without a routine, or the module's result as is.
      string[] sArr = new string[0];
            if (m_miGetMethodVariables != null)
            {
                object[] oargs = new object[] { vd };
                sArr = (string[])m_miGetMethodVariables.Invoke(null, oargs);
        }
      return sArr;
    }

    /// <summary>
    /// Returns the run time and passes the preparation time back by reference. Both default to
    /// their current values (0 run time, dPrepTime untouched) when the routine is missing.
    /// </summary>
    public virtual double CalcRunTime(VolatileData vd, ref double dPrepTime)
    {
            double dRunTime = 0;
      if (m_miCalcRunTime != null)
            {
        object[] oargs = new object[] { vd, dPrepTime };
                dRunTime = (double)m_miCalcRunTime.Invoke(null, oargs);
        // The preparation time is read back from the argument array. The module must store a
        // double there, or the unbox fails.
        dPrepTime = (double)oargs[1];
      }
            return dRunTime;
    }

    public virtual Control InstrumentConnectionSetup(Form parent)
    {
            Control c = null;
      if (m_miInstrumentConnectionSetup != null)
            {
        object[] oargs = new object[] { parent };
                c = (Control)m_miInstrumentConnectionSetup.Invoke(null, oargs);
      }

            return c;
    }

    public virtual string AboutInfo
    {
      get
            {
                // An empty string is returned when there is no AboutInfo property or it returns
                // null.
                string sAbout = string.Empty;
                if (m_miAboutInfo != null)
                {
                    object oAbout = m_miAboutInfo.Invoke(null, null);
          if (oAbout != null)
          {
            sAbout = oAbout.ToString();
          }
        }
        return sAbout;
      }
    }

        public virtual InstrumentCategories InstrumentCategory
    {
      get
            {
                // 0 is used as the category when the module does not define one.
                int iCat = 0;
        if (m_miInstrumentCategory != null)
                {
                    iCat = (int)(InstrumentCategories)m_miInstrumentCategory.Invoke(null, null);
        }
                return (InstrumentCategories)iCat;
      }
    }

    /// <summary>
    /// Without a routine, this reports a single entry named after the section, marked Offline. The
    /// list is therefore never empty in that case.
    /// </summary>
    public virtual List<KeyValuePair<string, DPAStatus>> InstrumentStatusCode
    {
      get
      {
                List<KeyValuePair<string, DPAStatus>> l = new List<KeyValuePair<string, DPAStatus>>();

        if (m_miInstrumentStatusCode != null)
        {
          // The module's list replaces the default completely, so it is not merged with the
          // Offline entry.
          l = (List<KeyValuePair<string, DPAStatus>>)m_miInstrumentStatusCode.Invoke(null, null);
        }
        else
        {
          var kv = new KeyValuePair<string, DPAStatus>(humanReadableSectionName, DPAStatus.Offline);
          l.Add(kv);
        }

        return l;
      }
    }

    /// <summary>
    /// Returns false when the module cannot verify, including when the routine is not defined. The
    /// routine must return a bool, or the unbox fails.
    /// </summary>
    public bool InstrumentVerifyConfiguration()
    {
      bool bRes = false;
      if (m_miInstrumentVerifyConfiguration != null)
      {
        bRes = (bool)m_miInstrumentVerifyConfiguration.Invoke(null, null);
      }
      return bRes;
    }

    public virtual Control InstrumentStatusBar(object sender)
    {
            Control c = null;
      if (m_miInstrumentStatusBar != null)
            {
        object[] oargs = new object[] { sender };
                c = (Control)m_miInstrumentStatusBar.Invoke(null, oargs);
      }
            return c;
    }

    public virtual void InstrumentHandleError(Form _parent)
    {
            if (m_miInstrumentHandleError != null)
            {
        object[] oargs = new object[] { _parent };
                m_miInstrumentHandleError.Invoke(null, oargs);
      }
    }

    /// <summary>
    /// Returns a list of custom status strings that can be used to
    /// set up items in the status control of the application workspace
    /// window.
    /// </summary>
    virtual public List<string> CustomStatusPanels
    {
      get
      {
        // Starts as an empty list, so callers can loop over it without a null check when the
        // routine is missing.
        List<string> lRes = new List<string>();
        if (m_miCustomStatusPanels != null)
        {
          lRes = (List<string>)m_miCustomStatusPanels.Invoke(null, null);
        }
        return lRes;
      }
    }

    /// <summary>
    /// Instantiates the control indicated by a custom status string
    /// </summary>
    /// <param name="sStatusPanel">Any unique name, as obtained from the CustomStatusPanels list of names supported by the data processor</param>
    /// <returns>A control supported by the DataProcessor, or null</returns>
    virtual public Control CreateCustomPanel( string sStatusPanel )
    {
      Control c = null;
      if (m_miCreateCustomPanel != null)
      {
        object[] oargs = new object[] { sStatusPanel };
        c = (Control)m_miCreateCustomPanel.Invoke(null, oargs);
      }

      return c;
    }

    virtual public Control CreateQuantResultCharts(
        IChartDataSource cdsPeak,
        IChartDataSource cdsChrom,
        object peakIdentity,
        CalibParam param,
        IdentMethodParamInfo impi,
        string patternkey,
        RIColTypes colType,
        bool bHotspots,
        Delegate callback,
        ref object objPersist)
    {
      Control c = null;
      // The argument array is built before the check, so objPersist is copied back unchanged when
      // the routine is missing.
      object[] oargs = new object[] { cdsPeak, cdsChrom, peakIdentity, param, impi, patternkey, colType, bHotspots, callback, objPersist};
      if (m_miCreateQuantResultCharts != null)
      {
            c = (Control)m_miCreateQuantResultCharts.Invoke(null, oargs);
      }
      // Index 9 is the by-reference persistence object. Any value the module stores there is
      // passed back to the caller for the next call.
      objPersist = oargs[9];
      return c;
    }

    virtual public Control CreatePreviewChart(
        IChartDataSource cdsPeak,
        IChartDataSource cdsChrom,
        object identity,
        IdentMethodParamInfo impi,
        string patternkey,
        RIColTypes colType,
        bool bEIC,
        bool bHotspots,
        PreviewChartEventHandler callback,
        ref object objPersist)
    {
      Control c = null;
      // As for CreateQuantResultCharts, objPersist round-trips through index 9 whether or not the
      // routine exists.
      object[] oargs = new object[] { cdsPeak, cdsChrom, identity, impi, patternkey, colType, bEIC, bHotspots, callback, objPersist };
      if (m_miCreatePreviewChart != null)
        {
        c = (Control)m_miCreatePreviewChart.Invoke(null, oargs);
      }
      objPersist = oargs[9];
      return c;
    }
    
    virtual public List<string> DefaultCustomStatus
    {
      get
      {
        // Empty when the module does not supply default status panels.
        List<string> lRes = new List<string>();
        if (m_miDefaultCustomStatus != null)
        {
          lRes = (List<string>)m_miDefaultCustomStatus.Invoke(null, null);
        }
        return lRes;
      }
    }

    /// <summary>
    /// Null when the module does not expose a status digest, so callers must check for null.
    /// </summary>
    public IStatusDigest StatusDigest
    {
      get
      {
        if (m_miStatusDigest != null)
        {
          return (IStatusDigest)m_miStatusDigest.Invoke(null, null);
        }
        else
        {
          return null;
        }
      }
    }

        public string PreferredDisplay
    {
      get
      {
                string pd = string.Empty;
        if (m_miPreferredDisplay != null)
                {
                    // ToString is called directly, so the property must not return null. Without
                    // the property, the result is an empty string.
                    pd = m_miPreferredDisplay.Invoke(null, null).ToString();
        }
        return pd;
      }
    }
  }
}
