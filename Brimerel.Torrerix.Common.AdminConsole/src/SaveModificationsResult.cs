namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// What became of a plug-in's pending changes when it was asked to save them.
    /// </summary>
    public enum SaveModificationsResult
    {
        Saved,
        NotSaved,
        Cancel
    }
}
