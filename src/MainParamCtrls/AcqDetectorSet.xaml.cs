/*
 * Detector-settings panel that joins the scan parameter host through INovelSPECTScanParamControl,
 * with all of its visuals coming from XAML. It reports a fixed name and ID, answers every
 * GetParamValue request with null and ignores changes raised by other controls, so it neither
 * supplies nor reacts to parameter values.
 */
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using System.ComponentModel;
using System.Windows.Controls;

namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// 探头设置
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class AcqDetectorSet : UserControl, INovelSPECTScanParamControl
    {
        public AcqDetectorSet()
        {
            InitializeComponent();
        }

        #region INovelSPECTScanParamControl 成员

        /// <summary>
        /// 获取参数配置控件名称
        /// </summary>
        public string ParamControlName
        {
            get { return "探头设置"; }
        }

        /// <summary>
        /// 获取参数配置控件ID
        /// </summary>
        public string ParamControlID
        {
            get { return "AcqDetectorSet"; }
        }



        public object GetParamValue(string paramName)
        {
            return null;
        }

        #endregion



        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }



        /// <summary>
        /// Assigned by the host; nothing in this class raises events through it.
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
    }
}
