// 替身：厂商的日志库，交给 log4net 写日志。
using log4net;
using NovelSPECTAcqDefine;

namespace NovelLogManagement
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class NovelLog
    {
        public static void WriteLog(Log4NetLevel level, string strAppName, string strModuleName, string strFormat, params object[] args)
        {
            ILog log = LogManager.GetLogger(strAppName + "." + strModuleName);
            log.Logger.Log(typeof(NovelLog), log.Logger.Repository.LevelMap[level.ToString()], string.Format(strFormat, args), null);
        }
    }
}
