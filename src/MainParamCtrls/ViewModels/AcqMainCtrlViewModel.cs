/*
 * Gathers three parameter models (position, image settings, and energy and correction) behind one
 * view model for the main acquisition panel, and shares the position model with the extra position
 * control, OtherControl. SetScanType fills the panels' pick lists. SetParams loads saved values
 * and then recalculates the table position, and GetParams writes the panels back into the caller's
 * parameter objects. A table position recalculation, whether it comes from SetParams or from the
 * bound command, runs the registered position action and then pushes the position model to
 * OtherControl.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NovelSPECTAcqDefine;
using NovelSPECTAcqParamControl.MainParamCtrls.Models;
using NovelSPECTAcqParamControl.Other;

namespace NovelSPECTAcqParamControl.MainParamCtrls.ViewModels
{
    /// <summary>
    /// 采集主控件的视图模型：位置、图像设置、能量和校正
    /// </summary>
    public class AcqMainCtrlViewModel : BaseViewModel
    {
        #region 1.属性
        /// <summary>
        /// The constructor shares this exact instance with OtherControl; the setter below does not
        /// re-share a replacement, so OtherControl keeps the first one.
        /// </summary>
        private AcqPositionModel m_AcqPositionModel = new AcqPositionModel();
        /// <summary>
        /// 位置信息
        /// </summary>
        public AcqPositionModel AcqPositionModel
        {
            get { return m_AcqPositionModel; }
            // The property name is raised so that bindings re-read the new model; the same pattern
            // is used for the two models below.
            set { m_AcqPositionModel = value; OnPropertyChanged("AcqPositionModel"); }
        }

        private AcqImageSetModel m_AcqImageSetModel = new AcqImageSetModel();
        /// <summary>
        /// 图像设置
        /// </summary>
        public AcqImageSetModel AcqImageSetModel
        {
            get { return m_AcqImageSetModel; }
            set { m_AcqImageSetModel = value; OnPropertyChanged("AcqImageSetModel"); }
        }

        private AcqEnergyAndCorrectSetModel m_AcqEnergyAndCorrectSetModel = new AcqEnergyAndCorrectSetModel();
        /// <summary>
        /// 能量和校正信息
        /// </summary>
        public AcqEnergyAndCorrectSetModel AcqEnergyAndCorrectSetModel
        {
            get { return m_AcqEnergyAndCorrectSetModel; }
            set { m_AcqEnergyAndCorrectSetModel = value; OnPropertyChanged("AcqEnergyAndCorrectSetModel"); }
        }

        /// <summary>
        /// 计算床位置
        /// </summary>
        public ICommand CalcTablePositionCommand { get; private set; }
        #endregion

        #region 2.字段
        // 更多位置参数控件
        private OtherControl othercontrol = null;
        // 扫描方式
        private NovelScanType _ScanType = NovelScanType.ScanNone;
        // 位置更新动作
        private Action m_PositionAction = null;
        #endregion

        #region 3.构造
        public AcqMainCtrlViewModel(OtherControl othercontrol)
        {
            this.othercontrol = othercontrol;
            // OtherControl is handed the same position model object, so both sides see the same
            // position values.
            othercontrol.m_AcqPositionModel = m_AcqPositionModel;
            // 平移的设置要用到矩阵，新建的图像设置从设备的默认成像参数开始
            m_AcqImageSetModel.SetParams(new NovelDetectorImaging());
            // The command has no can-execute logic, so the table position can be recalculated at
            // any time.
            CalcTablePositionCommand = new DelegateCommand(OnCalcTablePositionCommand);
        }
        #endregion

        #region 4.功能方法
        /// <summary>
        /// 设置扫描方式，加载各面板的列表：患者体位、探头模式和准直器
        /// </summary>
        public void SetScanType(NovelScanType scanType, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            _ScanType = scanType;
            // Positions are filtered by both the scan type and the detector mode passed in, and
            // each call builds a new collection rather than editing the old one.
            AcqPositionModel.PatientPositionsDataSource = new ObservableCollection<NovelSPECTAcqConfigItem>(
                NovelSPECTAcqConfig.Instance.GetPatientPositions(_ScanType, detectorMode));

            ObservableCollection<NovelValue> probeModes = new ObservableCollection<NovelValue>();
            // Every GantryDetectorMode member is listed whatever detectorMode was passed; Name is
            // the member name and Value its integer as text, so a member with value 1 gives Value
            // "1".
            foreach (NovelScanLocationParam.GantryDetectorMode mode in Enum.GetValues(typeof(NovelScanLocationParam.GantryDetectorMode)))
            {
                probeModes.Add(new NovelValue() { Name = mode.ToString(), Value = ((int)mode).ToString() });
            }
            AcqPositionModel.ProbeModeDataSource = probeModes;

            ObservableCollection<NovelValue> collimators = new ObservableCollection<NovelValue>();
            // Every configured collimator becomes one entry, named by strCollName, with its
            // numeric ID as text in Value.
            foreach (NM_CollimatorParam coll in NovelSPECTAcqConfig.Instance.GetAllCollimators())
            {
                collimators.Add(new NovelValue() { Name = coll.strCollName, Value = coll.shCollID.ToString() });
            }
            AcqEnergyAndCorrectSetModel.CollimatorSource = collimators;
        }

        /// <summary>
        /// 位置改变后执行的动作
        /// </summary>
        public void OnPositionAction(Action action)
        {
            // Only one action is kept: a later call replaces the earlier one, and null removes it.
            m_PositionAction = action;
        }

        /// <summary>
        /// 计算床位置，更新两个病床视图
        /// </summary>
        public void OnCalcTablePositionCommand()
        {
            // Order matters: the model computes the table position first, so both the registered
            // action and OtherControl see the new values.
            AcqPositionModel.CalcTablePosition();
            m_PositionAction?.Invoke();
            othercontrol.PushTableImageValue(AcqPositionModel);
        }

        /// <summary>
        /// 获取参数，停止条件不在这些模型中，保持原值
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationParam, ref NovelDetectorImaging detectorImaging, ref NovelStaticScanStopCriteria stopCriteria)
        {
            // All three models are called before the results are combined, so each writes what it
            // can even when an earlier one fails; the energy model writes into the same
            // detectorImaging after the image model. The result is true only if all three succeed.
            bool bPosition = AcqPositionModel.GetParams(ref locationParam);
            bool bImage = AcqImageSetModel.GetParams(ref detectorImaging);
            bool bEnergy = AcqEnergyAndCorrectSetModel.GetParams(ref detectorImaging);
            return bPosition && bImage && bEnergy;
        }

        /// <summary>
        /// 设置参数，然后重新计算床位置
        /// </summary>
        public void SetParams(NovelScanLocationParam locationParam, NovelDetectorImaging detectorImaging, NovelStaticScanStopCriteria stopCriteria, NovelGeneralScanParam generalParam)
        {
            // The position model takes both the location and the general parameters. The image and
            // energy models both read detectorImaging. stopCriteria is not used.
            AcqPositionModel.SetParams(locationParam);
            AcqPositionModel.SetParams(generalParam);
            AcqImageSetModel.SetParams(detectorImaging);
            AcqEnergyAndCorrectSetModel.SetParams(detectorImaging);
            // Recalculating here also runs the position action and updates OtherControl, so the
            // views follow the loaded values.
            OnCalcTablePositionCommand();
        }
        #endregion

        /// <summary>
        /// 执行一个动作的命令
        /// </summary>
        private class DelegateCommand : ICommand
        {
            private readonly Action m_Action;

            public DelegateCommand(Action action)
            {
                m_Action = action;
            }

            /// <summary>
            /// Subscriptions are discarded: CanExecute always returns true, so there is never a
            /// change to announce.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // The command parameter is ignored; the same action runs on every execution.
                m_Action();
            }
        }
    }
}
