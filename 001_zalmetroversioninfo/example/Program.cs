// The library's example: a page of the phone stand-in whose content is the version-info control, then the
// phone's actions on it (tap TechnicalSupport, rotate, wait, back).
using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace zalmetro.versioninfo.example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: example NAME MAJOR MINOR BUILD YEAR [--customize]");
                return 2;
            }
            var versionInfo = new zalmetroVersionInfo();
            versionInfo.SetProgramName(args[0]);
            versionInfo.SetVersion(int.Parse(args[1]), int.Parse(args[2]));
            versionInfo.SetBuildNumber(args[3]);
            versionInfo.SetCopyRight(int.Parse(args[4]));
            versionInfo.SetCustomizeOrientation(args.Length > 5 && args[5] == "--customize");
            versionInfo.Show();

            var page = new PhoneApplicationPage { SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape };
            page.Content = versionInfo;
            page.OrientationChanged += versionInfo.OnOrientationChanged;
            PhoneShell.Show(page, Console.In, Console.Out);
            return 0;
        }
    }
}
