/*
 * A parameter page that only loads its XAML layout and identifies itself to the scan-parameter
 * framework by a fixed display name and ID, while it ignores changes sent from other pages.
 */
using System.Windows.Controls;
using NovelSPECTScanGeneralControl;

namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// AcqImageSet.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AcqImageSet : UserControl, INovelSPECTScanParamControl
    {
        public AcqImageSet()
        {
            InitializeComponent();
        }

        public string ParamControlName
        {
            get { return "图像设置"; }
        }

        public string ParamControlID
        {
            get { return "AcqImageSet"; }
        }

        /// <summary>
        /// Returns null for every name, so callers can read no values from this page.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }

        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
    }
}
