// 替身：厂商的消息总线接口库，这里只有设备发来的消息。
namespace NovelBusInterface
{
    /// <summary>
    /// 总线消息，采集状态消息的内容为 eNovelAcqState
    /// </summary>
    public class BusMessage
    {
        public object MessageBody { get; set; }
    }
}
