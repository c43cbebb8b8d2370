namespace Telbezo.Palplus.Base {

public class MachineObjectReference {}
[System.Flags] public enum AccessLevels { None=1, LaboratoryAssistant=2, LaboratorySupervisor=4, ServiceTechnician=8 }
[System.Flags] public enum RobotResources { None=0, RobotHead=1, RobotHead2=2, Maintenance=4, TerminalStop=8 }
public enum RobotAxis { X, Y, Z, V, W }
public enum RobotPart { None, Head, Tool, ToolTip }
[System.Flags] public enum SystemFeature { None=0, PilotLight=1, PausePlayButton=2 }
public enum TeachingMode { Physical, Penetration }
public enum SubscriptionTopics { Temperatures, ActualTemperatures, Signals, States, RetainedLogArrived }
public enum VisibilityLevels { Production, Advanced, Development }
public enum MachineObjectChangedType { Created, Updated, Deleted, Removing, Property }
public enum ActivityChangedType { }
public enum Notification { LostConnection, DisconnectRequested }
public enum ToolTeachingAdapterAction { PrepareForInstallation, Installed, PrepareForRemoval, Removed }
public enum StackDrawerMagnetPlateLocation { RightHandSide, LeftHandSide }
public interface ITree<T> {}
public class ActivityEventData {}
public class ActivityEventArgs : System.EventArgs {}
public class StatusEventArgs : System.EventArgs {}
public class NotificationEventArgs : System.EventArgs {}
public class StateDescription {}
public class StateDescriptionEventArgs : System.EventArgs {}
public class StatusMessage {}
public class DataLoggingPacket {}
public class DeviceIdentification {}
public class ReadWriteLock {}
public class DescriptionVersionCalculator {}
public interface IPartialSerialized {}
public static class XmlSerialization {}
public static class ApiConstants {}
}
namespace Telbezo.Palplus.PalPlusApi {
public interface IService {}
}
namespace Telbezo.Palplus.Base.Mathematics {
public class Vector {}
public class Cuboid {}
}
namespace Telbezo.Palplus.Base.Units {
public class Quantity {}
}
namespace Telbezo.Palplus.Base.Session {
public enum ClientLocation { Local, Remote }
public interface IClient {}
public class ClientSessionEventArgs : System.EventArgs {}
}
namespace Telbezo.Palplus.Base.ParameterFramework {
public interface IParameter {}
public interface IParameterContainer {}
public interface IParameterDescription {}
public interface IParameterDescription<T> : IParameterDescription {}
public interface IParameterDescriptionContainer {}
public class Parameter<T> : IParameter {}
public class ParameterDescription<T> : IParameterDescription<T> {}
[System.Flags] public enum ParameterFragment { None=0, Basic=1, Config=2, State=4, Diagnostic=8, ClientData=16, ParentChild=32, RealUnits=64, Memory=128, Hardware=256, NoParameters=512, All=1023 }
[System.Flags] public enum ActivityCharacteristics { None=0 }
}
namespace Telbezo.Palplus.Base.Exceptions {
public class PalException : System.Exception {}
public class PalActivityRuntimeError : PalException {}
public class PalOperationFailedException : PalException {}
}
namespace Telbezo.Palplus.Base.Messaging {
public interface ISystemMessage {}
public class MessageAction {}
public interface IApplicationService {}
public interface IDataLoggerPublisher {}
public enum ServiceState { Stopped, Running }
}
namespace Telbezo.Palplus.Base.PlugInSystem {
public interface IPlugInSystemAccess {}
}
namespace Telbezo.Palplus.Resources {
public static class ModelTranslations {}
public static class CoreActivityResources {}
public static class CoreMachineObjectResources {}
public static class TerminalResources {}
}
namespace Telbezo.Palplus.Base.Cryptography { internal class NsPlaceholder_Telbezo_Palplus_Base_Cryptography {} }
namespace Telbezo.Palplus.Base.Diagnostics { internal class NsPlaceholder_Telbezo_Palplus_Base_Diagnostics {} }
namespace Telbezo.Palplus.Base.Globalization { internal class NsPlaceholder_Telbezo_Palplus_Base_Globalization {} }
namespace Telbezo.Palplus.Base.Logger { internal class NsPlaceholder_Telbezo_Palplus_Base_Logger {} }
namespace Telbezo.Palplus.Base.PalPlus { internal class NsPlaceholder_Telbezo_Palplus_Base_PalPlus {} }
namespace Telbezo.Palplus.Base.Remote { internal class NsPlaceholder_Telbezo_Palplus_Base_Remote {} }
namespace Telbezo.Palplus.Base.Resources { internal class NsPlaceholder_Telbezo_Palplus_Base_Resources {} }
namespace Telbezo.Palplus.Base.Task { internal class NsPlaceholder_Telbezo_Palplus_Base_Task {} }
namespace Telbezo.Palplus.Base.Threading { internal class NsPlaceholder_Telbezo_Palplus_Base_Threading {} }
namespace Telbezo.Palplus.Base.Wcf { internal class NsPlaceholder_Telbezo_Palplus_Base_Wcf {} }
namespace Telbezo.Palplus.Base.Core { internal class NsPlaceholder_Telbezo_Palplus_Base_Core {} }
namespace Telbezo.Palplus.Base.Core.Base { internal class NsPlaceholder_Telbezo_Palplus_Base_Core_Base {} }
namespace Telbezo.Palplus.Base.Core.Base.Services { internal class NsPlaceholder_Telbezo_Palplus_Base_Core_Base_Services {} }
namespace Telbezo.Palplus.PalPlusResources { internal class NsPlaceholder_Telbezo_Palplus_PalPlusResources {} }
namespace Telbezo.Palplus.PalPlusResources.StatusChannel { internal class NsPlaceholder_Telbezo_Palplus_PalPlusResources_StatusChannel {} }
namespace Telbezo.Palplus.PalPlusApi.Activity.Data { internal class NsPlaceholder_Telbezo_Palplus_PalPlusApi_Activity_Data {} }
namespace Telbezo.Palplus.PalPlusApi.LibComponents { internal class NsPlaceholder_Telbezo_Palplus_PalPlusApi_LibComponents {} }
namespace Telbezo.Palplus.PalPlusApi.Interface { internal class NsPlaceholder_Telbezo_Palplus_PalPlusApi_Interface {} }
namespace Telbezo.Palplus.PalPlusApi.Resources { internal class NsPlaceholder_Telbezo_Palplus_PalPlusApi_Resources {} }
