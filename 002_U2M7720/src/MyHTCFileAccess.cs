#region using
using System;
#endregion


namespace U2M7720
{
    /// <summary>
    /// Wraps the native file-access object; every call hands back the native result code as the
    /// return value instead of throwing.
    /// </summary>
    internal class MyHTCFileAccess : IDisposable
    {
        /// <summary>
        ///  Use the HTC COM's file access API
        /// </summary>
        private IHTCFileAccess htcFileAccess;


        /// <summary>
        /// Initializes a new instance of the MyHTCFileAccess class.
        /// </summary>
        public MyHTCFileAccess()
        {
            // Both interop subsystems are initialized before the COM DLL is registered and the
            // object is created from it.
            Microsoft.Phone.InteropServices.Devices.Initialize();
            Microsoft.Phone.InteropServices.FileViewer.Initialize();

            // register COM dll
            if (Microsoft.Phone.InteropServices.ComBridge.RegisterComDll("ComFileRw.dll", new Guid("EEA7F43B-A32D-4767-9AE7-9E53DA197455")) != 0)
            {
                // Construction stops here before the native object is created; the finalizer
                // still runs on this object.
                throw new RegisterComException("Register COM Dll Fail.");
            }

            // The object can only be created after the registration above has succeeded.
            htcFileAccess = new CFileRwClass();

            // Init's result code is ignored, so a failed native init does not stop construction.
            Init();
        }

		
        ///<summary>
        ///methods that pertain to the IDisposable interface implementation
        ///</summary>
        public void Dispose()
        {
            // Deinit runs on both paths, so the native side is released whether Dispose is called
            // directly or the finalizer runs.
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped, so Deinit is not reached a
            // second time through that path.
            GC.SuppressFinalize(this);
        }

        ~MyHTCFileAccess()
        {
            // Finalizer path: the disposing flag is passed as false, but Dispose(bool) ignores it
            // and still calls Deinit.
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            // The native object is asked to deinitialize whatever the disposing flag says, but only
            // if the constructor got as far as creating it.
            if (htcFileAccess != null)
            {
                Deinit();
            }
        }


		/// <summary>
        /// Copy a file to another location
        /// </summary>
        /// <param name="strSource">string</param>
        /// <param name="strTarget">string</param>
        /// <param name="uOverwrite">uint</param>
        /// <returns>uint</returns>
        public uint CopyFile(string strSource, string strTarget, uint uOverwrite)
        {
            uint uResult = 0;
            // The result code comes from the native call through the out parameter; 0 is only its
            // starting value.
            htcFileAccess.CopyFile(strTarget, strSource, uOverwrite, out uResult);
            return uResult;
        }
        /// <summary>
        /// Deinitializes the file access.
        /// </summary>
        /// <returns>uint</returns>
        public uint Deinit()
        {
            uint uResult = 0;
            htcFileAccess.Deinit(out uResult);
            return uResult;
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="strPath">string</param>
        /// <returns>uint</returns>
        public uint DeleteFile(string strPath)
        {
            uint uResult = 0;
            htcFileAccess.DeleteFile(strPath, out uResult);
            return uResult;
        }

        /// <summary>
        /// Get matching file informations of the search
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="strSearch">string</param>
        /// <param name="uBufLen">uint</param>
        /// <returns>uint</returns>
        public uint GetAllFilesBufferSize(string strPath, string strSearch, out uint uBufLen)
        {
            uint uResult = 0;
            // Fills uBufLen with the size to allocate for GetAllFileNames using the same path and
            // search pattern.
            htcFileAccess.GetAllFileCounts(strPath, strSearch, out uBufLen, out uResult);
            return uResult;
        }

        /// <summary>
        /// Get all the file names which matches the search
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="strSearch">string</param>
        /// <param name="byteBuffer">byte array</param>
        /// <param name="uBufLen">uint</param>
        /// <returns>uint</returns>
        public uint GetAllFileNames(string strPath, string strSearch, byte[] byteBuffer, uint uBufLen)
        {
            uint uResult = 0;
            // The buffer's first element is passed by ref so native code writes into the array in
            // place. An empty array throws before the call, and uBufLen must not exceed
            // byteBuffer.Length.
            htcFileAccess.GetAllFileNames(strPath, strSearch, ref byteBuffer[0], uBufLen, out uResult);
            return uResult;
        }

        /// <summary>
        /// Gets the file size.
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="uFileSize">uint</param>
        /// <returns>uint</returns>
        public uint GetFileSize(string strPath, out uint uFileSize)
        {
            uint uResult = 0;
            // uFileSize is a uint, so it cannot hold sizes of 4 GB or more.
            htcFileAccess.GetFileSize(strPath, out uFileSize, out uResult);
            return uResult;
        }

        /// <summary>
        /// Inits the file access
        /// </summary>
        /// <returns>uint</returns>
        private uint Init()
        {
            uint uResult = 0;
            htcFileAccess.Init(out uResult);
            return uResult;
        }

        /// <summary>
        /// Checks if file exists
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="uFileType">uint</param>
        /// <returns>uint</returns>
        public uint GetInformation(string strPath, out uint uFileType)
        {
            uint uResult = 0;
            // Despite the method name, this reports whether the path exists, and uFileType carries
            // the kind of entry found.
            htcFileAccess.IsFileExist(strPath, out uFileType, out uResult);
            return uResult;
        }

        /// <summary>
        /// Reads the file into a buffer
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="byteBuffer">byte array</param>
        /// <param name="uBufLen">uint</param>
        /// <returns>uint</returns>
        public uint ReadFile(string strPath, byte[] byteBuffer, uint uBufLen)
        {
            uint uResult = 0;
            // byteBuffer needs at least one element and uBufLen bytes of room, because native code
            // fills it through a reference to element 0.
            htcFileAccess.ReadFile(strPath, ref byteBuffer[0], uBufLen, out uResult);
            return uResult;
        }
        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <param name="strPath">string</param>
        /// <param name="byteBuffer">byte array</param>
        /// <param name="uOverwrite">uint</param>
        /// <param name="uBufLen">uint</param>
        /// <returns>uint</returns>
        public uint WriteFile(string strPath, byte[] byteBuffer, uint uOverwrite, uint uBufLen)
        {
            uint uResult = 0;
            // Same buffer rule as ReadFile: a non-empty array holding at least uBufLen bytes.
            htcFileAccess.WriteFile(strPath, ref byteBuffer[0], uBufLen, uOverwrite, out uResult);
            return uResult;
        }
    }
}
