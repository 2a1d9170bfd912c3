/*
 * Shows a version-info control as the page content, filled with a localized title and with the
 * version and build taken from the executing assembly's full name. The page marks the mouse-button
 * and manipulation events it subscribes to as handled. It also forwards orientation changes to the
 * control and records the new orientation in the shared App field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Reflection;
using U2M7720.Lang.Generic;
using zalmetro.versioninfo;

namespace U2M7720
{
    public partial class VersionInfoPage : PhoneApplicationPage
    {
        #region Control objects
        HTC.Common.Controls.OrientationChangeEffect OriChange = new HTC.Common.Controls.OrientationChangeEffect();
        zalmetroVersionInfo versionInfo = new zalmetroVersionInfo();
        #endregion

        private bool contentLoaded;

        #region Constructor Method for VersionInfoPage
        public VersionInfoPage()
        {
            HTCDebug.LogReg("[VersionInfoPage]+");
            try
            {
                _InitializeComponent();
                // Setup runs only when the loaded XAML left Content empty, so the control is
                // filled and attached once.
                if (Content == null)
                {
                    string strFullAssemblyName=Assembly.GetExecutingAssembly().FullName;
                    string strTitle = Lang.Generic.U2M_7720.GetResourceString("AutoTranslated_Info_Title");
                    string strVersion = strFullAssemblyName.Split(new char[] { ',', '=' })[2];//version

                    versionInfo.SetProgramName(strTitle);
                    versionInfo.SetVersion(strVersion.Split(new char[] { '.' })[0] + "." + strVersion.Split(new char[] { '.' })[1]);
                    versionInfo.SetBuildNumber(strVersion.Split(new char[] { '.' })[2] + "."+ strVersion.Split(new char[] { '.' })[3]);
                    versionInfo.SetCopyRight(2011);
                    versionInfo.Show();

                    this.MouseLeftButtonDown += new MouseButtonEventHandler(VersionInfoPage_MouseLeftButtonDown);
                    this.MouseLeftButtonUp += new MouseButtonEventHandler(VersionInfoPage_MouseLeftButtonUp);
                    this.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(VersionInfoPage_ManipulationCompleted);
                    this.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(VersionInfoPage_ManipulationDelta);
                    this.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(VersionInfoPage_ManipulationStarted);

                    this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                    this.OrientationChanged += new EventHandler<OrientationChangedEventArgs>(VersionInfoPageOrientedChanged);

                    Content = versionInfo; 
                }
            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("e.Msg {0} ", exn.Message);
            }

            HTCDebug.LogReg("[VersionInfoPage]-");
        }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/U2M7720;component/VersionInfoPage.xaml", UriKind.Relative));
            }
        }

        #region Cancel    event
        private void VersionInfoPage_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
           // Setting Handled stops each of these routed events at this page, so taps and drags on
           // the info view reach no parent handler.
           e.Handled = true; 
        }

        private void VersionInfoPage_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            e.Handled = true; 
        }

        private void VersionInfoPage_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            HTCDebug.LogReg("[VersionInfoPage_ManipulationStarted]+");
            e.Handled = true; 
            HTCDebug.LogReg("[VersionInfoPage_ManipulationStarted]-");
        }

        private void VersionInfoPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HTCDebug.LogReg("[VersionInfoPage_MouseLeftButtonDown]+");
            e.Handled = true; 
            HTCDebug.LogReg("[VersionInfoPage_MouseLeftButtonDown]-");
        }

        private void VersionInfoPage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HTCDebug.LogReg("[VersionInfoPage_MouseLeftButtonUp]+");
            e.Handled = true; 
            HTCDebug.LogReg("[VersionInfoPage_MouseLeftButtonUp]-");
        }
        #endregion

        #region Oriented  change
        public void VersionInfoPageOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            // Both branches forward the event the same way and differ only in recording the shared
            // orientation.
            //Landscape or LandscapeLeft
            if (App.prePageOriented != e.Orientation)
            {
                // Recording the value keeps App.prePageOriented current for other pages, such as
                // the country page, that compare against it.
                App.prePageOriented = e.Orientation;
                this.versionInfo.OnOrientationChanged(sender, e);
            }
            else
            {
                this.versionInfo.OnOrientationChanged(sender, e);
            }
        }
        #endregion

    }
}
