using System.IO;
using Xunit;

namespace U2M7720.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstButtonCopiesItsFileAndShowsItOnTheSelectButtons()
        {
            var phone = new Phone();
            string screens = phone.Run("tap button1\nback\nback\n");

            Assert.Contains("=== MainPage", screens);
            Assert.Equal(File.ReadAllText(Path.Combine(phone.Root, "Applications/Install/d1e81fdf-f334-478f-9cfe-326a5020fab4/Install/UC/Update2B2/CustClear.provxml")), phone.Read("windows/CustClear.provxml"));
            Assert.Contains("[Select Country/Region | Update 2B2] (disabled)", screens);
            Assert.Contains("[Select Operator | CustClear.provxml] (disabled)", screens);
            Assert.EndsWith("(the app has closed)\n", screens.Replace("\r", ""));
            Assert.Contains("\"MCCMNC\": \"31026\"", phone.Read("Applications/Data/d1e81fdf-f334-478f-9cfe-326a5020fab4/Data/IsolatedStore/__ApplicationSettings"));
        }
    }
}
