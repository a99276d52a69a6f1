using NovelSPECTScanGeneralControl;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// 采集停止条件
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class AcqStopConditionGeneral : UserControl, INovelSPECTScanParamControl
    {
        #region  getsetMethod
        private NovelSPECTAcqParamControl.MainParamCtrls.ViewModels.AcqStopConditionGeneralViewModel AcqStop { get; set; }
        #endregion
        /// <summary>
        /// Initializes a new instance of the AcqStopConditionGeneral class.
        /// </summary>
        public AcqStopConditionGeneral()
        {
            InitializeComponent();
        }
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }
        public object GetParamValue(string paramName)
        {
            return null;
        }
        #region INovelSPECTScanParamControl 成员

        /// <summary>
        /// 获取参数配置控件名称
        /// </summary>
        public string ParamControlName
        {
            get { return "停止条件"; }
        }

        /// <summary>
        /// 获取参数配置控件ID
        /// </summary>
        public string ParamControlID
        {
            get { return "AcqStopConditionGeneral"; }
        }
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
        #endregion
        /// <summary>
        /// ComboBox.Text is the selected item's content. While 毫秒 is selected, typed text that is
        /// not a whole number of at least 500 is replaced by 500; otherwise it is kept.
        /// </summary>
        private void TextBoxCondition_LostFocus(object sender, RoutedEventArgs e)
        {
            int nStopTime;
            if (TimeUnit.Text == "毫秒" && (!int.TryParse(StopTime.Text, out nStopTime) || nStopTime < 500))
            {
                StopTime.Text = "500";
            }
        }
    }
}
