// 替身：厂商的界面控件库，这里只有带标题的参数分组。
using System.Windows;
using System.Windows.Controls;

namespace NovelUILib
{
    /// <summary>
    /// 带标题的参数分组
    /// </summary>
    public class NovelSetScanPanel : GroupBox
    {
        public NovelSetScanPanel(string strTitle, UIElement content)
        {
            Header = strTitle;
            Content = content;
        }
    }
}
