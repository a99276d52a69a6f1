// 替身：厂商的平台配置库，读取程序目录下的设置文件 NovelMedicalPlatformConfig.xml。
// 路径为以反斜杠连接的元素名，从根元素 SystemConfig 开始。
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace NovelMedicalPlatformConfigNS
{
    /// <summary>
    /// 平台配置
    /// </summary>
    public class NovelMedicalPlatformConfig
    {
        private static NovelMedicalPlatformConfig m_Instance;

        private readonly XDocument m_xConfig = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovelMedicalPlatformConfig.xml"));

        public static NovelMedicalPlatformConfig Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = new NovelMedicalPlatformConfig();
            }
            return m_Instance;
        }

        /// <summary>
        /// 元素的属性值，没有时为 null
        /// </summary>
        public string GetAttributeValue(string strPath, string strAttribute)
        {
            return (string)GetElement(strPath)?.Attribute(strAttribute);
        }

        /// <summary>
        /// 元素的数值
        /// </summary>
        public double GetConfigValueDouble(string strPath)
        {
            return double.Parse(GetElement(strPath).Value, CultureInfo.InvariantCulture);
        }

        internal XElement GetElement(string strPath)
        {
            XContainer node = m_xConfig;
            foreach (string strName in strPath.Split('\\'))
            {
                node = node?.Element(strName);
            }
            return node as XElement;
        }
    }
}
