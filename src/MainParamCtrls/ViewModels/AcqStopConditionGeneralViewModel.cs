namespace NovelSPECTAcqParamControl.MainParamCtrls.ViewModels
{
    /// <summary>
    /// 一般停止条件的视图模型
    /// </summary>
    public class AcqStopConditionGeneralViewModel : BaseViewModel
    {
    }
}
