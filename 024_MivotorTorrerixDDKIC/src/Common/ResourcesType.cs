/*
 * Selects among four resource kinds; Resources, value zero, is the default.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum ResourcesType
    {
        Resources,
        HelpId,
        Error,
        WellnessHelpId
    }
}
