// 替身：厂商的数据库定义库，这里只有登记信息和其中的检查信息。
namespace NovelDBDefine.DBModel
{
    /// <summary>
    /// 检查信息
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(ScanDB.CheckInfoEntity))]
    public class CheckInfo
    {
        /// <summary>
        /// 检查器官
        /// </summary>
        public string OrganName { get; set; }
    }
}

namespace NovelDBDefine.ScanDB
{
    /// <summary>
    /// 检查信息记录
    /// </summary>
    public class CheckInfoEntity : DBModel.CheckInfo
    {
        /// <summary>
        /// 操作医生
        /// </summary>
        public string OperateDoctorName { get; set; }
    }
}

namespace NovelDBDefine.DTO.Scan
{
    /// <summary>
    /// 登记信息
    /// </summary>
    public class RegisterDTO
    {
        public DBModel.CheckInfo CheckInfo { get; set; }
    }
}
