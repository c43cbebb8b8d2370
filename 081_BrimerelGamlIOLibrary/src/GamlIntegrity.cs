namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Result of a link lookup; the empty key case is kept apart from a failed lookup.
    /// </summary>
    public enum GamlIntegrity  
    {
        IntegrityFail   = 0,    // Integrity fail, Data is not linked
        IntegrityKey    = 1,    // Key is not empty and table entry exists
        IntegrityNull   = 2     // Key is empty such that they are not linked
    }
}
