using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Resources;
using System.Xml.Linq;

namespace U2M7720
{
    public partial class App : Application
    {
        /// <summary>
        /// These statics hold state shared by all pages and survive page navigation. String.Empty
        /// means "not set yet", which Application_Activated uses to decide what to reload.
        /// </summary>
        public static CCountryItemCollection g_CountryItemCollection = null;
        public static COperatorItemCollection g_OperatorItemCollection = null;
        public static string selectedCountry = String.Empty;
        public static string selectedOperator = String.Empty;
        public static string operatorType = String.Empty;
        public static string IMSI = String.Empty;
        public static string firstpageselectedOperator = String.Empty;
        public static string MCCMNC = String.Empty;
        public static PageOrientation prePageOriented;
        /// <summary>
        /// -1 means no item is selected.
        /// </summary>
        public static int selectedindex = -1;

        private bool contentLoaded;

        /// Provides easy access to the root frame of the Phone Application.
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// Constructor for the Application object.
        public App()
        {
            // phoneApplicationInitialized lets only the first call create RootFrame; the later
            // call in this constructor returns early.
            InitializePhoneApplication();
            HTCDebug.LogReg("[App]+");
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            _InitializeComponent();

			// Phone-specific initialization
            InitializePhoneApplication();

            HTCDebug.LogReg("[App]-");
        }

        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/U2M7720;component/App.xaml", UriKind.Relative));
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            HTCDebug.LogReg("[Application_Launching]+");
            try
            {
                HTC.Shell.Registry.HTCRegistry registry = new HTC.Shell.Registry.HTCRegistry("ConnectionSetup");
                if (registry != null)
                {
                    registry.IsHTCDevice(HTC.Shell.Registry.HTCRegistry.ACTION_TYPE.CHECK_REGISTRY_ONLY);
                }
                // These are read only when still empty, so a value already set in this process is
                // kept. MCCMNC and the first-page operator are the two keys Application_Closing
                // writes back, so they survive a full close.
                if (MCCMNC == String.Empty)
                {
                    MCCMNC = StorageManager.ReadFromSettings(StorageManager.eSettingType.MCCMNC);
                }			
                if (firstpageselectedOperator == String.Empty)
                {
                    firstpageselectedOperator = StorageManager.ReadFromSettings(StorageManager.eSettingType.FIRSTPAGESELECTEDOPERATOR);
                }
            }
            catch (System.Exception exc)
            {
                HTCDebug.LogReg("exc.Msg {0} ", exc.Message);
            }
            HTCDebug.LogReg("[Application_Launching]-");
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            HTCDebug.LogReg("[Application_Activated]+");
            try
            {
                HTC.Shell.Registry.HTCRegistry registry = new HTC.Shell.Registry.HTCRegistry("ConnectionSetup");
                if (registry != null)
                {
                    registry.IsHTCDevice(HTC.Shell.Registry.HTCRegistry.ACTION_TYPE.CHECK_REGISTRY_ONLY);
                }
                // Each field is loaded from storage only when empty. If the process was kept alive
                // while in the background, the in-memory values are kept and storage is ignored.
                // Missing keys come back as String.Empty.
                if (selectedCountry == String.Empty)
                {
                    selectedCountry = StorageManager.ReadFromSettings(StorageManager.eSettingType.COUNTRY);
                }

                if (selectedOperator == String.Empty)
                {
                    selectedOperator = StorageManager.ReadFromSettings(StorageManager.eSettingType.OPERATOR);
                }
                if (operatorType == String.Empty)
                {
                    operatorType = StorageManager.ReadFromSettings(StorageManager.eSettingType.OPERATORTYPE);
                }
                if (IMSI == String.Empty)
                {
                    IMSI = StorageManager.ReadFromSettings(StorageManager.eSettingType.IMSI);
                }
                if (firstpageselectedOperator == String.Empty)
                {
                    firstpageselectedOperator = StorageManager.ReadFromSettings(StorageManager.eSettingType.FIRSTPAGESELECTEDOPERATOR);
                }
                if (MCCMNC == String.Empty)
                {
                    MCCMNC = StorageManager.ReadFromSettings(StorageManager.eSettingType.MCCMNC);
                }
            }
            catch (System.Exception exc)
            {
                HTCDebug.LogReg("exc.Msg {0} ", exc.Message);
            }
            HTCDebug.LogReg("[Application_Activated]-");
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            HTCDebug.LogReg("[Application_Deactivated]+");
            try
            {
                // All six values are saved here so Application_Activated can restore them if the
                // process was torn down while in the background. Each WriteToSettings call saves
                // the store on its own, so a failure partway leaves the earlier keys written.
                StorageManager.WriteToSettings(StorageManager.eSettingType.COUNTRY, selectedCountry);
                StorageManager.WriteToSettings(StorageManager.eSettingType.OPERATOR, selectedOperator);
                StorageManager.WriteToSettings(StorageManager.eSettingType.OPERATORTYPE, operatorType);
                StorageManager.WriteToSettings(StorageManager.eSettingType.IMSI, IMSI);
                StorageManager.WriteToSettings(StorageManager.eSettingType.FIRSTPAGESELECTEDOPERATOR, firstpageselectedOperator);
                StorageManager.WriteToSettings(StorageManager.eSettingType.MCCMNC, MCCMNC);
            }
            catch (System.Exception exc)
            {
                HTCDebug.LogReg("Msg: {0}", exc.Message);
                HTCDebug.LogReg("Exception: {0}", exc.ToString());
            }
            HTCDebug.LogReg("[Application_Deactivated]-");
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            HTCDebug.LogReg("[Application_Closing]+");
            try
            {
                // Country, operator, operator type, IMSI and the first-page operator are cleared.
                // Then only the first-page operator and MCCMNC are written back, so these two are
                // all that carry over to the next launch.
                StorageManager.ClearStorage();			
                StorageManager.WriteToSettings(StorageManager.eSettingType.FIRSTPAGESELECTEDOPERATOR, firstpageselectedOperator);
                StorageManager.WriteToSettings(StorageManager.eSettingType.MCCMNC, MCCMNC);
            }
            catch (System.Exception exc)
            {
                HTCDebug.LogReg("Msg: {0}", exc.Message);
                HTCDebug.LogReg("Exception: {0}", exc.ToString());
            }
            HTCDebug.LogReg("[Application_Closing]-");
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
            else
            {
                // Marking the exception handled keeps the app running instead of terminating. The
                // user sees the message and stack trace.
                e.Handled = true;
                MessageBox.Show(e.ExceptionObject.Message + System.Environment.NewLine + e.ExceptionObject.StackTrace, "Error", MessageBoxButton.OK);		
            }

			
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
	       	HTCDebug.LogReg("[InitializePhoneApplication]+");
			
            // Guard flag; it is set only after the frame and handlers are attached, so an
            // exception above leaves it false.
            if (phoneApplicationInitialized)
        	{
				HTCDebug.LogReg("phoneApplicationInitialized true");
                return;
	        }		
			
			try
			{
			    // Create the frame but don't set it as RootVisual yet; this allows the splash
	            // screen to remain active until the application is ready to render.
	            RootFrame = new OrientationFrame();
	            // RootVisual is assigned on the first navigation, so the splash screen stays up
	            // until a page is ready.
	            RootFrame.Navigated += CompleteInitializePhoneApplication;

				// Handle navigation failures
	            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

	            // Ensure we don't initialize again
	            phoneApplicationInitialized = true;
			}
			catch (Exception exc)
			{
                HTCDebug.LogReg("exc.Msg {0} ", exc.Message);
			}
	        HTCDebug.LogReg("[InitializePhoneApplication]-");
		}       

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        #region String mapping

        // String mapping, LCID to MCC
        public static string MappingLCID2MCC(string LCID)
        {
            // The table is loaded from the package on every call; nothing is cached.
            XElement xel = XElement.Load("LCNAMELCIDTable.xml");

            IEnumerable<String> idref =
                from c in xel.Elements("CultureLanguageItem")
                where c.Element("LCID").Value == LCID
                select c.Element("MCC").Value;

            // If several items match, the last one wins. If none match, the result is
            // string.Empty. An item without an LCID or MCC element throws NullReferenceException.
            string ret = string.Empty;
            foreach (string mcc in idref)
                ret = mcc;
            return ret;
        }

        // String mapping, LCName to LCID
        public static string MappingLCName2LCID(string LCName)
        {
            XElement xel = XElement.Load("LCNAMELCIDTable.xml");

            IEnumerable<String> idref =
                from c in xel.Elements("CultureLanguageItem")
                where c.Element("CultureLanguageName").Value == LCName
                select c.Element("LCID").Value;

            // As above, the last match wins and no match gives string.Empty.
            string ret = string.Empty;
            foreach (string lcid in idref)
                ret = lcid;
            return ret;
        }


        #endregion
    }
}
