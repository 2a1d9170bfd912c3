/*
 * Declares the native COM interfaces the app calls for device info, file access and XML
 * provisioning, the SYSINFO struct filled by GetDeviceInfo, and the launch mode values. The
 * interfaces are bound by GUID and called through raw IUnknown vtables, so each must match the
 * native layout exactly.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Phone.Shell;
using System.Windows;
using System.Windows.Controls;
using HTC.Shell.FileAccess;
using HTC.Shell.Registry;


namespace U2M7720
{
    [Guid("F4CE9E2B-FC66-4c33-AE57-8EC979C3D016")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IGetInfoInterface
    {
        /// <summary>
        /// Method order here fixes the vtable slots, so reordering or inserting members calls the
        /// wrong native function.
        /// </summary>
        void GetDeviceInfo(out SYSINFO sInfo);

        /// <summary>
        /// The callee writes into the caller's StringBuilder, so its capacity must be large enough
        /// before the call.
        /// </summary>
        void GetMccMnc(StringBuilder psIMSI);
    }

    [Guid("4E0377B5-68C0-4885-B63D-3D5240E665EE")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IHTCFileAccess
    {
        void IsFileExist(string filePath, out uint isExist, out uint result);
        void GetFileSize(string filePath, out uint fileSize, out uint result);
        /// <summary>
        /// ref byte passes the address of the first array element, so bufferSize must not exceed
        /// that array's length.
        /// </summary>
        void ReadFile(string filePath, ref byte buffer, uint bufferSize, out uint result);
        void WriteFile(string filePath, ref byte buffer, uint bufferSize, uint flags, out uint result);
        void CopyFile(string sourcePath, string destPath, uint flags, out uint result);
        void DeleteFile(string filePath, out uint result);
        void GetAllFileCounts(string folderPath, string pattern, out uint fileCount, out uint result);
        void GetAllFileNames(string folderPath, string pattern, ref byte buffer, uint bufferSize, out uint result);
        void Init(out uint result);
        void Deinit(out uint result);
    }

    [Guid("0785D047-6960-462C-9C1D-7824D604C0A8")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IProvisonXML
    {
        long DMProvisionXML(StringBuilder strXML, long nLen);
        long DMTest(out long nLen);
        long DMResetDevice();
        /// <summary>
        /// Takes five length and string pairs in a single call.
        /// </summary>
        long MultipleDMProvisionXML(int nLen1, string strXML1, int nLen2, string strXML2, int nLen3, string strXML3, int nLen4, string strXML4, int nLen5, string strXML5);

    }

    /// <summary>
    /// Sequential layout keeps fields in declared order, and CharSet.Auto marshals the strings as
    /// Unicode on Windows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SYSINFO
    {
        /// <summary>
        /// ByValTStr embeds a fixed character array; SizeConst counts characters including the
        /// terminator, so at most 29 characters fit here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string wcCPUType;
        public uint wSpeed;
        public uint wRAMSize;
        public uint wFlashSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string wcROMVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string wcOperatorVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string wcLcdType;
        public uint wColor;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string wcModelID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string wcIMEI;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string wcRadioVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string wcServicePack;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string wcManufactureName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
        public string wcCID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string wcReserve;
    }

    /// <summary>
    /// Backed by int with explicit values, so modes can be compared or stored as plain integers.
    /// </summary>
    public enum eLaunchModeType : int
    {
        LAUNCHMODE_OOBE = 0,
        LAUNCHMODE_SIMCHANGE = 1,
        LAUNCHMODE_MANUAL = 2,
        LAUNCHMODE_UNKNOWN = 255
    }

}
