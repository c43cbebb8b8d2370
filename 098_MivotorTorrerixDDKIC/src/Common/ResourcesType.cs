/*
 * Kinds of resource lookup: general resources, help ids, errors, wellness help ids.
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
