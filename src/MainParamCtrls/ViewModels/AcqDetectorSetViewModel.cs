/*
 * Exposes a detector-settings model for binding; the constructor does nothing, so AcqDetectorSet
 * stays null until a caller assigns it.
 */
using NovelSPECTAcqParamControl.MainParamCtrls.Models;
using NovelSPECTScanGeneralControl;
using System.Windows.Controls;
namespace NovelSPECTAcqParamControl.MainParamCtrls.ViewModels
{
    /// <summary>
    /// 探头设置的视图模型
    /// </summary>
    public class AcqDetectorSetViewModel : BaseViewModel
    {
        #region 1.属性
        public AcqDetectorSetModel AcqDetectorSet { get; set; }
        #endregion

        #region 2.构造
        public AcqDetectorSetViewModel()
        {
        }
        #endregion
    }
}
