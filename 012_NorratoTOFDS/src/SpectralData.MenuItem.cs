using System;

namespace Norrato.TOFDS
{
    public abstract partial class SpectralData
    {
        /// <summary>The data source's menu item was clicked; a data processor or instrument acts on it by overriding.</summary>
        protected virtual void OnMenuItem_Click(object sender, EventArgs e)
        {
        }
    }
}
