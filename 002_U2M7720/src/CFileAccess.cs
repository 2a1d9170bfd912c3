/*
 * Wraps a device file-access object in an open/close session. Init stores the nonzero value that
 * opening returns, Deinit stores what closing returns, and the private helpers act only while that
 * value is nonzero. Public entry points open the session, call helpers, then close it. CopyFile
 * and IsFileExist open and close a session themselves only when none is open, so they also work
 * inside a caller's session. Data comes back as UTF-8 text, reformatted XML or raw bytes. A
 * compressed file is copied to a ".Back" file, read whole and passed to a COM decoder, and its
 * output is parsed as XML.
 */
using System;
using System.Linq;
using System.Text;
using HTC.Shell.FileAccess;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

using Phone = Microsoft.Phone.InteropServices;  //use this alias when initializing the object

namespace U2M7720
{
    public partial class CFileAccess
    {
        /// <summary>
        /// The underlying file access object is null if its constructor threw; the constructor logs
        /// and keeps going, and Init then never opens a handle, so every later call refuses to act.
        /// </summary>
        private HTCFileAccess m_htcFileAccess;
        /// <summary>
        /// Session value from Init; zero means no session is open. Every helper tests it before it
        /// touches the file-access object, and Deinit overwrites it with the result of the close
        /// call.
        /// </summary>
        private uint m_uFileInit;

        private uint FileInit
        {
            get { return m_uFileInit; }
            set { m_uFileInit = value; }
        }

        #region Construct functions

        public CFileAccess()
        {
            try
            {
                m_htcFileAccess = new HTCFileAccess("ConnectionSetup");
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("[CFileAccess]exc.Msg {0}", ex.Message);
            }
        }

        #endregion


        #region protected function

        //文件操作部分
        private uint Init()
        {
            // Opens at most once. If a session is already open, the stored value is returned
            // unchanged, and with no file-access object it stays zero.
            if (m_uFileInit==0 && m_htcFileAccess != null)
            {
                m_uFileInit = m_htcFileAccess.Init();
            }
            return m_uFileInit;            
        }

        private void Deinit()
        {
            // Closes only an open session. The field then holds the close call's return, and later
            // calls treat the session as closed only if that value is zero.
            if (m_uFileInit != 0)
            {
                m_uFileInit = m_htcFileAccess.Deinit();
            }
        }

        //将文件拷贝到闪存的其他目录，通常用于备份保存
        private void CopyFile(string SrcPath, string DesPath)
        {
            // nInitFlag records whether this call opened the session itself, so it closes only
            // that session and leaves a caller's open. Example: inside GetFileString's Init/Deinit
            // pair, m_uFileInit is already nonzero, the flag stays 0 and nothing is closed here.
            int nInitFlag = 0;
            if (m_uFileInit == 0)
            {
                nInitFlag = 1;
                Init();
            }

            if (m_uFileInit != 0)
            {
                uint nErrorCode = 0;
                // The destination comes first and the source second, which is the reverse of this
                // method's own parameter order. The last argument lets the copy replace an older one.
                nErrorCode = m_htcFileAccess.CopyFile(DesPath, SrcPath, 1);
                HTCDebug.LogReg("[CopyFile]Error code: {0}", nErrorCode);
            }
            else
            {
                HTCDebug.LogReg("[CopyFile]No Init");
            }

            if (1 == nInitFlag)
            {
                Deinit();
                nInitFlag = 0;
            }
        }

        //判断在指定目录下是否存在某个特定的文件
        public bool IsFileExist(string strPath)
        {
            bool bExist = false;
            int nInitFlag = 0;
            // Same open-if-needed pattern as CopyFile: a session opened here is closed below, and
            // one opened by the caller is left alone.
            if (m_uFileInit == 0)
            {
                nInitFlag = 1;
                Init();
            }

            if (m_uFileInit != 0)
            {
                uint nErrorCode = 0;
                uint uIsFile = 0;
                nErrorCode = m_htcFileAccess.IsFileExist(strPath, out uIsFile);

                if (1 == nInitFlag)
                {
                    Deinit();
                    nInitFlag = 0;
                }

                // Existence is decided by the return code alone. Zero gives true, any other code
                // gives false, and a session that could not be opened also gives false.
                if (0 == nErrorCode)
                {
                    bExist = true;
                }
            }
            else
            {
                HTCDebug.LogReg("[IsFileExist]No Init");
            }

            HTCDebug.LogReg("[IsFileExist]{0}: {1}", strPath, bExist);
            return bExist;
        } 

        //删除单个文件
        private void DeleteFile(string strPath)
        {
            
            // Opens no session of its own. Callers such as SaveFile must call Init first;
            // otherwise only the log line is written.
            if (m_uFileInit != 0)
            {
                uint nErrorCode = 0;
                nErrorCode = m_htcFileAccess.DeleteFile(strPath);
                HTCDebug.LogReg("[DeleteFile]Error code: {0}", nErrorCode);
            }
            else
            {
                HTCDebug.LogReg("[DeleteFile]No Init");
            }            
            
        }

        //读取指定路径下的所有文件
        private string GetAllFile(string strPath)
        {
            // Stays null, not empty, when no session is open, the count call fails, the count is
            // zero, or the names call fails.
            string strAllFiles = null;
            if (m_uFileInit != 0)
            {
                string strFilter = "*";
                uint uCounts = 0;
                if ((m_htcFileAccess.GetAllFileCounts(strPath, strFilter, out uCounts) == 0) && (uCounts > 0))
                {
                    try
                    {
                        // The count is used directly as a byte length. A count of 10 allocates 10
                        // bytes, which decode as UTF-16 into 5 characters.
                        byte[] allFile = new byte[uCounts];
                        if (m_htcFileAccess.GetAllFileNames(strPath, strFilter, allFile, uCounts) == 0)
                        {
                            strAllFiles = Encoding.Unicode.GetString(allFile, 0, (int)uCounts);  // UTF-16 = Unicode
                            HTCDebug.LogReg("[GetAllFile]All files: {0}", strAllFiles);
                        }
                    }
                    catch (Exception ex)
                    {
                        HTCDebug.LogReg("[GetAllFile]exc.Msg {0} ", ex.Message);
                    }
                }
                return strAllFiles;
            }
            else
            {
                HTCDebug.LogReg("[GetAllFile]No Init");
                return strAllFiles;
            }
        }


        //读取文件内容函数
        private string ReadFile(string strPath)
        {
            // Empty string is the result for no session, a failed size query, an empty file, a
            // failed read or an exception, so callers cannot tell these cases apart.
            string strContext = "";

            if (m_uFileInit != 0)
            {
                uint uSize = 0;
                // The size is queried first so the buffer matches the file exactly; a zero size
                // returns at once without reading.
                if ((m_htcFileAccess.GetFileSize(strPath, out uSize) != 0) || (uSize == 0))
                {
                    return strContext;
                }
                
                try
                {
                    byte[] fileContent = new byte[uSize];
                    if (m_htcFileAccess.ReadFile(strPath, fileContent, uSize) == 0)
                    {
                        // Bytes are decoded as UTF-8. ReadFileToBuffer returns the same file's raw
                        // bytes instead.
                        strContext = Encoding.UTF8.GetString(fileContent, 0, (int)uSize);
                    }
                }
                catch (Exception ex)
                {
                    HTCDebug.LogReg("[ReadFile]exc.Msg {0} ", ex.Message);
                }
            }
            return strContext;
        }

        //将XML字符串读出
        private string ReadFileAsXML(string strPath)
        {
            string strResult = "";

            if (m_uFileInit != 0)
            {
                uint uSize = 0;

                if ((m_htcFileAccess.GetFileSize(strPath, out uSize) != 0) || (uSize == 0))
                {
                    return strResult;
                }


                try
                {
                    byte[] fileContent = new byte[uSize];
                    if (m_htcFileAccess.ReadFile(strPath, fileContent, uSize) == 0)
                    {
                        MemoryStream memStream = new MemoryStream(fileContent);
                        // Malformed XML throws here and lands in the catch, leaving the empty
                        // string. ToString gives the tree re-indented and without the XML
                        // declaration.
                        XDocument xDoc = XDocument.Load(memStream);
                        strResult = xDoc.ToString();
                    }
                }
                catch (Exception ex)
                {
                    HTCDebug.LogReg("[ReadFileAsXML]e.Msg {0}", ex.Message);
                }
            }
            return strResult;
        }

        //将文件内容读出到内存中的某个数组中
        //strPath：文件的路径
        //OutBuf：存储读出来数据的数组，不需要预先创建
        //uBufferSize：读出数据的大小
        public bool ReadFileToBuffer(string strPath, out byte[] OutBuf, out uint uBufferSize)
        {
            // Init runs first and Deinit runs at the end on every path, so a session a caller had
            // already opened is closed here as well.
            bool bResult = false;
            uint uSize = 0;
            uBufferSize = 0;
            OutBuf = null;

            Init();

            // An empty file counts as failure: OutBuf stays null, uBufferSize stays 0 and the
            // result is false.
            if ((m_uFileInit != 0) && (m_htcFileAccess.GetFileSize(strPath, out uSize) == 0) && (uSize != 0))
            {
                try
                {
                    OutBuf = new byte[uSize];
                    if (m_htcFileAccess.ReadFile(strPath, OutBuf, uSize) == 0)
                    {
                        uBufferSize = uSize;
                        bResult = true;
                    }
                }
                catch (Exception ex)
                {
                    HTCDebug.LogReg("[ReadFileToBuffer]exc.Msg {0}", ex.Message);
                }
            }

            Deinit();
            HTCDebug.LogReg("[ReadFileToBuffer]{0}: {1}", strPath, bResult);
            return bResult;
        }

        //以XML字符串的形式读出压缩文件的内容
        private string ReadZipFileAsXML(string strZipDBPath, string strProvFile)
        {
            string strResult = "";
            byte[] ProvData = null;
            
            //Process 1: Get uncompressed prov.xml
            ProvData = ReadCompressData(strZipDBPath, strProvFile);

            //Process 2: Parse the uncompressed data as XML
            if (ProvData != null)    // Uncompress OK
            {
                try
                {
                    // Same parse-and-reformat step as ReadFileAsXML, applied to the decoder
                    // output; a null output or a parse error leaves the empty string.
                    MemoryStream memStream = new MemoryStream(ProvData);
                    XDocument xDoc = XDocument.Load(memStream);
                    strResult = xDoc.ToString();
                }
                catch (Exception ex)
                {
                    HTCDebug.LogReg("[ReadZipFileAsXML]e.Msg {0}", ex.Message);
                }
            }
            return strResult;
        }

        /// <summary>
        /// Opens no session itself. IsFileExist and CopyFile each open and close their own, and the
        /// decoding path opens one through ReadFileToBuffer.
        /// </summary>
        public string ReadZipFileAsXMLString(string szFileName, string strProvFile)
        {
            string strResult = "";

            //access file before decompress it
            if (!IsFileExist(szFileName))
            {
                return strResult;
            }

            // Decoding runs on a ".Back" copy, made afresh on each call so that it holds the
            // source as it is now.
            string strTmpFileName = szFileName + ".Back";
            CopyFile(szFileName, strTmpFileName);

            return ReadZipFileAsXML(strTmpFileName, strProvFile);

        }

        //convert string to xml format
        public string ReadFileAsXMLString(string szFileName)
        {
            string szReadString = "";
            // One session spans the existence check and the read, because ReadFileAsXML needs an
            // open session. IsFileExist finds it open and does not close it.
            Init();

            if (IsFileExist(szFileName))
            {
                szReadString = ReadFileAsXML(szFileName);
            }

            Deinit();
            return szReadString;
        }

        //*****************************************************

        /// <summary>
        /// This method is used to get string from the file that is not xml format
        /// </summary>
        /// <param name="szFileName"></param>
        /// <returns></returns>
        public string GetFileString(string szFileName)
        {
            string szReadString = "";
            // The session opened here covers IsFileExist, CopyFile and ReadFile, none of which
            // closes it. A missing file returns the empty string without making a copy.
            Init();

            if (IsFileExist(szFileName))
            {
                string szTmpFileName = "";
                szTmpFileName = szFileName + ".Back";
                // This reads from the ".Back" copy, not the file itself. The copy is made afresh,
                // so it holds the current contents.
                CopyFile(szFileName, szTmpFileName);
                szReadString = ReadFile(szTmpFileName);
            }

                
            Deinit();
            return szReadString;
        }


        /// <summary>
        /// The runtime calls these methods through vtable slots in declaration order, so reordering
        /// the three methods would call the wrong native functions.
        /// </summary>
        [ComImportAttribute()]
        [GuidAttribute("DE10473F-9346-457c-B522-8F7775368BFD")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ICSDecoder
        {
            long GetOutput(ref byte pZipOutBuf, int nSize);

            /// <summary>
            /// Passing the first byte by ref hands native code the start of the array along with
            /// its length. The decoded size comes back in the out parameter.
            /// </summary>
            long Decode(ref byte byteBuffer, int nImgLen, string fileName, out int nActualDataLength);

            long Test();   // get output size
        }



        //----------COM Invoke Function-----------
        private bool RegisterCOM(string szCLSID, string szDllName)
        {
            // Registration runs on every decode. A malformed CLSID string makes the Guid
            // constructor throw, which is logged and reported as false, like any other
            // registration failure.
            bool bReturn = false;
            try
            {
                Guid clsid = new System.Guid(szCLSID);
                Phone.ComBridge.RegisterComDll(szDllName, clsid);
                bReturn = true;
            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("[RegisterCOM]exn.Msg {0}", exn.Message);
            }
            return bReturn;
        }

        public byte[] ReadCompressData(string szProvZipPath, string szProvFile)
        {
            byte[] byteInputBuffer = null;
            byte[] byteOutputBuffer = null;
            uint uFileLen = 0;

            //1. Put Compressed Prov.z file to buffer
            bool bRead = false;
            // The decoder module must be registered before its class is created below, so a
            // failure here returns null before any file is read.
            bRead = RegisterCOM(Constants.CCSDecoderGUID, Constants.CCSDecoderModuleName);
            if (!bRead)
            {
                HTCDebug.LogReg("[ReadCompressData]RegisterCOM CSDrcoder fail");
                return byteOutputBuffer;
            }
            // byteInputBuffer holds the compressed input. On a read failure it may be allocated but
            // not filled, so the still-null output buffer is returned instead.
            bRead = ReadFileToBuffer(szProvZipPath, out byteInputBuffer, out uFileLen);
            if (!bRead)
            {
                HTCDebug.LogReg("[ReadCompressData]ReadFileToBuffer fail");
                return byteOutputBuffer;
            }


            //2. Call COM to get uncompressed data 3. Get uncompressed data from Com
            try
            {

                // Creating the class and casting it to ICSDecoder goes through COM interop; a
                // missing registration surfaces as an exception caught below.
                ICSDecoder myObject = new CCSDecoder();

                // Starts at -1, so unless Decode reports a positive length no output buffer is
                // made and null is returned.
                int nActualDataLength = -1;
                int nTotalImgLen = (int)uFileLen;
                myObject.Decode(ref byteInputBuffer[0], nTotalImgLen, szProvFile, out nActualDataLength);

                if (nActualDataLength > 0)
                {
                    // Example: a reported length of 2048 allocates 2048 bytes, and GetOutput fills
                    // them through a ref to the first element.
                    byteOutputBuffer = new byte[nActualDataLength];
                    myObject.GetOutput(ref byteOutputBuffer[0], nActualDataLength);
                }

            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("[ReadCompressData]e.Msg {0}", exn.Message);
            }

            // 4. store uncompressed data to buffer and return it
            return byteOutputBuffer;
        }


        /// <summary>
        /// This method is used to save file ti local file
        /// </summary>
        /// <param name="szFileName"></param>
        /// <param name="szFile"></param>
        /// <returns></returns>
        public bool SaveFile(string szFileName,string szFile)
        {
            // Starts true but both branches overwrite it, so the result is WriteFile's outcome, or
            // false for empty content.
            bool isSaveOK = true;
            Init();

            //If the file is exist,delete it first
            if (IsFileExist(szFileName))
            {
                // The old file is deleted before the content is checked, so saving an empty string
                // removes the existing file and returns false. These calls run inside the session
                // opened above.
                DeleteFile(szFileName);
            }

            //save the file to local
            if ( "" != szFile)
            {
                HTCDebug.LogReg("[SaveFile]WriteFile");
                isSaveOK = WriteFile(szFileName, szFile);
            }
            else
            {
                isSaveOK = false;
                HTCDebug.LogReg("[SaveFile]szFile is null");
            }

            Deinit();
            return isSaveOK;
        }


        //写指定的文件函数
        private bool WriteFile(string strPath, string szFile)
        {
            bool bWriteOK = false;
            if (m_uFileInit != 0)
            {
                // GetBytes writes no byte order mark, which matches the plain UTF-8 decoding in
                // ReadFile.
                byte[] aWriteData = Encoding.UTF8.GetBytes(szFile);
                // Only a zero return code counts as written; SaveFile reports this result.
                uint uError = m_htcFileAccess.WriteFile(strPath, aWriteData, 1, (uint)aWriteData.Length);
                HTCDebug.LogReg("[WriteFile]Error code: " + uError);
                bWriteOK = (0 == uError);
            }
            else
            {
                HTCDebug.LogReg("[WriteFile]No Init");
            }
            return bWriteOK;
        }


        #endregion


    }
}
