/*
 * These tests check how the country collection reads the operator database in a fresh copy of the
 * sample storage. Each test makes its own Phone, and Open points PhoneShell.Root at that copy
 * before it builds a collection for a locale, so Open must come before any lookup. Some tests
 * delete or append files in the copy and then call Open again, so the new collection reads the
 * changed files. The tests cover sorting, locale names, IMSI matching, mapping fallbacks, launch
 * modes and the provisioning documents.
 */
using System.IO;
using System.Linq;
using Microsoft.Phone.Shell;
using Xunit;

namespace U2M7720.Tests
{
    /// <summary>The operator database rules the pages rest on, read from a copy of the sample device.</summary>
    public class OperatorDatabaseTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own copied storage, and
        /// one test's file edits never reach another.
        /// </summary>
        private readonly Phone m_phone = new Phone();

        /// <summary>
        /// The root is set before the collection is built because the collection reads from
        /// PhoneShell.Root. The default "0409" gives the English names the other tests expect, and
        /// "040B" selects the locale lines.
        /// </summary>
        private CCountryItemCollection Open(string locale = "0409")
        {
            PhoneShell.Root = m_phone.Root;
            return new CCountryItemCollection(locale);
        }

        /// <summary>
        /// Pairs each name with the code the operator was matched under, such as "T-Mobile/31026",
        /// so one assertion checks the order and the codes.
        /// </summary>
        private static string[] Names(COperatorItemCollection operators)
        {
            return operators.Select(o => o.DisplayName + "/" + o.InputMCCMNC).ToArray();
        }

        [Fact]
        public void CountriesAreSortedAndSameNamesCombined()
        {
            CCountryItemCollection countries = Open();
            Assert.True(countries.GetCountryList());

            // After sorting, index 3 is United States, whose two same-named entries were combined
            // into one item with codes 310 and 311. OrderBy is used because the order of those
            // codes is not asserted. Index 2 is India.
            Assert.Equal(new[] { "Finland", "Germany", "India", "United States" }, countries.Select(c => c.DisplayName));
            Assert.Equal(new[] { "310", "311" }, countries[3].CountryCode.OrderBy(c => c));
            Assert.Equal("United States", countries.GetCountryName("311"));
            Assert.Equal(new[] { "Airtel/40410", "Vodafone India/40520" }, Names(countries.GetOperatorList(2)));
        }

        [Fact]
        public void LocaleLinesOverrideTheDefaultNames()
        {
            CCountryItemCollection countries = Open("040B");
            countries.GetCountryList();

            // 310 takes the locale name while 311 keeps the default, so an override applies to
            // each country code and not to the combined country.
            Assert.Equal("Suomi", countries.GetCountryName("244"));
            Assert.Equal("Yhdysvallat", countries.GetCountryName("310"));
            Assert.Equal("United States", countries.GetCountryName("311"));
        }

        [Fact]
        public void OperatorsAreFoundByTheImsisFiveOrSixDigits()
        {
            CCountryItemCollection countries = Open();

            // 310260… matches the five digits 31026 and 310410… matches six. 24405 returns two
            // operators that share one code.
            Assert.Equal(new[] { "T-Mobile/31026" }, Names(countries.GetOperatorList("310260123456789", eLaunchModeType.LAUNCHMODE_MANUAL)));
            Assert.Equal(new[] { "AT&T/310410" }, Names(countries.GetOperatorList("310410123456789", eLaunchModeType.LAUNCHMODE_MANUAL)));
            Assert.Equal(new[] { "Elisa/24405", "Saunalahti/24405" }, Names(countries.GetOperatorList("244051234567890", eLaunchModeType.LAUNCHMODE_MANUAL)));
        }

        [Fact]
        public void ImsiMissingFromTheTableIsFoundThroughConnMapping()
        {
            CCountryItemCollection countries = Open();

            // 310800 is not in the operator table but is still found through the conn mapping.
            // 27201 is found by neither, and the result is an empty collection rather than null.
            Assert.Equal(new[] { "AT&T/310800" }, Names(countries.GetOperatorList("310800123456789", eLaunchModeType.LAUNCHMODE_MANUAL)));
            Assert.Empty(countries.GetOperatorList("272011234567890", eLaunchModeType.LAUNCHMODE_MANUAL));
        }

        [Fact]
        public void SkipUiCountsOnlyForSetupLaunches()
        {
            CCountryItemCollection manual = Open();
            // Both collections read the same storage with the same IMSI, so only the launch mode
            // differs between the two results.
            manual.GetOperatorList("262011234567890", eLaunchModeType.LAUNCHMODE_MANUAL);
            Assert.False(manual.NoUI);

            CCountryItemCollection setup = Open();
            setup.GetOperatorList("262011234567890", eLaunchModeType.LAUNCHMODE_OOBE);
            Assert.True(setup.NoUI);
        }

        [Fact]
        public void CustomizationComesThroughCustMappingWhenTheOperatorHasNoArchive()
        {
            // Removes the Finnish customization archive and adds a mapping line before Open, so
            // the Elisa lookup below must go through Cust_Mapping.
            File.Delete(Path.Combine(m_phone.Root, "windows", "MNS_Cust_24405_02.dbz"));
            File.AppendAllText(Path.Combine(m_phone.Root, "windows", "Cust_Mapping.db"), "244_24405_01=24405\n");
            CCountryItemCollection countries = Open();
            COperatorItemCollection operators = countries.GetOperatorList("310410123456789", eLaunchModeType.LAUNCHMODE_MANUAL);

            Assert.Contains("T-Mobile Home", countries.GetCustProvXML(operators, "AT&T"));
            // Applying a customization also writes CustClear.provxml with a nocharacteristic entry
            // naming it.
            Assert.Contains("<nocharacteristic type=\"T-Mobile Home\"", m_phone.Read("windows/CustClear.provxml"));
            COperatorItemCollection finnish = countries.GetOperatorList("244051234567890", eLaunchModeType.LAUNCHMODE_MANUAL);
            Assert.Contains("Elisa Home", countries.GetCustProvXML(finnish, "Saunalahti"));
        }

        [Fact]
        public void CidDocumentIsGivenOnlyOnce()
        {
            CCountryItemCollection countries = Open();

            Assert.Contains("HTC__001", countries.GetCIDXML("HTC__001"));
            // The first call writes this marker file, and because the marker exists, the second
            // call returns an empty string.
            Assert.Equal("AlreadyDoCIDProv", m_phone.Read("windows/AlreadyDoCIDProv.txt"));
            Assert.Equal("", countries.GetCIDXML("HTC__001"));
        }

        [Fact]
        public void FilesAreReadAsTheyAreNowAndAFailedWriteIsReported()
        {
            // The first collection reads Country.db before France is appended. A new collection
            // sees the line, so each GetCountryList reads the file as it is at that moment.
            Open().GetCountryList();
            File.AppendAllText(Path.Combine(m_phone.Root, "windows", "Country.db"), "[208]\ndefaultDisplay=France\n");
            CCountryItemCollection countries = Open();
            countries.GetCountryList();
            Assert.Contains("France", countries.Select(c => c.DisplayName));

            COperatorItemCollection operators = countries.GetOperatorList("310260123456789", eLaunchModeType.LAUNCHMODE_MANUAL);
            Assert.Contains("epc.tmobile.com", countries.GetConnProvXML(operators, "T-Mobile"));
            // Elisa's conn archive is copied over T-Mobile's after the lookup. The same operators
            // object then yields Elisa's settings, so GetConnProvXML reads the archive when it is
            // called.
            File.Copy(Path.Combine(m_phone.Root, "windows", "MNS_Conn_24405_01.dbz"), Path.Combine(m_phone.Root, "windows", "MNS_Conn_31026_01.dbz"), true);
            Assert.Contains("Elisa Internet", countries.GetConnProvXML(operators, "T-Mobile"));

            // A write into a missing folder returns false instead of throwing.
            Assert.False(new CFileAccess().SaveFile("\\NoSuchFolder\\AlreadyDoCIDProv.txt", "AlreadyDoCIDProv"));
        }
    }
}
