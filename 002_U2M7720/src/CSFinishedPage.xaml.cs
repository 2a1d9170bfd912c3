/*
 * A Windows Phone page that reports a finished connection setting. The constructor loads the XAML
 * and binds the named controls, fills them with localized strings, hides the restart-related
 * elements, and picks a light or dark background to match the phone theme. After that, orientation
 * events resize and reposition the layout. The buttons and the back key either leave the app
 * through an XNA Game instance, navigate to the main page, or reset the device through a
 * registered COM component. Each step writes entry and exit markers to the debug log and logs
 * exceptions instead of letting them propagate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace U2M7720
{
    public partial class CSFinishedPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        /// <summary>
        /// Guards _InitializeComponent so the XAML load and the FindName lookups run at most once
        /// per page instance.
        /// </summary>
        private bool contentLoaded;
        /// <summary>
        /// One effect object per page, reused on every orientation change to animate LayoutRoot and
        /// LayoutSubRoot.
        /// </summary>
        private HTC.Common.Controls.OrientationChangeEffect OriChange = new HTC.Common.Controls.OrientationChangeEffect();

        // Constructor
        public CSFinishedPage()
        {
            HTCDebug.LogReg("[CSFinishedPage]+");
            try
            {
                // Must run first, because the next two calls use the control fields that this
                // assigns. If it throws, the catch skips everything below, including the
                // orientation subscription.
                _InitializeComponent();
                InitializePageString();
                InitializeScreenLayoutSetting();
                this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                this.OrientationChanged += new EventHandler<OrientationChangedEventArgs>(CSFinishedPageOrientedChanged);
                SolidColorBrush c = (SolidColorBrush)this.Resources["PhoneBackgroundBrush"];
                // Averages the three 0–255 channels of the theme background and compares the
                // result with the midpoint 127.5. A white background gives (255+255+255)/3 = 255,
                // so it gets the light gray fill. A black one gives 0, so it gets the near-black
                // fill.
                double avg = (c.Color.R + c.Color.G + c.Color.B) / 3.0;
                if (avg >= 127.5)
                {
                    LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 222, 223, 222));
                }
                else
                {
                    LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 24, 28, 24));
                }
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[CSFinishedPage]-");
        }

        /// <summary>
        /// Nested XNA Game subclass with an empty constructor. The handlers create it only to call
        /// Exit on it.
        /// </summary>
        public class QUIT : Microsoft.Xna.Framework.Game
        {
            public QUIT()
            {
            }
        }

        /// <summary>
        /// Exits the app the same way Later_Click and OnBackKeyPress do.
        /// </summary>
        void button_exit_Click(object sender, EventArgs e)
        {
            HTCDebug.LogReg("[button_exit_Click]+");
            try
            {
                QUIT quit = new QUIT();
                quit.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[button_exit_Click]-");
        }

        private void ConnectionSettingFinished()
        {
            HTCDebug.LogReg("[ConnectionSettingFinished]+");
            try
            {
                // True shows the Later and Restart buttons with the restart description. False
                // collapses StackPanel1 and shows Done instead. Both paths show ConfigFinished and
                // the button area.
                if (IsNeedResetDevice())
                {
                    Later.Visibility = Visibility.Visible;
                    Restart.Visibility = Visibility.Visible;
                    ConfigFinished.Visibility = Visibility.Visible;
                    DiscriptionCanvas.Visibility = Visibility.Visible;

                    ButtonAreaCanvas.Visibility = Visibility.Visible;

                }
                else
                {
                    StackPanel1.Visibility = Visibility.Collapsed;
                    ConfigFinished.Visibility = Visibility.Visible;

                    ButtonAreaCanvas.Visibility = Visibility.Visible;
                    Done.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[ConnectionSettingFinished]-");
        }

        public void CSFinishedPageOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            // App.prePageOriented is shared app-wide state. The animation starts only when the
            // orientation differs from the last one recorded, so a repeated event does not restart
            // it.
            if (App.prePageOriented != e.Orientation)
            {
                App.prePageOriented = e.Orientation;
                this.OriChange.StartEffect(this.LayoutRoot, this.LayoutSubRoot, e.Orientation.ToString());
            }

            // In landscape the layout becomes 800x480, with the button strip at top 253 and the
            // buttons one pixel lower at 254. The strip is 840 wide, so it is wider than the
            // layout.
            if (e.Orientation == PageOrientation.Landscape ||
                e.Orientation == PageOrientation.LandscapeLeft ||
                e.Orientation == PageOrientation.LandscapeRight)
            {
                LayoutRoot.Width = 800;
                LayoutRoot.Height = 480;
                Canvas.SetTop(ButtonRect, 253.0);

                Canvas.SetTop(Later, 254.0);
                Canvas.SetTop(Restart, 254.0);
                Canvas.SetTop(Done, 254.0);
                ButtonRect.Width = 840;

                ConfigFinished.Width = 630;
            }
            else if (e.Orientation == PageOrientation.Portrait ||
                e.Orientation == PageOrientation.PortraitDown ||
                e.Orientation == PageOrientation.PortraitUp)
            {
                LayoutRoot.Width = 480;
                LayoutRoot.Height = 800;
                Canvas.SetTop(ButtonRect, 570.0);

                Canvas.SetTop(Later, 571.0);
                Canvas.SetTop(Restart, 571.0);
                Canvas.SetTop(Done, 571.0);
                ButtonRect.Width = 480;

                ConfigFinished.Width = 440;
            }
            else
            {
                LayoutRoot.Width = 480;
                LayoutRoot.Height = 800;
                Canvas.SetTop(ButtonRect, 570.0);

                Canvas.SetTop(Later, 571.0);
                Canvas.SetTop(Restart, 571.0);
                Canvas.SetTop(Done, 571.0);
                ButtonRect.Width = 480;

                ConfigFinished.Width = 440;
            }
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Done_Click]+");
            try
            {
                // Goes to MainPage through a relative URI. A navigation failure is only logged,
                // and the user stays on this page.
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[Done_Click]-");
        }

        /// <summary>
        /// Loads CSFinishedPage.xaml and assigns every named control field. A second call returns
        /// at once because of contentLoaded.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void _InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;

            Application.LoadComponent(this, new Uri("/U2M7720;component/CSFinishedPage.xaml", UriKind.Relative));

            LayoutRoot = (Canvas)this.FindName("LayoutRoot");
            LayoutSubRoot = (Canvas)this.FindName("LayoutSubRoot");
            LayoutRoot1 = (Grid)this.FindName("LayoutRoot1");
            TitlePanel = (StackPanel)this.FindName("TitlePanel");
            ApplicationTitle = (TextBlock)this.FindName("ApplicationTitle");
            PageTitle = (TextBlock)this.FindName("PageTitle");
            ContentGrid = (Grid)this.FindName("ContentGrid");
            ConnectionDescriptionCanvas = (Canvas)this.FindName("ConnectionDescriptionCanvas");
            StackPanel1 = (StackPanel)this.FindName("StackPanel1");
            ConfigFinished = (TextBlock)this.FindName("ConfigFinished");
            ContinueDiscriptionCanvas = (Canvas)this.FindName("ContinueDiscriptionCanvas");
            ContinueDiscription = (TextBlock)this.FindName("ContinueDiscription");
            DiscriptionCanvas = (Canvas)this.FindName("DiscriptionCanvas");
            RestartDevice = (TextBlock)this.FindName("RestartDevice");
            NotConsistent = (TextBlock)this.FindName("NotConsistent");
            ButtonAreaCanvas = (Canvas)this.FindName("ButtonAreaCanvas");
            ButtonRect = (System.Windows.Shapes.Rectangle)this.FindName("ButtonRect");
            Later = (Button)this.FindName("Later");
            Restart = (Button)this.FindName("Restart");
            Done = (Button)this.FindName("Done");
        }

        private void InitializePageString()
        {
            HTCDebug.LogReg("[InitializePageString]+");
            try
            {
                ApplicationTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle_SETTINGS");
                // The page title is lowercased, unlike the other strings. If any lookup throws,
                // the assignments after it are skipped, and those controls keep their XAML text.
                PageTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle").ToLower();
                ConfigFinished.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigFinished");
                ContinueDiscription.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigCon");
                RestartDevice.Text = LocalizedStrings.GetResourceString("AutoTranslated_RestartMessage");
                NotConsistent.Text = LocalizedStrings.GetResourceString("AutoTranslated_SelectNotSIM");

                Later.Content = LocalizedStrings.GetResourceString("AutoTranslated_Later");
                Restart.Content = LocalizedStrings.GetResourceString("AutoTranslated_Restart");
                Done.Content = LocalizedStrings.GetResourceString("AutoTranslated_Done");
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[InitializePageString]-");
        }

        private void InitializeScreenLayoutSetting()
        {
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]+");
            try
            {
                // Starts with the restart description and the Later and Restart buttons hidden.
                // ConfigFinished and Done keep their XAML visibility until
                // ConnectionSettingFinished changes them.
                NotConsistent.Visibility = Visibility.Collapsed;
                ContinueDiscriptionCanvas.Visibility = Visibility.Collapsed;
                DiscriptionCanvas.Visibility = Visibility.Collapsed;
                Later.Visibility = Visibility.Collapsed;
                Restart.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]-");
        }


        private bool IsNeedResetDevice()
        {
            // Fixes which branch ConnectionSettingFinished takes: with false, it shows the Done
            // layout.
            return false;
        }

        /// <summary>
        /// Quits the app rather than restarting. The device reset runs only through Restart_Click.
        /// </summary>
        private void Later_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Later_Click]+");
            try
            {
                QUIT quit = new QUIT();
                quit.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[Later_Click]-");
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            HTCDebug.LogReg("[OnBackKeyPress]+");
            // The base handler runs first. The event is never cancelled, and the app is then asked
            // to exit.
            base.OnBackKeyPress(e);
            try
            {
                QUIT quit = new QUIT();
                quit.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[OnBackKeyPress]-");
        }

        /// <summary>
        /// Only logs around the base navigation. No page state is refreshed on arrival.
        /// </summary>
        protected override void
        OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            HTCDebug.LogReg("[OnNavigatedTo]+");
            base.OnNavigatedTo(e);
            HTCDebug.LogReg("[OnNavigatedTo]-");
        }

        //-------------------------------
        // Tap "Restart device" button
        //-------------------------------
        private void Restart_AP()
        {
            HTCDebug.LogReg("[Restart_AP]+");
            try
            {
                // Registers the COM DLL under the given class GUID. This has to happen before
                // CProvisonXML is constructed on the next line, so the bridge can create the
                // component.
                Microsoft.Phone.InteropServices.ComBridge.RegisterComDll(
                "Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll",
                new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));

                CProvisonXML objCProvisonXML = new CProvisonXML();
                // Asks the COM component to reset the device. Any failure, including failed
                // registration, lands in the catch and is only logged.
                objCProvisonXML.DMResetDevice();
            }
            catch (Exception exc)
            {
                HTCDebug.LogReg("Msg:{0}", exc.Message);
                HTCDebug.LogReg("Exception: {0}", exc.ToString());
            }
            HTCDebug.LogReg("[Restart_AP]-");
        }

        /// <summary>
        /// Adds no logging or exception handling of its own. Restart_AP does both.
        /// </summary>
        private void Restart_Click(object sender, RoutedEventArgs e)
        {
            //Restart device
            Restart_AP();
        }
    }
}
