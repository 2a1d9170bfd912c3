/*
 * Reads subscriber and network details from the phone's radio through a registered native COM
 * component and caches them in static fields shared by every instance. GetRILInfo fills the MCC,
 * MNC, IMSI buffer and cell ID, and the getters only return those cached values, so they stay
 * empty until a call has succeeded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using Microsoft.Phone.InteropServices;
using System.Text;

namespace U2M7720
{
    public class GetDeviceInfo
    {
		// COM definitions, DLL, GUID
        public const string ComAssemblyName = "GetInfoComDll_ConnectionSetup.dll";		 //确定dll名
        public const string ComGuid = "8FD58264-1E2E-4c42-BC3C-1FB8E2B3D12F";			     //生成的guid
		
        private static string m_sCID = "";  // Cell ID, CID. WCDMA cell, 16-bit. GSM cell, 32-bit
        private static StringBuilder m_sIMSI = new StringBuilder(260);  // IMSI, QCRIL_REQ_GSM_GET_IMSI 
        private static string m_sMcc = "";  // Mobile Country Code
        private static string m_sMnc = "";  // Mobile Network Code
        private static SYSINFO m_sInfo; 

        // Initial RIL COM interface and related command, To get Device Mobile Country Code, and MobileNetworkCode
        public void GetRILInfo()		 // 调用dll中interface内的GetMccMnc()函数获取sysinfo（CountryCode,NetworkCode,CID）
        {
            // Once both codes are set, later calls skip the native query; if an earlier attempt
            // failed before they were assigned, the next call tries again.
            if ("" == m_sMcc || "" == m_sMnc)	// 判断mcc,mnc是否为空值
            {
                try
                {	
                    ComBridge.RegisterComDll(ComAssemblyName, new Guid(ComGuid)); // 通过对应的guid和dll,注册COM对象,ok
                    IGetInfoInterface pSysInfo = new CGetInfoClass(); // 通过dll中interface暴露出的方法,调用GETMCCMNC函数得到IMSI(6位MCCMNC),进而得到mcc,mnc.
                    pSysInfo.GetMccMnc(m_sIMSI);
                    pSysInfo.GetDeviceInfo(out m_sInfo);
                    // The first three characters become the MCC and the next two the MNC; with a
                    // buffer of "123456789", mcc is "123" and mnc is "45". A result shorter than
                    // five characters makes ToString throw, which the catch logs, leaving both
                    // codes empty.
                    string mcc = m_sIMSI.ToString(0, 3);
                    string mnc = m_sIMSI.ToString(3, 2);
	                m_sMcc = mcc;
	                m_sMnc = mnc;
                    m_sCID = m_sInfo.wcCID;   // CID(Cell ID).
                    HTCDebug.LogReg("[GetRILInfo]m_sIMSI={0}, m_sMcc={1}, m_sMnc={2}, m_sCID={3}", m_sIMSI, m_sMcc, m_sMnc, m_sCID);
                }
                catch (System.Exception exc)
                {
                    HTCDebug.LogReg("[GetRILInfo]Excepion={0}", exc.Message);
                }
            }
            else
            {
	            HTCDebug.LogReg("[GetRILInfo]already init");
            }
        }

        // Initial RIL COM interface and related command, To get Device radio version
        public void GetSysInfo()
        {
            try
            {
                // Unlike GetRILInfo, this has no guard: each call registers and queries again and
                // overwrites the shared m_sInfo, but it does not update m_sCID.
                ComBridge.RegisterComDll(ComAssemblyName, new Guid(ComGuid));
                IGetInfoInterface pSysInfo = new CGetInfoClass();
                pSysInfo.GetDeviceInfo(out m_sInfo);
                HTCDebug.LogReg("[GetSysInfo]wcRadioVersion={0}", m_sInfo.wcRadioVersion);   
            }
            catch (System.Exception exc)
            {
                HTCDebug.LogReg("[GetSysInfo]Excepion={0}", exc.Message);
            }
        }

        public string GetMccString()
        {
            return m_sMcc;
        }

        public string GetMncString()
        {
            return m_sMnc;
        }

        public String GetIMSIString()
        {
            return m_sIMSI.ToString();
        }

        public string GetCIDString()
        {
            return m_sCID;
        }
    }
}
