/*
 * A parameter page holding text boxes for the body part and the operator. GetParams copies both,
 * plus the scan type fixed at construction, into a general scan parameter, and SetParams only
 * shows saved values. Setting the body part through SetBodyPart also reports it as ScanPart
 * through ParamControlEventHandle when a handle is set. SetOperName and SetParams report nothing.
 */
using System.ComponentModel;
using System.Windows.Controls;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace NovelSPECTAcqParamControl
{
    /// <summary>
    /// 高级设置：检查部位和操作者
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class ScanAdvanceSettingControl : UserControl, INovelSPECTScanParamControl
    {
        #region 1.字段
        // 扫描方式
        private NovelScanType _ScanType = NovelScanType.ScanNone;
        #endregion

        #region 2.构造
        public ScanAdvanceSettingControl(NovelScanType scanType)
        {
            InitializeComponent();
            _ScanType = scanType;
        }
        #endregion

        #region 3.参数
        /// <summary>
        /// 获取检查部位、操作者和扫描方式
        /// </summary>
        public bool GetParams(ref NovelGeneralScanParam generalScanParam)
        {
            // Always succeeds without validation: empty text boxes give empty strings, and
            // eScanType is the value passed to the constructor.
            generalScanParam.strBodyPart = TextBox_BodyPart.Text;
            generalScanParam.strOperName = TextBox_OperName.Text;
            generalScanParam.eScanType = _ScanType;
            return true;
        }

        /// <summary>
        /// 显示检查部位和操作者
        /// </summary>
        public void SetParams(NovelGeneralScanParam generalScanParam)
        {
            // Only the text boxes change; the scan type stays as constructed, and no ScanPart
            // change is reported.
            TextBox_BodyPart.Text = generalScanParam.strBodyPart;
            TextBox_OperName.Text = generalScanParam.strOperName;
        }

        /// <summary>
        /// 设置检查部位，并通知其他控件扫描部位改变
        /// </summary>
        public void SetBodyPart(string strBodyPart)
        {
            TextBox_BodyPart.Text = strBodyPart;
            // The event handle is optional, so the text box is updated even when no one is
            // listening.
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "ScanPart", strBodyPart);
            }
        }

        /// <summary>
        /// 设置操作者
        /// </summary>
        public void SetOperName(string strOperName)
        {
            TextBox_OperName.Text = strOperName;
        }
        #endregion

        #region 4.INovelSPECTScanParamControl 成员
        public string ParamControlName
        {
            // A fixed name, which the host window uses as the tab header.
            get { return "高级设置"; }
        }

        public string ParamControlID
        {
            get { return "ScanAdvanceSetting"; }
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        /// <summary>
        /// Changes reported by other parameter controls are ignored.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            // Returns null for every parameter name.
            return null;
        }
        #endregion
    }
}
