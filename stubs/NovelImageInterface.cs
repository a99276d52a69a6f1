// 替身：厂商的图像显示接口库，这里只有采集 Activity 实现的图像视图事件接口。
namespace NovelImageInterface
{
    /// <summary>
    /// 图像视图控制器事件
    /// </summary>
    public interface INovelImageViewControllerEvent
    {
    }
}
