namespace Mivotor.AFC3000
{
  using System;
  using System.Globalization;
  using System.Threading;
  using Mivotor.Torrerix.DDK;
  using Mivotor.Torrerix.Symbols;
  using Mivotor.Torrerix;

  using Mivotor.Common;

  /// <summary>
  /// Represents the AFC-3000 Device symbol.
  /// </summary>
  internal class AFC3000Device : IDisposable
  {
    #region AFC3000Device properties

    public AFC3000Driver Driver
    {
      get { return this.m_Driver; }
    }
    #endregion

    /// <summary>
    /// Gets the symbol.
    /// </summary>
    /// <value>The symbol.</value>
    public IDevice Device
    {
      get { return this.m_Device; }
    }

    #region Fields

    /// <summary>
    /// Name of the firmware version property
    /// </summary>
    private const string FirmwareVersionProperty = "FirmwareVersion";

    /// <summary>
    /// Name of the collect mode property
    /// </summary>
    private const string CollectModeProperty = "CollectMode";

    /// <summary>
    /// Name of the movement mode property
    /// </summary>
    private const string MovementModeProperty = "MovementMode";

    /// <summary>
    /// Name of the tube position property
    /// </summary>
    private const string TubePositionProperty = "TubePosition";

    /// <summary>
    /// Name of the valve property
    /// </summary>
    private const string ValveProperty = "Valve";

    /// <summary>
    /// Name of the "Rack 1" property
    /// </summary>
    private const string Rack1Property = "Rack1";

    /// <summary>
    /// Name of the "Rack 2" property
    /// </summary>
    private const string Rack2Property = "Rack2";

    /// <summary>
    /// Name of the "Rack 3" property
    /// </summary>
    private const string Rack3Property = "Rack3";

    /// <summary>
    /// Name of the "Rack 4" property
    /// </summary>
    private const string Rack4Property = "Rack4";

    /// <summary>
    /// Name of the "Rack 5" property
    /// </summary>
    private const string Rack5Property = "Rack5";

    /// <summary>
    /// Name of the "Rack 6" property
    /// </summary>
    private const string Rack6Property = "Rack6";
        
    /// <summary>
    /// Name of the "MoveToRinsePosOnSeqEnd" property
    /// </summary>
    private const string MoveToRinsePosOnSeqEndProperty = "MoveToRinsePosOnSeqEnd";

    /// <summary>
    /// Name of the move to command.
    /// </summary>
    private const string MoveToCommand = "MoveTo";

    /// <summary>
    /// Name of the rack command.
    /// </summary>
    private const string RackCommand = "Rack";

    /// <summary>
    /// Name of the rinse position command.
    /// </summary>
    private const string RinsePositionCommand = "RinsePosition";

    /// <summary>
    /// Width of a tube in the tray layout.
    /// </summary>
    private const double TubeWidth = 1.8;

    /// <summary>
    /// Height of a tube in the tray layout.
    /// </summary>
    private const double TubeHeight = 1.8;

    /// <summary>
    /// Size of the device along the X axis in millimeters.
    /// </summary>
    private const double DeviceXSizeMillimeters = 212.5;

    /// <summary>
    /// Size of the device along the Y axis in millimeters.
    /// </summary>
    private const double DeviceYSizeMillimeters = 262.5;

    /// <summary>
    /// The lowest tube position.
    /// </summary>
    private const int MinimumTubePosition = 1;

    /// <summary>
    /// The highest tube position.
    /// </summary>
    private const int MaximumTubePosition = 384;

    /// <summary>
    /// Maximum length of the firmware version string.
    /// </summary>
    private const int FirmwareVersionStringLength = 100;

    /// <summary>
    /// X coordinate of the rinse position in millimeters.
    /// </summary>
    private const double RinsePositionXCoordinateMillimeters = 0d;

    /// <summary>
    /// Y coordinate of the rinse position in millimeters.
    /// </summary>
    private const double RinsePositionYCoordinateMillimeters = 0d;

    /// <summary>
    /// The number of rack locations.
    /// </summary>
    private const int MaximumNumberOfRacks = 6;

    /// <summary>
    /// Zero based index of rack 2.
    /// </summary>
    private const int Rack2ZeroBasedIndex = 1;

    /// <summary>
    /// Zero based index of rack 3.
    /// </summary>
    private const int Rack3ZeroBasedIndex = 2;

    /// <summary>
    /// Zero based index of rack 4.
    /// </summary>
    private const int Rack4ZeroBasedIndex = 3;

    /// <summary>
    /// Zero based index of rack 5.
    /// </summary>
    private const int Rack5ZeroBasedIndex = 4;

    /// <summary>
    /// Zero based index of rack 6.
    /// </summary>
    private const int Rack6ZeroBasedIndex = 5;

    /// <summary>
    /// Length of the error prefix in a device reply, e.g. "Error:002".
    /// </summary>
    private const int DeviceErrorPrefixLength = 9;

    /// <summary>
    /// The DDK interface.
    /// </summary>
    private IDDK m_Ddk;

    /// <summary>
    /// The symbol that represents the AFC-3000 device.
    /// </summary>
    private IDevice m_Device;

    /// <summary>
    /// Number of milliseconds between communication checks on the device.
    /// </summary>
    private const int StatusUpdateIntervalMilliSec = 10000;

    /// <summary>
    /// The driver that owns the instance of this class.
    /// </summary>
    private readonly AFC3000Driver m_Driver;

    /// <summary>
    /// Recommended minimum firmware version.
    /// </summary>
    private const float RecommendedFirmwareVersion = 1.03F;

    /// <summary>
    /// The rack layout description builder.
    /// </summary>
    private IRackLayoutDescriptionBuilder m_RackLayoutBuilder;

    /// <summary>
    /// The tray description.
    /// </summary>
    private string m_FractionTrayDescription;

    /// <summary>
    /// The length of a reply to a valid command. This should be 'O' + 'K'.
    /// </summary>
    private const int OkReplyLength = 2;

    /// <summary>
    /// The number of tubes.
    /// </summary>
    private int m_TotalNumberOfTubes;

    /// <summary>
    /// The symbol that represents the AFC-3000 device model number.
    /// </summary>
    private IStringProperty m_SymbolModelNo;

    /// <summary>
    /// The symbol that represents the firmware version.
    /// </summary>
    private IStringProperty m_SymbolFirmwareVersion;

    /// <summary>
    /// The collect mode.
    /// </summary>
    private IIntProperty m_SymbolCollectMode;

    /// <summary>
    /// The movement mode.
    /// </summary>
    private IIntProperty m_SymbolMovementMode;

    /// <summary>
    /// Tube position
    /// </summary>
    private IIntProperty m_SymbolTubePosition;
            
    /// <summary>
    /// Which tube opens
    /// </summary>
    private IIntProperty m_SymbolValve;

    /// <summary>
    /// The symbol that represents the first choice in the tray layout - tray 1 .
    /// </summary>
    private IIntProperty m_SymbolRack1;

    /// <summary>
    /// The symbol that represents the second choice in the tray layout - tray 2.
    /// </summary>
    private IIntProperty m_SymbolRack2;

    /// <summary>
    /// The symbol that represents the third choice in the tray layout - tray 3.
    /// </summary>
    private IIntProperty m_SymbolRack3;

    /// <summary>
    /// The symbol that represents the fourth choice in the tray layout - tray 4.
    /// </summary>
    private IIntProperty m_SymbolRack4;

    /// <summary>
    /// The symbol that represents the fifth choice in the tray layout - tray 5.
    /// </summary>
    private IIntProperty m_SymbolRack5;

    /// <summary>
    /// The symbol that represents the sixth choice in the tray layout - tray 6.
    /// </summary>
    private IIntProperty m_SymbolRack6;

    /// <summary>
    /// Wether or not AFC should be moved to rinse position when sequence ends
    /// </summary>
    private IIntProperty m_SymbolMoveToRinsePosOnSeqEnd;

    /// <summary>
    /// The symbol that represents the move-to-command
    /// </summary>
    private ICommand m_SymbolMoveTo;

    /// <summary>
    /// The symbol that represents the rack command
    /// </summary>
    private ICommand m_SymbolRack;

    /// <summary>
    /// The symbol that represents the reset command
    /// </summary>
    private ICommand m_SymbolReset;

    /// <summary>
    /// The symbol that represents the rinse position command.
    /// </summary>
    private ICommand m_SymbolRinsePosition;

    /// <summary>
    /// Used to store preflight values for collect mode, movement mode, tube position and racks
    /// </summary>
    private class PreflightVariables
    {
      private readonly IDDK m_Ddk;

      public CollectType? CollectMode;
      public MovementModeType? MovementMode;
      public int? TubePosition;
      public RackType? Rack1;
      public RackType? Rack2;
      public RackType? Rack3;
      public RackType? Rack4;
      public RackType? Rack5;
      public RackType? Rack6;

      public bool CollectModeWasAssigned;
      public bool MovementModeWasAssigned;
      public bool TubePositionWasAssigned;
      public bool Rack1WasAssigned;
      public bool Rack2WasAssigned;
      public bool Rack3WasAssigned;
      public bool Rack4WasAssigned;
      public bool Rack5WasAssigned;
      public bool Rack6WasAssigned;

      /// <summary>
      /// Create instances of this class
      /// </summary>
      /// <param name="ddk">DDK will be used to create an object</param>
      internal PreflightVariables(IDDK ddk)
      {
        m_Ddk = ddk;
      }
    }

    /// <summary>
    /// The co-operative manual reset event.
    /// </summary>
    private ManualResetEvent m_ResetEvent = new ManualResetEvent(false);

    public enum ValveType
    {
      Drain = 0,
      Collect = 1
    };

    public enum CollectType
    {
      Vertical = 1,
      SawVertical = 2
    };

    public enum MovementModeType
    {
      Interrupt = 0,
      Continue = 1
    };

    public enum RackType
    {
      RackNotUsed = 0,
      RackBottle = 6,
      Rack10PosWps = 10,
      Rack21Pos = 21,
      Rack22PosWps = 22,
      Rack24Pos = 24,
      Rack36PosFoxy = 36,
      Rack40Pos = 40,
      Rack40PosWps = 41,
      Rack60Pos = 60,
      Rack60PosFoxy = 61,
      Rack72PosFoxy = 72,
      Rack90Pos = 90,
      Rack96Pos = 96,
      Rack96PosFoxy = 97
    };

    private delegate void PreflightSetPropertyHandler(PreflightVariables pfVars, int value);

    #endregion

    #region Private methods

    /// <summary>
    /// Initializes a new instance of the AFC3000 device class
    /// </summary>
    public AFC3000Device(AFC3000Driver driver)
    {
      m_Driver = driver;
    }

    /// <summary>
    /// Creates the specified Chromeleon device instance.
    /// </summary>
    /// <param name="cmDDK">The ddk module</param>
    /// <param name="name">The name of the device</param>
    /// <param name="maximumNumberOfDetectionChannels">The maximum number of detection channels.
    /// Setting this parameter to non-zero creates an "FractionCollection" device, otherwise
    /// a "Device" device is created.</param>
    internal IDevice Create(IDDK cmDDK, string name, int maximumNumberOfDetectionChannels)
    {
      m_Ddk = cmDDK;
      bool integratedFCEngine;

      // A non-zero channel count creates a fraction collection device. It subscribes to the
      // collect events and gets a rack layout builder; m_RackLayoutBuilder stays null otherwise,
      // and all tray description code depends on that.
      if (0 == maximumNumberOfDetectionChannels)
      {
        m_Device = cmDDK.CreateDevice(name, Properties.Resources.MivotorAFC3000Device);
        integratedFCEngine = false;
      }
      else
      {
        m_Device = cmDDK.CreateFractionCollection(name, "FractionCollection.", true, maximumNumberOfDetectionChannels);
        IFractionCollection fc = m_Device as IFractionCollection;
        fc.OnStartCollect += new FractionCollectionEventHandler(this.Device_OnStartCollect);
        fc.OnSwitchTube += new FractionCollectionEventHandler(this.Device_OnSwitchTube);
        fc.OnEndCollect += new FractionCollectionEventHandler(this.Device_OnEndCollect);
        m_RackLayoutBuilder = fc.CreateRackLayoutDescriptionBuilder();
        integratedFCEngine = true;
      }

      // Create handlers
      m_Device.OnPreflightBegin += new PreflightEventHandler(this.Device_OnPreflightBegin);
      m_Device.OnPreflightEnd += new PreflightEventHandler(this.Device_OnPreflightEnd);
      m_Device.OnPreflightLatch += new PreflightEventHandler(this.Device_OnPreflightLatch);
      m_Device.OnPreflightSync += new PreflightEventHandler(this.Device_OnPreflightSync);
      m_Device.OnTransferPreflightToRun += new PreflightEventHandler(this.Device_OnTransferPreflightToRun);
      m_Device.OnBroadcast += new BroadcastEventHandler(this.Device_OnBroadcast);
      m_Device.OnSequenceEnd += new SequencePreflightEventHandler(this.Device_OnSequenceEnd);

      ITypeInt rack1Type;
      ITypeInt rack2Type;
      ITypeInt rack3And4Type;
      ITypeInt rack5And6Type;

      // Select which tube model is used.

      rack1Type = m_Ddk.CreateInt(0, 97);
      rack1Type.AddNamedValue("NotUsed", 0);
      rack1Type.AddNamedValue("Bottle", 6);
      rack1Type.AddNamedValue("10Pos_WPS", 10);
      rack1Type.AddNamedValue("21Pos", 21);
      rack1Type.AddNamedValue("22Pos_WPS", 22);
      rack1Type.AddNamedValue("24Pos", 24);
      rack1Type.AddNamedValue("36Pos_Foxy", 36);
      rack1Type.AddNamedValue("40Pos", 40);
      rack1Type.AddNamedValue("40Pos_WPS", 41);
      rack1Type.AddNamedValue("60Pos", 60);
      rack1Type.AddNamedValue("60Pos_Foxy", 61);
      rack1Type.AddNamedValue("72Pos_Foxy", 72);
      rack1Type.AddNamedValue("90Pos", 90);
      rack1Type.AddNamedValue("96Pos", 96);
      rack1Type.AddNamedValue("96Pos_Foxy", 97);
      rack1Type.NamedValuesOnly = true;

      rack2Type = m_Ddk.CreateInt(0, 97);
      rack2Type.AddNamedValue("NotUsed", 0);
      rack2Type.AddNamedValue("Bottle", 6);
      rack2Type.AddNamedValue("10Pos_WPS", 10);
      rack2Type.AddNamedValue("21Pos", 21);
      rack2Type.AddNamedValue("22Pos_WPS", 22);
      rack2Type.AddNamedValue("24Pos", 24);
      rack2Type.AddNamedValue("40Pos", 40);
      rack2Type.AddNamedValue("40Pos_WPS", 41);
      rack2Type.AddNamedValue("60Pos", 60);
      rack2Type.AddNamedValue("90Pos", 90);
      rack2Type.AddNamedValue("96Pos", 96);
      rack2Type.AddNamedValue("96Pos_Foxy", 97);
      rack2Type.NamedValuesOnly = true;
            
      rack3And4Type = m_Ddk.CreateInt(0, 96);
      rack3And4Type.AddNamedValue("NotUsed", 0);
      rack3And4Type.AddNamedValue("Bottle", 6);
      rack3And4Type.AddNamedValue("10Pos_WPS", 10);
      rack3And4Type.AddNamedValue("22Pos_WPS", 22);
      rack3And4Type.AddNamedValue("40Pos_WPS", 41);
      rack3And4Type.AddNamedValue("96Pos", 96);
      rack3And4Type.NamedValuesOnly = true;
            
      rack5And6Type = m_Ddk.CreateInt(0, 6);
      rack5And6Type.AddNamedValue("NotUsed", 0);
      rack5And6Type.AddNamedValue("Bottle", 6);
      rack5And6Type.NamedValuesOnly = true;

      // Create symbols
      this.CreatePropertySymbols(rack1Type, rack2Type, rack3And4Type, rack5And6Type, integratedFCEngine);
      this.CreateCommandSymbols(rack1Type, rack2Type, rack3And4Type, rack5And6Type);

      return m_Device;
    }

    /// <summary>
    /// Creates all property symbols.
    /// </summary>
    /// <param name="rack1Type">Type of the first choice in the type layout.</param>
    /// <param name="rack2Type">Type of the second choice in the type layout.</param>
    /// <param name="rack3And4Type">Type of the third and fourth choice in the type layout.</param>
    /// <param name="rack5And6Type">Type of the fifth and sixth choice in the type layout.</param>
    /// <param name="integratedFCEngine">If <c>true</c>, the FC syntax (parameter values not writable) are used for the TubePosition property.</param>
    private void CreatePropertySymbols(ITypeInt rack1Type, ITypeInt rack2Type, ITypeInt rack3And4Type,
      ITypeInt rack5And6Type, bool integratedFCEngine)
    {
      // Create generic device properties
      m_SymbolModelNo = m_Device.CreateStandardProperty(StandardPropertyID.ModelNumber, m_Ddk.CreateString(32));
      m_SymbolModelNo.AuditLevel = AuditLevel.Service;

      m_SymbolFirmwareVersion = m_Device.CreateProperty(FirmwareVersionProperty, Properties.Resources.Description_FirmwareVersion, m_Ddk.CreateString(FirmwareVersionStringLength));
      m_SymbolFirmwareVersion.AuditLevel = AuditLevel.Service;
      
      // Create custom device properties
      ITypeInt collectionModeType = m_Ddk.CreateInt(1, 2);
      collectionModeType.AddNamedValue("Vertical", (int)CollectType.Vertical);
      collectionModeType.AddNamedValue("SawVertical", (int)CollectType.SawVertical);
      m_SymbolCollectMode = m_Device.CreateProperty(CollectModeProperty, Properties.Resources.Description_CollectMode, collectionModeType);
      m_SymbolCollectMode.AuditLevel = AuditLevel.Normal;
      m_SymbolCollectMode.Update((int)CollectType.SawVertical);
      m_SymbolCollectMode.OnSetProperty += new SetPropertyEventHandler(this.collectMode_OnSetProperty);
      m_SymbolCollectMode.OnPreflightSetProperty += new SetPropertyEventHandler(this.collectMode_OnPreflightSetProperty);

      ITypeInt movementModeType = m_Ddk.CreateInt(0, 1);
      movementModeType.AddNamedValue("Interrupt", (int)MovementModeType.Interrupt);
      movementModeType.AddNamedValue("Continue", (int)MovementModeType.Continue);
      m_SymbolMovementMode = m_Device.CreateProperty(MovementModeProperty, Properties.Resources.Description_MovementMode, movementModeType);
      m_SymbolMovementMode.AuditLevel = AuditLevel.Normal;
      m_SymbolMovementMode.Update((int)MovementModeType.Interrupt);
      m_SymbolMovementMode.OnSetProperty += new SetPropertyEventHandler(this.movementMode_OnSetProperty);
      m_SymbolMovementMode.OnPreflightSetProperty += new SetPropertyEventHandler(this.movementMode_OnPreflightSetProperty);

      m_SymbolTubePosition = m_Device.CreateProperty(TubePositionProperty, Properties.Resources.Description_TubePosition, m_Ddk.CreateInt(MinimumTubePosition, MaximumTubePosition));
      m_SymbolTubePosition.AuditLevel = AuditLevel.Normal;
      m_SymbolTubePosition.Update(1);
      // With the fraction collection engine the tube is driven by the collect events, so users
      // cannot write TubePosition and no set handlers are attached.
      m_SymbolTubePosition.Writeable = !integratedFCEngine;
      if (!integratedFCEngine)
      {
        m_SymbolTubePosition.OnSetProperty += new SetPropertyEventHandler(this.tubePosition_OnSetProperty);
        m_SymbolTubePosition.OnPreflightSetProperty += new SetPropertyEventHandler(this.tubePosition_OnPreflightSetProperty);
      }

      ITypeInt valveType = m_Ddk.CreateInt(0, 1);
      valveType.AddNamedValue("Drain", (int)ValveType.Drain);
      valveType.AddNamedValue("Collect", (int)ValveType.Collect);
      m_SymbolValve = m_Device.CreateProperty(ValveProperty, Properties.Resources.Description_Valve, valveType);
      m_SymbolValve.AuditLevel = AuditLevel.Normal;
      m_SymbolValve.Update((int)ValveType.Drain);
      m_SymbolValve.OnSetProperty += new SetPropertyEventHandler(this.valve_OnSetProperty);

      // Tray: 1
      m_SymbolRack1 = m_Device.CreateProperty(Rack1Property, Properties.Resources.Description_Rack1, rack1Type);
      m_SymbolRack1.AuditLevel = AuditLevel.Normal;

      // Outside simulation, the rack values are replaced by the device's own setup on connect.
      if (this.Driver.SimulationMode)
      {
        //In the simulation mode, the default value is 96Pos.
        m_SymbolRack1.Update((int)RackType.Rack96Pos);
      }
      else
      {
        m_SymbolRack1.Update((int)RackType.RackNotUsed);
      }

      m_SymbolRack1.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack1_OnPreflightSetProperty);

      // Tray: 2
      m_SymbolRack2 = m_Device.CreateProperty(Rack2Property, Properties.Resources.Description_Rack2, rack2Type);
      m_SymbolRack2.AuditLevel = AuditLevel.Normal;
      m_SymbolRack2.Update((int)RackType.RackNotUsed);
      m_SymbolRack2.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack2_OnPreflightSetProperty);

      // Tray: 3
      m_SymbolRack3 = m_Device.CreateProperty(Rack3Property, Properties.Resources.Description_Rack3, rack3And4Type);
      m_SymbolRack3.AuditLevel = AuditLevel.Normal;
      m_SymbolRack3.Update((int)RackType.RackNotUsed);
      m_SymbolRack3.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack3_OnPreflightSetProperty);

      // Tray: 4
      m_SymbolRack4 = m_Device.CreateProperty(Rack4Property, Properties.Resources.Description_Rack4, rack3And4Type);
      m_SymbolRack4.AuditLevel = AuditLevel.Normal;
      m_SymbolRack4.Update((int)RackType.RackNotUsed);
      m_SymbolRack4.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack4_OnPreflightSetProperty);

      // Tray: 5
      m_SymbolRack5 = m_Device.CreateProperty(Rack5Property, Properties.Resources.Description_Rack5, rack5And6Type);
      m_SymbolRack5.AuditLevel = AuditLevel.Normal;
      m_SymbolRack5.Update((int)RackType.RackNotUsed);
      m_SymbolRack5.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack5_OnPreflightSetProperty);

      // Tray: 6
      m_SymbolRack6 = m_Device.CreateProperty(Rack6Property, Properties.Resources.Description_Rack6, rack5And6Type);
      m_SymbolRack6.AuditLevel = AuditLevel.Normal;
      m_SymbolRack6.Update((int)RackType.RackNotUsed);
      m_SymbolRack6.OnPreflightSetProperty += new SetPropertyEventHandler(this.rack6_OnPreflightSetProperty);

      // In case we are in the recording sequence mode.
      if (null != m_RackLayoutBuilder)
      {
        // The tray is built once at creation so that a description and tube counts exist before
        // the first connect. In simulation, Rack 1 is 96Pos but the other racks are NotUsed.
        this.UpdateTrayDescription();
        this.UpdateTotalNumberProperties();
      }

      ITypeInt moveToRinsePosOnSeqEndType = m_Ddk.CreateInt(0, 1);
      moveToRinsePosOnSeqEndType.AddNamedValue("No", 0);
      moveToRinsePosOnSeqEndType.AddNamedValue("Yes", 1);
      m_SymbolMoveToRinsePosOnSeqEnd = m_Device.CreateProperty(MoveToRinsePosOnSeqEndProperty, Properties.Resources.Description_MoveToRinsePosOnSeqEnd, moveToRinsePosOnSeqEndType);
      m_SymbolMoveToRinsePosOnSeqEnd.AuditLevel = AuditLevel.Normal;
      m_SymbolMoveToRinsePosOnSeqEnd.Update(1);
      m_SymbolMoveToRinsePosOnSeqEnd.OnSetProperty += new SetPropertyEventHandler(this.moveToRinsePosOnSeqEnd_OnSetProperty);     
      m_SymbolMoveToRinsePosOnSeqEnd.OnPreflightSetProperty += new SetPropertyEventHandler(this.moveToRinsePosOnSeqEnd_OnPreflightSetProperty);
    }

    /// <summary>
    /// Creates all command symbols.
    /// </summary>
    /// <param name="rack1Type">Type of the first choice in the type layout.</param>
    /// <param name="rack2Type">Type of the second choice in the type layout.</param>
    /// <param name="rack3And4Type">Type of the third and fourth choice in the type layout.</param>
    /// <param name="rack5And6Type">Type of the fifth and sixth choice in the type layout.</param>
    private void CreateCommandSymbols(ITypeInt rack1Type, ITypeInt rack2Type, ITypeInt rack3And4Type, ITypeInt rack5And6Type)
    {
      // Create custom device properties
      ITypeDouble xParameterType = m_Ddk.CreateDouble(0, DeviceXSizeMillimeters, 1);
      xParameterType.Unit = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.mm);

      ITypeDouble yParameterType = m_Ddk.CreateDouble(0, DeviceYSizeMillimeters, 1);
      yParameterType.Unit = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.mm);

      m_SymbolMoveTo = m_Device.CreateCommand(MoveToCommand, Properties.Resources.Description_MoveTo);
      m_SymbolMoveTo.AuditLevel = AuditLevel.Service;
      m_SymbolMoveTo.AddParameter("x", Properties.Resources.Description_MoveToX, xParameterType);
      m_SymbolMoveTo.AddParameter("y", Properties.Resources.Description_MoveToY, yParameterType);
      m_SymbolMoveTo.OnCommand += new CommandEventHandler(this.OnMoveTo);

      m_SymbolRack = m_Device.CreateCommand(RackCommand, Properties.Resources.Description_Rack);
      m_SymbolRack.AuditLevel = AuditLevel.Debug;
      m_SymbolRack.AddParameter(Rack1Property, Properties.Resources.Description_Rack1, rack1Type);
      m_SymbolRack.AddParameter(Rack2Property, Properties.Resources.Description_Rack2, rack2Type);
      m_SymbolRack.AddParameter(Rack3Property, Properties.Resources.Description_Rack3, rack3And4Type);
      m_SymbolRack.AddParameter(Rack4Property, Properties.Resources.Description_Rack4, rack3And4Type);
      m_SymbolRack.AddParameter(Rack5Property, Properties.Resources.Description_Rack5, rack5And6Type);
      m_SymbolRack.AddParameter(Rack6Property, Properties.Resources.Description_Rack6, rack5And6Type);
      m_SymbolRack.OnPreflightCommand += new CommandEventHandler(this.OnPreflightRack);

      m_SymbolReset = m_Device.CreateStandardCommand(StandardCommandID.Reset);
      m_SymbolReset.AuditLevel = AuditLevel.Normal;
      m_SymbolReset.OnCommand += new CommandEventHandler(this.OnReset);

      m_SymbolRinsePosition = m_Device.CreateCommand(RinsePositionCommand, Properties.Resources.Description_RinsePosition);
      m_SymbolRinsePosition.AuditLevel = AuditLevel.Normal;
      m_SymbolRinsePosition.OnCommand += new CommandEventHandler(this.OnRinsePosition);
    }

    /// <summary>
    /// Handles the inheritance of collect_mode from preflight to run
    /// </summary>
    private void collectMode_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Collect_mode_invalid_unless_initial,
        (pfVars, value) => { pfVars.CollectMode = (CollectType)value; pfVars.CollectModeWasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of movement_mode from preflight to run
    /// </summary>
    private void movementMode_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Movement_mode_invalid_unless_initial,
        (pfVars, value) => { pfVars.MovementMode = (MovementModeType)value; pfVars.MovementModeWasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of tube_position from preflight to run
    /// </summary>
    private void tubePosition_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Warning,
        Properties.Resources.TubePosition_only_in_initial,
        (pfVars, value) => { pfVars.TubePosition = value; pfVars.TubePositionWasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack1 from preflight to run
    /// </summary>
    private void rack1_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack1_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack1 = (RackType)value; pfVars.Rack1WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack2 from preflight to run
    /// </summary>
    private void rack2_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack2_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack2 = (RackType)value; pfVars.Rack2WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack3 from preflight to run
    /// </summary>
    private void rack3_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack3_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack3 = (RackType)value; pfVars.Rack3WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack4 from preflight to run
    /// </summary>
    private void rack4_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack4_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack4 = (RackType)value; pfVars.Rack4WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack5 from preflight to run
    /// </summary>
    private void rack5_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack5_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack5 = (RackType)value; pfVars.Rack5WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of rack6 from preflight to run
    /// </summary>
    private void rack6_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.HandleOnPreflightSetProperty(args, AuditLevel.Error,
        Properties.Resources.Rack6_invalid_unless_initial,
        (pfVars, value) => { pfVars.Rack6 = (RackType)value; pfVars.Rack6WasAssigned = true; });
    }

    /// <summary>
    /// Handles the inheritance of MoveToRinsePosOnSeqEnd from preflight to run
    /// </summary>
    private void moveToRinsePosOnSeqEnd_OnPreflightSetProperty(SetPropertyEventArgs args)
    {
      this.IsEmergencyOrInitial(args.RunContext, AuditLevel.Error,
        Properties.Resources.MoveToRinsePosOnSeqEnd_invalid_unless_initial);
    }

    /// <summary>
    /// Reports an error reply of the device.
    /// </summary>
    private void ReportError(string deviceError)
    {
      string errorDescription = string.Format(Properties.Resources.InvalidResponseReceivedFmt, deviceError);
      // A reply shorter than nine characters keeps the generic text, which includes the raw reply.
      // A longer reply with an unlisted code gets the Unknown_error text instead.
      if (deviceError.Length >= DeviceErrorPrefixLength)
      {
        switch (deviceError.Substring(0, DeviceErrorPrefixLength))
        {
          case "Error:002":
            errorDescription = Properties.Resources.XAxis_out_of_range;
            break;
          case "Error:003":
            errorDescription = Properties.Resources.YAxis_out_of_range;
            break;
          case "Error:006":
            errorDescription = Properties.Resources.Last_tube_reached;
            break;
          case "Error:009":
            errorDescription = Properties.Resources.XYAxis_moved_to_home_position;
            break;
          case "Error:010":
            errorDescription = Properties.Resources.Serial_connection_timed_out;
            break;
          case "Error:013":
            errorDescription = Properties.Resources.Maximum_Y_position_value;
            break;
          case "Error:014":
            errorDescription = Properties.Resources.Maximum_X_position_value;
            break;
          case "Error:016":
            errorDescription = Properties.Resources.No_racks_configured;
            break;
          case "Error:017":
            errorDescription = Properties.Resources.Invalid_rack_setup_configured;
            break;
          default:
            errorDescription = Properties.Resources.Unknown_error;
            break;
        }
      }

      // Every device error is reported at Abort level, whatever the code.
      m_Device.AuditMessage(AuditLevel.Abort, errorDescription);
    }

    /// <summary>
    /// Handles event: set collect mode property
    /// </summary>
    private void collectMode_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
      string reply = string.Empty;
      if (false == this.Driver.SimulationMode)
      {
        if (e.NewValue.HasValue)
        {
          reply = this.Driver.Comm.SetCollectMode(e.NewValue.Value);
        }
      }
      // In simulation, reply stays empty. The SimulationMode test must come first, otherwise
      // ReplyIsOk would fail on the empty reply and report an error.
      if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
      {
        if (e.NewValue.HasValue)
        {
          m_SymbolCollectMode.Update(e.NewValue);
        }

        // In case we are in the recording sequence mode.
        if (null != m_RackLayoutBuilder)
        {
          // The collect mode changes the tube numbering and rotation, so the tray is redrawn; the
          // total tube count does not depend on it.
          this.UpdateTrayDescription();
        }
      }
      else
      {
        this.ReportError(reply);
      }
    }

    /// <summary>
    /// Handles event: set movement mode property
    /// </summary>
    private void movementMode_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
      string reply = string.Empty;
      if (false == this.Driver.SimulationMode)
      {
        if (e.NewValue.HasValue)
        {
          reply = this.Driver.Comm.SetMovementMode(e.NewValue.Value);
        }
      }
      if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
      {
        if (e.NewValue.HasValue)
        {
          m_SymbolMovementMode.Update(e.NewValue);
        }
      }
      else
      {
        this.ReportError(reply);
      }
    }

    /// <summary>
    /// Sets the tube position on the device.
    /// </summary>
    private bool UpdateTubePosition(int tubePos)
    {
      string reply = string.Empty;
      bool ret = true;
      if (false == this.Driver.SimulationMode)
      {
        reply = this.Driver.Comm.SetTubePosition(tubePos);
      }
      // On failure the symbol keeps its old value, so the client still shows the last position the
      // device accepted.
      if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
      {
        m_SymbolTubePosition.Update(tubePos);
      }
      else
      {
        ret = false;
        this.ReportError(reply);
      }
      return ret;
    }

    /// <summary>
    /// Handles event: set tube position property
    /// </summary>
    private void tubePosition_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
      if (e.NewValue.HasValue)
      {
        UpdateTubePosition(e.NewValue.Value);
      }
    }

    /// <summary>
    /// Sets the valve on the device.
    /// </summary>
    private void UpdateValve(int valve)
    {
      string reply = string.Empty;
      if (false == this.Driver.SimulationMode)
      {
        reply = this.Driver.Comm.SetValve(valve);
      }
      if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
      {
        m_SymbolValve.Update(valve);
      }
      else
      {
        this.ReportError(reply);
      }
    }

    /// <summary>
    /// Handles event: set valve property
    /// </summary>
    private void valve_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
      if (e.NewValue.HasValue)
      {
        this.UpdateValve(e.NewValue.Value);
      }
    }

    private void moveToRinsePosOnSeqEnd_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
      if (e.NewValue.HasValue)
      {
        // This setting is never sent to the device; it is read only at sequence end.
        this.m_SymbolMoveToRinsePosOnSeqEnd.Update(e.NewValue);
      }
    }
    #endregion

    #region Preflight command handling

    private void OnPreflightRack(CommandEventArgs args)
    {
      if (this.IsEmergencyOrInitial(args.RunContext, AuditLevel.Error,
        Properties.Resources.Rack_invalid_unless_initial))
      {
        // Each rack parameter that was given counts as an assignment for the later checks; omitted
        // parameters keep their earlier preflight value.
        PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

        // Get the current settings
        IIntParameterValue rack1Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack1Property)) as IIntParameterValue;
        IIntParameterValue rack2Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack2Property)) as IIntParameterValue;
        IIntParameterValue rack3Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack3Property)) as IIntParameterValue;
        IIntParameterValue rack4Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack4Property)) as IIntParameterValue;
        IIntParameterValue rack5Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack5Property)) as IIntParameterValue;
        IIntParameterValue rack6Param = args.ParameterValue(m_SymbolRack.FindParameter(Rack6Property)) as IIntParameterValue;

        if (null != rack1Param)
        {
          if (rack1Param.Value.HasValue)
          {
            pfVars.Rack1 = (RackType)rack1Param.Value.Value;
            pfVars.Rack1WasAssigned = true;
          }
        }
        if (null != rack2Param)
        {
          if (rack2Param.Value.HasValue)
          {
            pfVars.Rack2 = (RackType)rack2Param.Value.Value;
            pfVars.Rack2WasAssigned = true;
          }
        }
        if (null != rack3Param)
        {
          if (rack3Param.Value.HasValue)
          {
            pfVars.Rack3 = (RackType)rack3Param.Value.Value;
            pfVars.Rack3WasAssigned = true;
          }
        }
        if (null != rack4Param)
        {
          if (rack4Param.Value.HasValue)
          {
            pfVars.Rack4 = (RackType)rack4Param.Value.Value;
            pfVars.Rack4WasAssigned = true;
          }
        }
        if (null != rack5Param)
        {
          if (rack5Param.Value.HasValue)
          {
            pfVars.Rack5 = (RackType)rack5Param.Value.Value;
            pfVars.Rack5WasAssigned = true;
          }
        }
        if (null != rack6Param)
        {
          if (rack6Param.Value.HasValue)
          {
            pfVars.Rack6 = (RackType)rack6Param.Value.Value;
            pfVars.Rack6WasAssigned = true;
          }
        }
      }
    }

    #endregion

    #region Command handling

    /// <summary>
    /// Moves the collector arm to the specified position.
    /// </summary>
    private void OnMoveTo(CommandEventArgs args)
    {
      IDoubleParameterValue paramX = args.ParameterValue(m_SymbolMoveTo.FindParameter("x")) as IDoubleParameterValue;
      IDoubleParameterValue paramY = args.ParameterValue(m_SymbolMoveTo.FindParameter("y")) as IDoubleParameterValue;

      if (null != paramX && paramX.Value.HasValue && null != paramY && paramY.Value.HasValue && false == this.Driver.SimulationMode)
      {
        // The x and y parameters are in millimetres with one decimal, and the device is sent ten
        // times that value, so the command carries whole tenths of a millimetre. For example, x =
        // 12.3 mm is sent as 123 and the X maximum of 212.5 mm as 2125.
        string reply = this.Driver.Comm.MoveTo(paramX.Value.Value * 10, paramY.Value.Value * 10);
        this.ReportErrorIfReplyNotOk(reply);
      }
    }

    /// <summary>
    /// Handles event: reset
    /// </summary>
    private void OnReset(CommandEventArgs args)
    {
      if (false == this.Driver.SimulationMode)
      {
        // Close the valve so liquid is dispensed to waste
        this.UpdateValve((int)ValveType.Drain);

        // Send the reset command
        string reply = this.Driver.Comm.Reset();

        this.ReportErrorIfReplyNotOk(reply);

        // Open the valve, so that liquid starts to flow again
        this.UpdateValve((int)ValveType.Collect);
      }
    }

    private void SendRinsePositionCommand()
    {
      if (false == this.Driver.SimulationMode)
      {
        // The rinse coordinates are 0 mm, so the scaling applied in OnMoveTo would make no
        // difference here.
        string reply = this.Driver.Comm.MoveTo(RinsePositionXCoordinateMillimeters, RinsePositionYCoordinateMillimeters);
        this.ReportErrorIfReplyNotOk(reply);
      }
    }

    /// <summary>
    /// Handles event: rinse position
    /// </summary>
    /// <param name="args"></param>
    private void OnRinsePosition(CommandEventArgs args)
    {
      // Close the valve so liquid is dispensed to waste
      this.UpdateValve((int)ValveType.Drain);

      // Move to the rinse position
      this.SendRinsePositionCommand();

      // Open the valve, so that liquid starts to flow again
      this.UpdateValve((int)ValveType.Collect);
    }
    #endregion

    #region Chromeleon event handlers

    /// <summary>
    /// Called by the drivers OnConnect handler. It marks the end of the connection process
    /// between the driver an the AFC.
    /// </summary>
    /// <returns>True on success</returns>
    internal bool OnConnect()
    {
      bool retVal = true;
      m_SymbolModelNo.Update("AFC-3000");

      if (false == this.Driver.SimulationMode)
      {
        string firmwareVersion = this.Driver.Comm.GetFirmwareVersion();
        // An empty version string means the device did not answer. The connect fails, and no
        // settings are sent and no worker thread is started.
        if (firmwareVersion != string.Empty)
        {
          m_SymbolFirmwareVersion.Update(firmwareVersion);

          // Warn if the firmware is older than recommended.
          if ((float.Parse(firmwareVersion, CultureInfo.InvariantCulture) < RecommendedFirmwareVersion))
          {
            m_Device.AuditMessage(AuditLevel.Warning, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Firmware_Version_Old, firmwareVersion, RecommendedFirmwareVersion));
          }

          string reply;

          // Update some configuration properties
          if (m_SymbolValve.Value.HasValue)
          {
            reply = this.Driver.Comm.SetValve(m_SymbolValve.Value.Value);
            this.ReportErrorIfReplyNotOk(reply);
          }
          if (m_SymbolMovementMode.Value.HasValue)
          {
            reply = this.Driver.Comm.SetMovementMode(m_SymbolMovementMode.Value.Value);
            this.ReportErrorIfReplyNotOk(reply);
          }
          if (m_SymbolCollectMode.Value.HasValue)
          {
            reply = this.Driver.Comm.SetCollectMode(m_SymbolCollectMode.Value.Value);
            this.ReportErrorIfReplyNotOk(reply);
          }

          // Read the current rack setup and update "Rackn" property information on the client
          // Note: these properties must be written only in Semantic Check or Initial.

          int tray1, tray2, tray3, tray4, tray5, tray6;
          // The rack symbols take the device's current setup rather than sending the client
          // values. Rack values are written to the device only in Device_OnTransferPreflightToRun.
          this.Driver.Comm.GetRacks(out tray1, out tray2, out tray3, out tray4, out tray5, out tray6);
          m_SymbolRack1.Update(tray1);
          m_SymbolRack2.Update(tray2);
          m_SymbolRack3.Update(tray3);
          m_SymbolRack4.Update(tray4);
          m_SymbolRack5.Update(tray5);
          m_SymbolRack6.Update(tray6);

          // In case we are in the recording sequence mode.
          if (null != m_RackLayoutBuilder)
          {
            this.UpdateTrayDescription();
            this.UpdateTotalNumberProperties();
          }

          // Start the communication checker thread
          m_WorkerThread = new Thread(new ThreadStart(this.WorkerThreadBody));
          m_WorkerThread.Name = "AFC-3000 worker thread";
          m_WorkerThread.Start();
        }
        else
        {
          m_Device.AuditMessage(AuditLevel.Error, Properties.Resources.Connection_to_device_failed);
          retVal = false;
        }
      }
      else
      {
        m_SymbolFirmwareVersion.Update("(Simulation)");
      }

      return retVal;
    }

    /// <summary>
    /// Called by the drivers OnDisconnect handler to signal that this instance
    /// can disconnect from the AFC device.
    /// </summary>
    internal void OnDisconnect()
    {
      m_SymbolFirmwareVersion.Update(string.Empty);

      // Stop the worker thread
      m_ResetEvent.Set();
    }
    #endregion

    #region Collect mode management

    /// <summary>
    /// Counts the racks that are assigned.
    /// </summary>
    /// <param name="racks">The racks.</param>
    /// <returns>The number of racks assigned.</returns>
    private static int NumberOfRacksAssigned(RackType?[] racks)
    {
      int nRacksAssigned = 0;
      // This counts entries that are known, whatever their type; RackNotUsed counts as known.
      // Callers rely on exactly six entries.
      for (int i = 0; i <= 5; i++)
      {
        if (null != racks[i]) { nRacksAssigned++; }
      }
      return nRacksAssigned;
    }

    /// <summary>
    /// Checks if all racks starting from a first specified rack until the
    /// last one are not in use, and returns true if this is the case.
    /// </summary>
    /// <param name="racks">The racks.</param>
    /// <param name="firstRackIndex">The first rack index.</param>
    /// <param name="lastRackIndex">The last rack index.</param>
    /// <returns>True if all racks are not in use, otherwise false.</returns>
    private static bool AllRacksNotUsed(RackType?[] racks, int firstRackIndex, int lastRackIndex)
    {
      bool rackInUse = false;
      // The loop stops at the first used rack. Both indices are inclusive and zero based, so (1,
      // 5) covers Rack 2 to Rack 6.
      for (int i = firstRackIndex; i <= lastRackIndex && false == rackInUse; i++)
      {
        if (RackType.RackNotUsed != racks[i])
        {
          rackInUse = true;
        }
      }
      return !rackInUse;
    }

    /// <summary>
    /// Checks if the specified rack is one of Rack21Pos, Rack24Pos, Rack40Pos, Rack60Pos or Rack90Pos.
    /// </summary>
    /// <param name="rack">The rack.</param>
    /// <returns>TRUE if the rack belongs to this group, otherwise FALSE.</returns>
    private static bool RackIsFrom21Pos24Pos40Pos60Pos90PosGroup(RackType? rack)
    {
      return (RackType.Rack21Pos == rack
        || RackType.Rack24Pos == rack
        || RackType.Rack40Pos == rack
        || RackType.Rack60Pos == rack
        || RackType.Rack90Pos == rack);
    }

    /// <summary>
    /// Checks if the specified rack is one of Rack10PosWps, Rack22PosWps or Rack40PosWps.
    /// </summary>
    /// <param name="rack">The rack.</param>
    /// <returns>TRUE if the rack belongs to this group, otherwise FALSE.</returns>
    private static bool RackIsFrom10PosWps22PosWps40PosWpsGroup(RackType? rack)
    {
      return (RackType.Rack10PosWps == rack
        || RackType.Rack22PosWps == rack
        || RackType.Rack40PosWps == rack);
    }

    /// <summary>
    /// Gets the number of tubes for the specified rack.
    /// </summary>
    /// <param name="rack">The rack.</param>
    /// <returns>The number of tubes.</returns>
    private static int GetNumberOfTubes(RackType rack)
    {
      // A rack type not in the switch counts as 0 tubes.
      int NumberOfTubesForRack = 0;

      switch (rack)
      {
        case RackType.Rack10PosWps:
          NumberOfTubesForRack = 10;
          break;
        case RackType.Rack21Pos:
          NumberOfTubesForRack = 21;
          break;
        case RackType.Rack22PosWps:
          NumberOfTubesForRack = 22;
          break;
        case RackType.Rack24Pos:
          NumberOfTubesForRack = 24;
          break;
        case RackType.Rack36PosFoxy:
          NumberOfTubesForRack = 36;
          break;
        case RackType.Rack40Pos:
          NumberOfTubesForRack = 40;
          break;
        case RackType.Rack40PosWps:
          NumberOfTubesForRack = 40;
          break;
        case RackType.Rack60Pos:
          NumberOfTubesForRack = 60;
          break;
        case RackType.Rack60PosFoxy:
          NumberOfTubesForRack = 60;
          break;
        case RackType.Rack72PosFoxy:
          NumberOfTubesForRack = 72;
          break;
        case RackType.Rack90Pos:
          NumberOfTubesForRack = 90;
          break;
        case RackType.Rack96Pos:
          NumberOfTubesForRack = 96;
          break;
        case RackType.Rack96PosFoxy:
          NumberOfTubesForRack = 96;
          break;
        // A bottle rack holds one bottle, so it counts as one position.
        case RackType.RackBottle:
          NumberOfTubesForRack = 1;
          break;
        case RackType.RackNotUsed:
          NumberOfTubesForRack = 0;
          break;
      }
      return NumberOfTubesForRack;
    }

    /// <summary>
    /// Gets the maximum tube position according to the specified racks.
    /// </summary>
    /// <param name="rack1">The rack1.</param>
    /// <param name="rack2">The rack2.</param>
    /// <param name="rack3">The rack3.</param>
    /// <param name="rack4">The rack4.</param>
    /// <param name="rack5">The rack5.</param>
    /// <param name="rack6">The rack6.</param>
    /// <returns>The maximum tube position.</returns>
    private static int GetMaxTubePosition(RackType? rack1, RackType? rack2, RackType? rack3,
        RackType? rack4, RackType? rack5, RackType? rack6)
    {
      int maximumTubePosition = 0;

      RackType?[] racks = { rack1, rack2, rack3, rack4, rack5, rack6 };

      // making sure all racks are assigned than we can add the number of tubes together.
      int nRacksAssigned = NumberOfRacksAssigned(racks);

      // If any rack is unknown the result is 0, which callers treat as "capacity unknown" rather
      // than "no tubes".
      if (6 == nRacksAssigned)
      {
        for (int i = 0; i <= 5; i++)
        {
          RackType? currentRack = racks[i];
          if (currentRack.HasValue)
          {
            maximumTubePosition += GetNumberOfTubes(currentRack.Value);
          }
        }
      }

      return maximumTubePosition;
    }

    /// <summary>
    /// Checks the rack settings.
    /// </summary>
    /// <param name="rack1">The rack1.</param>
    /// <param name="rack2">The rack2.</param>
    /// <param name="rack3">The rack3.</param>
    /// <param name="rack4">The rack4.</param>
    /// <param name="rack5">The rack5.</param>
    /// <param name="rack6">The rack6.</param>
    /// <param name="logErrorOrWarning">Whether or not error of warning has to be logged (default=true).</param>
    /// <returns>True if all is correct, otherwise false.</returns>
    private bool CheckRackSettings(RackType? rack1, RackType? rack2, RackType? rack3,
      RackType? rack4, RackType? rack5, RackType? rack6, bool logErrorOrWarning = true)
    {
      bool retVal = true;

      RackType?[] racks = { rack1, rack2, rack3, rack4, rack5, rack6 };

      // making sure all racks are assigned than check each rack type combination.
      int nRacksAssigned = NumberOfRacksAssigned(racks);

      // Only a full set of six values is checked for combinations. Five or fewer known values give
      // a warning, and no known values at all passes with true and no message.
      if (MaximumNumberOfRacks == nRacksAssigned)
      {
        bool illegalRackCombinationFound = false; //function default = false.

        // If at least one rack is not used,
        //   then all racks after it must be RackNotUsed.
        // If any rack is used (any type other than RackNotUsed),
        //   then no racks before it can be RackNotUsed.
        //
        // Examples:
        //      A) Rack1 = RackNotUsed, Rack2 = 96Pos, Rack3 = RackNotUsed, Rack4 = RackNotUsed, Rack5 = RackNotUsed, Rack6 = RackNotUsed // ----> Error case (illegal).
        //      B) Rack1 = Rack96Pos, Rack2 = RackNotUsed, Rack3 = RackNotUsed, Rack4 = RackNotUsed, Rack5 = RackNotUsed, Rack6 = RackNotUsed // ----> Legal case.
        // But:
        //      - Rack1=Rack96Pos, Rack2=0, Rack3=96Pos, Rack4=0, Rack5=0, Rack6=0 -----> Illegal case.

        bool anyRackNotUsed = false; // function default = false.
        bool anyRackUsed = false; // function default = false.

        // Search for the first rack which is NOT USED.
        int i = 0;
        // When this loop stops, i points one past the first RackNotUsed. The second loop therefore
        // checks only the racks after that one.
        for (; i <= 5 && false == anyRackNotUsed; i++)
        {
          // Every entry can be read with .Value because this block runs only when
          // NumberOfRacksAssigned reports all six as non-null.
          if (RackType.RackNotUsed == racks[i].Value)
          {
            anyRackNotUsed = true;
          }
        }

        if (anyRackNotUsed)
        {
          // Now that we know there is at least one element/type which is 'RackNotUsed'
          // we go through the rest of the racks until we find any which IS USED.
          for (; i <= 5 && false == anyRackUsed; i++)
          {
            if (RackType.RackNotUsed != racks[i].Value)
            {
              anyRackUsed = true;
            }
          }
        }

        // If there is at least one element/type which is 'RackNotUsed' AND there
        // is at least one element/type which is used after it - it is an illegal combination.
        if (anyRackNotUsed && anyRackUsed)
        {
          illegalRackCombinationFound = true;
        }

        // Check the combinations depending on the type of the first rack.

        if (false == illegalRackCombinationFound)
        {
          if (null != rack1)
          {
            switch (rack1.Value)
            {
              // Because gaps are rejected above, reaching here with Rack 1 unused means all six
              // are unused, and that is also rejected.
              case RackType.RackNotUsed:
                // Rack #1 must be used.
                illegalRackCombinationFound = true;
                break;

              case RackType.Rack36PosFoxy:
              case RackType.Rack60PosFoxy:
              case RackType.Rack72PosFoxy:
                // Racks #2 to #6 must not be used.
                illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack2ZeroBasedIndex, Rack6ZeroBasedIndex);
                break;

              // At most two Rack96PosFoxy racks may be chained. Anything else after the first one
              // must be RackNotUsed.
              case RackType.Rack96PosFoxy:
                if (RackType.Rack96PosFoxy != rack2)
                {
                  // Racks #2 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack2ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else
                {
                  // Racks #3 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack3ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                break;

              case RackType.Rack96Pos: //96Pos
                // Up to four 96Pos racks may follow one another; after the last one, the remaining
                // racks must be unused. Four 96Pos racks give the full 384 tubes.
                if (RackType.Rack96Pos != rack2.Value)
                {
                  // Racks #2 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack2ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else if (RackType.Rack96Pos != rack3.Value)
                {
                  // Racks #3 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack3ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else if (RackType.Rack96Pos != rack4.Value)
                {
                  // Racks #4 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack4ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else
                {
                  // Racks #5 and #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack5ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                break;

              case RackType.Rack21Pos:
              case RackType.Rack24Pos:
              case RackType.Rack40Pos:
              case RackType.Rack60Pos:
              case RackType.Rack90Pos:
                //only the following racks are compatible with Rack21Pos/24Pos/40Pos/60Pos/90Pos
                if (!RackIsFrom21Pos24Pos40Pos60Pos90PosGroup(rack2))
                {
                  // Racks #2 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack2ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else
                {
                  // Racks #3 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack3ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                break;

              case RackType.Rack10PosWps:
              case RackType.Rack22PosWps:
              case RackType.Rack40PosWps:
                //only the following racks are compatible with Rack10PosWps/Rack22PosWps/Rack40PosWps
                if (!RackIsFrom10PosWps22PosWps40PosWpsGroup(rack2))
                {
                  // Racks #2 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack2ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else if (!RackIsFrom10PosWps22PosWps40PosWpsGroup(rack3))
                {
                  // Racks #3 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack3ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else if (!RackIsFrom10PosWps22PosWps40PosWpsGroup(rack4))
                {
                  // Racks #4 to #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack4ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                else
                {
                  // Racks #5 and #6 must not be used.
                  illegalRackCombinationFound = !AllRacksNotUsed(racks, Rack5ZeroBasedIndex, Rack6ZeroBasedIndex);
                }
                break;

              // A bottle in Rack 1 is accepted only when all six racks are bottles. That gives 6
              // positions, one per bottle.
              case RackType.RackBottle:
                // Only the combination of six bottles is accepted.
                illegalRackCombinationFound = (RackType.RackBottle != rack2.Value
                  || RackType.RackBottle != rack3.Value
                  || RackType.RackBottle != rack4.Value
                  || RackType.RackBottle != rack5.Value
                  || RackType.RackBottle != rack6.Value);
                break;
            }
          }
        }

        if (illegalRackCombinationFound)
        {
          if(logErrorOrWarning)
          {
            m_Device.AuditMessage(AuditLevel.Error, Properties.Resources.Illegal_rack_type_combination);
          }

          retVal = false;
        }
      }
      else if (0 < nRacksAssigned)
      {
        if(logErrorOrWarning)
        {
          m_Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Not_all_rack_types_specified);   
        }

        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// Flips the distortion.
    /// </summary>
    /// <param name="dist">The dist.</param>
    private static void FlipDistortion(ref Distortion dist)
    {
      // Each exponential distortion maps to its counterpart on the other axis: Top and Left swap,
      // Bottom and Right swap, and Horizontal and Vertical swap. None is left as it is.
      switch (dist)
      {
        case Distortion.ExponentialTop:
          dist = Distortion.ExponentialLeft;
          break;
        case Distortion.ExponentialHorizontal:
          dist = Distortion.ExponentialVertical;
          break;
        case Distortion.ExponentialBottom:
          dist = Distortion.ExponentialRight;
          break;
        case Distortion.ExponentialRight:
          dist = Distortion.ExponentialBottom;
          break;
        case Distortion.ExponentialVertical:
          dist = Distortion.ExponentialHorizontal;
          break;
        case Distortion.ExponentialLeft:
          dist = Distortion.ExponentialTop;
          break;
      }
    }

    /// <summary>
    /// Updates the tray description.
    /// </summary>
    private void UpdateTrayDescription()
    {
      m_RackLayoutBuilder.Reset();

      RackType? rack1=null;
      RackType? rack2=null;
      RackType? rack3=null;
      RackType? rack4=null;
      RackType? rack5=null;
      RackType? rack6=null;
      CollectType? collectMode = null;

      if (null != m_SymbolRack1)
      {
        if (m_SymbolRack1.Value.HasValue)
        {
          rack1 = (RackType)m_SymbolRack1.Value.Value;
        }
      }
      if (null != m_SymbolRack2)
      {
        if (m_SymbolRack2.Value.HasValue)
        {
          rack2 = (RackType)m_SymbolRack2.Value.Value;
        }
      }
      if (null != m_SymbolRack3)
      {
        if (m_SymbolRack3.Value.HasValue)
        {
          rack3 = (RackType)m_SymbolRack3.Value.Value;
        }
      }
      if (null != m_SymbolRack4)
      {
        if (m_SymbolRack4.Value.HasValue)
        {
          rack4 = (RackType)m_SymbolRack4.Value.Value;
        }
      }
      if (null != m_SymbolRack5)
      {
        if (m_SymbolRack5.Value.HasValue)
        {
          rack5 = (RackType)m_SymbolRack5.Value.Value;
        }
      }
      if (null != m_SymbolRack6)
      {
        if (m_SymbolRack6.Value.HasValue)
        {
          rack6 = (RackType)m_SymbolRack6.Value.Value;
        }
      }
      if (null != m_SymbolCollectMode)
      {
        if (m_SymbolCollectMode.Value.HasValue)
        {
          collectMode = (CollectType)m_SymbolCollectMode.Value.Value;
        }
      }

      RackType?[] racks = { rack1, rack2, rack3, rack4, rack5, rack6 };

      int nRacksAssigned = NumberOfRacksAssigned(racks);

      // NOTE: A tray is only constructed if all racks and the collect mode are known.
      if(6 == nRacksAssigned && collectMode.HasValue)
      {
        double xOffset = 0.0;
        double yOffset = 0.0;
        int startIndex = 1;
        int aggregateXNumber = 0;

        for (int i = 0; i <= 5; i++)
        {
          RackType? currentRack = racks[i];

          // Check to see this racks does not use the RackNotUsed value.
          if(RackType.RackNotUsed != currentRack.Value)
          {
            RackLayoutInformation rackLayoutInfo;
            rackLayoutInfo.XNumber = 0;
            rackLayoutInfo.YNumber = 0;
            rackLayoutInfo.XSize = 0.0;
            rackLayoutInfo.YSize = 0.0;
            rackLayoutInfo.Angle = 0;
            rackLayoutInfo.UseHorizontalEnumerationScheme = false;
            rackLayoutInfo.NextEvenXPositionFactor = 0;
            rackLayoutInfo.NextEvenYPositionFactor = 0;
            rackLayoutInfo.NextOddXPositionFactor = 0;
            rackLayoutInfo.NextOddYPositionFactor = 0;
            rackLayoutInfo.Distortion = Distortion.None;

            // Compute the rackLayoutInfo according to the rack information.
            ComputeRackLayoutInformation(currentRack.Value, ref rackLayoutInfo);

            // Vertical mode handling after an odd number of columns.
            if (aggregateXNumber % 2 == 1 && collectMode.Value == CollectType.Vertical)
            {
              // Need to flip dimensions and invert distortion (back-to-back with an existing module)
              if (rackLayoutInfo.UseHorizontalEnumerationScheme)
              {
                // Turning the rack changes the enumeration direction too, so the flag is toggled
                // with the angle. This keeps tube numbering along the same physical axis.
                rackLayoutInfo.Angle += 90;
                rackLayoutInfo.UseHorizontalEnumerationScheme = false;
              }
              else
              {
                rackLayoutInfo.Angle -= 90;
                rackLayoutInfo.UseHorizontalEnumerationScheme = true;
              }

              // A quarter turn moves a distortion to the other axis, so it is flipped along with
              // the swap of XSize and YSize below.
              FlipDistortion(ref rackLayoutInfo.Distortion);

              double tmp = rackLayoutInfo.XSize;
              rackLayoutInfo.XSize = rackLayoutInfo.YSize;
              rackLayoutInfo.YSize = tmp;
            }
            // Compute the position of the tray
            double x = xOffset, y = yOffset;
            switch (rackLayoutInfo.Angle)
            {
              case -90:
                // At -90 degrees the tray is placed XSize to the left of the current offset and
                // then rotated about that offset, so it lands on the offset side. At 90 degrees it
                // is shifted up by YSize instead.
                x -= rackLayoutInfo.XSize;
                break;
              case 90:
                y -= rackLayoutInfo.YSize;
                break;
            }

            // Add the tray.
            ITray tray = m_RackLayoutBuilder.AddTray("Tray " + (i + 1).ToString(CultureInfo.InvariantCulture), x, y);
            tray.SetRectangularForm(rackLayoutInfo.XSize, rackLayoutInfo.YSize);
            tray.Rotate(rackLayoutInfo.Angle, xOffset, yOffset);

            // Add tubes.
            ITubesGroup tubesGroup = tray.AddTubesGroup();
            tubesGroup.SetEllipsoidForm(TubeWidth, TubeHeight);

            IRectangularTubeCollection tubes = null;
            double rackWidth;
            double rackHeight;
            // In C#, -90 % 180 is -90, which is not 0. Only 0 and 180 use the unrotated branch;
            // -90 and 90 use the branch that swaps width and height.
            if (rackLayoutInfo.Angle % 180 == 0)
            {
              rackWidth = rackLayoutInfo.XSize;
              rackHeight = rackLayoutInfo.YSize;

              switch (rackLayoutInfo.Distortion)
              {
                case Distortion.ExponentialRight:
                  {
                    // In the distorted direction the size is split into XNumber + 1 slots, and the
                    // first tube is shifted by half a slot. For example, a width of 17.0 with 3
                    // columns gives a spacing of 4.25.
                    double tubeXSpacing = rackWidth / (rackLayoutInfo.XNumber + 1);
                    double tubeYSpacing = rackHeight / rackLayoutInfo.YNumber;
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.XNumber, rackLayoutInfo.YNumber, (tubeXSpacing - TubeHeight) / 2 + tubeXSpacing / 2, (tubeYSpacing - TubeWidth) / 2, tubeXSpacing, tubeYSpacing);
                    break;
                  }
                case Distortion.ExponentialBottom:
                  {
                    double tubeXSpacing = rackWidth / rackLayoutInfo.XNumber;
                    double tubeYSpacing = rackHeight / (rackLayoutInfo.YNumber + 1);
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.XNumber, rackLayoutInfo.YNumber, (tubeXSpacing - TubeHeight) / 2, (tubeYSpacing - TubeWidth) / 2 + tubeYSpacing / 2, tubeXSpacing, tubeYSpacing);
                    break;
                  }
                case Distortion.None:
                  {
                    // The spacing is the rack size divided by the tube count, and each tube is
                    // centred in its cell. For example, a Rack21Pos is 13.0 wide with 3 columns,
                    // giving a spacing of 4.333 and a first offset of (4.333 - 1.8) / 2 = 1.267.
                    double tubeXSpacing = rackWidth / rackLayoutInfo.XNumber;
                    double tubeYSpacing = rackHeight / rackLayoutInfo.YNumber;
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.XNumber, rackLayoutInfo.YNumber, (tubeXSpacing - TubeHeight) / 2, (tubeYSpacing - TubeWidth) / 2, tubeXSpacing, tubeYSpacing);
                    break;
                  }
              }
            }
            else
            {
              // For a rack at ±90 degrees, the drawn width is YSize and the drawn height is XSize.
              // Row and column counts are also passed to AddRectangle in swapped order.
              rackWidth = rackLayoutInfo.YSize;
              rackHeight = rackLayoutInfo.XSize;

              switch (rackLayoutInfo.Distortion)
              {
                case Distortion.ExponentialRight:
                  {
                    // For example, a Rack10PosWps at -90 degrees has rackWidth 11.0 and rackHeight
                    // 17.0. That gives tubeXSpacing = 11.0 / 3 = 3.667 and tubeYSpacing = 17.0 / 4
                    // = 4.25.
                    double tubeXSpacing = rackWidth / rackLayoutInfo.XNumber;
                    double tubeYSpacing = rackHeight / (rackLayoutInfo.YNumber + 1);
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.YNumber, rackLayoutInfo.XNumber, (tubeYSpacing - TubeHeight) / 2 + tubeYSpacing / 2, (tubeXSpacing - TubeWidth) / 2, tubeYSpacing, tubeXSpacing);
                    break;
                  }
                case Distortion.ExponentialBottom:
                  {
                    double tubeXSpacing = rackWidth / (rackLayoutInfo.XNumber + 1);
                    double tubeYSpacing = rackHeight / rackLayoutInfo.YNumber;
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.YNumber, rackLayoutInfo.XNumber, (tubeYSpacing - TubeHeight) / 2, (tubeXSpacing - TubeWidth) / 2 + tubeXSpacing / 2, tubeYSpacing, tubeXSpacing);
                    break;
                  }
                case Distortion.None:
                  {
                    double tubeXSpacing = rackWidth / rackLayoutInfo.XNumber;
                    double tubeYSpacing = rackHeight / rackLayoutInfo.YNumber;
                    tubes = tubesGroup.AddRectangle(rackLayoutInfo.YNumber, rackLayoutInfo.XNumber, (tubeYSpacing - TubeHeight) / 2, (tubeXSpacing - TubeWidth) / 2, tubeYSpacing, tubeXSpacing);
                    break;
                  }
              }
            }
            // tubes stays null only for a distortion that neither switch handles.
            // ComputeRackLayoutInformation sets only None or ExponentialRight, and flipping gives
            // ExponentialBottom, so every one of these is handled.
            tubes.SetDistortion(rackLayoutInfo.Distortion);

            // Prepare next iteration
            if ((i + 2) % 2 == 0)
            {
              // The offset moves by a factor times the rack's on-screen width or height. For
              // example, a Rack21Pos with NextEvenXPositionFactor 1 and width 13.0 moves the next
              // tray 13.0 to the right.
              xOffset += rackLayoutInfo.NextEvenXPositionFactor * rackWidth;
              yOffset += rackLayoutInfo.NextEvenYPositionFactor * rackHeight;
            }
            else
            {
              xOffset += rackLayoutInfo.NextOddXPositionFactor * rackWidth;
              yOffset += rackLayoutInfo.NextOddYPositionFactor * rackHeight;
            }

            if (null != tubes)
            {
              // NOTE: The order is reversed because the Y-axis has a negative orientation.
              EnumerationScheme scheme = collectMode.Value == CollectType.SawVertical ? (rackLayoutInfo.UseHorizontalEnumerationScheme ? EnumerationScheme.Y : EnumerationScheme.X) :
                (rackLayoutInfo.UseHorizontalEnumerationScheme ? EnumerationScheme.YReverse : EnumerationScheme.XReverse);
              // The first tube of this rack gets startIndex, so numbering carries on from the
              // previous rack.
              tubes.AddEnumeration(scheme, startIndex, startIndex);
            }
            // Numbering advances by GetNumberOfTubes, not by XNumber * YNumber. For example, after
            // a 96Pos rack the next rack starts at 97, and four 96Pos racks end at 384, which is
            // MaximumTubePosition.
            startIndex += GetNumberOfTubes(racks[i].Value);
            // This is added after the enumeration so that the parity check above looks only at the
            // racks before the current one.
            aggregateXNumber += rackLayoutInfo.XNumber;
          }
        }
      }

      // Prepare tube position property.
      m_TotalNumberOfTubes = GetMaxTubePosition(rack1, rack2, rack3, rack4, rack5, rack6);

      // Save description
      m_FractionTrayDescription = m_RackLayoutBuilder.Description;
    }

    #region Routines related to the rack layout

    /// <summary>
    /// Structure containing information about the rack layout.
    /// </summary>
    private struct RackLayoutInformation
    {
      public int XNumber;
      public int YNumber;
      public Distortion Distortion;
      public double XSize;
      public double YSize;
      public int Angle;
      public bool UseHorizontalEnumerationScheme;
      public int NextEvenXPositionFactor;
      public int NextEvenYPositionFactor;
      public int NextOddXPositionFactor;
      public int NextOddYPositionFactor;
    }

    /// <summary>
    /// Computes the rack layout information.
    /// </summary>
    /// <param name="rack">The rack type.</param>
    /// <param name="rackLayoutInfo">The rack layout information.</param>
    private static void ComputeRackLayoutInformation(RackType rack, ref RackLayoutInformation rackLayoutInfo)
    {
      switch (rack)
      {
        // XSize and YSize are layout units for the tray drawing, not the millimetre values used by
        // MoveTo.
        case RackType.Rack36PosFoxy:
          rackLayoutInfo.XNumber = 6;
          rackLayoutInfo.YNumber = 6;
          rackLayoutInfo.XSize = 16.7;
          rackLayoutInfo.YSize = 24.7;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack60PosFoxy:
          rackLayoutInfo.XNumber = 12;
          rackLayoutInfo.YNumber = 5;
          rackLayoutInfo.XSize = 16.7;
          rackLayoutInfo.YSize = 24.7;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack72PosFoxy:
          rackLayoutInfo.XNumber = 9;
          rackLayoutInfo.YNumber = 8;
          rackLayoutInfo.XSize = 16.7;
          rackLayoutInfo.YSize = 24.7;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        // Two Foxy 96 racks are stacked vertically: only the even-index step moves the offset, by
        // one height upward (-1).
        case RackType.Rack96PosFoxy:
          rackLayoutInfo.XNumber = 12;
          rackLayoutInfo.YNumber = 8;
          rackLayoutInfo.XSize = 25.0;
          rackLayoutInfo.YSize = 17.0;
          rackLayoutInfo.Angle = 180;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = -1;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        // The even and odd factors make 96Pos racks alternate: the offset moves right after an
        // even-index rack, then left and up after an odd-index rack, so the racks form a 2 × 2
        // block.
        case RackType.Rack96Pos:
          rackLayoutInfo.XNumber = 8;
          rackLayoutInfo.YNumber = 12;
          rackLayoutInfo.XSize = 25.0;
          rackLayoutInfo.YSize = 17.0;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = true;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = -1;
          rackLayoutInfo.NextOddYPositionFactor = -1;
          break;
        case RackType.Rack21Pos:
          rackLayoutInfo.XNumber = 3;
          rackLayoutInfo.YNumber = 7;
          rackLayoutInfo.XSize = 13.0;
          rackLayoutInfo.YSize = 31.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack24Pos:
          rackLayoutInfo.XNumber = 3;
          rackLayoutInfo.YNumber = 8;
          rackLayoutInfo.XSize = 13.0;
          rackLayoutInfo.YSize = 31.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack40Pos:
          rackLayoutInfo.XNumber = 4;
          rackLayoutInfo.YNumber = 10;
          rackLayoutInfo.XSize = 13.0;
          rackLayoutInfo.YSize = 31.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack60Pos:
          rackLayoutInfo.XNumber = 5;
          rackLayoutInfo.YNumber = 12;
          rackLayoutInfo.XSize = 13.0;
          rackLayoutInfo.YSize = 31.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack90Pos:
          rackLayoutInfo.XNumber = 6;
          rackLayoutInfo.YNumber = 15;
          rackLayoutInfo.XSize = 13.0;
          rackLayoutInfo.YSize = 31.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          break;
        case RackType.Rack10PosWps:
          rackLayoutInfo.XNumber = 3;
          rackLayoutInfo.YNumber = 3;
          rackLayoutInfo.XSize = 17.0;
          rackLayoutInfo.YSize = 11.0;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = true;
          rackLayoutInfo.Distortion = Distortion.ExponentialRight;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = -1;
          rackLayoutInfo.NextOddYPositionFactor = -1;
          break;
        case RackType.Rack22PosWps:
          rackLayoutInfo.XNumber = 5;
          rackLayoutInfo.YNumber = 4;
          rackLayoutInfo.XSize = 17.0;
          rackLayoutInfo.YSize = 11.0;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = true;
          rackLayoutInfo.Distortion = Distortion.ExponentialRight;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = -1;
          rackLayoutInfo.NextOddYPositionFactor = -1;
          break;
        case RackType.Rack40PosWps:
          rackLayoutInfo.XNumber = 5;
          rackLayoutInfo.YNumber = 8;
          rackLayoutInfo.XSize = 17.0;
          rackLayoutInfo.YSize = 11.0;
          rackLayoutInfo.Angle = -90;
          rackLayoutInfo.UseHorizontalEnumerationScheme = true;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 1;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = -1;
          rackLayoutInfo.NextOddYPositionFactor = -1;
          break;
        // Bottles are stacked by turns: even-index trays move the offset down by one bottle and
        // odd-index trays move it right by one and back up. This keeps the six bottles in a
        // two-column grid.
        case RackType.RackBottle:
          rackLayoutInfo.XNumber = 1;
          rackLayoutInfo.YNumber = 1;
          rackLayoutInfo.XSize = 2.7;
          rackLayoutInfo.YSize = 2.7;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.Distortion = Distortion.None;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = 1;
          rackLayoutInfo.NextOddXPositionFactor = 1;
          rackLayoutInfo.NextOddYPositionFactor = -1;
          break;
        default:
          rackLayoutInfo.XNumber = 0;
          rackLayoutInfo.YNumber = 0;
          rackLayoutInfo.XSize = 0.0;
          rackLayoutInfo.YSize = 0.0;
          rackLayoutInfo.Angle = 0;
          rackLayoutInfo.UseHorizontalEnumerationScheme = false;
          rackLayoutInfo.NextEvenXPositionFactor = 0;
          rackLayoutInfo.NextEvenYPositionFactor = 0;
          rackLayoutInfo.NextOddXPositionFactor = 0;
          rackLayoutInfo.NextOddYPositionFactor = 0;
          rackLayoutInfo.Distortion = Distortion.None;
          break;
      }
    }
    #endregion

    /// <summary>
    /// Handles actions in the "OnPreflightSetProperty" event handlers of "collectMode", "movementMode", "tubePosition", "rack1"..."rack6" parameters.
    /// </summary>
    /// <param name="args">The arguments.</param>
    /// <param name="level">The audit level.</param>
    /// <param name="message">The message.</param>
    /// <param name="handler">The lambda handler which sets the property's value in preflight.</param>
    private void HandleOnPreflightSetProperty(SetPropertyEventArgs args, AuditLevel level, String message, PreflightSetPropertyHandler handler)
    {
      if (this.IsEmergencyOrInitial(args.RunContext, level, message))
      {
        // CustomData was set in Device_OnPreflightBegin, and the handler stores the value only
        // when the program gave one.
        PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;
        SetIntPropertyEventArgs e = args as SetIntPropertyEventArgs;
        if (e.NewValue.HasValue)
        {
          handler(pfVars, e.NewValue.Value);
        }
      }
    }


    /// <summary>
    /// Checks if the run phase is Emergency or Initial.
    /// In case the channel is not in the Run Context e.g. in a program, the message is
    /// reported via audit
    /// </summary>
    /// <param name="context">The Run Context</param>
    /// <param name="level">Level of audit message.</param>
    /// <param name="message">Message to report in case the requested action was not executed</param>
    /// <returns>TRUE if run phase is Emergency or Initial or channel is not in Run context, otherwise FALSE</returns>
    private bool IsEmergencyOrInitial(IRunContext context, AuditLevel level, String message)
    {
      // Zero or negative program time counts as initial, and so does an emergency program. Only
      // then may these settings change; otherwise the message is audited at the given level and
      // false is returned.
      if (context.IsEmergency || context.ProgramTime.Initial
        || (context.ProgramTime.Minutes <= 0.0))
      {
        return true;
      }
      else
      {
        this.m_Device.AuditMessage(level, message);
        return false;
      }
    }

    // Reply is OK
    private bool ReplyIsOk(string reply)
    {
      // The reply must start with "OK"; anything after it is ignored. An empty or one-character
      // reply counts as not OK.
      return (reply.Length >= OkReplyLength && reply.Substring(0, OkReplyLength) == @"OK");
    }

    private void ReportErrorIfReplyNotOk(string reply)
    {
      if (false == this.ReplyIsOk(reply))
      {
        this.ReportError(reply);
      }
    }

    /// <summary>
    /// Writes the fraction tray description.
    /// </summary>
    private void WriteFractionTrayDescription()
    {
      IFractionCollection fractionCollection = m_Device as IFractionCollection;
      if (null != fractionCollection)
      {
        // The description is written only when the device is a fraction collection; a plain device
        // ignores the call.
        fractionCollection.WriteFractionTrayDescription(m_FractionTrayDescription);
      }
    }

    /// <summary>
    /// Updates the Total Number OnRacks Total Number Installed properties.
    /// </summary>
    private void UpdateTotalNumberProperties()
    {
      IFractionCollection fractionCollection = m_Device as IFractionCollection;
      if (null != fractionCollection)
      {
        // The same count is used both for tubes on the racks and for tubes installed.
        fractionCollection.SetTotalNumberOnRacks(m_TotalNumberOfTubes);
        fractionCollection.SetTotalNumberInstalled(m_TotalNumberOfTubes);
      }
    }

    #endregion

    #region Preflight event handlers

    /// <summary>
    /// Creates and initializes the preflight variables.
    /// </summary>
    private void Device_OnPreflightBegin(PreflightEventArgs args)
    {
      // Every preflight handler casts CustomData to PreflightVariables, so it must be created here
      // before any of them runs.
      args.RunContext.CustomData = new PreflightVariables(m_Ddk);

      PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

      pfVars.Rack1WasAssigned = false;
      pfVars.Rack2WasAssigned = false;
      pfVars.Rack3WasAssigned = false;
      pfVars.Rack4WasAssigned = false;
      pfVars.Rack5WasAssigned = false;
      pfVars.Rack6WasAssigned = false;

      // A semantic check starts with all values unknown, so only values set by the program itself
      // are checked. Other checks start from the values now on the symbols.
      if (args.RunContext.IsSemanticCheck)
      {
        pfVars.CollectMode = null;
        pfVars.MovementMode = null;
        pfVars.TubePosition = null;
        pfVars.Rack1 = null;
        pfVars.Rack2 = null;
        pfVars.Rack3 = null;
        pfVars.Rack4 = null;
        pfVars.Rack5 = null;
        pfVars.Rack6 = null;
      }
      else
      {
        if (null != m_SymbolCollectMode)
        {
          if (m_SymbolCollectMode.Value.HasValue)
          {
            pfVars.CollectMode = (CollectType?)m_SymbolCollectMode.Value.Value;
          }
        }
        if (null != m_SymbolMovementMode)
        {
          if (m_SymbolMovementMode.Value.HasValue)
          {
            pfVars.MovementMode = (MovementModeType?)m_SymbolMovementMode.Value.Value;
          }
        }
        if (null != m_SymbolTubePosition)
        {
          if (m_SymbolTubePosition.Value.HasValue)
          {
            pfVars.TubePosition = m_SymbolTubePosition.Value.Value;
          }
        }
        if (null != m_SymbolRack1)
        {
          if (m_SymbolRack1.Value.HasValue)
          {
            pfVars.Rack1 = (RackType)m_SymbolRack1.Value.Value;
          }
        }
        if (null != m_SymbolRack2)
        {
          if (m_SymbolRack2.Value.HasValue)
          {
            pfVars.Rack2 = (RackType)m_SymbolRack2.Value.Value;
          }
        }
        if (null != m_SymbolRack3)
        {
          if (m_SymbolRack3.Value.HasValue)
          {
            pfVars.Rack3 = (RackType)m_SymbolRack3.Value.Value;
          }
        }
        if (null != m_SymbolRack4)
        {
          if (m_SymbolRack4.Value.HasValue)
          {
            pfVars.Rack4 = (RackType)m_SymbolRack4.Value.Value;
          }
        }
        if (null != m_SymbolRack5)
        {
          if (m_SymbolRack5.Value.HasValue)
          {
            pfVars.Rack5 = (RackType)m_SymbolRack5.Value.Value;
          }
        }
        if (null != m_SymbolRack6)
        {
          if (m_SymbolRack6.Value.HasValue)
          {
            pfVars.Rack6 = (RackType)m_SymbolRack6.Value.Value;
          }
        }
      }
    }

    /// <summary>
    /// Clears the assignment flags of collect mode, movement mode and tube position.
    /// </summary>
    private void Device_OnPreflightLatch(PreflightEventArgs args)
    {
      PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

      // The mode and tube flags are cleared at every latch so that each sync sees only that step's
      // assignments. Rack flags are cleared only in Device_OnPreflightBegin, so they stay set for
      // the whole program.
      pfVars.CollectModeWasAssigned = false;
      pfVars.MovementModeWasAssigned = false;
      pfVars.TubePositionWasAssigned = false;
    }

    /// <summary>
    /// Checks if at least one rack is assigned to among Rack1 to Rack6.
    /// </summary>
    /// <param name="pfVars">The preflight variables.</param>
    /// <returns>True if at least one rack is assigned, otherwise false.</returns>
    private bool AtLeastOneRackAssigned(PreflightVariables pfVars)
    {
      return (pfVars.Rack1WasAssigned || pfVars.Rack2WasAssigned ||
        pfVars.Rack3WasAssigned || pfVars.Rack4WasAssigned ||
        pfVars.Rack5WasAssigned || pfVars.Rack6WasAssigned
        );
    }

    /// <summary>
    /// Checks the combination of collect mode and movement mode, the rack settings
    /// and whether the tube position fits the racks.
    /// </summary>
    private void Device_OnPreflightSync(PreflightEventArgs args)
    {
      PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

      // Check if collect mode and movement mode are OK
      if (pfVars.CollectModeWasAssigned || pfVars.MovementModeWasAssigned)
      {
        if (pfVars.CollectMode.HasValue && pfVars.MovementMode.HasValue)
        {
          // SawVertical together with Continue is the one combination rejected. If only one of the
          // two is known, a warning is given instead.
          if (pfVars.CollectMode == CollectType.SawVertical
            && pfVars.MovementMode == MovementModeType.Continue)
          {
            m_Device.AuditMessage(AuditLevel.Error, Properties.Resources.Collect_mode_movement_mode_incompatible);
          }
        }
        else if (pfVars.CollectMode.HasValue || pfVars.MovementMode.HasValue)
        {
          m_Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Collect_mode_movement_mode_unspecified);
        }
      }

      // Check rack types are OK and if tube position is compatible.
      bool tubePositionCheckupPerformed = false;
      if(this.AtLeastOneRackAssigned(pfVars))
      {
        // The check runs silently here, with logging off, because Device_OnPreflightEnd repeats it
        // with logging on. The flag is true when the racks failed, and then the tube position
        // check below is skipped so the user does not get a second, follow-on message.
        tubePositionCheckupPerformed = !this.CheckRackSettings(pfVars.Rack1, pfVars.Rack2, pfVars.Rack3, pfVars.Rack4, pfVars.Rack5, pfVars.Rack6, false);
      }

      // Check the tube_position (only if TubePositionWasAssigned and the "inner" (previous) checkup does not report an error.)
      if (false == tubePositionCheckupPerformed)
      {
        if (pfVars.TubePositionWasAssigned)
        {
          // This is 0 unless all six rack values are known. That case gives the warning below
          // instead of a range check.
          int maximumTubePosition = GetMaxTubePosition(pfVars.Rack1, pfVars.Rack2, pfVars.Rack3,
                                          pfVars.Rack4, pfVars.Rack5, pfVars.Rack6);

          if (maximumTubePosition > 0)
          {
            if (pfVars.TubePosition.HasValue)
            {
              // For example, with racks 96Pos, 96Pos and NotUsed ×4 the maximum is 192, so tube
              // position 193 is rejected.
              if (pfVars.TubePosition.Value > maximumTubePosition)
              {
                m_Device.AuditMessage(AuditLevel.Error, Properties.Resources.Tube_position_rack_incompatible);
              }
            }
          }
          else
          {
            m_Device.AuditMessage(AuditLevel.Warning, Properties.Resources.Tube_position_not_all_rack_types_specified);
          }
        }
      }
    }

    /// <summary>
    /// Device_OnPreflightEnd
    /// </summary>
    private void Device_OnPreflightEnd(PreflightEventArgs args)
    {
      PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

      if(this.AtLeastOneRackAssigned(pfVars))
      { 
        // Check rack settings (that all rack locations are occupied)
        this.CheckRackSettings(pfVars.Rack1, pfVars.Rack2, pfVars.Rack3, pfVars.Rack4, pfVars.Rack5, pfVars.Rack6);
      }
    }

    /// <summary>
    /// Device_OnTransferPreflightToRun
    /// </summary>
    private void Device_OnTransferPreflightToRun(PreflightEventArgs args)
    {
      PreflightVariables pfVars = (PreflightVariables)args.RunContext.CustomData;

      // The rack command is sent only when the program wrote a rack and all six values are known.
      // The device always gets the whole set at once.
      if (this.AtLeastOneRackAssigned(pfVars) && pfVars.Rack1.HasValue
        && pfVars.Rack2.HasValue && pfVars.Rack3.HasValue && pfVars.Rack4.HasValue
        && pfVars.Rack5.HasValue && pfVars.Rack6.HasValue)
      {
        string reply = string.Empty;
        if (false == this.Driver.SimulationMode)
        {
          // Set rack information.
          reply = this.Driver.Comm.Rack((int)pfVars.Rack1.Value, (int)pfVars.Rack2.Value, (int)pfVars.Rack3.Value, (int)pfVars.Rack4.Value, (int)pfVars.Rack5.Value, (int)pfVars.Rack6.Value);
        }

        if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
        {
          //Update rack properties.
          m_SymbolRack1.Update((int)pfVars.Rack1.Value);
          m_SymbolRack2.Update((int)pfVars.Rack2.Value);
          m_SymbolRack3.Update((int)pfVars.Rack3.Value);
          m_SymbolRack4.Update((int)pfVars.Rack4.Value);
          m_SymbolRack5.Update((int)pfVars.Rack5.Value);
          m_SymbolRack6.Update((int)pfVars.Rack6.Value);

          // In case we are in the recording sequence mode.
          if (null != m_RackLayoutBuilder)
          {
            this.UpdateTrayDescription();
            this.UpdateTotalNumberProperties();
          }

          // Check result of CalculateMaxTubeValue
          int maxTubePosition = GetMaxTubePosition(pfVars.Rack1, pfVars.Rack2, pfVars.Rack3,
                                          pfVars.Rack4, pfVars.Rack5, pfVars.Rack6);

          // In the pre-run check, a tube position beyond the new rack capacity is set back to 1
          // and logged. For example, with a maximum of 96 and a position of 150, the position
          // becomes 1.
          if (args.RunContext.IsPreExecCheck)
          {
            // If every rack is RackNotUsed, maxTubePosition is 0, so any stored position of 1 or
            // more is reset.
            if (m_SymbolTubePosition.Value.HasValue && m_SymbolTubePosition.Value.Value > maxTubePosition)
            {
              if (false == this.Driver.SimulationMode)
              {
                reply = this.Driver.Comm.SetTubePosition(1);
              }

              if (this.Driver.SimulationMode || this.ReplyIsOk(reply))
              {
                m_SymbolTubePosition.Update(1);
                m_SymbolTubePosition.LogValue();
              }
              else
              {
                this.ReportError(reply);
              }
            }
          }
        }
        else
        {
          this.ReportError(reply);
        }
      }
    }

    /// <summary>
    /// Writes the fraction tray description when the sequence table is formatted.
    /// </summary>
    private void Device_OnBroadcast(BroadcastEventArgs args)
    {
      Broadcast broadCastType = args.Broadcast;

      // The tray description is written only when the sequence table is formatted; other
      // broadcasts are ignored.
      if (broadCastType == Broadcast.FormatSequenceTable)
      {
        this.WriteFractionTrayDescription();
      }
    }

    /// <summary>
    /// Device_OnSequenceEnd.
    /// </summary>
    private void Device_OnSequenceEnd(SequencePreflightEventArgs args)
    {
      if(m_SymbolMoveToRinsePosOnSeqEnd.Value.HasValue)
      {
        // A value of 1 means "Yes", which is also the default set when the property is created.
        if(m_SymbolMoveToRinsePosOnSeqEnd.Value.Value == 1)
        {
          // Close the valve so liquid is dispensed to waste
          this.UpdateValve((int)ValveType.Drain);

          // Move to the rinse position
          this.SendRinsePositionCommand();

          // Open the valve, so that liquid starts to flow again
          this.UpdateValve((int)ValveType.Collect);
        }
      }
    }

    /// <summary>
    /// Handle event performed at start collect.
    /// </summary>
    private void Device_OnStartCollect(FractionCollectionEventArgs args)
    {
      this.Driver.DumpWithTime(String.Format("Start collecting in tube: {0}", args.TubeNumber));
      // The valve opens for collecting only after the arm has reached the tube; on a failed move
      // it stays as it was.
      if (UpdateTubePosition(args.TubeNumber))
      {
        UpdateValve((int)ValveType.Collect);
      }
    }

    /// <summary>
    /// Handle event performed at switch tube.
    /// </summary>
    private void Device_OnSwitchTube(FractionCollectionEventArgs args)
    {
      this.Driver.DumpWithTime(String.Format("Switch to tube: {0}", args.TubeNumber));
      UpdateTubePosition(args.TubeNumber);
    }

    /// <summary>
    /// Handle event performed at the end of collection.
    /// </summary>
    private void Device_OnEndCollect(FractionCollectionEventArgs args)
    {
      this.Driver.DumpWithTime(String.Format("End collecting. Switch to tube: {0}", args.TubeNumber));

      // Here, since collect is stopped, the valve has to be set as "Drain" (not collecting) again.
      UpdateValve((int)ValveType.Drain);

      UpdateTubePosition(args.TubeNumber);
    }

    #endregion

    #region Worker Thread (checking communication with the device after connect)

    /// <summary>
    /// Worker thread body
    /// </summary>
    public Thread m_WorkerThread;

    /// <summary>
    /// Gets or sets a value indicating whether the thread should leave.
    /// </summary>
    /// <value><c>true</c> if the thread should break; otherwise, <c>false</c>.</value>
    public bool ThreadBreak { get; set; }

    /// <summary>
    /// Worker thread: Pings the device: it reads the firmware version: In case of response nothing happens. In case of timeout, the device is disconnected.
    /// </summary>
    private void WorkerThreadBody()
    {
      ThreadBreak = false;
      // This clears any earlier Set, so a signal left from a previous disconnect does not stop a
      // freshly started thread at once.
      m_ResetEvent.Reset();

      // The link is checked every StatusUpdateIntervalMilliSec, which is 10 s. One empty reply is
      // retried at once, and two empty replies in a row end the loop and disconnect the driver.
      while (!ThreadBreak)
      {
        // Check for communication timeout
        String firmwareVersion = this.Driver.Comm.GetFirmwareVersion();

        //In case of no response, try again
        if (firmwareVersion.Length == 0)
        {
          firmwareVersion = this.Driver.Comm.GetFirmwareVersion();

          // In case of another no response: ERROR
          if (firmwareVersion.Length == 0)
          {
            // The flag is set instead of calling break so that the audit and disconnect below
            // still run in the same pass.
            this.ThreadBreak = true;//Cannot use break.
            m_Device.AuditMessage(AuditLevel.Abort, Properties.Resources.ERR_ErrorDisconnect);
            this.Driver.ErrorDisconnect();
          }
        }
        else if(m_ResetEvent.WaitOne(StatusUpdateIntervalMilliSec))
        { 
          this.ThreadBreak = true;//Cannot use break.
        }
      }
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_ResetEvent != null)
        {
          // The event is closed only on explicit disposal; the reference is cleared so a second
          // Dispose call does nothing.
          m_ResetEvent.Close();
          m_ResetEvent = null;
        }
      }
    }
    #endregion
  }
}
