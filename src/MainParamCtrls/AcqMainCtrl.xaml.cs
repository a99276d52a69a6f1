/*
 * Hosts the main acquisition-parameter page, whose constructor regroups the XAML-declared sections
 * into titled NovelSetScanPanel wrappers, then builds a view model, gives it the scan type and
 * binds it as DataContext. Other parameter pages push changes through RespondParamChanged, which
 * writes them into the view model's shared AcqPositionModel and, for layout values, asks the view
 * model to recalculate table positions. The view model calls back OnPostionAction so the embedded
 * PositionControl redraws its table view from that same position model. SetNovelSPECTScanWidget
 * only forwards the scan widget to PositionControl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using NovelLogManagement;
using NovelSPECTAcqDefine;
using NovelSPECTAcqParamControl.MainParamCtrls.Models;
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;
using NovelSPECTAcqParamControl.Other;
using NovelSPECTScanGeneralControl;
using NovelSPECTViewControl;
using NovelUILib;

namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// AcqMainCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class AcqMainCtrl : UserControl, INovelSPECTScanParamControl
    {
        #region 1.属性
        /// <summary>
        /// Created in the constructor and used as the DataContext, so XAML bindings,
        /// RespondParamChanged and the position callback all work on this one instance.
        /// </summary>
        public AcqMainCtrlViewModel AcqMain { get; set; }
        #endregion

        #region 2.字段
        // 扫描方式
        private NovelScanType _ScanType = NovelScanType.ScanNone;  
        #endregion

        #region 3.构造
        public AcqMainCtrl(NovelScanType scanType, OtherControl othercontrol)
        {
            InitializeComponent();

            #region 置换位置
            // Each section is detached from ScanSetting before it is wrapped, because a WPF
            // element can have only one logical parent and adding it to a NovelSetScanPanel while
            // still attached would throw.
            ScanSetting.Children.Remove(PostionInfo);
            ScanSetting.Children.Remove(ImageAndEngCorSetting);
            ScanSetting.Children.Remove(EnergyCorrectSet);
            ScanSetting.Children.Remove(StopInfo);
            ScanSetting.UnregisterName("PostionInfo");
            ScanSetting.UnregisterName("ImageAndEngCorSetting");
            ScanSetting.UnregisterName("EnergyCorrectSet");
            ScanSetting.UnregisterName("StopInfo");

            // AcqDetector and ImageSet are pulled out the same way so they can be wrapped, while
            // their container ImageAndEngCorSetting is re-added to ScanSetting without a wrapper.
            ImageAndEngCorSetting.Children.Remove(AcqDetector);
            ImageAndEngCorSetting.Children.Remove(ImageSet);

            // Children are appended in sequence, so the final order is position info, then the
            // detector and image container, then energy and correction, then stop conditions.
            NovelSetScanPanel panel0 = new NovelSetScanPanel(" 位置信息", PostionInfo);
            ScanSetting.Children.Add(panel0);

            NovelSetScanPanel panel1 = new NovelSetScanPanel(" 探头设置", AcqDetector);
            ImageAndEngCorSetting.Children.Add(panel1);
            NovelSetScanPanel panel2 = new NovelSetScanPanel(" 图像设置", ImageSet);
            ImageAndEngCorSetting.Children.Add(panel2);
            ScanSetting.Children.Add(ImageAndEngCorSetting);

            NovelSetScanPanel panel3 = new NovelSetScanPanel(" 能量和校正信息", EnergyCorrectSet);
            ScanSetting.Children.Add(panel3);
            NovelSetScanPanel panel4 = new NovelSetScanPanel(" 停止条件", StopInfo);
            ScanSetting.Children.Add(panel4);
            #endregion
            // Kept so that the DetectorMode case can filter patient positions by this scan type.
            _ScanType = scanType;

            // On a freshly built instance AcqMain starts null, so the view model is created here
            // from the supplied OtherControl.
            if (null == AcqMain)
            {
                AcqMain = new AcqMainCtrlViewModel(othercontrol);
            }
            
            // Detector mode starts at the enum's default value; a later DetectorMode message
            // reloads the patient positions for the real mode.
            AcqMain.SetScanType(scanType, default(NovelScanLocationParam.GantryDetectorMode));
            // Registers OnPostionAction as the callback the view model raises when the position
            // should be redrawn.
            AcqMain.OnPositionAction(OnPostionAction); 
            // Bound last, after the scan type is applied, so bindings first read an already
            // configured view model.
            this.DataContext = this.AcqMain;
        }
        #endregion

        #region 1.注册界面控制器， 来被获取部分值
        public void SetNovelSPECTScanWidget(NovelSPECTScanWidget _SPECTScanWidget)
        {
            this.PositionControl.SetNovelSPECTScanWidget(_SPECTScanWidget);
        }
        #endregion

        /// <summary>
        /// 动态位置更新事件
        /// </summary>
        private void OnPostionAction()
        {
            // Hands over the shared position model so the side view picks up its current start
            // position, bed count, overlap and direction.
            PositionControl.PushTableImageValue(AcqMain.AcqPositionModel); 
        }
        #region 2.採集参数区



        public string ParamControlName
        {
            get { return "关键参数"; }
        }

        public string ParamControlID
        {
            get { return "AcquireMainParam"; }
        }

        /// <summary>
        /// Most cases skip empty text before converting; a null paramData, bad text or a wrong type
        /// throws, and the exception is caught and logged, leaving that model value unchanged.
        /// Parameter names not listed here are ignored.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            try
            {
                switch (paramName)
                {
                    case "TableHeight"://  "床高度"
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            double dValue = Convert.ToDouble(paramData);
                            AcqMain.AcqPositionModel.TableHeight = dValue;
                        }
                        break;
                    case "ScanPart":  //  扫描部位
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            this.AcqMain.AcqPositionModel.ScanPart = paramData.ToString();

                        }
                        break;
                    case "DetectorMode":
                        // Unboxed directly with no empty check, so paramData must already be a
                        // GantryDetectorMode value or the cast fails and is logged.
                        NovelScanLocationParam.GantryDetectorMode detectorMode =
                            (NovelScanLocationParam.GantryDetectorMode)paramData;
                        // A new collection replaces the data source instead of being filled in
                        // place, so the bound list is swapped as a whole.
                        ObservableCollection<NovelSPECTAcqConfigItem> ItemSources = new ObservableCollection<NovelSPECTAcqConfigItem>();
                        foreach (NovelSPECTAcqConfigItem posi in NovelSPECTAcqConfig.Instance.GetPatientPositions(this._ScanType, detectorMode))
                        {
                            ItemSources.Add(posi);
                        }
                        this.AcqMain.AcqPositionModel.PatientPositionsDataSource = ItemSources;
                        break;
                    // ScanDirection, BedNumber, OverlappingRange and bScanOnExtender each trigger
                    // OnCalcTablePositionCommand after the model update, whereas TableHeight and
                    // ScanPart only set the value.
                    case "ScanDirection":
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            int dValue = Convert.ToInt32(paramData);
                            this.AcqMain.AcqPositionModel.ScanDirection = dValue;
                            this.AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "BedNumber":
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            int dValue = Convert.ToInt32(paramData);
                            this.AcqMain.AcqPositionModel.BedNumber = dValue;
                            this.AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "OverlappingRange":
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            int dValue = Convert.ToInt32(paramData);

                            this.AcqMain.AcqPositionModel.OverlappingRange = dValue;
                            this.AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "bScanOnExtender":
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            // Convert.ToBoolean on a string accepts only "True" or "False" text,
                            // ignoring case; other text throws and is logged.
                            bool dValue = Convert.ToBoolean(paramData);
                            this.AcqMain.AcqPositionModel.IsScanOnExtenderEnable = dValue;
                            this.AcqMain.OnCalcTablePositionCommand();
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, "NovelMedicalStation", "RespondParamChanged", "RespondParamChanged catch ex, error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Always returns null; values are shared through the view model rather than through this
        /// method.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        #endregion
    }
}
