// 替身：厂商的采集 Activity 通用库：采集状态、数据输入端和数据服务器路径。
using System;
using System.IO;
using NovelMedicalPlatformConfigNS;

namespace NovelGeneralAcqActivityNS
{
    /// <summary>
    /// 采集状态
    /// </summary>
    public enum eNovelAcqState
    {
        ACQ_IDLE,
        ACQ_SCANNING,
        ACQ_FINISHED
    }

    /// <summary>
    /// 数据来源类型
    /// </summary>
    public enum eDataSourceType
    {
        DST_NONE,
        DST_WIDGET_CONTROL
    }

    /// <summary>
    /// 数据类型
    /// </summary>
    public class NovelActivityDataType
    {
        public eDataSourceType DataSourceType;
    }

    /// <summary>
    /// 输入端的数据
    /// </summary>
    public class NovelActivityData
    {
        public NovelActivityDataType DataType = new NovelActivityDataType();
        public object DataBody;
    }

    /// <summary>
    /// Activity 的数据输入端
    /// </summary>
    public interface INovelActivityDataInputer
    {
        NovelActivityData DataSource { get; }
    }

    /// <summary>
    /// 数据输入端
    /// </summary>
    public class NovelActivityDataInputer : INovelActivityDataInputer
    {
        public NovelActivityDataInputer(eDataSourceType dataSourceType)
        {
            DataSource.DataType.DataSourceType = dataSourceType;
        }

        public NovelActivityData DataSource { get; } = new NovelActivityData();
    }
}

namespace NovelGeneralAcqActivityNS.NovelNetConnector
{
    /// <summary>
    /// 数据服务器连接
    /// </summary>
    public static class NetworkConnection
    {
        /// <summary>
        /// 数据目录，取自设置文件，相对程序目录
        /// </summary>
        public static string GetServerPath()
        {
            string strFolder = NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\DataFolder", "Path");
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strFolder));
        }
    }
}
