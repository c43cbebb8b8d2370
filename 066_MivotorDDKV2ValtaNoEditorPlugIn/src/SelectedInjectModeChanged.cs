/*
 * Signature for handlers notified with the sender and a new mode string.
 */
namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn {
    public delegate void SelectedInjectModeChanged( object sender, string newMode );
}
