// 替身：厂商的设备协议接口库，这里只有采集工作站发给机架设备的静态采集协议参数。
using NovelSPECTAcqDefine;

namespace NovelProtocolInterface
{
    /// <summary>
    /// 发给设备的整套扫描协议参数
    /// </summary>
    public class NmScanEntireProtoParam
    {
        /// <summary>
        /// 命令UID
        /// </summary>
        public long NCmdUID { get; set; }

        public NovelScanType eScanType;
        public NovelScanLocationParam locationParam;
        public NovelDetectorImaging detectorImaging;
        public NovelStaticScanStopCriteria stopCriteria;
    }
}
