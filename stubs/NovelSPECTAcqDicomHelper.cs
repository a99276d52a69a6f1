// 替身：厂商的 DICOM 写入库。没有可用的包写 DICOM，这里把序列的参数和 DICOM 信息
// 以 XML 写入图像保存目录下的 Series.xml。
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using NovelDicomInfo;

namespace NovelSPECTAcqDicomHelper
{
    /// <summary>
    /// 保存 DICOM
    /// </summary>
    public class NovelSPECTSaveDICOMParamHelper
    {
        public static NovelSPECTSaveDICOMParamHelper Instance { get; } = new NovelSPECTSaveDICOMParamHelper();

        /// <summary>
        /// 写入序列参数和 DICOM 信息，不能写入时返回 false
        /// </summary>
        public bool SetSaveDICOMParam<T>(T scanParam, NovelSPECTDICOMInfo dicomInfo)
        {
            try
            {
                XElement series = new XElement("Series");
                foreach (object part in new object[] { scanParam, dicomInfo })
                {
                    XDocument doc = new XDocument();
                    using (XmlWriter writer = doc.CreateWriter())
                    {
                        new XmlSerializer(part.GetType()).Serialize(writer, part);
                    }
                    series.Add(doc.Root);
                }
                Directory.CreateDirectory(dicomInfo.strAcqImagePath);
                series.Save(Path.Combine(dicomInfo.strAcqImagePath, "Series.xml"));
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
