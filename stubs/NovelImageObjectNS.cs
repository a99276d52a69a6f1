// 替身：厂商的图像对象库，这里只有 DICOM 实例。
namespace NovelImageObjectNS
{
    /// <summary>
    /// DICOM 实例
    /// </summary>
    public class NovelInstance
    {
    }
}
