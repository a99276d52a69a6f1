/*
 * Builds and runs a static SPECT acquisition activity by keeping one NovelStaticScanParam
 * (SPECTScanParam) in step with three parameter controls: the main acquisition control, the
 * "other" control and the advanced-settings control. Init creates and registers the controls.
 * ConfigAcqParm copies control values into SPECTScanParam, and GenerateAcqParam builds on it to
 * validate and convert the parameters into the protocol parameter. ReadActivityParam,
 * SaveActivityParam and Serialize move SPECTScanParam to or from storage and, when loading, push
 * the values back into the controls. SaveDICOMFile and OnDataFlowTurnOn read the register record
 * from the first inputer, to fill DICOM info or the advanced settings.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.IO;

using NovelDicomInfo;
using NovelBusInterface;
using NovelGeneralAcqActivityNS;
using NovelGeneralAcqActivityNS.NovelNetConnector;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using NovelMedicalInterface.Serialize;
using NovelSPECTAcqDicomHelper;

using NovelSPECTAcqParamControl.MainParamCtrls;
using NovelImageInterface;
using NovelProtocolInterface;
using NovelDBDefine.DTO.Scan;
using NovelDBDefine.ScanDB;
using NovelImageObjectNS;

namespace NovelSPECTStaticScanActivityNS
{
    /// <summary>
    /// 单光子静态采集Activity.
    /// 静态采集是对器官，如心脏、大脑等进行单通道的能谱采集，无角度转动。
    /// </summary>
    public class NovelSPECTStaticScanActivity : NovelSPECTScanGeneralActivity<NovelStaticScanParam>, INovelSPECTScanWidgetCommandOwner, INovelImageViewControllerEvent
    {

        /// <summary>
        /// 扫描DICOM实例对象
        /// </summary>
        private NovelInstance[] m_listInstance = new NovelInstance[2];
        public NovelInstance[] ListInstance
        {
            get
            {
                // Returns the two-slot array created with the field; both slots start out null.
                return m_listInstance;
            }
            set
            {

            }
        }

        /// <summary>
        /// Det1的点
        /// </summary>
        public List<UInt64> Det1Points { get; set; }

        /// <summary>
        /// Det2的点
        /// </summary>
        public List<UInt64> Det2Points { get; set; }

        //其他
        private NovelSPECTAcqParamControl.Other.OtherControl othercontrol = new NovelSPECTAcqParamControl.Other.OtherControl(NovelScanType.Static);

        /// <summary>
        /// 静态采集控件
        /// </summary>
        private AcqMainCtrl mainScanParamControl = null;

        /// <summary>
        /// 高级控件
        /// </summary>
        private NovelSPECTAcqParamControl.ScanAdvanceSettingControl advanceSettingControl = new NovelSPECTAcqParamControl.ScanAdvanceSettingControl(NovelScanType.Static);

        /// <summary>
        /// 日志文件
        /// </summary>
        string strLogFile = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");

        /// <summary>
        /// 构造函数
        /// </summary>
        public NovelSPECTStaticScanActivity()
        {
        }

        /// <summary>
        /// 扫描类型名称
        /// </summary>
        public override string ActivityName
        {
            // Fixed identifier for this activity type, independent of the display name used
            // elsewhere for series naming.
            get { return "NovelSPECTStaticScanActivity"; }
        }

        public string SPECTAcpState { get; set; }

        public string SPECTAcpTime { get; set; }

        public string SPECTAcpType { get; set; }

        public string SPECTAcpRemainingTime { get; set; }

        public string SPECTAcpRemainingCount { get; set; }

        public string SPECTAcpDet1TotalCount { get; set; }

        public string SPECTAcpDet1CountRate { get; set; }

        public string SPECTAcpDet2TotalCount { get; set; }

        public string SPECTAcpDet2CountRate { get; set; }

        /// <summary>
        /// 值改变事件.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 扫描类型
        /// </summary>
        public override NovelScanType ScanActivityType
        {
            get
            {
                return NovelScanType.Static;
            }
        }
        /// <summary>
        /// 数据初始化.
        /// </summary>
        /// <returns></returns>
        public override int Init()
        {
            // Everything below runs only when the base initialisation returns 0; any other code is
            // returned unchanged and no controls are created or registered.
            int iRet = base.Init();
            if (iRet == 0)
            {
                // Each successful Init replaces SPECTScanParam with fresh defaults, so values
                // loaded earlier stay only in the controls until ConfigAcqParm copies them back.
                SPECTScanParam = new NovelStaticScanParam();
                _ActivityPanel = null;

                //采集面板
                if (mainScanParamControl == null)
                {
                    // Created only when missing, so a control already built by ReadActivityParam
                    // or Serialize, with the values it holds, is kept; it is given the same
                    // othercontrol instance that is registered below.
                    mainScanParamControl = new AcqMainCtrl(NovelScanType.Static, othercontrol);
                }
                

                //准直器
                if (_SPECTScanWidget != null)
                {
                    // The collimator widget is handed to the main control only when one exists at
                    // this point.
                    mainScanParamControl.SetNovelSPECTScanWidget(_SPECTScanWidget);
                }

                //为SPECT类型提供参数设置控件
                AddScanParamControl(mainScanParamControl);//采集主控件
                // Controls are registered in the order main, other, advanced.
                AddScanParamControl(othercontrol);//其他控制
                AddScanParamControl(advanceSettingControl);//高级控制

            }
            return iRet;
        }


        /// <summary>
        /// 配置参数
        /// </summary>
        private bool ConfigAcqParm()
        {
            // Missing sub-objects are created first so that every ref argument passed to the
            // controls' GetParams calls below is non-null.
            if (SPECTScanParam.detectorImageParam == null)
                SPECTScanParam.detectorImageParam = new NovelDetectorImaging();
            if (SPECTScanParam.staticStopCriteria == null)
                SPECTScanParam.staticStopCriteria = new NovelStaticScanStopCriteria();
            if (SPECTScanParam.genenralScanParam == null)
                SPECTScanParam.genenralScanParam = new NovelGeneralScanParam();
            if (SPECTScanParam.locationScanParam == null)
                SPECTScanParam.locationScanParam = new NovelScanLocationParam();

            //一些通用参数
            SPECTScanParam.genenralScanParam.strActivityName = ActivityDisplayName;
            // The series name mirrors the display name. The controls are then read in a fixed
            // order: main (location, detector, stop criteria), then other (location and detector
            // again, so its values land last), then advanced (general parameters). The first
            // failure, or a missing control, returns false.
            SPECTScanParam.genenralScanParam.strSeriesName = ActivityDisplayName;


            //mainParam
            if (mainScanParamControl == null || mainScanParamControl.AcqMain == null ||
               !mainScanParamControl.AcqMain.GetParams(ref SPECTScanParam.locationScanParam,
                                                        ref SPECTScanParam.detectorImageParam,
                                                        ref SPECTScanParam.staticStopCriteria)
               )
                return false;

            //other
            if (othercontrol == null || !othercontrol.GetParams(ref SPECTScanParam.locationScanParam, ref SPECTScanParam.detectorImageParam))
                return false;

            //高级控制
            if (advanceSettingControl == null || !advanceSettingControl.GetParams(ref SPECTScanParam.genenralScanParam))
                return false;

            // Reached only when all three controls succeed; on an earlier false, whatever the
            // preceding controls already wrote stays in SPECTScanParam.
            return true;
        }

        /// <summary>
        /// 生成采集参数
        /// </summary>
        protected override bool GenerateAcqParam(ref NmScanEntireProtoParam acqParam)
        {
            //生成扫描参数
            if (!ConfigAcqParm())
            {
                MessageBox.Show("获取参数失败", "锁定参数", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //计算像素尺寸
            if(!SPECTAcqParamFun.CalcPixelSize(ref SPECTScanParam.detectorImageParam))
            {
                // Pixel size is computed in place on detectorImageParam, so it must follow
                // ConfigAcqParm, which supplies the detector settings it works from.
                MessageBox.Show("计算像素尺寸失败", "锁定参数", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //检查参数
            if (!CheckParam(SPECTScanParam)) return false;

            // CheckParam shows its own dialogs and may rewrite the collimator name and ID, so the
            // conversion below uses the checked values; only the conversion failure needs a
            // message here.
            if (!NovelSPECTAcqParamHelper.Instance.SetStaticAcqParam(SPECTScanParam, ref acqParam))
            {
                MessageBox.Show("转换参数失败", "锁定参数", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查参数
        /// </summary>
        /// <returns></returns>
        public bool CheckParam(NovelStaticScanParam novelStaticParam)
        {
            // err collects the text shown to the user when the detector check fails.
            string err = "";
            bool bDet1 = false;

            // A detector counts as selected only when nDetectorNumber is above zero; zero or a
            // negative number fails the check.
            if (novelStaticParam.detectorImageParam.nDetectorNumber > 0)
            {
                bDet1 = true;
            }

            if (!(bDet1))
            {
                err += "必须有一个探头采集；";
            }
            if (!bDet1)
            {
                MessageBox.Show(err, "锁定参数", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //与安装的准直器不一致时提示，确认后以安装的为准
            if ((CurrentCollName != "")
                && CurrentCollName != novelStaticParam.detectorImageParam.strCollName)
            {
                // Reached only when an installed collimator name is known (non-empty) and differs
                // from the selected one; with an empty installed name, or matching names, the
                // method returns true without asking.
                string errWarning = "选择的准直器 " + novelStaticParam.detectorImageParam.strCollName + " 与安装的准直器 " + CurrentCollName + " 不一致,是否继续？";
                if (MessageBox.Show(errWarning, "提示", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // Choosing Yes makes the installed collimator win. Example: selected "A",
                    // installed "B" means strCollName becomes "B" and the ID is then looked up for
                    // "B".
                    novelStaticParam.detectorImageParam.strCollName = CurrentCollName;
                    // The ID comes from the first configured collimator whose name equals the
                    // installed one; if none matches, or the list is null or empty, nCollID keeps
                    // its previous value.
                    NM_CollimatorParam[] colls = NovelSPECTAcqConfig.Instance.GetAllCollimators();
                    if (colls != null && colls.Length > 0)
                    {
                        foreach (NM_CollimatorParam curColl in colls)
                        {
                            if (curColl.strCollName == CurrentCollName && curColl.shCollID.ToString() != "")
                            {
                                novelStaticParam.detectorImageParam.nCollID = curColl.shCollID;
                                break;
                            }
                        }
                    }
                    // True after Yes, whether or not an ID was found.
                    return true;
                }
                else
                {
                    // Answering No cancels parameter locking.
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 获取总线消息.
        /// </summary>
        public override void OnReceiveBusMessage(string messageID, BusMessage message)
        {
            // No static-specific handling; every message goes to the base class.
            base.OnReceiveBusMessage(messageID, message);
        }

        /// <summary>
        /// Custom panel command handle
        /// </summary>
        /// <param name="strCommandID"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override int OnCustomPanelCommand(string strCommandID, object value)
        {
            // Custom panel commands are not acted on; 0 is always returned.
            return 0;
        }

        /// <summary>
        /// 读Activity的参数
        /// </summary>
        public override bool ReadActivityParam(string strParamFolderPath)
        {
            // The base result is ignored; this method decides its return value on its own.
            base.ReadActivityParam(strParamFolderPath);
            // Parameters live in "<ActivityUID>.xml" inside the given folder.
            string curActPath = Path.Combine(strParamFolderPath, ActivityUID + ".xml");
            // Without that file, SPECTScanParam and the controls are left as they are and the
            // method still returns true.
            if (File.Exists(curActPath))
            {
                xml_serializer_manager xm = new xml_serializer_manager();
                // The loaded object replaces SPECTScanParam. Its values are then pushed into the
                // other control, the advanced control and finally the main control, which is
                // created first if Init has not run yet.
                SPECTScanParam = xm.deserialize_from_xml(curActPath, typeof(NovelStaticScanParam)) as NovelStaticScanParam;
                
                //other
                othercontrol.SetParams(SPECTScanParam.locationScanParam, SPECTScanParam.detectorImageParam);

                //高级控制
                advanceSettingControl.SetParams(SPECTScanParam.genenralScanParam);

                //采集面板
                if (mainScanParamControl == null)
                {
                    mainScanParamControl = new AcqMainCtrl(NovelScanType.Static, othercontrol);
                }
                
                //采集主控件
                mainScanParamControl.AcqMain.SetParams(SPECTScanParam.locationScanParam,
                                                        SPECTScanParam.detectorImageParam,
                                                        SPECTScanParam.staticStopCriteria,
                                                        SPECTScanParam.genenralScanParam);
            }
            // Always true, including when no file existed.
            return true;
        }

        /// <summary>
        /// 【为了序列化机器设备】序列化时保存的值和读取时保存的值必须相同，因为读取是分开读取的. 
        /// </summary>
        /// <param name="stream"></param>
        public override void Serialize(ISerializeStream stream)
        {
            //保存值
            if (SPECTScanParam == null)
            {
                // A null parameter object is replaced with defaults so both saving and loading
                // have a target.
                SPECTScanParam = new NovelStaticScanParam();
            }
            // When saving, control values are copied into SPECTScanParam first. The ConfigAcqParm
            // result is ignored, so a partial fill is still written. Base data is written before
            // the parameters, and loading reads them back in the same order.
            if (stream.IsSaving())
            {
                //更新参数
                ConfigAcqParm();
            }

            //基类参数
            base.Serialize(stream);

            //参数
            NovelSPECTAcqParamSerializeHelper.Serialize(
                 stream,
                 ref SPECTScanParam);

            //更新控件值
            if (!stream.IsSaving() && SPECTScanParam != null && SPECTScanParam.genenralScanParam.eScanType == NovelScanType.Static)
            {
                //other
                othercontrol.SetParams(SPECTScanParam.locationScanParam, SPECTScanParam.detectorImageParam);

                //高级控制
                advanceSettingControl.SetParams(SPECTScanParam.genenralScanParam);

                //采集面板
                if (mainScanParamControl == null)
                {
                    // After a load, controls are updated only when the stored general scan type is
                    // Static; other scan types leave the controls untouched.
                    mainScanParamControl = new AcqMainCtrl(NovelScanType.Static, othercontrol);
                }
                // The main control receives the general parameters as well as the location,
                // detector and stop values.
                mainScanParamControl.AcqMain.SetParams(SPECTScanParam.locationScanParam,
                                                        SPECTScanParam.detectorImageParam,
                                                        SPECTScanParam.staticStopCriteria,
                                                        SPECTScanParam.genenralScanParam);
            }
        }

        /// <summary>
        /// 参数保存
        /// </summary>
        public override bool SaveActivityParam(string strParamFolderPath)
        {
            // As in ReadActivityParam, the base result does not affect the return value.
            base.SaveActivityParam(strParamFolderPath);

            //更新参数
            string curActPath = Path.Combine(strParamFolderPath, ActivityUID + ".xml");
            // Fresh control values are required; if any control fails, no XML file is written and
            // false is returned.
            if (!ConfigAcqParm())  //更新参数
                return false;

            xml_serializer_manager xm = new xml_serializer_manager();
            // Writes to the same "<ActivityUID>.xml" path that ReadActivityParam reads.
            xm.serialize_to_xml(curActPath, SPECTScanParam);

            return true;
        }



        /// <summary>
        /// 状态变化事件
        /// </summary>
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        protected override void OnAcqStateChanged(eNovelAcqState oldState, eNovelAcqState newState)
        {
            // The base handling runs first; any exception from the follow-up step is caught and
            // logged, so it never reaches the caller of the state change.
            base.OnAcqStateChanged(oldState, newState);
            try
            {
                AftAcqStateChanged(newState);
            }
            catch (Exception ex)
            {
                NovelLogManagement.NovelLog.WriteLog(Log4NetLevel.Error,
                  "NovelMedicalStation", "NovelSPECTStaticScanActivity", "Save DICOM file failed, error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// 保存DICOM文件
        /// </summary>
        public override void SaveDICOMFile()
        {
            // Base saving runs first; nothing below happens without a current scan parameter.
            base.SaveDICOMFile();
            string strDataFolder = null;

            if (_CurrentScanParam != null)
            {
                string strCmdUID = _CurrentScanParam.NCmdUID.ToString();

                string strServerPath = NetworkConnection.GetServerPath();
                // Acquired data folder built as server path, command UID, then "Acquired"; for
                // example, server path "S" and UID 42 give "S\42\Acquired".
                strDataFolder = strServerPath + "\\" + strCmdUID + "\\Acquired";

                RegisterDTO curRegist = null;
                // The register record comes only from the first inputer, and only when its data
                // source is a widget control; in every other case it stays null.
                if (Inputers.Count > 0)
                {
                    if(Inputers[0].DataSource != null && Inputers[0].DataSource.DataType.DataSourceType == eDataSourceType.DST_WIDGET_CONTROL)
                    {
                        curRegist = Inputers[0].DataSource.DataBody as RegisterDTO;
                    }
                }

                List<string> dicomList = new List<string>();
                // Image position is the real-time X, Y, Z position converted to strings, in that
                // order.
                dicomList.Add(_RealTimeImagePositionX.ToString());
                dicomList.Add(_RealTimeImagePositionY.ToString());
                dicomList.Add(_RealTimeImagePositionZ.ToString());

                List<string> orientationPatient = new List<string>();
                // The six DICOM Image Orientation (Patient) direction cosines: row direction 1,0,0
                // followed by column direction 0,1,0.
                orientationPatient.Add("1");//1
                orientationPatient.Add("0");//0
                orientationPatient.Add("0");//0
                orientationPatient.Add("0");//0
                orientationPatient.Add("1");//1
                orientationPatient.Add("0");//0

                m_novelSPECTDICOMInfo.CurrentRegist = curRegist;
                m_novelSPECTDICOMInfo.strAcqImagePath = strDataFolder;
                // Frame, ROI and registration-matrix data are cleared for a static acquisition.
                m_novelSPECTDICOMInfo.FrameInfoList = null; //框架图信息
                m_novelSPECTDICOMInfo.ROIInfoList = null;//ROI信息
                m_novelSPECTDICOMInfo.strNM2CTRegistrationMatrix = null;//配准矩阵
                m_novelSPECTDICOMInfo.ImagePositionPatientList = dicomList;
                m_novelSPECTDICOMInfo.ImageOrientationPatient = orientationPatient;

                //保存DICOM
                if (!NovelSPECTSaveDICOMParamHelper.Instance.SetSaveDICOMParam<NovelStaticScanParam>
                    (SPECTScanParam, m_novelSPECTDICOMInfo))
                {
                    // Shown when the helper reports that saving with SPECTScanParam and the filled
                    // DICOM info failed.
                    MessageBox.Show("保存图像失败！", "", MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
        }

        /// <summary>
        /// 开启输入端
        /// </summary>
        /// <param name="inputer"></param>
        public override void OnDataFlowTurnOn(INovelActivityDataInputer inputer)
        {
            // Base handling runs first; the register record is then found with the same
            // first-inputer, widget-control rule used by SaveDICOMFile.
            base.OnDataFlowTurnOn(inputer);
            RegisterDTO curRegist = null;
            if (Inputers.Count > 0)
            {
                if (Inputers[0].DataSource != null && Inputers[0].DataSource.DataType.DataSourceType == eDataSourceType.DST_WIDGET_CONTROL)
                {
                    curRegist = Inputers[0].DataSource.DataBody as RegisterDTO;
                }
            }
            // Nothing is filled in when there is no register record or it has no check info.
            if (curRegist != null && curRegist.CheckInfo != null)
            {
                //检查器官
                string curOrg = curRegist.CheckInfo.OrganName;
                // The organ name is passed to the advanced control as the body part only when it
                // is non-empty.
                if (!string.IsNullOrEmpty(curOrg))
                {
                    advanceSettingControl.SetBodyPart(curOrg);
                }

                //操作者
                string curOperName = ((CheckInfoEntity)curRegist.CheckInfo).OperateDoctorName;
                // The operator name comes from the check info treated as a CheckInfoEntity and is
                // set only when non-empty.
                if (!string.IsNullOrEmpty(curOperName))
                {
                    advanceSettingControl.SetOperName(curOperName);
                }
            }
        }
    }
}
