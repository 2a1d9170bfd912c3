using System;
using System.Windows;
using Microsoft.Phone.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using HTC.Debug.Log;

namespace zalmetro.versioninfo
{    
    
    /**
     * Control that shows the program name, version, build number and copyright.
     */
    public partial class zalmetroVersionInfo : UserControl
    {
        /// <summary>
        /// Both URIs must match the component paths that each page passes to
        /// Application.LoadComponent, or navigation finds no page.
        /// </summary>
        private const string m_strTechnicalSupportURI = "/zalmetro.versioninfo;component/PageHTMLContent.xaml";
        private const string m_strTechnicalSupportURIForCustomize = "/zalmetro.versioninfo;component/PageHTMLContent_Customized.xaml";		
		public string strTechnicalSupportURI
		{
		  get	{return m_strTechnicalSupportURI;}
		}


        private bool contentLoaded;
        private bool m_bIsCustomizeOrientation = false;
        private HTCLog m_log;

        private String m_strBuildNumber = null;
        private String m_strProgramName = null;
        private String m_strVersion = null;


        /// <summary>
        /// This year is shown only when SetCopyRight is never called before Show.
        /// </summary>
        private int m_nYear=1981;    


        /**
         * A default constructor
         */
        public zalmetroVersionInfo()
        {
            // The Version text set here is a placeholder from resources. Show replaces it with the
            // value built by SetVersion.
            _InitializeComponent();
            //get Version text from Language xml file
            Version.Text = LocalizedStrings.GetResourceString("AutoTranslated_IDS_VERSION");
            All_Rights_Reserved_.Text = LocalizedStrings.GetResourceString("AutoTranslated_IDS_ALL_RIGHTS_RESERVED");
            TechnicalSupport.Content = LocalizedStrings.GetResourceString("AutoTranslated_IDS_TECHNICALSUPPORT");
            m_log = new HTCLog("zalmetroVersionInfo");
            this.Loaded += zalmetroVersionInfo_Loaded;
        }

        /**
         * Method to load the layout and look up its named elements.
         *
         * @return     void
         */
        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/zalmetro.versioninfo;component/zalmetroVersionInfo.xaml", UriKind.Relative));
                LayoutRoot = (Canvas)FindName("LayoutRoot");
                OrientationStates = (VisualStateGroup)FindName("OrientationStates");
                PortraitUp = (VisualState)FindName("PortraitUp");
                LandscapeRight = (VisualState)FindName("LandscapeRight");
                LandscapeLeft = (VisualState)FindName("LandscapeLeft");
                zalmetro_LOGO_png = (Image)FindName("zalmetro_LOGO_png");
                All_Rights_Reserved_ = (TextBlock)FindName("All_Rights_Reserved_");
                by_zalmetro = (TextBlock)FindName("by_zalmetro");
                Copyright = (TextBlock)FindName("Copyright");
                TechnicalSupport = (HyperlinkButton)FindName("TechnicalSupport");
                for_WP7 = (TextBlock)FindName("for_WP7");
                Version = (TextBlock)FindName("Version");
                ProgramName = (TextBlock)FindName("ProgramName");
                back_blue_png = (Image)FindName("back_blue_png");
            }
        }
	  
        /**
         * Click event handler of the technical support link
         *
         * @return     void
         * @param[in]  sender
         * @param[in]  e
         */
        void zalmetroContactInfo_Click(object sender, RoutedEventArgs e)
        {
            // Navigation happens only when this control is the direct content of a
            // PhoneApplicationPage. Inside any other parent the click does nothing.
            PhoneApplicationPage page = Parent as PhoneApplicationPage;
            if (page != null)
            {
                // The customized page rotates its own layout. Pick it when the host handles
                // orientation itself.
                if (!m_bIsCustomizeOrientation)
                {
                    page.NavigationService.Navigate(new Uri(m_strTechnicalSupportURI, UriKind.Relative));
                }
                else
                {
                    page.NavigationService.Navigate(new Uri(m_strTechnicalSupportURIForCustomize, UriKind.Relative));
                }                          
            }            
        }

        public void zalmetroVersionInfo_Loaded(object sender, EventArgs e)
        {
            // This logs the values as they stand at Loaded. Setters called after Loaded are not
            // reflected here.
            m_log.Reg("ProgramName = " + m_strProgramName +
                        ", Version = " + m_strVersion +
                        ", BuildNumber = " + m_strBuildNumber +
                        ", Copyright = " + m_nYear
                        );
        }


        /**
         * Method to Set and Show UI.
         *
         * @return     void
         */
        public void Show()
        {
            //show program name
            ProgramName.Text = m_strProgramName;

            //show version
            Version.Text = m_strVersion + " (Build " + m_strBuildNumber + ")";

            //show copyright
            Copyright.Text = "Copyright " + m_nYear;

            //show the control
            this.LayoutRoot.Visibility = System.Windows.Visibility.Visible;

        }

        /**
         * Method to Set Copyright.
         *
         * @return     void
         * @param[in]  nYear
         */
        public void SetCopyRight(int nYear)
        {
            m_nYear = nYear;
        }

        /**
         * Method to Set Program Name.
         *
         * @return     void
         * @param[in]  strProgramName
         */
        public void SetProgramName(String strProgramName)
        {
            // Null is allowed. Show then displays an empty program name.
            m_strProgramName = strProgramName;
        }  

        /**
         * Method to Set Build Number.
         *
         * @return     void
         * @param[in]  strBuildNumber
         */
        public void SetBuildNumber(String strBuildNumber)
        {
            m_strBuildNumber = strBuildNumber;
        }
	  
        /**
         * Method to Set Version.
         *
         * @return     void
         * @param[in]  strVersion
         */	 
        public void SetVersion(String strVersion)
        {
            // The localized "Version" prefix is added here, so callers pass only the number. For
            // example, "1.2" is stored as the localized word plus " 1.2".
            m_strVersion = LocalizedStrings.GetResourceString("AutoTranslated_IDS_VERSION") + " " + strVersion;
        }  
	  
        /**
         * Method to Set Version.
         *
         * @return     void
         * @param[in]  nMajorVersion
         * @param[in]  nMinorVersion
         */		 
        public void SetVersion(int nMajorVersion , int nMinorVersion)
        {
            // For example, 2 and 5 give the localized word plus " 2.5". Show then appends the
            // build, as in "... 2.5 (Build 345)".
            m_strVersion = LocalizedStrings.GetResourceString("AutoTranslated_IDS_VERSION") + " " + nMajorVersion.ToString() + "." + nMinorVersion.ToString();
        }        
        
        /**
         * Method to Set customize orientation or not
         *
         * @return     void
         * @param[in]  bIsCustomizeOrientation
         */		 
        public void SetCustomizeOrientation( bool bIsCustomizeOrientation )
        {
            // This must be set before the support link is clicked. It only picks which page the
            // click opens.
            m_bIsCustomizeOrientation = bIsCustomizeOrientation;
        }
        
        
		 
        
        /**
         * Method to support orientation change	
         *
         * @return     void
         */
		
		 public void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
			// The state names must equal the PageOrientation names declared in OrientationStates.
			// Any other orientation has no state, so GoToState changes nothing. The host page has
			// to attach this handler.
			VisualStateManager.GoToState(this, e.Orientation.ToString(), true);
        }

        /**
         * Method to bypass mouse event
         *
         * @return     void
         */	
        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps taps on the panel from reaching elements underneath
            // it.
            e.Handled = true;
        }      

        /**
         * Method to bypass mouse event
         *
         * @return     void
         */
        private void LayoutRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
      
        /**
         * Method to bypass manipulation event
         *
         * @return     void
         */	 
        private void LayoutRoot_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            e.Handled = true;
        }

        /**
         * Method to bypass manipulation event
         *
         * @return     void
         */
        private void LayoutRoot_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // Drags on the panel are swallowed as well, so the page behind does not scroll or pan
            // while it shows.
            e.Handled = true;
        }

        /**
         * Method to bypass manipulation event
         *
         * @return     void
         */
        private void LayoutRoot_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            e.Handled = true;
        }   
    }  
}
