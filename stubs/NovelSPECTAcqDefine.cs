// 替身：厂商的 SPECT 采集定义库（参数类、采集配置、参数换算和参数序列化）。
// 只有本项目调用的成员；配置取自设置文件 NovelMedicalPlatformConfig.xml。
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NovelMedicalInterface.Serialize;
using NovelMedicalPlatformConfigNS;
using NovelProtocolInterface;

namespace NovelSPECTAcqDefine
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum Log4NetLevel
    {
        Error
    }

    /// <summary>
    /// 扫描类型
    /// </summary>
    public enum NovelScanType
    {
        ScanNone,
        Static
    }

    /// <summary>
    /// 扫描位置参数
    /// </summary>
    public class NovelScanLocationParam
    {
        /// <summary>
        /// 探头模式
        /// </summary>
        public enum GantryDetectorMode
        {
            Mode180,
            Mode90
        }

        /// <summary>
        /// 患者体位
        /// </summary>
        public enum NovelPatientPositionType
        {
            Supine,
            Prone
        }

        /// <summary>
        /// 患者方向
        /// </summary>
        public enum NovelPatientOrientationType
        {
            HeadFirst,
            FeetFirst
        }

        public double nTableTraverse;
        public double dStartingAngle;
        public GantryDetectorMode eDetectorMode;
        public NovelPatientPositionType ePatientPosType;
        public NovelPatientOrientationType ePatientOrienType;
        public bool bBodyContour;
        public bool bScanOnExtender;
        public bool bDefaultAcqTableHeight;
        public double nDefaultTableHeight;
        public double nDefinitionTableHeight;
        public double nTableHeight;
    }

    /// <summary>
    /// 探头成像参数，默认值为设备的：两个探头，128*128 矩阵，放大 1
    /// </summary>
    public class NovelDetectorImaging
    {
        public int nDetectorNumber = 2;
        public int nMatrixX = 128;
        public int nMatrixY = 128;
        public float dZoom = 1;
        public double dPanX;
        public double dPanY;
        public double dPixelSizeX;
        public double dPixelSizeY;
        public string strCollName;
        public int nCollID;
        public string strEnergySession;
        public bool bUseFloodCorr;
        public bool bUseEnergyCorr;
        public bool bUseLinearCorr;
        public bool bUseDecayCorr;
        public bool bUseCorCorr;
        public bool bUseDeadTimeCorr;
    }

    /// <summary>
    /// 通用扫描参数
    /// </summary>
    public class NovelGeneralScanParam
    {
        public string strActivityName;
        public string strSeriesName;
        public string strBodyPart;
        public string strOperName;
        public NovelScanType eScanType;
    }

    /// <summary>
    /// 静态采集停止条件
    /// </summary>
    public class NovelStaticScanStopCriteria
    {
    }

    /// <summary>
    /// 静态采集参数
    /// </summary>
    public class NovelStaticScanParam
    {
        public NovelScanLocationParam locationScanParam;
        public NovelDetectorImaging detectorImageParam;
        public NovelStaticScanStopCriteria staticStopCriteria;
        public NovelGeneralScanParam genenralScanParam;
    }

    /// <summary>
    /// 名称和值
    /// </summary>
    public class NovelValue
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// 采集配置项
    /// </summary>
    public class NovelSPECTAcqConfigItem : NovelValue
    {
    }

    /// <summary>
    /// 准直器参数
    /// </summary>
    public class NM_CollimatorParam
    {
        public string strCollName;
        public short shCollID;
    }

    /// <summary>
    /// 采集配置：体位、方向和准直器，取自设置文件
    /// </summary>
    public class NovelSPECTAcqConfig
    {
        private const string ScanConfigPath = "SystemConfig\\ScanConfig\\";

        public static NovelSPECTAcqConfig Instance { get; } = new NovelSPECTAcqConfig();

        /// <summary>
        /// 扫描类型和探头模式下的患者体位
        /// </summary>
        public NovelSPECTAcqConfigItem[] GetPatientPositions(NovelScanType scanType, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            return GetItems("PatientPositions", "ScanType", scanType.ToString(), detectorMode);
        }

        /// <summary>
        /// 体位和探头模式下的患者方向
        /// </summary>
        public NovelSPECTAcqConfigItem[] GetPatientOrientations(NovelScanLocationParam.NovelPatientPositionType positionType, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            return GetItems("PatientOrientations", "Position", positionType.ToString(), detectorMode);
        }

        /// <summary>
        /// 所有准直器
        /// </summary>
        public NM_CollimatorParam[] GetAllCollimators()
        {
            return NovelMedicalPlatformConfig.Instance().GetElement(ScanConfigPath + "Collimators").Elements()
                .Select(e => new NM_CollimatorParam { strCollName = (string)e.Attribute("Name"), shCollID = (short)e.Attribute("ID") })
                .ToArray();
        }

        private NovelSPECTAcqConfigItem[] GetItems(string strListName, string strKeyName, string strKey, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            return NovelMedicalPlatformConfig.Instance().GetElement(ScanConfigPath + strListName).Elements()
                .Where(e => (string)e.Attribute(strKeyName) == strKey && (string)e.Attribute("DetectorMode") == detectorMode.ToString())
                .Select(e => new NovelSPECTAcqConfigItem { Name = (string)e.Attribute("Name"), Value = (string)e.Attribute("Value") })
                .ToArray();
        }
    }

    /// <summary>
    /// 采集参数计算
    /// </summary>
    public static class SPECTAcqParamFun
    {
        /// <summary>
        /// 默认床高
        /// </summary>
        public static double dTableHeightDefault = double.Parse(
            NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\TableHeight", "DefaultValue"), CultureInfo.InvariantCulture);

        /// <summary>
        /// 由视野、矩阵和放大计算像素尺寸（mm），矩阵或放大不为正时失败
        /// </summary>
        public static bool CalcPixelSize(ref NovelDetectorImaging detectorImaging)
        {
            if (detectorImaging.nMatrixX <= 0 || detectorImaging.nMatrixY <= 0 || detectorImaging.dZoom <= 0)
                return false;
            NovelMedicalPlatformConfig config = NovelMedicalPlatformConfig.Instance();
            string strFieldOfView = "SystemConfig\\ScanConfig\\FieldOfViewDimensions";
            double dWidth = double.Parse(config.GetAttributeValue(strFieldOfView, "Width"), CultureInfo.InvariantCulture);
            double dHeight = double.Parse(config.GetAttributeValue(strFieldOfView, "Height"), CultureInfo.InvariantCulture);
            detectorImaging.dPixelSizeX = dWidth / (detectorImaging.nMatrixX * detectorImaging.dZoom);
            detectorImaging.dPixelSizeY = dHeight / (detectorImaging.nMatrixY * detectorImaging.dZoom);
            return true;
        }
    }

    /// <summary>
    /// 采集参数转换为设备协议参数
    /// </summary>
    public class NovelSPECTAcqParamHelper
    {
        public static NovelSPECTAcqParamHelper Instance { get; } = new NovelSPECTAcqParamHelper();

        /// <summary>
        /// 静态采集参数转换为协议参数，带新的命令UID；缺少任一部分时失败
        /// </summary>
        public bool SetStaticAcqParam(NovelStaticScanParam scanParam, ref NmScanEntireProtoParam acqParam)
        {
            if (scanParam == null || scanParam.locationScanParam == null || scanParam.detectorImageParam == null
                || scanParam.staticStopCriteria == null || scanParam.genenralScanParam == null)
                return false;
            acqParam = new NmScanEntireProtoParam
            {
                NCmdUID = DateTime.Now.Ticks,
                eScanType = scanParam.genenralScanParam.eScanType,
                locationParam = scanParam.locationScanParam,
                detectorImaging = scanParam.detectorImageParam,
                stopCriteria = scanParam.staticStopCriteria
            };
            return true;
        }
    }

    /// <summary>
    /// 采集参数的序列化
    /// </summary>
    public static class NovelSPECTAcqParamSerializeHelper
    {
        /// <summary>
        /// 保存时把参数写入流，读取时从流中读回
        /// </summary>
        public static void Serialize(ISerializeStream stream, ref NovelStaticScanParam scanParam)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NovelStaticScanParam));
            string strXml = null;
            if (stream.IsSaving())
            {
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, scanParam);
                strXml = writer.ToString();
            }
            stream.SerializeValue("NovelStaticScanParam", ref strXml);
            if (!stream.IsSaving() && !string.IsNullOrEmpty(strXml))
            {
                scanParam = (NovelStaticScanParam)serializer.Deserialize(new StringReader(strXml));
            }
        }
    }
}
