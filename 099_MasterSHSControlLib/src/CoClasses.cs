namespace MasterSHSControlLib
{
    using System.Runtime.InteropServices;

    // The coclass interfaces: each carries the IID of its class's default interface, and
    // "new X()" creates XClass.

    [ComImport, Guid("F9FE4CAC-38DB-4E0B-8B7A-5F939F858B76"), CoClass(typeof(MasterDeviceClass))]
    public interface MasterDevice : IMasterDevice
    {
    }

    [ComImport, Guid("28DAA0E9-4663-4D14-AD4D-E60BE74F0A8E"), CoClass(typeof(MethodManagerClass))]
    public interface MethodManager : IMethodManager
    {
    }

    [ComImport, Guid("E7DB4F36-8C29-46F1-9433-FB33DF1E7035"), CoClass(typeof(RateTableClass))]
    public interface RateTable : IRateTable
    {
    }

    [ComImport, Guid("96AA9C08-AB28-4301-B1A4-87C803B2B161"), CoClass(typeof(SetupClass))]
    public interface Setup : ISetup
    {
    }

    [ComImport, Guid("4ADF2BAF-E658-45F6-A3C1-089AA441F38C"), CoClass(typeof(ASSetupClass))]
    public interface ASSetup : IASSetup
    {
    }

    [ComImport, Guid("79BB259A-9D49-4B6F-AE53-AD2296539E41"), CoClass(typeof(CarouselMonitorClass))]
    public interface CarouselMonitor : ICarouselMonitor
    {
    }

    [ComImport, Guid("826D317B-0653-4276-9110-6C3CA41508FD"), CoClass(typeof(CarouselSlotClass))]
    public interface CarouselSlot : ICarouselSlot
    {
    }

    [ComImport, Guid("AE040B7D-8A2B-40D0-9442-2F7A4D229E5D"), CoClass(typeof(ChoiceParameterClass))]
    public interface ChoiceParameter : IChoiceParameter
    {
    }

    [ComImport, Guid("747C9CD4-A0E9-4728-A09F-12BA13EAD5FC"), CoClass(typeof(CompatibilityReportClass))]
    public interface CompatibilityReport : ICompatibilityReport
    {
    }

    [ComImport, Guid("DF616C8A-BA18-4A42-8203-1C36D213AAD7"), CoClass(typeof(FirmwareUpdaterClass))]
    public interface FirmwareUpdater : IFirmwareUpdater
    {
    }

    /// <summary>
    /// One warning of a compatibility report (ICompatibilityReport.get_WarningRecord). Neither its
    /// members nor its interface ID are among these declarations, so it is declared as a plain
    /// dispatch interface: the returned object is reached late-bound, by member name.
    /// </summary>
    [ComImport, Guid("00020400-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface CompatibilityRecord
    {
    }
}
