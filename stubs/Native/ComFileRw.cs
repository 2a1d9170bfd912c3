// Stand-in for the device's native ComFileRw.dll, compiled into the app: each call goes to HTC's file access, with
// the result code in the out parameter.
using System;
using System.Runtime.InteropServices;
using HTC.Shell.FileAccess;

namespace U2M7720
{
    internal class CFileRwClass : IHTCFileAccess
    {
        private readonly HTCFileAccess m_fileAccess = new HTCFileAccess("ComFileRw");

        public void IsFileExist(string filePath, out uint isExist, out uint result)
        {
            result = m_fileAccess.IsFileExist(filePath, out isExist);
        }

        public void GetFileSize(string filePath, out uint fileSize, out uint result)
        {
            result = m_fileAccess.GetFileSize(filePath, out fileSize);
        }

        public void ReadFile(string filePath, ref byte buffer, uint bufferSize, out uint result)
        {
            byte[] read = new byte[bufferSize];
            result = m_fileAccess.ReadFile(filePath, read, bufferSize);
            read.CopyTo(MemoryMarshal.CreateSpan(ref buffer, (int)bufferSize));
        }

        public void WriteFile(string filePath, ref byte buffer, uint bufferSize, uint flags, out uint result)
        {
            result = m_fileAccess.WriteFile(filePath, MemoryMarshal.CreateSpan(ref buffer, (int)bufferSize).ToArray(), flags, bufferSize);
        }

        /// <summary>The destination comes first, as the app passes it.</summary>
        public void CopyFile(string destPath, string sourcePath, uint flags, out uint result)
        {
            result = m_fileAccess.CopyFile(destPath, sourcePath, flags);
        }

        public void DeleteFile(string filePath, out uint result)
        {
            result = m_fileAccess.DeleteFile(filePath);
        }

        public void GetAllFileCounts(string folderPath, string pattern, out uint fileCount, out uint result)
        {
            result = m_fileAccess.GetAllFileCounts(folderPath, pattern, out fileCount);
        }

        public void GetAllFileNames(string folderPath, string pattern, ref byte buffer, uint bufferSize, out uint result)
        {
            byte[] names = new byte[bufferSize];
            result = m_fileAccess.GetAllFileNames(folderPath, pattern, names, bufferSize);
            names.CopyTo(MemoryMarshal.CreateSpan(ref buffer, (int)bufferSize));
        }

        public void Init(out uint result)
        {
            result = m_fileAccess.Init() != 0 ? 0u : 1u;
        }

        public void Deinit(out uint result)
        {
            result = m_fileAccess.Deinit();
        }
    }
}
