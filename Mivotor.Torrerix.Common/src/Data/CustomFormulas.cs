using System.Collections.Generic;

// The custom formulas of a data vault (name -> report formula), which its users edit from the console's Tools menu.
namespace Mivotor.Torrerix.Data
{
    public partial interface IDataSource
    {
        /// <summary>The vault's custom formulas by name.</summary>
        IDictionary<string, string> CustomFormulas { get; }
    }

    public sealed partial class DataSource
    {
        private readonly IDictionary<string, string> m_CustomFormulas = new Dictionary<string, string>();

        public IDictionary<string, string> CustomFormulas
        {
            get { return m_CustomFormulas; }
        }
    }
}
