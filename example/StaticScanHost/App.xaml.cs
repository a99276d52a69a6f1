using System.Windows;

namespace StaticScanHost
{
    /// <summary>
    /// 代替采集工作站加载静态采集 Activity 的程序
    /// </summary>
    public partial class App : Application
    {
    }
}
