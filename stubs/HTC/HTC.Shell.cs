// Stand-in for HTC's shell libraries: file access on the device (HTC.Shell.FileAccess), whose paths resolve under
// the phone root case-insensitively and whose calls return 0 or a Win32 error code, and the registry check of
// the device's maker (HTC.Shell.Registry), read from the device settings.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Phone.Shell;

namespace HTC.Shell.FileAccess
{
    public class HTCFileAccess
    {
        private const uint ErrorFileNotFound = 2;
        private const uint ErrorPathNotFound = 3;
        private const uint ErrorInvalidHandle = 6;
        private const uint ErrorFileExists = 80;
        private const uint ErrorInsufficientBuffer = 122;

        private static int s_lastHandle;
        private readonly string m_appName;
        private uint m_handle;

        public HTCFileAccess(string appName)
        {
            m_appName = appName;
        }

        /// <summary>Opens a session; the handle is never 0.</summary>
        public uint Init()
        {
            m_handle = (uint)Interlocked.Increment(ref s_lastHandle);
            return m_handle;
        }

        public uint Deinit()
        {
            m_handle = 0;
            return 0;
        }

        /// <summary>isFile is 1 for a file and 0 for a folder; either way the path exists.</summary>
        public uint IsFileExist(string path, out uint isFile)
        {
            string file = PhoneShell.DevicePath(path);
            isFile = File.Exists(file) ? 1u : 0u;
            return m_handle == 0 ? ErrorInvalidHandle : File.Exists(file) || Directory.Exists(file) ? 0 : Missing(file);
        }

        public uint GetFileSize(string path, out uint size)
        {
            string file = PhoneShell.DevicePath(path);
            size = File.Exists(file) ? (uint)new FileInfo(file).Length : 0;
            return m_handle == 0 ? ErrorInvalidHandle : File.Exists(file) ? 0 : Missing(file);
        }

        public uint ReadFile(string path, byte[] buffer, uint length)
        {
            string file = PhoneShell.DevicePath(path);
            if (m_handle == 0 || !File.Exists(file))
            {
                return m_handle == 0 ? ErrorInvalidHandle : Missing(file);
            }
            using (FileStream stream = File.OpenRead(file))
            {
                stream.ReadAtLeast(buffer.AsSpan(0, (int)Math.Min(length, (uint)buffer.Length)), (int)Math.Min(length, (uint)stream.Length), false);
            }
            return 0;
        }

        /// <summary>Writes the first length bytes; an existing file is replaced only when overwrite is not 0.</summary>
        public uint WriteFile(string path, byte[] data, uint overwrite, uint length)
        {
            string file = PhoneShell.DevicePath(path);
            if (m_handle == 0 || !Directory.Exists(Path.GetDirectoryName(file)))
            {
                return m_handle == 0 ? ErrorInvalidHandle : ErrorPathNotFound;
            }
            if (File.Exists(file) && overwrite == 0)
            {
                return ErrorFileExists;
            }
            File.WriteAllBytes(file, data.AsSpan(0, (int)length).ToArray());
            return 0;
        }

        /// <summary>Copies source to destination (destination first); an existing destination is replaced only when overwrite is not 0.</summary>
        public uint CopyFile(string destination, string source, uint overwrite)
        {
            string from = PhoneShell.DevicePath(source);
            string to = PhoneShell.DevicePath(destination);
            if (m_handle == 0 || !File.Exists(from))
            {
                return m_handle == 0 ? ErrorInvalidHandle : Missing(from);
            }
            if (!Directory.Exists(Path.GetDirectoryName(to)))
            {
                return ErrorPathNotFound;
            }
            if (File.Exists(to) && overwrite == 0)
            {
                return ErrorFileExists;
            }
            File.Copy(from, to, true);
            return 0;
        }

        public uint DeleteFile(string path)
        {
            string file = PhoneShell.DevicePath(path);
            if (m_handle == 0 || !File.Exists(file))
            {
                return m_handle == 0 ? ErrorInvalidHandle : Missing(file);
            }
            File.Delete(file);
            return 0;
        }

        /// <summary>The number of bytes GetAllFileNames needs for the names of the folder's matching files.</summary>
        public uint GetAllFileCounts(string folder, string pattern, out uint byteCount)
        {
            string names = Names(folder, pattern);
            byteCount = names == null ? 0 : (uint)Encoding.Unicode.GetByteCount(names);
            return m_handle == 0 ? ErrorInvalidHandle : names == null ? ErrorPathNotFound : 0;
        }

        /// <summary>The folder's matching file names, separated by ';', as UTF-16 bytes.</summary>
        public uint GetAllFileNames(string folder, string pattern, byte[] buffer, uint length)
        {
            string names = Names(folder, pattern);
            if (m_handle == 0 || names == null)
            {
                return m_handle == 0 ? ErrorInvalidHandle : ErrorPathNotFound;
            }
            byte[] bytes = Encoding.Unicode.GetBytes(names);
            if (bytes.Length > length || bytes.Length > buffer.Length)
            {
                return ErrorInsufficientBuffer;
            }
            bytes.CopyTo(buffer, 0);
            return 0;
        }

        private static string Names(string folder, string pattern)
        {
            string path = PhoneShell.DevicePath(folder);
            return Directory.Exists(path) ? string.Join(";", Directory.GetFiles(path, pattern).Select(Path.GetFileName).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)) : null;
        }

        private static uint Missing(string file)
        {
            return Directory.Exists(Path.GetDirectoryName(file)) ? ErrorFileNotFound : ErrorPathNotFound;
        }
    }
}

namespace HTC.Shell.Registry
{
    public class HTCRegistry
    {
        public enum ACTION_TYPE
        {
            CHECK_REGISTRY_ONLY,
        }

        private readonly string m_name;

        public HTCRegistry(string name)
        {
            m_name = name;
        }

        /// <summary>Whether the device's maker, as its settings record it, is HTC.</summary>
        public bool IsHTCDevice(ACTION_TYPE action)
        {
            return string.Equals(PhoneShell.DeviceSetting("Manufacturer"), "HTC", StringComparison.OrdinalIgnoreCase);
        }
    }
}
