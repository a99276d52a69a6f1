/*
 * Energy and correction panel that joins the scan parameter host through
 * INovelSPECTScanParamControl, with its visuals defined entirely in XAML. Apart from its fixed
 * name and ID it carries no behaviour: every GetParamValue call returns null and
 * RespondParamChanged ignores whatever other controls report.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using NovelSPECTScanGeneralControl;


namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// 采集能量和校正信息
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class AcqEnergyCorrectSet : UserControl, INovelSPECTScanParamControl
    {
        public AcqEnergyCorrectSet()
        {
            InitializeComponent();
        }

        #region INovelSPECTScanParamControl 成员

        /// <summary>
        /// 获取参数配置控件名称
        /// </summary>
        public string ParamControlName
        {
            get { return "能量和校正信息"; }
        }

        /// <summary>
        /// 获取参数配置控件ID
        /// </summary>
        public string ParamControlID
        {
            get { return "AcqEnergyCorrectSet"; }
        }

        #endregion



        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }

        /// <summary>
        /// Set by the host; this class never calls through it.
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get;
            set;
        }
    }
}
