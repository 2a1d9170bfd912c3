// Stand-in for the device's native GetInfoComDll_ConnectionSetup.dll (the radio and system information), compiled
// into the app: it reads the SIM and the system information from the device settings (Device.ini in the phone root).
using System.Text;
using Microsoft.Phone.Shell;

namespace U2M7720
{
    internal class CGetInfoClass : IGetInfoInterface
    {
        public void GetDeviceInfo(out SYSINFO sInfo)
        {
            sInfo = new SYSINFO
            {
                wcROMVersion = PhoneShell.DeviceSetting("ROMVersion"),
                wcModelID = PhoneShell.DeviceSetting("ModelID"),
                wcIMEI = PhoneShell.DeviceSetting("IMEI"),
                wcRadioVersion = PhoneShell.DeviceSetting("RadioVersion"),
                wcManufactureName = PhoneShell.DeviceSetting("Manufacturer"),
                wcCID = PhoneShell.DeviceSetting("CID"),
            };
        }

        /// <summary>Appends the SIM's IMSI; a phone without a SIM appends nothing.</summary>
        public void GetMccMnc(StringBuilder psIMSI)
        {
            psIMSI.Append(PhoneShell.DeviceSetting("IMSI"));
        }
    }
}
