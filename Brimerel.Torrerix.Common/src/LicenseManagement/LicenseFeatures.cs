using System.Text;

namespace Brimerel.Torrerix.License.Core
{
    /// <summary>
    /// The licence features by their ids (e.g. "ComplianceTools").
    /// </summary>
    public static class LicenseFeatures
    {
        /// <summary>
        /// The name shown for a feature: its id with words parted ("ComplianceTools" -> "Compliance Tools").
        /// </summary>
        public static string GetDisplayName(string featureId)
        {
            if (string.IsNullOrEmpty(featureId))
                return featureId;
            var name = new StringBuilder(featureId.Length + 4);
            for (int i = 0; i < featureId.Length; i++)
            {
                if (i > 0 && char.IsUpper(featureId[i]) && !char.IsUpper(featureId[i - 1]))
                    name.Append(' ');
                name.Append(featureId[i]);
            }
            return name.ToString();
        }
    }
}
