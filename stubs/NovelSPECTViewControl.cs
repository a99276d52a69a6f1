// 替身：厂商的机架和病床渲染控件。不重做渲染，只以文字显示收到的位置。
using System.Windows.Controls;

namespace NovelSPECTViewControl
{
    /// <summary>
    /// 病床视图的位置回调
    /// </summary>
    public interface NovelSPECTSideViewControlEventHandler
    {
        void OnScanStartPositionChanged(double startPosition);

        void OnScanEndPositionChanged(double endPosition);
    }

    /// <summary>
    /// 机架正视图
    /// </summary>
    public class NovelSPECTFrontViewControl : TextBlock
    {
        public void SetDetectorPosition(double dRadius, double dX1, double dY1, double dAngle1, double dX2, double dY2, double dAngle2)
        {
            Text = string.Format("半径 {0}，探头1 ({1}, {2}) {3}°，探头2 ({4}, {5}) {6}°", dRadius, dX1, dY1, dAngle1, dX2, dY2, dAngle2);
        }
    }

    /// <summary>
    /// 病床侧视图
    /// </summary>
    public class NovelSPECTSideViewControl : TextBlock
    {
        private double m_dScanPositionOverlap;
        private double m_dScanStartPosition;
        private int m_nScanPositionCount;
        private bool m_bScanByTableIn;

        public NovelSPECTSideViewControlEventHandler EventHandler { get; set; }

        public double ScanPositionOverlap
        {
            get { return m_dScanPositionOverlap; }
            set { m_dScanPositionOverlap = value; Refresh(); }
        }

        public double ScanStartPosition
        {
            get { return m_dScanStartPosition; }
            set { m_dScanStartPosition = value; Refresh(); }
        }

        public int ScanPositionCount
        {
            get { return m_nScanPositionCount; }
            set { m_nScanPositionCount = value; Refresh(); }
        }

        public bool ScanByTableIn
        {
            get { return m_bScanByTableIn; }
            set { m_bScanByTableIn = value; Refresh(); }
        }

        private void Refresh()
        {
            Text = string.Format("起始 {0} mm，{1} 床，重叠 {2}，{3}", m_dScanStartPosition, m_nScanPositionCount, m_dScanPositionOverlap, m_bScanByTableIn ? "进床" : "出床");
        }
    }
}
