// Stand-in for HTC's device log (HTC.Debug.Log): each line is appended to <phone root>/Log/<name>.log.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Phone.Shell;

namespace HTC.Debug.Log
{
    public class HTCLog
    {
        private static readonly object s_lock = new object();
        private readonly string m_name;

        public HTCLog(string name)
        {
            m_name = name;
        }

        public void Info(string format, params object[] args) => Write("Info", format, args);

        public void Reg(string format, params object[] args) => Write("Reg", format, args);

        public void Warning(string format, params object[] args) => Write("Warning", format, args);

        public void Error(string format, params object[] args) => Write("Error", format, args);

        public void Fatal(string format, params object[] args) => Write("Fatal", format, args);

        /// <summary>A text without arguments is written as it is; one whose format does not fit its arguments, followed by them.</summary>
        private void Write(string level, string format, object[] args)
        {
            string text = format;
            if (args != null && args.Length > 0)
            {
                try
                {
                    text = string.Format(CultureInfo.InvariantCulture, format, args);
                }
                catch (FormatException)
                {
                    text = format + " " + string.Join(", ", args);
                }
            }
            lock (s_lock)
            {
                string folder = Path.Combine(PhoneShell.Root, "Log");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, m_name + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + level + "] " + text + Environment.NewLine);
            }
        }
    }
}
