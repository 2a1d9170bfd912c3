// Stand-in for the device's native CSDecoder.dll, compiled into the app as part of CFileAccess: the operator
// archives (.dbz) are zip files, and Decode keeps the named entry for GetOutput.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;

namespace U2M7720
{
    public partial class CFileAccess
    {
        private class CCSDecoder : ICSDecoder
        {
            private byte[] m_output = new byte[0];

            /// <summary>Returns 0 with the entry's length, 1 when the buffer is no archive, 2 when it lacks the entry (length 0).</summary>
            public long Decode(ref byte byteBuffer, int nImgLen, string fileName, out int nActualDataLength)
            {
                m_output = new byte[0];
                long result = 2;
                try
                {
                    using (var archive = new ZipArchive(new MemoryStream(MemoryMarshal.CreateSpan(ref byteBuffer, nImgLen).ToArray()), ZipArchiveMode.Read))
                    {
                        ZipArchiveEntry entry = archive.Entries.FirstOrDefault(e => string.Equals(e.FullName, fileName, StringComparison.OrdinalIgnoreCase));
                        if (entry != null)
                        {
                            using (var output = new MemoryStream())
                            using (Stream input = entry.Open())
                            {
                                input.CopyTo(output);
                                m_output = output.ToArray();
                            }
                            result = 0;
                        }
                    }
                }
                catch (InvalidDataException)
                {
                    result = 1;
                }
                nActualDataLength = m_output.Length;
                return result;
            }

            public long GetOutput(ref byte pZipOutBuf, int nSize)
            {
                m_output.AsSpan(0, Math.Min(nSize, m_output.Length)).CopyTo(MemoryMarshal.CreateSpan(ref pZipOutBuf, nSize));
                return 0;
            }

            public long Test()
            {
                return m_output.Length;
            }
        }
    }
}
