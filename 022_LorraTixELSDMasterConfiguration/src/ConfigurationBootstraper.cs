/*
 * Acts as the driver's configuration plugin entry point. It builds one dialog and wraps it in a
 * ConfigurationDialogPresenter, then forwards the configuration string, report and connect info to
 * that presenter. Showing the dialog also goes through the presenter. Any exception there is
 * displayed in a message box and then passed on to the caller.
 */
using System;
using Mivotor.Torrerix.DDK;
using Brimerel.galnovel.CommonDDK.V1;

namespace LorraTix.ELSD.Master.Configuration
{
    [DriverIDAttribute("LorraTix.ELSD"), CustomIconAttribute("SofTAELSD.bmp")]
    public class ConfigurationBootstraper: IConfigurationPlugin, IConfigurationDescriptors
    {
        #region Constructors

        public ConfigurationBootstraper()
        {
            // One dialog instance is created per bootstrapper and reused for every
            // ShowConfigurationDialog call.
            IConfigurationDialog view = new BaseConfigurationDialog();
            Presenter = new ConfigurationDialogPresenter(view);
        }

        #endregion

        #region Properties

        private ConfigurationDialogPresenter Presenter { get; set; }
        
        #endregion

        #region IConfigurationPlugin
        public string Configuration 
        {
            get
            {
                return Presenter.ConfigurationString;
            }
            set
            {
                Presenter.ConfigurationString = value;
            }
        }

        public string ConfigurationReport
        {
            get
            {
                return Presenter.ConfigurationReport;
            }
        }

        public string ConnectInfo
        {
            get
            {
                return Presenter.ConnectInfo;
            }
        }

        public bool ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            try
            {
                return Presenter.ShowDialog(configDriverExchange);
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown before rethrowing.
                // The bare throw keeps the original stack.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), "ELSD Configuration");
                
                throw;
            }
        }
       #endregion

        #region IConfigurationDescriptors
        public string InstrumentInfo(InstrumentID Instrument)
        {
            // Returns an empty string for every instrument.
            return string.Empty;
        }
       #endregion
    }
}
