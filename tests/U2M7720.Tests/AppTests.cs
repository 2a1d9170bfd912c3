using System.IO;
using System.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media;
using Xunit;

namespace U2M7720.Tests
{
    /// <summary>The app, started on a phone root as the console phone starts it.</summary>
    public class AppTests
    {
        private const string Settings = "Applications/Data/d1e81fdf-f334-478f-9cfe-326a5020fab4/Data/IsolatedStore/__ApplicationSettings";
        private const string Install = "Applications/Install/d1e81fdf-f334-478f-9cfe-326a5020fab4/Install/";

        [Fact]
        public void FirstButtonCopiesItsFileAndShowsItOnTheSelectButtons()
        {
            var phone = new Phone();
            string screens = phone.Run("tap button1\nback\nback\n");

            Assert.Contains("=== MainPage", screens);
            Assert.Equal(phone.Read(Install + "UC/Update2B2/CustClear.provxml"), phone.Read("windows/CustClear.provxml"));
            Assert.Contains("[Select Country/Region | Update 2B2] (disabled)", screens);
            Assert.Contains("[Select Operator | CustClear.provxml] (disabled)", screens);
            Assert.EndsWith("(the app has closed)", screens.TrimEnd());
            Assert.Contains("\"MCCMNC\": \"31026\"", phone.Read(Settings));
        }

        [Fact]
        public void ImageButtonsCopyTheirImageAndTheDummyFile()
        {
            var phone = new Phone();
            string screens = phone.Run("tap MY MoLoGo\nback\ntap MY WallPaPer\n");

            Assert.Equal(phone.Read(Install + "UC/Mologo/jdoe/mologo.bmp"), phone.Read("windows/mologo.bmp"));
            Assert.Equal(phone.Read(Install + "UC/WallPaper/jdoe/MyWallpaper_16.jpg"), phone.Read("Wallpapers/MyWallpaper_16.jpg"));
            Assert.Equal(phone.Read(Install + "UC/Dummy/CustClear.provxml"), phone.Read("windows/CustClear.provxml"));
            Assert.Contains("[Select Country/Region | MY MoLoGo] (disabled)\n  [Select Operator | mologo.bmp]", screens);
            Assert.Contains("[Select Operator | MyWallPaper_16.jpg]", screens);
        }

        [Fact]
        public void SettingsAreSavedOnDeactivationAndOnlyTheSimsAreKeptAcrossClosing()
        {
            var phone = new Phone("244051234567890");
            phone.Run("tap button1\ntap Manual Select\ntap Select Operator\ntap Saunalahti\ntap OK\nwait 9\nhome tombstone\nwait 1\nhome\n");
            string saved = phone.Read(Settings);
            Assert.Contains("\"SelectedCountry\": \"Finland\"", saved);
            Assert.Contains("\"IMSI\": \"244051234567890\"", saved);
            Assert.Contains("\"ProvisionOperator\": \"Saunalahti\"", saved);
            Assert.Contains("\"MCCMNC\": \"24405\"", saved);

            phone.Run("tap button1\nback\nback\n");
            Assert.Equal(new[] { "FirstPageSelectedOperator", "MCCMNC", "ProvisionOperator" },
                phone.Read(Settings).Split('"').Where((part, i) => i % 4 == 1).OrderBy(k => k));
            Assert.Contains("\"FirstPageSelectedOperator\": \"Elisa\"", phone.Read(Settings));

            Assert.Contains("[Select Operator | Saunalahti]", phone.Run("tap button1\ntap Manual Select\n"));
        }

        [Fact]
        public void OkProvisionsTheOperatorsFiveDocumentsInOrderThenFinishes()
        {
            var phone = new Phone();
            string[] screens = phone.Run("tap button1\ntap OK\nwait 9\n").Split("\n> ");

            Assert.Contains("[ ... progress ... ]", screens[2]);
            Assert.Contains("=== CSFinishedPage", screens[3]);
            string[] documents = phone.Provisioned();
            Assert.Equal(5, documents.Length);
            Assert.Contains("HTC__001", documents[0]);
            Assert.Contains("<nocharacteristic type=\"T-Mobile Internet\" />", documents[1]);
            Assert.Contains("epc.tmobile.com", documents[2]);
            Assert.Contains("Update2B2", documents[3]);
            Assert.Contains("<characteristic type=\"T-Mobile Home\">", documents[4]);
        }

        [Fact]
        public void PhoneWithoutSimStaysOnLoading()
        {
            string screens = new Phone(null).Run("tap button1\nwait 1\n");

            string last = screens.Split("\n> ").Last();
            Assert.Contains("Loading", last);
            Assert.DoesNotContain("Select Operator", last);
        }

        [Fact]
        public void SimWhoseOperatorIsNotInTheDatabaseWarnsAndQuits()
        {
            string screens = new Phone("272011234567890").Run("tap button1\nok\n");

            Assert.Contains("+-- Warning\n  | No operator configuration database exists.", screens);
            Assert.EndsWith("(the app has exited)", screens.TrimEnd());
        }

        [Fact]
        public void ExitQuits()
        {
            Assert.EndsWith("(the app has exited)", new Phone().Run("tap button1\ntap Exit\n").TrimEnd());
        }

        [Fact]
        public void BackDuringProvisioningAsksThenStaysOrQuits()
        {
            var phone = new Phone();
            string[] screens = phone.Run("tap button1\ntap OK\nback\ncancel\nback\nok\n").Split("\n> ");

            Assert.Contains("[ok] [cancel]", screens[3]);
            Assert.Contains("=== MultipleConnection", screens[4]);
            Assert.Contains("[ok] [cancel]", screens[5]);
            Assert.EndsWith("(the app has exited)", screens[6].TrimEnd());
        }

        [Fact]
        public void SetupLaunchGoesStraightToFinishedForASkipUiSim()
        {
            var phone = new Phone("262011234567890");
            string screens = phone.Run("", "/MultipleConnection.xaml?param=OOBE");

            Assert.Contains("=== CSFinishedPage", screens);
            Assert.Empty(phone.Provisioned());
        }

        [Fact]
        public void SetupLaunchProvisionsASingleOperatorAtOnce()
        {
            var phone = new Phone();
            string[] screens = phone.Run("wait 9\n", "/MultipleConnection.xaml?param=SIMSWAP").Split("\n> ");

            Assert.Contains("[ ... progress ... ]", screens[0]);
            Assert.Contains("=== CSFinishedPage", screens[1]);
            Assert.Contains("epc.tmobile.com", phone.Provisioned()[2]);
        }

        [Fact]
        public void SetupLaunchShowsTheChoiceForSeveralOperators()
        {
            var phone = new Phone("244051234567890");
            string screens = phone.Run("", "/MultipleConnection.xaml?param=OOBE");

            Assert.Contains("More than one operator", screens);
            Assert.Contains("-- app bar: [OK] [Exit]", screens);
            Assert.DoesNotContain("progress", screens);
        }

        [Fact]
        public void CountryPageListsTheCountriesAndPickingOneSetsItsFirstOperator()
        {
            string[] screens = new Phone().Run("tap button1\ntap Manual Select\ntap Select Country/Region\ntap Finland\n").Split("\n> ");

            Assert.Contains("Country/Region Update\n    Finland\n    Germany\n    India\n  > United States", screens[3]);
            Assert.Contains("[Select Country/Region | Finland]\n  [Select Operator | Elisa]", screens[4]);
        }

        [Fact]
        public void OperatorPageListsTheCountrysOperatorsAndPickingOneSetsIt()
        {
            string[] screens = new Phone().Run("tap button1\ntap Manual Select\ntap Select Operator\ntap AT&T\n").Split("\n> ");

            Assert.Contains("Operator Settings\n  > T-Mobile\n    AT&T", screens[3]);
            Assert.Contains("[Select Operator | AT&T]", screens[4]);
        }

        [Fact]
        public void ManualSelectionProvisionsAndStoresTheChosenOperator()
        {
            var phone = new Phone("244051234567890");
            string[] screens = phone.Run("tap button1\ntap Manual Select\ntap Select Operator\ntap Saunalahti\ntap OK\nwait 9\n").Split("\n> ");

            Assert.Contains("[Select Country/Region | Finland]", screens[2]);
            Assert.Contains("=== CSFinishedPage", screens[6]);
            Assert.Contains("Saunalahti Internet", phone.Provisioned()[2]);
            Assert.Contains("\"ProvisionOperator\": \"Saunalahti\"", phone.Read(Settings));
        }

        [Fact]
        public void BackFromManualSelectionRestoresTheFirstPagesOperator()
        {
            var phone = new Phone();
            phone.Run("tap button1\ntap Manual Select\ntap Select Operator\ntap AT&T\nback\ntap OK\nwait 9\n");

            Assert.Contains("T-Mobile Internet", phone.Provisioned()[2]);
        }

        [Fact]
        public void ManualSelectionWithoutCountryDatabaseWarnsAndQuits()
        {
            var phone = new Phone();
            File.Delete(Path.Combine(phone.Root, "windows", "Country.db"));
            string screens = phone.Run("ok\n", "/SelCountryOperator.xaml");

            Assert.Contains("No country related data is currently loaded", screens);
            Assert.EndsWith("(the app has exited)", screens.TrimEnd());
        }

        [Fact]
        public void FinishedPageShowsCompletionDoneGoesToMainPageAndBackQuits()
        {
            string[] screens = new Phone().Run("rotate LandscapeLeft\ntap Done\nback\nback\n", "/CSFinishedPage.xaml").Split("\n> ");

            Assert.Contains("Mobile operator configuration is complete.", screens[0]);
            Assert.Contains("=== CSFinishedPage · LandscapeLeft 800x480 ===", screens[1]);
            Assert.Contains("=== MainPage", screens[2]);
            Assert.Contains("=== CSFinishedPage", screens[3]);
            Assert.EndsWith("(the app has exited)", screens[4].TrimEnd());
        }

        [Fact]
        public void AboutShowsTheAppsVersionInfo()
        {
            string last = new Phone().Run("tap button1\ntap About\n").Split("\n> ").Last();

            Assert.Contains("=== VersionInfoPage", last);
            Assert.Contains("  Mobile Operators Setting\n  for WP7\n  Version 1.0 (Build 0.0)\n  by zalmetro\n  Copyright 2011\n", last);
        }

        [Fact]
        public void RootFrameAnimatesOrientationChanges()
        {
            PhoneShell.Root = new Phone().Root;
            var app = new App();
            PhoneShell.Show(new PhoneApplicationPage(), new StringReader("rotate LandscapeLeft\nwait 1\n"), new StringWriter(), app.RootFrame);

            var projection = (PlaneProjection)Assert.IsType<OrientationFrame>(app.RootFrame).Projection;
            Assert.Equal(0.75, projection.CenterOfRotationX);
            Assert.Equal(0.25, projection.CenterOfRotationY);
            Assert.Equal(0, projection.RotationZ);
            Assert.Equal(1, app.RootFrame.Opacity);
        }

        [Fact]
        public void DatabaseUpdateShowsItsOptions()
        {
            string screens = new Phone().Run("", "/DatabaseUpdate.xaml");

            Assert.Contains("  Update Mobile Operators by Database\n  ROM Update Program\n  Rolling up for mobile operator\n  ( ) Update Operator Internet Setting\n  ( ) Update all Operator Internet Setting\n  [Searching]\n", screens);
        }

        [Fact]
        public void PagesLayOutForLandscapeAndBack()
        {
            string[] screens = new Phone().Run("tap button1\nrotate LandscapeLeft\nrotate PortraitUp\ntap Manual Select\nrotate LandscapeLeft\nback\ntap About\nrotate PortraitUp\n").Split("\n> ");

            Assert.Contains("=== MultipleConnection · LandscapeLeft 800x480 ===", screens[2]);
            Assert.Contains("=== MultipleConnection · PortraitUp 480x800 ===", screens[3]);
            Assert.Contains("=== SelCountryOperator · LandscapeLeft 800x480 ===", screens[5]);
            Assert.Contains("=== VersionInfoPage · LandscapeLeft ===", screens[7]);
            Assert.Contains("=== VersionInfoPage · PortraitUp ===", screens[8]);
        }
    }
}
