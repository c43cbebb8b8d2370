using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Interface for Parameter Editors
    /// </summary>
    public interface IParameterEditor
    {
        /// <summary>
        /// Create thumbnail image
        /// </summary>
        /// <param name="sPName"></param>
        /// <param name="objData"></param>
        /// <param name="szSize"></param>
        /// <returns></returns>
        Image CreateThumbnail(string sPName, Object objData, SizeF szSize);
        /// <summary>
        /// Render report image
        /// </summary>
        /// <param name="sPName"></param>
        /// <param name="objData"></param>
        /// <param name="szSize"></param>
        /// <returns></returns>
        Image RenderReport(string sPName, Object objData, SizeF szSize);
        /// <summary>
        /// Edit parameter dialog
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="sCaption"></param>
        /// <param name="sPName"></param>
        /// <param name="objData"></param>
        /// <param name="objResult"></param>
        /// <returns></returns>
        System.Windows.Forms.DialogResult EditParameter(System.Windows.Forms.Form parent, string sCaption, string sPName, Object objData, ref Object objResult);
    }
}
