/*
 * Holds the image matrix, zoom and pan values for an acquisition and converts them to and from a
 * NovelDetectorImaging record. The matrix is kept as text such as "128*128". The pan setters read
 * its first number to bound the shift, so NovelMatrix must be set before either pan value.
 * SetParams keeps that order. Because it goes through the same validating setters as typed input,
 * loading an out-of-range or non-integer pan also shows a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NovelSPECTAcqDefine;
using System.Windows;
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;
namespace NovelSPECTAcqParamControl.MainParamCtrls.Models
{
    /// <summary>
    /// 扫描基本参数视图模型类
    /// </summary>
    public class AcqImageSetModel : BaseViewModel
    {
        #region View模型
        private string novelMatrix;
        public string NovelMatrix
        {
            get { return novelMatrix; }
            set { novelMatrix = value; OnPropertyChanged("NovelMatrix"); }
        }
        private string strImageShiftX;
        public string ImageShiftX
        {
            get { return strImageShiftX; }
            set
            {
                // The bound is the first number of the matrix text: with "128*128" the shift must
                // lie within -128..128.
                string[] matrix = novelMatrix.Split('*');
                int iMatrix = int.Parse(matrix[0]);

                strImageShiftX = value;
                int iValue;
                // Only whole numbers pass this test; text such as "1.5" or "abc" goes to the else
                // branch.
                if (int.TryParse(strImageShiftX, out iValue))
                { 
                    if (double.Parse(strImageShiftX) < -iMatrix || double.Parse(strImageShiftX) > iMatrix)
                    {
                        MessageBox.Show("请输入有效参数");
                        // An out-of-range value is clamped to the nearest bound. It returns before
                        // OnPropertyChanged, so the view is not told about the replaced value.
                        strImageShiftX = (iValue < 0 ? -iMatrix : iMatrix).ToString();
                        return; 
                    }
                }
                else
                {
                    // Non-integer input is replaced by "0" and the setter returns before raising
                    // any change notification.
                    strImageShiftX = "0";
                    MessageBox.Show("请输入数字");
                    return;
                }
                OnPropertyChanged("ImageShiftX"); }
        }
        private string strImageShiftY;
        public string ImageShiftY
        {
            get { return strImageShiftY; }
            set
            {
                // Same rules as ImageShiftX, also bounded by the first matrix number: with
                // "256*256", "-300" becomes "-256" after a warning.
                string[] matrix = novelMatrix.Split('*');
                int iMatrix = int.Parse(matrix[0]);
                strImageShiftY = value;
                int iValue;
                if (int.TryParse(strImageShiftY, out iValue))
                {
                    if (double.Parse(strImageShiftY) < -iMatrix || double.Parse(strImageShiftY) > iMatrix)
                    {
                        MessageBox.Show("请输入有效参数");
                        strImageShiftY = (iValue < 0 ? -iMatrix : iMatrix).ToString();
                        return;
                    }
                }
                else
                {
                    strImageShiftY = "0";
                    MessageBox.Show("请输入数字");
                    return;
                }
                OnPropertyChanged("ImageShiftY"); }
        }
        private float fZoomInfo;
        public float ZoomInfo
        {
            get { return fZoomInfo; }
            set { fZoomInfo = value; OnPropertyChanged("ZoomInfo"); }
        }
        /// <summary>
        /// 矩阵类型资源
        /// </summary>
        public List<NovelValue> MatrixSource { get; set; } = new List<NovelValue>();
       
        /// <summary>
        /// 视野资源
        /// </summary>
        public List<NovelValue> ZoomInfoList { get; set; } = new List<NovelValue>()
        {
            new NovelValue(){  Name="1"},
            new NovelValue(){  Name="1.25"},
            new NovelValue(){  Name="1.5"},
            new NovelValue(){  Name="1.75"},
            new NovelValue(){  Name="2"},
            new NovelValue(){  Name="2.5"},
            new NovelValue(){  Name="3"},
            new NovelValue(){  Name="4"},                        
            new NovelValue(){  Name="5"}
        };
       
        #endregion

        /// <summary>
        /// Writes matrix, zoom and pan only when NovelMatrix splits into at least two parts on '*';
        /// otherwise the record is left unchanged. Always returns true.
        /// </summary>
        public bool GetParams(ref NovelDetectorImaging detectorImaging)
        {
            if (NovelMatrix != null)
            {

                var gp = NovelMatrix.Split('*');
                if (NovelMatrix != null && gp.Count() > 1)
                {
                    // Example: "128*64" gives nMatrixX 128 and nMatrixY 64, while the pan texts
                    // have already been limited to whole numbers by their setters.
                    detectorImaging.nMatrixX = Convert.ToInt32(gp[0]);
                    detectorImaging.nMatrixY = Convert.ToInt32(gp[1]);
                    detectorImaging.dZoom = ZoomInfo;
                    detectorImaging.dPanX = Convert.ToInt32(ImageShiftX);
                    detectorImaging.dPanY =Convert.ToInt32(ImageShiftY);
                }
            }
            return true;
        }
        public bool SetParams(NovelDetectorImaging detectorImaging)
        {
            // The matrix text is built first because the pan setters below parse it to get their
            // bound.
            NovelMatrix = detectorImaging.nMatrixX.ToString() + "*" + detectorImaging.nMatrixY.ToString();
            ZoomInfo = detectorImaging.dZoom;
            ImageShiftX = detectorImaging.dPanX.ToString();
            ImageShiftY = detectorImaging.dPanY.ToString();
            return true;
        }
    }
}
