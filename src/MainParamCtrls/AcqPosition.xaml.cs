/*
 * Shows the position page, where a front view of the gantry detectors and a side view of the table
 * are created as fields and placed into XAML containers at construction. Callers push an
 * AcqPositionModel into these views through PushDetImageValue and PushTableImageValue. Editing the
 * table start field runs CalcTablePositionCommand when the field loses focus or on Return, which
 * expects an AcqMainCtrlViewModel as DataContext. The more-parameters button asks the registered
 * scan widget to switch pages.
 */
using NovelSPECTAcqDefine;
using NovelSPECTAcqDicomHelper;
using NovelSPECTAcqParamControl.MainParamCtrls.Models;
using NovelSPECTAcqParamControl.Other;
using NovelSPECTScanGeneralControl;
using NovelSPECTViewControl;
using NovelUILib;
using System.Windows;
using System.ComponentModel;
using System;
using System.Windows.Controls;
using NovelDBDefine.DBModel;
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;

namespace NovelSPECTAcqParamControl.MainParamCtrls
{
    /// <summary>
    /// AcqPosition.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AcqPosition : System.Windows.Controls.UserControl, INovelSPECTScanParamControl
    {

        #region 1.参数
        /// <summary>
        /// The view controls are created with the page and then added to DetImageSet and
        /// TableImageSet by the constructor's init calls.
        /// </summary>
        public NovelSPECTFrontViewControl novelSPECTFrontView = new NovelSPECTFrontViewControl();
         //  床绘制控件
        public NovelSPECTSideViewControl SideViewControl = new NovelSPECTSideViewControl();
        //  界面控制器
        public NovelSPECTScanWidget m_novelSPECTScanWidget = null;

        #endregion


        #region 2.构造
        public AcqPosition()
        {
            this.InitializeComponent();
            this.InitGantryImage();
            this.InitTableImage();
            // Passing null makes this call do nothing, so the side view keeps its own defaults
            // until a real model is pushed.
            this.PushTableImageValue(null);
        }
        #endregion

        #region 3.功能方法(包括初始化)
        public void SetNovelSPECTScanWidget(NovelSPECTScanWidget _novelSPECTScanWidget)
        {
            // Stays null until a caller registers a widget; only the more-parameters button uses
            // it.
            m_novelSPECTScanWidget = _novelSPECTScanWidget;
        }

        // 初始化探头显示
        private void InitGantryImage()
        {
            // 绘制相机图像的控件
            this.novelSPECTFrontView.Width = 170;
            // Fixed 170 by 170 size for the detector drawing, set before it is added to
            // DetImageSet.
            this.novelSPECTFrontView.Height = 170;
            this.novelSPECTFrontView.Margin = new Thickness(0, 0, 0, 0);
            this.DetImageSet.Children.Add(novelSPECTFrontView);
        }
        // 初始化床显示
        private void InitTableImage()
        {
            this.SideViewControl.Width = 300;
            this.SideViewControl.Height = 150;
            this.TableImageSet.Children.Add(SideViewControl);
        }
        #endregion


        #region 4.4.功能方法(次要的方法)
        // 更新探头的控件显示
        public void PushDetImageValue(AcqPositionModel acqPosition)
        {
            // acqPosition must not be null; R1, X1, Y1, A1, X2, Y2 and A2 are passed in this
            // order.
            novelSPECTFrontView.SetDetectorPosition(acqPosition.R1, acqPosition.X1, acqPosition.Y1, acqPosition.A1, acqPosition.X2, acqPosition.Y2, acqPosition.A2);
        }

        // 更加绑定的参数值刷新当前床状态的显示
        public void PushTableImageValue(AcqPositionModel acqPosition)
        {
            // A null model is skipped, leaving the previous table display unchanged.
            if (acqPosition != null)
            {
                // The model itself becomes the side view's event handler, so the view reports back
                // to the same object that it displays.
                this.SideViewControl.EventHandler = acqPosition;
                this.SideViewControl.ScanPositionOverlap = acqPosition.OverlappingRange;
                this.SideViewControl.ScanStartPosition = Convert.ToDouble(acqPosition.StartTablePosition) * 10;
                this.SideViewControl.ScanPositionCount = acqPosition.BedNumber;
                // Direction 0 gives ScanByTableIn true, and any other value gives false.
                this.SideViewControl.ScanByTableIn = acqPosition.ScanDirection.Equals(0);
            }
        }
        #endregion

        #region 3.1接口

        public string ParamControlName
        {
            get
            {
                return "位置信息";
            }
        }

        public string ParamControlID
        {
            get
            {
               return "AcqPosition";
            }
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }
        #endregion

        #region 6.界面事件

        // 计算床比例因子
        private void TablePositionStart_LostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as AcqMainCtrlViewModel).CalcTablePositionCommand.Execute(null);
        }

        // 计算床比例因子
        private void TablePositionStart_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Return key triggers the recalculation; other keys pass through unchanged.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                (this.DataContext as AcqMainCtrlViewModel).CalcTablePositionCommand.Execute(null);
            }
        }

        // 跳转界面
        private void MorePositionParam_btn_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no widget has been registered through SetNovelSPECTScanWidget.
            if (null != m_novelSPECTScanWidget)
                m_novelSPECTScanWidget.TurnToPositionParamPage(1);
        } 
        #endregion

        internal class PatientOrientationsDataSource
        {
            public string Name { get; set; }
        }

        internal class PatientPositionsList
        {
            public string Name { get; set; }
        }
    }


}
