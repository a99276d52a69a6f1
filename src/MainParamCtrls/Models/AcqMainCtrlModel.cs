/*
 * Holds the Visibility flags that decide which parts of the main acquisition panel are shown: the
 * stop-condition variants, CT and ECG settings, the sequence-only layout and the starting-angle
 * area. Each property is a plain backing field whose setter raises a change notification with the
 * property's name. Nothing links the flags to each other, so callers set each one themselves.
 */
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;
using System.Windows;

namespace NovelSPECTAcqParamControl.MainParamCtrls.Models
{
    public class AcqMainCtrlModel : BaseViewModel
    {
      
        
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so every region bound to these fields is
        /// visible right after construction until a caller assigns otherwise.
        /// </summary>
        private Visibility heartVisibility;
        private Visibility stopConditionGeneralVisibility;
        private Visibility stopConditionTDVisibility;
        private Visibility stopConditionTGVisibility;
        private Visibility stopConditionWholeVisibility;
        private Visibility cTSetVisibility;

        /// <summary>
        /// Initialises nothing, so the default Visible value of every backing field stays in
        /// effect.
        /// </summary>
        public AcqMainCtrlModel()
        {
            
        }
        /// <summary>
        /// 是否一般停止条件可见性
        /// </summary>
        public Visibility StopConditionGeneralVisibility
        {
            get { return stopConditionGeneralVisibility; }
            set { stopConditionGeneralVisibility = value; OnPropertyChanged("StopConditionGeneralVisibility"); }
        }
        /// <summary>
        /// 是否TD停止条件可见性
        /// </summary>
        public Visibility StopConditionTDVisibility
        {
            get { return stopConditionTDVisibility; }
            set { stopConditionTDVisibility = value; OnPropertyChanged("StopConditionTDVisibility"); }
        }
        /// <summary>
        /// 判断TG停止条件可见性
        /// </summary>
        public Visibility StopConditionTGVisibility
        {
            get { return stopConditionTGVisibility; }
            set { stopConditionTGVisibility = value; OnPropertyChanged("StopConditionTGVisibility"); }
        }
        private Visibility stopConditionBeatsVisibility;
        /// <summary>
        /// 判断心跳停止条件可见性
        /// </summary>
        public Visibility StopConditionBeatsVisibility
        {
            get { return stopConditionBeatsVisibility; }
            set { stopConditionBeatsVisibility = value; OnPropertyChanged("StopConditionBeatsVisibility"); }
        }
        /// <summary>
        /// 判断整体停止条件可见性
        /// </summary>
        public Visibility StopConditionWholeVisibility
        {
            get { return stopConditionWholeVisibility; }
            set { stopConditionWholeVisibility = value; OnPropertyChanged("StopConditionWholeVisibility"); }
        }
        /// <summary>
        /// CT设置
        /// </summary>
        public Visibility CTSetVisibility
        {
            get { return cTSetVisibility; }
            set { cTSetVisibility = value; OnPropertyChanged("CTSetVisibility"); }
        }
        /// <summary>
        /// 心电设置
        /// </summary>
        public Visibility HeartVisibility
        {
            get { return heartVisibility; }
            set { heartVisibility = value; OnPropertyChanged("HeartVisibility"); }
        }
        /// <summary>
        /// Set by callers for the layout that only applies to sequence acquisition; no code here
        /// changes it.
        /// </summary>
        private Visibility isAcqContinousOrDynamicVisibility;
        /// <summary>
        /// 判断选中序列采集时才会显示的布局
        /// </summary>
        public Visibility IsAcqContinousOrDynamicVisibility
        {
            get { return isAcqContinousOrDynamicVisibility; }
            set { isAcqContinousOrDynamicVisibility = value; OnPropertyChanged("IsAcqContinousOrDynamicVisibility"); }
        }
        /// <summary>
        /// Holds a Visibility value, not a bool, so bound views show or hide the starting-angle
        /// area with it.
        /// </summary>
        private Visibility isStartingAngle;
        /// <summary>
        /// 判断起始角设置是否可编辑
        /// </summary>
        public Visibility IsStartingAngle
        {
            get { return isStartingAngle; }
            set { isStartingAngle = value; OnPropertyChanged("IsStartingAngle"); }
        }
    }
}
