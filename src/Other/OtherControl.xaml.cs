/*
 * Panel for the extra position parameters of a SPECT scan: extender scanning, default or custom
 * table height and bed count, plus a front gantry diagram and a side table diagram. The host reads
 * and writes it through GetParams and SetParams, which move values between NovelScanLocationParam
 * fields and the check box, the radio buttons and the two height texts. UI events send single
 * changes back as named parameters ("TableHeight", "bScanOnExtender", "BedNumber") through
 * ParamControlEventHandle, and each send is skipped while no handle is assigned. The two diagram
 * controls are created with the instance, placed by Init, then fed by PushDetImageValue and
 * PushTableImageValue.
 */
using NovelLogManagement;
using NovelMedicalPlatformConfigNS;
using NovelSPECTAcqDefine;
using NovelSPECTAcqParamControl.MainParamCtrls.Models;
using NovelSPECTScanGeneralControl;
using NovelSPECTViewControl;
using NovelUILib;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NovelSPECTAcqParamControl.Other
{
    /// <summary>
    /// Interaction logic for OtherControl.xaml
    /// </summary>
    public partial class OtherControl : UserControl, INovelSPECTScanParamControl
    {
        #region GetSetMethods

        private NovelSPECTAcqConfigItem[] ProbeMode = null;
        #endregion
        #region secondary Windows
        public NovelSPECTFrontViewControl novelSPECTFrontView = new NovelSPECTFrontViewControl();
        public NovelSPECTSideViewControl SideViewControl = new NovelSPECTSideViewControl();
        #endregion

        private AcqPositionModel _AcqPositionModel;
        /// <summary>
        /// The setter raises no change notification, so a binding to m_AcqPositionModel does not
        /// see a later assignment.
        /// </summary>
        public AcqPositionModel m_AcqPositionModel
        {
            get { return _AcqPositionModel; }
            set { _AcqPositionModel = value; }
        }
        private NovelScanType _ScanType = default(NovelScanType);
        private int iDefaultHeight = 96;

        public Action<double> ChangeValue;

        public OtherControl(NovelScanType scanType)
        {
            InitializeComponent();
            _ScanType = scanType;

            // Both panels are taken out of ScanSetting and re-added inside titled
            // NovelSetScanPanel wrappers, so they end up after the other ScanSetting children. A
            // WPF element can have only one parent, so each is detached before it is passed on.
            ScanSetting.Children.Remove(positionInfo_wp);
            ScanSetting.Children.Remove(bedHeightSet_wp);
            // Drops the XAML name from ScanSetting's name scope; the positionInfo_wp field still
            // refers to the element.
            ScanSetting.UnregisterName("positionInfo_wp");
            NovelSetScanPanel set1 = new NovelSetScanPanel("位置信息", positionInfo_wp);
            this.ScanSetting.Children.Add(set1);

            ScanSetting.UnregisterName("bedHeightSet_wp");
            NovelSetScanPanel set2 = new NovelSetScanPanel("床高度设置", bedHeightSet_wp);
            this.ScanSetting.Children.Add(set2);

            Init();
            this.DataContext = this;            
        }
        #region private method/==========================================================
        private void InitGantryImage()
        {
            #region 初始化机架视图
            //机架图片初始化
            this.novelSPECTFrontView.Width = 170;
            this.novelSPECTFrontView.Height = 170;
            this.novelSPECTFrontView.Margin = new Thickness(0, 0, 0, 0);
            DetImageSet.Children.Add(novelSPECTFrontView);

            #endregion
        }
        private void InitTableImage()
        {
            #region 初始化小床视图
            this.SideViewControl.Width = 300;
            this.SideViewControl.Height = 150;
            this.TableImageSet.Children.Add(SideViewControl);
            #endregion
        }
        /// <summary>
        /// Callers must pass a non-null model, because its properties are read without a check. The
        /// call passes a single radius R1 together with a position and an angle for each of the two
        /// detectors.
        /// </summary>
        public void PushDetImageValue(AcqPositionModel acqPosition)
        {
            this.novelSPECTFrontView.SetDetectorPosition(acqPosition.R1, acqPosition.X1, acqPosition.Y1, acqPosition.A1, acqPosition.X2, acqPosition.Y2, acqPosition.A2);
        }
        public void PushTableImageValue(AcqPositionModel acqPosition)
        {
            // Null leaves the side view unchanged; Init depends on this when it passes null.
            if (acqPosition == null)
            {
                return;
            }
            this.SideViewControl.EventHandler = acqPosition;

            this.SideViewControl.ScanPositionOverlap = acqPosition.OverlappingRange;
            // The start position is scaled by 10 for the side view, e.g. a StartTablePosition of
            // 12.5 becomes 125.
            this.SideViewControl.ScanStartPosition = Convert.ToDouble(acqPosition.StartTablePosition) * 10;
            this.SideViewControl.ScanPositionCount = acqPosition.BedNumber;
            // ScanByTableIn is true only when ScanDirection.Equals(0) returns true; any other
            // direction sets it false.
            this.SideViewControl.ScanByTableIn = acqPosition.ScanDirection.Equals(0);
        }


        #endregion


        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            InitGantryImage();
            InitTableImage();
            // 床高从默认床高开始，GetParams 读这两个文本
            SetBedIsHigh(SPECTAcqParamFun.dTableHeightDefault);
            SetCustomText(SPECTAcqParamFun.dTableHeightDefault);

            // Passing null returns at once, so the side view keeps its own initial state until a
            // real model is pushed.
            this.PushTableImageValue(null);
        }


        #region INovelSPECTScanParamControl 成员

        public bool CheckOtherParamIsValid()
        {
            return false;
        }

        /// <summary>
        /// 获取拒绝远焦采集
        /// </summary>
        /// <returns>不拒绝远交采集</returns>
        public bool GetExtensionOfThePlate()
        {
            // The (bool) cast requires IsChecked to be non-null.
            return (bool)CheckBox_bScanOnExtender.IsChecked;
        }

        /// <summary>
        /// 设置拒绝远焦采集
        /// </summary>
        /// <param name="extensionoftheplate">不拒绝远焦采集</param>
        public void SetExtensionOfThePlate(bool extensionoftheplate)
        {
            // Changing IsChecked fires Checked or Unchecked, which reports bScanOnExtender to the
            // host when a handle is assigned.
            CheckBox_bScanOnExtender.IsChecked = extensionoftheplate;
        }
        /// <summary>
        /// 获取扫描部位改变时弹床是否移动到默认床高
        /// </summary>
        /// <returns>扫描部位改变时弹床是否移动到默认床高</returns>
        public bool GetTheBedIsHigh()
        {
            return (bool)radioDefaultTableHeight.IsChecked;
        }
        /// <summary>
        /// 设置扫描部位改变时弹床是否移动到默认床高
        /// </summary>
        /// <param name="eBedIsHig">扫描部位改变时弹床是否移动到默认床高</param>
        public void SetTheBedIsHigh(bool eBedIsHig)
        {
            // Only ever checks one of the two buttons; that button's Checked handler then enables
            // or disables the custom text box and reports TableHeight.
            if (eBedIsHig)
            {
                radioDefaultTableHeight.IsChecked = true;
            }
            else
            {
                radioCustomTableHeight.IsChecked = true;
            }
        }


        /// <summary>
        /// 设置默认床高
        /// </summary>
        /// <param name="nDefaultTableHeight">默认床高</param>
        public void SetBedIsHigh(double nDefaultTableHeight)
        {

            // Writes the default-height text, truncated to an integer, e.g. 85.7 shows as "85";
            // zero or negative values show as "0".
            if (nDefaultTableHeight > 0)
            {
                defaultTableHeight_tblk.Text = ((int)nDefaultTableHeight).ToString();
            }
            else
            {
                defaultTableHeight_tblk.Text = "0";
            }
        }

        /// <summary>
        /// 设置定义床高
        /// </summary>
        /// <param name="customtext"></param>
        public void SetCustomText(double customtext)
        {
            // Unlike SetBedIsHigh this keeps the fraction, e.g. 85.7 shows as "85.7"; zero or
            // negative values show as "0".
            if (customtext > 0)
            {
                TextBox_CustomTableHeight.Text = customtext.ToString();
            }
            else
            {
                TextBox_CustomTableHeight.Text = "0";
            }
        }
        #endregion

        #region INovelSPECTScanParamControl 接口

        public string ParamControlName
        {
            get { return "更多位置参数"; }
        }

        public string ParamControlID
        {
            get { return "AcquireOtherParam"; }
        }

        /// <summary>
        /// 设置定义床高
        /// </summary>
        private void radioCustomTableHeight_Checked(object sender, RoutedEventArgs e)
        {
            // The text box may still be unset if this runs during InitializeComponent. The
            // unguarded .Text read below runs only after the host has assigned
            // ParamControlEventHandle, which the constructor never does.
            if (TextBox_CustomTableHeight != null)
            {
                TextBox_CustomTableHeight.IsEnabled = true;
            }

            if (ParamControlEventHandle != null)
            {
                // The table height is sent as the text box string, not as a number.
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_CustomTableHeight.Text);
            }
        }

        /// <summary>
        /// 设置默认床高
        /// </summary>
        private void radioDefaultTableHeight_Checked(object sender, RoutedEventArgs e)
        {
            if (TextBox_CustomTableHeight != null)
            {
                TextBox_CustomTableHeight.IsEnabled = false;
            }

            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", defaultTableHeight_tblk.Text);
            }
        }
        /// <summary>
        /// Whatever element raises this, the value sent is the default-height text, not the
        /// sender's text.
        /// </summary>
        private void TextBox_bDefaultAcqTableHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", defaultTableHeight_tblk.Text);
            }
        }
        #endregion

        #region INovelSPECTScanParamControl 接口

        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam)
        {
            // Stays false if any conversion throws; fields already written before the failure keep
            // their new values in the caller's object.
            bool bRet = false;

            try
            {
                locationScanParam.bDefaultAcqTableHeight = GetTheBedIsHigh();
                locationScanParam.bScanOnExtender = GetExtensionOfThePlate();
                // Both texts must parse as doubles in the current culture, e.g. "85" or "85.5";
                // empty or non-numeric text throws and is logged below.
                locationScanParam.nDefaultTableHeight = Convert.ToDouble(defaultTableHeight_tblk.Text);
                locationScanParam.nDefinitionTableHeight = Convert.ToDouble(TextBox_CustomTableHeight.Text);

                // With the custom button checked, default text "80" and custom text "95",
                // nTableHeight becomes 95; in every other case, a null IsChecked included, it
                // takes the default value.
                if (radioCustomTableHeight.IsChecked == true)
                {
                    locationScanParam.nTableHeight = locationScanParam.nDefinitionTableHeight;
                }
                else
                {
                    locationScanParam.nTableHeight = locationScanParam.nDefaultTableHeight;
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, "NovelMedicalStation",
                    "NovelSPECTAcqParamControl", "Other param control get param failed, type: {0}, error: {1}",
                    _ScanType.ToString(), ex.Message);
            }

            return bRet;
        }

        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam)
        {
            bool bRet = false;
            try
            {
                // Check states are applied before the texts are written, so any Checked or
                // Unchecked handlers they fire report the texts that are still on screen at that
                // moment.
                SetExtensionOfThePlate(locationScanParam.bScanOnExtender);
                SetTheBedIsHigh(locationScanParam.bDefaultAcqTableHeight);

                // The displayed default height always comes from
                // SPECTAcqParamFun.dTableHeightDefault; locationScanParam.nDefaultTableHeight is
                // not read.
                SetBedIsHigh(SPECTAcqParamFun.dTableHeightDefault);
                SetCustomText(locationScanParam.nDefinitionTableHeight);

                bRet = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, "NovelMedicalStation",
                    "NovelSPECTAcqParamControl", "Other param control set param failed, type: {0}, error: {1}",
                    _ScanType.ToString(), ex.Message);
            }
            return bRet;
        }


        #endregion

        #region 其他更多参数控件的事件

        /// <summary>
        /// 是否加宽探头设置选向时间
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">时间参数</param>
        private void CheckBox_bScanOnExtender_Checked(object sender, RoutedEventArgs e)
        {
            if (ParamControlEventHandle != null)
            {
                // Sends the new state as a bool; the Unchecked handler below sends the same name,
                // so the host sees both directions.
                ParamControlEventHandle.OnParamChanged(this, "bScanOnExtender", CheckBox_bScanOnExtender.IsChecked.Value);
            }
        }
        /// <summary>
        /// 是否加宽探头设置选向时间
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">时间参数</param>
        private void CheckBox_bScanOnExtender_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "bScanOnExtender", CheckBox_bScanOnExtender.IsChecked.Value);
            }
        }

        private void OnBedNumberChanged(int iBedNumber)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "BedNumber", iBedNumber);
            }
        }

        /// <summary>
        /// 扫描床数，只传出整数
        /// </summary>
        private void TextBox_BedNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            int iBedNumber;
            // Only whole numbers are forwarded. Text such as "2.5" or "" is dropped without a
            // reset or a message, and zero or negative counts pass through unchanged.
            if (int.TryParse(TextBox_BedNumber.Text, out iBedNumber))
            {
                OnBedNumberChanged(iBedNumber);
            }
        }




        public class StartingAngle_list
        {
            public string Name { get; set; }

            public int ID { get; set; }
        }





        /// <summary>
        /// 定义床高
        /// </summary>
        private void TextBox_CustomTableHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // Limits are read from the platform config at SystemConfig\ScanConfig\TableHeight.
            // They are parsed outside the try, so only failures in parsing the entered text reach
            // the catch below.
            double MinHeight = Double.Parse(NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\TableHeight", "MinValue"));
            double MaxHeight = Double.Parse(NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\TableHeight", "MaxValue"));

            try
            {
                // A value inside the inclusive range is reported as TableHeight. Otherwise the
                // text is clamped and a message is shown, with nothing reported: with MinValue 50
                // and MaxValue 100, "30" becomes "50", while "120" and "" both become "100".
                if (TextBox_CustomTableHeight.Text != "" && MinHeight <= Double.Parse(TextBox_CustomTableHeight.Text) && Double.Parse(TextBox_CustomTableHeight.Text) <= MaxHeight)
                {
                    if (ParamControlEventHandle != null)
                    {
                        ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_CustomTableHeight.Text);
                    }
                }
                else
                {
                    if (TextBox_CustomTableHeight.Text != "" && MinHeight > Double.Parse(TextBox_CustomTableHeight.Text))
                    {
                        TextBox_CustomTableHeight.Text = MinHeight.ToString();
                    }
                    else
                    {
                        TextBox_CustomTableHeight.Text = MaxHeight.ToString();
                    }

                    MessageBox.Show("请输入规范床高");
                }
            }
            catch (Exception)
            {
                // Non-numeric text such as "abc" makes Double.Parse throw, so the text falls back
                // to the minimum; the corrected value is not reported here.
                TextBox_CustomTableHeight.Text = MinHeight.ToString();
                MessageBox.Show("请输入规范床高");
            }

        }
        #endregion INovelSPECTScanParamControl 接口

        internal class PatientOrientationsDataSource
        {
            public string Name { get; set; }
        }


        internal class PatientPositionsList
        {
            public string Name { get; set; }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void IsMultipleAngleAcq_cbx_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Changes raised by other parameter controls are ignored.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        /// <summary>
        /// Every name yields null; values leave this control only through GetParams and the
        /// OnParamChanged events.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }
    }
}
