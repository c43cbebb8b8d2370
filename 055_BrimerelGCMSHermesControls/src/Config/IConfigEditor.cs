using Brimerel.GCMS.Hermes.Common;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    /// <summary>
    /// Common interface for controls that edit part of the configuration
    /// </summary>
    public interface IConfigEditor
    {
        /// <summary>
        /// Get configuration parameters from HermesConfig object and display them on the control
        /// </summary>
        /// <param name="config"></param>
        void SetConfig(HermesConfig config);

        /// <summary>
        /// Transfer values set on control to HermesConfig object
        /// </summary>
        /// <param name="config"></param>
        void CommitConfig(HermesConfig config);
    }
}
