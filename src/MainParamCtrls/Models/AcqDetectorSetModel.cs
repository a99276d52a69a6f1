using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;

namespace NovelSPECTAcqParamControl.MainParamCtrls.Models
{
    /// <summary>
    /// 探头设置模型
    /// </summary>
    public class AcqDetectorSetModel : BaseViewModel
    {
    }
}
