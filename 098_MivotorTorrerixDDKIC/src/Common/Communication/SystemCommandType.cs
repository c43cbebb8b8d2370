namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// The system command a command carries to the firmware; ordinary commands carry none.
    /// </summary>
    public enum SystemCommandType : byte
    {
        Normal = 0
    }
}
