/*
 * These tests build a version-info control on the copied storage, set its values and call Show
 * before putting it on a page. PhoneShell.Show then plays the scripted actions (tap, wait, rotate)
 * and prints a screen after each one. The tests check the printed text, the log written on load,
 * navigation to the browser page, the progress bar, the customized page's turned layout and the
 * orientation visual states.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;
using zalmetro.versioninfo;

namespace U2M7720.Tests
{
    /// <summary>The version-info library, on a page of the phone stand-in as its example shows it.</summary>
    public class VersionInfoTests
    {
        private readonly Phone m_phone = new Phone();

        /// <summary>
        /// Root is set first because the control writes its log under the copied storage when it
        /// loads.
        /// </summary>
        private zalmetroVersionInfo Control(bool customize = false)
        {
            PhoneShell.Root = m_phone.Root;
            var versionInfo = new zalmetroVersionInfo();
            versionInfo.SetProgramName("Demo");
            versionInfo.SetVersion(2, 5);
            versionInfo.SetBuildNumber("345");
            versionInfo.SetCopyRight(2011);
            versionInfo.SetCustomizeOrientation(customize);
            versionInfo.Show();
            return versionInfo;
        }

        private static string Show(UIElement content, string actions, zalmetroVersionInfo versionInfo = null)
        {
            // PortraitOrLandscape lets the rotate actions change orientation. The control's
            // handler is attached only when passed in, so only the visual-state test feeds it
            // orientation changes.
            var page = new PhoneApplicationPage { SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape, Content = content };
            if (versionInfo != null)
            {
                page.OrientationChanged += versionInfo.OnOrientationChanged;
            }
            var output = new StringWriter();
            PhoneShell.Show(page, new StringReader(actions), output);
            return output.ToString();
        }

        [Fact]
        public void ShowsItsValuesAndLabelsAndLogsThemOnLoaded()
        {
            string screen = Show(Control(), "");

            // "for WP7" and "by zalmetro" are not set by the test, so they are fixed text in the
            // control.
            Assert.Contains("  Demo\n  for WP7\n  Version 2.5 (Build 345)\n  by zalmetro\n  Copyright 2011\n  Copyright\n  [Technical Support]\n", screen.Replace("\r", ""));
            Assert.Contains("ProgramName = Demo, Version = Version 2.5, BuildNumber = 345, Copyright = 2011", File.ReadAllText(Path.Combine(m_phone.Root, "Log", "zalmetroVersionInfo.log")));
        }

        [Fact]
        public void SupportLinkOpensTheBrowserPageOnlyFromAPage()
        {
            Assert.Contains("=== PageHTMLContent ·", Show(Control(), "tap TechnicalSupport\n"));
            Assert.Contains("=== PageHTMLContent_Customized ·", Show(Control(customize: true), "tap TechnicalSupport\n"));

            var panel = new Grid();
            panel.Children.Add(Control());
            // Inside a bare Grid there is no page, so tapping the link navigates nowhere.
            string screens = Show(panel, "tap TechnicalSupport\n");
            Assert.DoesNotContain("PageHTMLContent", screens);
        }

        [Fact]
        public void BrowserPageShowsTheProgressBarUntilTheBrowserHasNavigated()
        {
            // Splitting on "\n> " gives one screen per step: index 0 before any action, 1 after
            // the tap, 2 after the wait.
            string[] screens = Show(Control(), "tap TechnicalSupport\nwait 2\n").Split("\n> ");

            Assert.Contains("[ ... progress ... ]", screens[1]);
            Assert.DoesNotContain("browser", screens[1]);
            Assert.Contains("browser: http://forum.xda-developers.com/", screens[2]);
            Assert.DoesNotContain("progress", screens[2]);
        }

        [Fact]
        public void CustomizedPageTurnsItsOwnLayoutForEachOrientation()
        {
            string[] screens = Show(Control(customize: true), "tap TechnicalSupport\nwait 2\nrotate LandscapeLeft\nrotate LandscapeRight\nrotate PortraitUp\n").Split("\n> ");

            // Screens 3 to 5 follow the three rotations. The customized page stays Portrait and
            // turns its own content instead: 90° and moved 480,0 for LandscapeLeft, −90° and moved
            // 0,800 for LandscapeRight, with the browser at 800x480 until PortraitUp restores
            // 480x800.
            Assert.Contains("=== PageHTMLContent_Customized · Portrait · turned 90° moved 480,0 ===", screens[3]);
            Assert.Contains("browser 800x480:", screens[3]);
            Assert.Contains("=== PageHTMLContent_Customized · Portrait · turned -90° moved 0,800 ===", screens[4]);
            Assert.Contains("=== PageHTMLContent_Customized · PortraitUp ===", screens[5]);
            Assert.Contains("browser 480x800:", screens[5]);
        }

        [Fact]
        public void VisualStateFollowsTheOrientationItHasAStateFor()
        {
            zalmetroVersionInfo versionInfo = Control();
            var states = (VisualStateGroup)versionInfo.FindName("OrientationStates");

            Show(versionInfo, "rotate LandscapeLeft\n", versionInfo);
            Assert.Equal("LandscapeLeft", states.CurrentState.Name);

            // The state stays LandscapeLeft after PortraitDown, so an orientation with no matching
            // state leaves the previous state in place.
            Show(versionInfo, "rotate PortraitDown\n", versionInfo);
            Assert.Equal("LandscapeLeft", states.CurrentState.Name);
        }
    }
}
