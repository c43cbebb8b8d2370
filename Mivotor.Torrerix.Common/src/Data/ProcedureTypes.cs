namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The types an eWorkflow (procedure) can have, by name.
    /// </summary>
    public enum ProcedureType
    {
        Standard
    }
}
