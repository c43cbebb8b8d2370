/*
 * Registers the device with the instrument method editor. It adds a model under the plug-in's
 * symbol with a generic detector icon and one device view. A general page and a column page are
 * each shown both in the wizard and in that view.
 */
namespace Mivotor.DDK.V2.FLM3x00.EditorPlugIn
{
  using Mivotor.Torrerix.DDK.V2.Driver;
  using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
  using Mivotor.DDK.V2.FLM3x00.EditorPlugIn.Properties;

  /// <summary>
  /// Creates the pages of the column compartment: its temperature control and its columns (their properties shown
  /// in the column list).
  /// </summary>
  [DriverID("FLM3x00")]
  public class PlugIn : IInitEditorPlugIn
  {
    /// <summary>
    /// These are the property names the column page lists, in this order; the array is static
    /// because every initialization passes the same list.
    /// </summary>
    private static readonly string[] s_ColumnPropertiesToShow = { "ProductNo", "SerialNo", "Length", "Diameter" };

    public void Initialize(IEditorPlugIn plugIn)
    {
      IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.GenericDetector);
      IEditorDeviceView view = deviceModel.EditorDeviceViews.Add(EditorViewOrder.Device);

      IPage generalPage = deviceModel.CreatePage(new GeneralPage(), Resources.PageCaptionGeneral, plugIn.Symbol);
      // The same page object goes to both the wizard and the view, and both wizard pages use the
      // oven position.
      deviceModel.WizardPages.Add(generalPage, WizardPageOrder.OvenPage);
      view.Pages.Add(generalPage);

      IPage columnPage = deviceModel.CreatePage(new ColumnPage(s_ColumnPropertiesToShow), Resources.PageCaptionColumns, plugIn.Symbol);
      deviceModel.WizardPages.Add(columnPage, WizardPageOrder.OvenPage);
      view.Pages.Add(columnPage);
    }
  }
}
