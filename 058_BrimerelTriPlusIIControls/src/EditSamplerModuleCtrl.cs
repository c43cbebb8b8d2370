using System;
using System.Windows.Forms;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;

namespace Brimerel.TriPlusII.Controls
{
    /// <summary>
    /// The modules of a method (from a template) in the method page of its sampling technique, which the first
    /// injector's tool gives: SPME, SPME Arrow, ITEX, else liquid injection. The page shows the method in override mode
    /// (SetData2): what the user chooses replaces the template's modules.
    /// </summary>
    public partial class EditSamplerModuleCtrl : MethodBaseCtrl
    {
        private MethodBaseCtrl m_Page;

        public EditSamplerModuleCtrl()
        {
            AutoScroll = true;
        }

        public void SetData2(TriPlusIIMethodData dataInfo)
        {
            try
            {
                if (dataInfo == null)
                    return;
                m_dataInfo = dataInfo;
                MethodBaseCtrl page = CreatePage(dataInfo.MethodObjects.InjectorPortA_Module.Type);
                if (m_Page == null || m_Page.GetType() != page.GetType())
                {
                    if (m_Page != null)
                    {
                        Controls.Remove(m_Page);
                        m_Page.Dispose();
                    }
                    m_Page = page;
                    m_Page.Dock = DockStyle.Fill;
                    Controls.Add(m_Page);
                }
                else
                {
                    page.Dispose();
                }
                m_Page.GetType().GetMethod("SetData2").Invoke(m_Page, new object[] { dataInfo });
            }
            catch (Exception exception)
            {
                LogUtility.LogError(exception);
            }
        }

        public override void GetData(ref TriPlusIIMethodData dataInfo)
        {
            if (m_Page != null)
                m_Page.GetData(ref dataInfo);
        }

        public override bool ValidateData(bool isOverride, ref string errMsg)
        {
            return m_Page == null || m_Page.ValidateData(isOverride, ref errMsg);
        }

        private static MethodBaseCtrl CreatePage(eInjectorType tool)
        {
            switch (tool)
            {
                case eInjectorType.SPME:
                    return new SPMEMethodConfigurationCtrl();
                case eInjectorType.ARROW:
                    return new SPMEArrowMethodConfigurationCtrl();
                case eInjectorType.ITEX:
                    return new ITEXMethodConfigurationCtrl();
                default:
                    return new LiquidMethodConfigurationCtrl();
            }
        }
    }
}
