// 替身：厂商的序列化接口库：序列化流接口，工作站保存和加载协议文件用的 XML 流，
// 以及基于 XmlSerializer 的文件读写。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace NovelMedicalInterface.Serialize
{
    /// <summary>
    /// 序列化流：保存时写入值，读取时读出值
    /// </summary>
    public interface ISerializeStream
    {
        bool IsSaving();

        void SerializeValue(string strName, ref string strValue);
    }

    /// <summary>
    /// 以 XML 文件保存和加载的协议流
    /// </summary>
    public class NovelXmlSerializeStream : ISerializeStream
    {
        private readonly bool m_bSaving;
        private readonly Dictionary<string, string> m_dicValues = new Dictionary<string, string>();

        public NovelXmlSerializeStream(bool bSaving)
        {
            m_bSaving = bSaving;
        }

        public bool IsSaving()
        {
            return m_bSaving;
        }

        public void SerializeValue(string strName, ref string strValue)
        {
            if (m_bSaving)
            {
                m_dicValues[strName] = strValue;
            }
            else if (m_dicValues.ContainsKey(strName))
            {
                strValue = m_dicValues[strName];
            }
        }

        /// <summary>
        /// 把写入的值保存到文件
        /// </summary>
        public void Save(string strFilePath)
        {
            new XElement("Protocol", m_dicValues.Select(p => new XElement("Value", new XAttribute("Name", p.Key), p.Value))).Save(strFilePath);
        }

        /// <summary>
        /// 从文件加载，得到读取用的流
        /// </summary>
        public static NovelXmlSerializeStream Load(string strFilePath)
        {
            NovelXmlSerializeStream stream = new NovelXmlSerializeStream(false);
            foreach (XElement value in XElement.Load(strFilePath).Elements("Value"))
            {
                stream.m_dicValues[(string)value.Attribute("Name")] = value.Value;
            }
            return stream;
        }
    }

    /// <summary>
    /// XML 文件的序列化
    /// </summary>
    public class xml_serializer_manager
    {
        public void serialize_to_xml(string strFilePath, object obj)
        {
            using (StreamWriter writer = new StreamWriter(strFilePath))
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            }
        }

        public object deserialize_from_xml(string strFilePath, Type type)
        {
            using (StreamReader reader = new StreamReader(strFilePath))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
