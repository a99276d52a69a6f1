// 替身：采集工作站的扫描框架：参数控件接口、页面控件，以及采集 Activity 的基类。
// 基类只做本项目调用的部分：登记参数控件并在它们之间转发参数变化，锁定参数，
// 接收设备的采集状态并在采集结束时保存 DICOM，保存和读取 Activity 参数。
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NovelBusInterface;
using NovelDicomInfo;
using NovelGeneralAcqActivityNS;
using NovelMedicalInterface.Serialize;
using NovelMedicalPlatformConfigNS;
using NovelProtocolInterface;
using NovelSPECTAcqDefine;

namespace NovelSPECTScanGeneralControl
{
    /// <summary>
    /// 参数控件的变化通知
    /// </summary>
    public interface INovelSPECTScanParamControlEventHandle
    {
        void OnParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData);
    }

    /// <summary>
    /// 扫描参数控件
    /// </summary>
    public interface INovelSPECTScanParamControl
    {
        string ParamControlName { get; }

        string ParamControlID { get; }

        INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData);

        object GetParamValue(string paramName);
    }

    /// <summary>
    /// 页面控件的自定义命令处理者
    /// </summary>
    public interface INovelSPECTScanWidgetCommandOwner
    {
        int OnCustomPanelCommand(string strCommandID, object value);
    }

    /// <summary>
    /// 工作站的参数页面控件，每个参数控件一页
    /// </summary>
    public class NovelSPECTScanWidget : TabControl
    {
        public void TurnToPositionParamPage(int nPage)
        {
            SelectedIndex = nPage;
        }
    }

    /// <summary>
    /// SPECT 采集 Activity 基类
    /// </summary>
    public abstract class NovelSPECTScanGeneralActivity<T> where T : class
    {
        protected T SPECTScanParam;
        protected UIElement _ActivityPanel;
        protected NovelSPECTScanWidget _SPECTScanWidget;
        protected NmScanEntireProtoParam _CurrentScanParam;
        protected NovelSPECTDICOMInfo m_novelSPECTDICOMInfo = new NovelSPECTDICOMInfo();
        protected double _RealTimeImagePositionX;
        protected double _RealTimeImagePositionY;
        protected double _RealTimeImagePositionZ;

        private string m_strActivityUID = Guid.NewGuid().ToString();
        private string m_strActivityDisplayName;
        private eNovelAcqState m_eAcqState = eNovelAcqState.ACQ_IDLE;
        private readonly List<INovelSPECTScanParamControl> m_listScanParamControl = new List<INovelSPECTScanParamControl>();
        private readonly List<INovelActivityDataInputer> m_listInputer = new List<INovelActivityDataInputer>();
        private readonly ParamChangedRouter m_ParamChangedRouter;

        protected NovelSPECTScanGeneralActivity()
        {
            m_ParamChangedRouter = new ParamChangedRouter(m_listScanParamControl);
        }

        public abstract string ActivityName { get; }

        public abstract NovelScanType ScanActivityType { get; }

        public string ActivityUID
        {
            get { return m_strActivityUID; }
        }

        public string ActivityDisplayName
        {
            get { return m_strActivityDisplayName; }
            set { m_strActivityDisplayName = value; }
        }

        /// <summary>
        /// 安装的准直器，取自设置文件
        /// </summary>
        public string CurrentCollName
        {
            get { return NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\InstalledCollimator", "Name"); }
        }

        /// <summary>
        /// 工作站的页面控件，在 Init 之前交给 Activity
        /// </summary>
        public NovelSPECTScanWidget ScanWidget
        {
            get { return _SPECTScanWidget; }
            set { _SPECTScanWidget = value; }
        }

        /// <summary>
        /// 登记的参数控件，按登记顺序
        /// </summary>
        public List<INovelSPECTScanParamControl> ScanParamControls
        {
            get { return m_listScanParamControl; }
        }

        public List<INovelActivityDataInputer> Inputers
        {
            get { return m_listInputer; }
        }

        public NovelSPECTDICOMInfo DICOMInfo
        {
            get { return m_novelSPECTDICOMInfo; }
        }

        public virtual int Init()
        {
            m_listScanParamControl.Clear();
            return 0;
        }

        /// <summary>
        /// 登记参数控件，它的变化转发给其他登记的控件
        /// </summary>
        protected void AddScanParamControl(INovelSPECTScanParamControl paramControl)
        {
            m_listScanParamControl.Add(paramControl);
            paramControl.ParamControlEventHandle = m_ParamChangedRouter;
        }

        /// <summary>
        /// 锁定参数：生成采集参数作为当前扫描参数，失败时为 null
        /// </summary>
        public NmScanEntireProtoParam LockScanParam()
        {
            NmScanEntireProtoParam acqParam = null;
            _CurrentScanParam = GenerateAcqParam(ref acqParam) ? acqParam : null;
            return _CurrentScanParam;
        }

        protected abstract bool GenerateAcqParam(ref NmScanEntireProtoParam acqParam);

        public abstract int OnCustomPanelCommand(string strCommandID, object value);

        /// <summary>
        /// 总线消息，采集状态消息改变采集状态
        /// </summary>
        public virtual void OnReceiveBusMessage(string messageID, BusMessage message)
        {
            if (message.MessageBody is eNovelAcqState)
            {
                OnAcqStateChanged(m_eAcqState, (eNovelAcqState)message.MessageBody);
            }
        }

        protected virtual void OnAcqStateChanged(eNovelAcqState oldState, eNovelAcqState newState)
        {
            m_eAcqState = newState;
        }

        /// <summary>
        /// 采集结束时保存 DICOM
        /// </summary>
        protected void AftAcqStateChanged(eNovelAcqState newState)
        {
            if (newState == eNovelAcqState.ACQ_FINISHED)
            {
                SaveDICOMFile();
            }
        }

        /// <summary>
        /// 每次保存从新的 DICOM 信息开始
        /// </summary>
        public virtual void SaveDICOMFile()
        {
            m_novelSPECTDICOMInfo = new NovelSPECTDICOMInfo();
        }

        public virtual bool ReadActivityParam(string strParamFolderPath)
        {
            return Directory.Exists(strParamFolderPath);
        }

        public virtual bool SaveActivityParam(string strParamFolderPath)
        {
            return Directory.CreateDirectory(strParamFolderPath).Exists;
        }

        public virtual void Serialize(ISerializeStream stream)
        {
            stream.SerializeValue("ActivityUID", ref m_strActivityUID);
            stream.SerializeValue("ActivityDisplayName", ref m_strActivityDisplayName);
        }

        public virtual void OnDataFlowTurnOn(INovelActivityDataInputer inputer)
        {
            if (!m_listInputer.Contains(inputer))
            {
                m_listInputer.Add(inputer);
            }
        }

        /// <summary>
        /// 把一个参数控件的变化转给其他登记的控件
        /// </summary>
        private class ParamChangedRouter : INovelSPECTScanParamControlEventHandle
        {
            private readonly List<INovelSPECTScanParamControl> m_listScanParamControl;

            public ParamChangedRouter(List<INovelSPECTScanParamControl> listScanParamControl)
            {
                m_listScanParamControl = listScanParamControl;
            }

            public void OnParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
            {
                foreach (INovelSPECTScanParamControl paramControl in m_listScanParamControl)
                {
                    if (paramControl != sourceParamControl)
                    {
                        paramControl.RespondParamChanged(sourceParamControl, paramName, paramData);
                    }
                }
            }
        }
    }
}
