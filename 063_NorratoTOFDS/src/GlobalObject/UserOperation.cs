/*
 * User operations, numbered implicitly from ImportFile at 0 to UserManagement at 14; reordering
 * members changes their stored values.
 */
namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// User operations
/// </summary>
    public enum UserOperation
    {
    ImportFile,
    DFEOperations,
    BackgroundSubtraction,
    ManageLibrary,
    AllowCalibration,
    Export,
    ArchiveRestore,
    Reports,
    RunGlobalMethod,
    EditGlobalMethod,
    SaveGlobalMethod,
    RunCalibMethod,
    EditCalibMethod,
    SaveCalibrationMethod,
    UserManagement
    }
}
