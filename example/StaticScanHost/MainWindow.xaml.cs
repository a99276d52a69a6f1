/*
 * Drives one static-scan activity from a window: the constructor names the activity, hands it the
 * tab control, calls Init and then adds a tab for each parameter control the activity exposes.
 * Each button makes one call on that same activity instance and writes the outcome to Result_tblk.
 * Activity parameters go to and from an ActivityParams folder beside the program, and the protocol
 * goes through a NovelXmlSerializeStream to Protocol.xml in the same place. Register passes check
 * data to the activity through the shared inputer, and Acquire stands in for the device by sending
 * two acquisition state messages.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NovelBusInterface;
using NovelDBDefine.DTO.Scan;
using NovelDBDefine.ScanDB;
using NovelGeneralAcqActivityNS;
using NovelMedicalInterface.Serialize;
using NovelProtocolInterface;
using NovelSPECTScanGeneralControl;
using NovelSPECTStaticScanActivityNS;

namespace StaticScanHost
{
    /// <summary>
    /// 工作站的部分：创建 Activity，每个参数控件一页，每个按钮一个工作站调用
    /// </summary>
    public partial class MainWindow : Window
    {
        // 程序目录旁的 Activity 参数目录和协议文件
        private readonly string m_strParamFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivityParams");
        private readonly string m_strProtocolFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Protocol.xml");

        /// <summary>
        /// One activity instance lives as long as the window, and every handler below calls into
        /// it.
        /// </summary>
        private readonly NovelSPECTStaticScanActivity m_activity = new NovelSPECTStaticScanActivity();
        /// <summary>
        /// Created once with the widget-control source type; each Register click only replaces its
        /// DataBody.
        /// </summary>
        private readonly NovelActivityDataInputer m_inputer = new NovelActivityDataInputer(eDataSourceType.DST_WIDGET_CONTROL);

        public MainWindow()
        {
            InitializeComponent();
            m_activity.ActivityDisplayName = "静态采集";
            m_activity.ScanWidget = ScanWidget;
            m_activity.Init();
            // The tabs are built once, after Init, from whatever ScanParamControls holds at that
            // moment; no tab is added for a control that appears later.
            foreach (INovelSPECTScanParamControl paramControl in m_activity.ScanParamControls)
            {
                // The parameter control itself is the tab content and its ParamControlName is the
                // header, so ScanAdvanceSettingControl, for instance, would appear under 高级设置.
                ScanWidget.Items.Add(new TabItem() { Header = paramControl.ParamControlName, Content = paramControl });
            }
        }

        private void LockScanParam_Click(object sender, RoutedEventArgs e)
        {
            NmScanEntireProtoParam acqParam = m_activity.LockScanParam();
            // A null result is taken as failure; otherwise the command UID of the locked
            // parameters is shown.
            Result_tblk.Text = acqParam != null ? "参数已锁定，命令UID " + acqParam.NCmdUID : "锁定参数失败";
        }

        private void SaveActivityParam_Click(object sender, RoutedEventArgs e)
        {
            Result_tblk.Text = m_activity.SaveActivityParam(m_strParamFolder) ? "参数已保存到 " + m_strParamFolder : "保存参数失败";
        }

        private void ReadActivityParam_Click(object sender, RoutedEventArgs e)
        {
            // The saved file is looked up as ActivityUID plus ".xml" in the parameter folder
            // before reading; the read runs either way, and the message only reflects this check.
            bool bFound = File.Exists(Path.Combine(m_strParamFolder, m_activity.ActivityUID + ".xml"));
            m_activity.ReadActivityParam(m_strParamFolder);
            Result_tblk.Text = bFound ? "参数已读取" : "没有这个 Activity 保存的参数";
        }

        private void SaveProtocol_Click(object sender, RoutedEventArgs e)
        {
            // A stream made with true is in saving mode, so Serialize records the activity's
            // values into it and Save then writes them to the file.
            NovelXmlSerializeStream stream = new NovelXmlSerializeStream(true);
            m_activity.Serialize(stream);
            stream.Save(m_strProtocolFile);
            Result_tblk.Text = "协议已保存到 " + m_strProtocolFile;
        }

        private void LoadProtocol_Click(object sender, RoutedEventArgs e)
        {
            // Checked first because loading a missing file through XElement.Load would throw.
            if (!File.Exists(m_strProtocolFile))
            {
                Result_tblk.Text = "没有协议文件 " + m_strProtocolFile;
                return;
            }
            // Load returns a stream in reading mode, so the same Serialize call now reads values
            // back into the activity instead of recording them.
            m_activity.Serialize(NovelXmlSerializeStream.Load(m_strProtocolFile));
            Result_tblk.Text = "协议已加载：" + m_activity.ActivityDisplayName;
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            // A new registration object replaces the previous one on each click; the derived
            // CheckInfoEntity lets one object carry both the organ and the operator typed in the
            // window.
            m_inputer.DataSource.DataBody = new RegisterDTO()
            {
                CheckInfo = new CheckInfoEntity() { OrganName = TextBox_OrganName.Text, OperateDoctorName = TextBox_OperName.Text }
            };
            // DataBody is filled before this call, so the inputer already carries the new
            // registration when the activity is told the data flow is on.
            m_activity.OnDataFlowTurnOn(m_inputer);
            Result_tblk.Text = "已登记，检查部位和操作者见“高级设置”";
        }

        // 代替设备：发出开始扫描和采集结束两个状态消息
        private void Acquire_Click(object sender, RoutedEventArgs e)
        {
            // Scanning is sent before finished, and the image check below runs only after both
            // messages have been handled.
            m_activity.OnReceiveBusMessage("AcqState", new BusMessage() { MessageBody = eNovelAcqState.ACQ_SCANNING });
            m_activity.OnReceiveBusMessage("AcqState", new BusMessage() { MessageBody = eNovelAcqState.ACQ_FINISHED });
            string strImagePath = m_activity.DICOMInfo.strAcqImagePath;
            // The path may be null, which Path.Combine would reject, so it is tested first; a
            // Series.xml file in that folder is what counts as saved images.
            Result_tblk.Text = strImagePath != null && File.Exists(Path.Combine(strImagePath, "Series.xml"))
                ? "采集结束，图像已保存到 " + strImagePath : "采集结束，没有保存图像";
        }
    }
}
