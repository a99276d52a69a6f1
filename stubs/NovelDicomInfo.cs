// 替身：厂商的 DICOM 信息库，这里只有保存 SPECT 图像时带上的信息。
using System.Collections.Generic;
using NovelDBDefine.DTO.Scan;

namespace NovelDicomInfo
{
    /// <summary>
    /// 保存 SPECT 图像的 DICOM 信息
    /// </summary>
    public class NovelSPECTDICOMInfo
    {
        public RegisterDTO CurrentRegist { get; set; }

        /// <summary>
        /// 图像保存目录
        /// </summary>
        public string strAcqImagePath { get; set; }

        public List<string> FrameInfoList { get; set; }

        public List<string> ROIInfoList { get; set; }

        public string strNM2CTRegistrationMatrix { get; set; }

        public List<string> ImagePositionPatientList { get; set; }

        public List<string> ImageOrientationPatient { get; set; }
    }
}
