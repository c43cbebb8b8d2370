#pragma warning disable 1591

namespace AxSELDEVEX
{


    /// <summary>
    /// The WinForms host of the workbook ActiveX control (SELDEVEX). Once the control is created,
    /// AttachInterfaces takes the interface that every wrapper method calls.
    /// </summary>
    public partial class AxF1Book : System.Windows.Forms.AxHost
    {

        private SELDEVEX.IF1Book ocx;

        /// <summary>
        /// The control's class ID is not among these files: the host passes the class ID of the
        /// workbook control registered on its machine.
        /// </summary>
        public AxF1Book(string clsid) :
                base(clsid) {
        }

        protected override void AttachInterfaces() {
            try {
                this.ocx = ((SELDEVEX.IF1Book)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
    }
}
