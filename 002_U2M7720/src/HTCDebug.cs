/*
 * Forwards formatted messages to one static logger, created when the class is first used and named
 * with the assembly's simple name. Each method passes its format string and arguments to the
 * matching log level and does nothing if the logger is null.
 */
using System;
using System.Reflection;
using HTC.Debug.Log;

namespace U2M7720
{
    public class HTCDebug
    {
        static private HTCLog m_Logger = new HTCLog(Assembly.GetExecutingAssembly().FullName.Split(new char[] { ',', '=' })[0]);

        #region Public
        public static void LogInfo(string str, params object[] args)
        {
            if (m_Logger != null)
            {
                m_Logger.Info(str, args);
            }
        }
        public static void LogReg(string str, params object[] args)
        {
            if (m_Logger != null)
            {
                m_Logger.Reg(str, args);
            }
        }
        public static void LogWarning(string str, params object[] args)
        {
            if (m_Logger != null)
            {
                m_Logger.Warning(str, args);
            }
        }
        public static void LogError(string str, params object[] args)
        {
            if (m_Logger != null)
            {
                m_Logger.Error(str, args);
            }
        }
        public static void LogFatal(string str, params object[] args)
        {
            if (m_Logger != null)
            {
                m_Logger.Fatal(str, args);
            }
        }
        #endregion
    }
}
