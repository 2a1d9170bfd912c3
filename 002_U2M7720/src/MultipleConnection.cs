/*
 * Detects the SIM's network codes, finds the operator or operators for it and applies connection
 * settings for the chosen one. After the first layout pass, a worker thread reads MCC, MNC, IMSI
 * and CID from the radio layer and stores them in static and App-wide fields. It then hands
 * control back to the UI thread, which builds the country list and fills the country and operator
 * buttons. The "param" query value selects OOBE, SIM-swap or manual mode: in OOBE or SIM-swap mode
 * a single operator starts provisioning at once, otherwise the user starts it with OK.
 * Provisioning calls DoProvision once, then a half-second DispatcherTimer waits a fixed number of
 * ticks before opening the finished page, and the back key asks for confirmation while that timer
 * runs. A separate five-step state machine sends operator XML to a COM provisioning object one
 * step per call, sharing the m_strXML buffer between its loaders and appliers.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using HTC.Shell.FileAccess;
using System.Threading;
using Microsoft.Phone.Shell;
using HTC.Shell.Registry;
using System.Diagnostics;
using HTC.Common.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.InteropServices;
using System.Collections.ObjectModel;

namespace U2M7720
{
    public partial class MultipleConnection : PhoneApplicationPage
    {
        /// <summary>
        /// Static, so these values outlive one page instance and are shared by every instance and
        /// by the nested collection classes. InitialShowedData fills them on a worker thread.
        /// </summary>
        private static string g_Mcc = String.Empty;
        private static string g_Mnc = String.Empty;
        private static string g_IMSI = String.Empty;
        private static string g_CID = String.Empty;
        private static string g_CurrentCountry = String.Empty;
        /// <summary>
        /// Rises by one for each operator every time an OperatorDataCollection is built and is not
        /// reset here, so it counts across all constructions rather than for one list.
        /// </summary>
        private static uint g_OperatorNum = 0;
        /// <summary>
        /// Default operator name: the first entry of App.g_OperatorItemCollection as copied by
        /// OperatorDataCollection. It is used in place of App.selectedOperator wherever that is
        /// empty.
        /// </summary>
        private static string g_SelectOperator = String.Empty;
        /// <summary>
        /// Locale ID kept as four hex digits without the "0x" prefix, e.g. "0409", and passed to
        /// CCountryItemCollection.
        /// </summary>
        private static string g_LocalID = String.Empty;

        /// <summary>
        /// Current step of the Provision_Process state machine. Unknown means no run is in
        /// progress, and FinishProv puts it back there.
        /// </summary>
        private ProvisionStateType g_ProvisionState = ProvisionStateType.ProvisionState_Unknown;
        /// <summary>
        /// Guards PhoneApplicationPage_LayoutUpdated, which fires on every layout pass, so the
        /// device query thread starts only once per page instance.
        /// </summary>
        private bool m_FirstLaunch = true;

        /// <summary>
        /// Scratch buffer shared by all five Load*XML methods and their Get* callers. Each loader
        /// clears and refills it, and the caller sends exactly that text to the COM object, so a
        /// loader must run right before its use.
        /// </summary>
        private string m_strXML = String.Empty;
        public GetDeviceInfo m_GetInfo;
        /// <summary>
        /// Plays the rotation animation in MultipleConnectionPageOrientedChanged.
        /// </summary>
        HTC.Common.Controls.OrientationChangeEffect OriChange = new HTC.Common.Controls.OrientationChangeEffect();

        private bool contentLoaded;

        public enum UserPressKeyType : int
        {
            UnKnowKey = 0xff,
            BackKey = 0,
            HomeKey = 1,
            SearchKey = 2,
        };

        /// <summary>
        /// Step order of Provision_Process: values 0 through 5 run in ascending order, one step per
        /// call, and Unknown (0xff) lies outside that range as the idle marker.
        /// </summary>
        public enum ProvisionStateType : int
        {
            ProvisionState_Unknown = 0xff,
            ProvisionState_GetCIDProvision = 0,
            ProvisionState_GetCurrentClear = 1,
            ProvisionState_GetNewSet = 2,
            ProvisionState_GetCurCustClear = 3,
            ProvisionState_GetNewCustSet = 4,
            ProvisionState_ProvisionFinished = 5,
        };

        /// <summary>
        /// Created in code by InitializeCommonControl rather than in XAML, so they are null until
        /// it runs. Both start hidden and disabled, and UpdateControl makes them visible.
        /// </summary>
        HTC.Common.Controls.CompCtrlSelectButton CompCtrlCountryButton;
        HTC.Common.Controls.CompCtrlSelectButton CompCtrlOperatorButton;
        //here use to distinguish Provisioning or only do countryListBox to OperatorPage check.
        bool IsProvisioning=false;
        /// <summary>
        /// Ticks counted by ProvisioningTimer_Tick2 since SetProvisioningTimer last set it to 0.
        /// </summary>
        private int m_TimerCount;
        /// <summary>
        /// Null when no run is active: callers create a new DispatcherTimer before each
        /// SetProvisioningTimer call, and FinishProv stops and drops it. OnBackKeyPress treats a
        /// non-null, enabled timer as provisioning in progress.
        /// </summary>
        private DispatcherTimer ProvisioningTimer;


        public MultipleConnection()
        {
            // Setup order matters: _InitializeComponent binds the named XAML elements that every
            // following Initialize* call touches. InitializeApplicationBar creates the bar that
            // button_ok_Click and UpdateControl later change. Any exception skips the remaining
            // steps and is only logged.
            HTCDebug.LogReg("[MultipleConnection]+");
            try
            {
                _InitializeComponent();

                InitializeCommonControl();
                InitializeApplicationBar();
                InitializePageString();
                InitializeScreenLayoutSetting();

                SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                OrientationChanged += MultipleConnectionPageOrientedChanged;

                SolidColorBrush background = (SolidColorBrush)Resources["PhoneBackgroundBrush"];
                // Mean of the theme background's RGB channels: white (255,255,255) gives 255 and
                // counts as bright, black gives 0 and counts as dark. The page then paints its own
                // light or dark gray fill instead of the theme brush.
                Boolean isBrightTheme = (background.Color.R + background.Color.G + background.Color.B) / 3.0 >= 127.5;

                LayoutRoot.Background = isBrightTheme ? new SolidColorBrush(Color.FromArgb(255, 0xde, 0xdf, 0xde)) : new SolidColorBrush(Color.FromArgb(255, 0x18, 0x1c, 0x18));
                // Records the starting orientation so MultipleConnectionPageOrientedChanged
                // animates only when the orientation differs from the last one stored in
                // App.prePageOriented.
                App.prePageOriented = Orientation;
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[MultipleConnection]-");
        }

        /// <summary>
        /// Loads the page XAML once. contentLoaded makes repeated calls a no-op, so the FindName
        /// lookups bind the element fields only on the first call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void _InitializeComponent()
        {
            if (contentLoaded)
                return;

            contentLoaded = true;
            Application.LoadComponent(this, new Uri("/U2M7720;component/MultipleConnection.xaml", UriKind.Relative));

            LayoutRoot = (Canvas)FindName("LayoutRoot");
            LayoutSubRoot = (Canvas)FindName("LayoutSubRoot");
            LayoutRoot1 = (Grid)FindName("LayoutRoot1");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
            ContentGrid = (Grid)FindName("ContentGrid");
            ConnectionDescriptionCanvas = (Canvas)FindName("ConnectionDescriptionCanvas");
            StackPanel1 = (StackPanel)FindName("StackPanel1");
            MultiOperatorsDescription = (TextBlock)FindName("MultiOperatorsDescription");
            ConnectionDescription = (TextBlock)FindName("ConnectionDescription");
            ConfigureOperator = (TextBlock)FindName("ConfigureOperator");
            ConfigFinished = (TextBlock)FindName("ConfigFinished");
            ConnectionSettingCanvas = (Canvas)FindName("ConnectionSettingCanvas");
            progressbar = (ProgressBar)FindName("progressbar");
            LoadingProgressbar = (ProgressBar)FindName("LoadingProgressbar");
            LoadingDiscript = (TextBlock)FindName("LoadingDiscript");
            ContinueDiscriptionCanvas = (Canvas)FindName("ContinueDiscriptionCanvas");
            ContinueDiscription = (TextBlock)FindName("ContinueDiscription");
            DiscriptionCanvas = (Canvas)FindName("DiscriptionCanvas");
            RestartDevice = (TextBlock)FindName("RestartDevice");
            NotConsistent = (TextBlock)FindName("NotConsistent");
            ButtonAreaCanvas = (Canvas)FindName("ButtonAreaCanvas");
            ButtonRect = (Rectangle)FindName("ButtonRect");
            Later = (Button)FindName("Later");
            Restart = (Button)FindName("Restart");
            Done = (Button)FindName("Done");
        }

        /// <summary>
        /// Ends the application through XNA's Game.Exit on a new QUIT instance. Done_Click,
        /// Later_Click, OnBackKeyPress and GetOperatorbyLaunchMode use the same pattern.
        /// </summary>
        private void button_exit_Click(object sender, EventArgs e)
        {
            HTCDebug.LogReg("[button_exit_Click]+");

            try
            {
                // QUIT
                QUIT qt = new QUIT();
                qt.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }

            HTCDebug.LogReg("[button_exit_Click]-");
        }

        // when the user clicks the OK button, connection settings will be applied
        private void button_ok_Click(object sender, EventArgs e)
        {
            // Starts provisioning after the user confirms. It locks both selection buttons, runs
            // SetProvisioningTimer on a fresh timer and saves the operator that was provisioned.
            // The SIM check only decides whether the multi-operator text is hidden; the buttons
            // are disabled either way.
            HTCDebug.LogReg("[button_ok_Click]+");

            try
            {
                ConfigureOperator.Visibility = Visibility.Visible;
                ConnectionDescription.Visibility = Visibility.Collapsed;
                progressbar.Visibility = Visibility.Visible;
                progressbar.IsIndeterminate= true;
                // Hiding the bar removes OK, so a second press cannot start another run on top of
                // this one.
                ApplicationBar.IsVisible = false;

                if (CheckSIMcardIn())
                {
                    MultiOperatorsDescription.Visibility = Visibility.Collapsed;
                    progressbar.Visibility = Visibility.Visible;
                    CompCtrlCountryButton.IsEnabled = false;
                    CompCtrlOperatorButton.IsEnabled = false;
                }
                else
                {
                    CompCtrlCountryButton.IsEnabled = false;
                    CompCtrlOperatorButton.IsEnabled = false;
                }

                // A new timer for each run; SetProvisioningTimer calls DoProvision and then counts
                // ticks on it.
                ProvisioningTimer = new DispatcherTimer();
                if (ProvisioningTimer != null)
                {
                   SetProvisioningTimer();
                }

                // Same fallback as SetProvisioningTimer: with no explicit choice the default
                // g_SelectOperator is used, so the saved value matches what was provisioned.
                // InitialShowedData reads it back when the MCC and MNC are unchanged.
                if (App.selectedOperator == String.Empty)
                    App.selectedOperator = g_SelectOperator;

               StorageManager.WriteToSettings(StorageManager.eSettingType.PROVISIONOPERATOR,
                                      App.selectedOperator);
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }

            HTCDebug.LogReg("[button_ok_Click]-");
        }


        // Check if SIM card has been changed 
        private Boolean CheckSIMcardchanged()
        {
            return false;
        }

        // Check if SIM card has been in.
        private Boolean CheckSIMcardIn()
        {
            if (g_IMSI == String.Empty)
            {
                return false;
            }
            return true;
        }


        // Check if user has presses device key 
        private UserPressKeyType CheckUserPressKeyType()
        {
            return UserPressKeyType.UnKnowKey;
        }

        // Connection setting finished
        private void ConnectionSettingFinished()
        {
            HTCDebug.LogReg("[ConnectionSettingFinished]+");
            try
            {

   
                // Reached from ProvisioningTimer_Tick2 after FinishProv and from
                // ProvisioningTimer_Tick. A navigation error is only logged, and the page stays.
                NavigationService.Navigate(new Uri("/CSFinishedPage.xaml", UriKind.Relative));
      

            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[ConnectionSettingFinished]-");
        }


        private void Done_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Done_Click]+");

            try
            {
                // QUIT
                QUIT qt = new QUIT();
                qt.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }

            HTCDebug.LogReg("[Done_Click]-");
        }


        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            
            // A running timer means provisioning is still in progress. OK exits the whole
            // application, while Cancel sets e.Cancel so the page stays. Without a timer, or after
            // FinishProv dropped it, back navigation goes ahead with no prompt.
            if (ProvisioningTimer!=null && ProvisioningTimer.IsEnabled)
            {
                // Cancle configure and show Leave message
                if (MessageBox.Show(LocalizedStrings.GetResourceString("AutoTranslated_ProvisionWarning1") +"\n\n"+ LocalizedStrings.GetResourceString("AutoTranslated_ProvisionWarning2"), LocalizedStrings.GetResourceString("AutoTranslated_Waring"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    //QUIT
                    QUIT qt = new QUIT();
                    qt.Exit();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            base.OnBackKeyPress(e);           
            
            
        }
        /// <summary>
        /// Subclass of XNA's Game with no members of its own. Creating one only gives access to
        /// Game.Exit, which the exit handlers call to end the application.
        /// </summary>
        public class QUIT : Microsoft.Xna.Framework.Game
        {
            public QUIT()
            {
            }

        }

        /// <summary>
        /// Ends a provisioning run. It returns the state to Unknown, stops the timer, detaches
        /// ProvisioningTimer_Tick2 and drops the reference, so OnBackKeyPress stops prompting and a
        /// later run starts on a clean timer. The log line prints the Finished value as a label,
        /// not the state it clears.
        /// </summary>
        private void FinishProv()
        {
            try
            {
                HTCDebug.LogReg("Provision State:{0}\n", ProvisionStateType.ProvisionState_ProvisionFinished);
                g_ProvisionState = ProvisionStateType.ProvisionState_Unknown;
                if (ProvisioningTimer != null)
                {
                    ProvisioningTimer.Stop ();
                    ProvisioningTimer.Tick -= ProvisioningTimer_Tick2;
                    ProvisioningTimer = null;
                }
                if (IsProvisioning)
                    IsProvisioning = false;

                progressbar.Visibility = Visibility.Collapsed;
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
        }

        /// <summary>
        /// One provisioning step: LoadCIDProvisionXML fills m_strXML from the CID, then the COM DLL
        /// is registered and the XML is handed to DMProvisionXML with its character count. Returns
        /// true only when the XML was found and no call threw. An empty XML skips the COM work
        /// entirely.
        /// </summary>
        private bool GetCIDProvision()
        {
            HTCDebug.LogReg("[GetCIDProvision]+");

            Boolean ret = false;
            if (LoadCIDProvisionXML())
            {
                try
                {
                    ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.

                    // The XML is wrapped in a StringBuilder for the COM call, and xmllen is its
                    // length in characters, e.g. 120 for a 120-character document.
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();

                    long xmllen = m_strXML.Length;
                    HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, xmllen);
                    ret = true;

                }
                catch (Exception exp)
                {   
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", exp.ToString());
                }
            }
            HTCDebug.LogReg("[GetCIDProvision]-");
            return ret;
        }


        /// <summary>
        /// Same steps and result as GetCIDProvision, using the customization-clear XML from
        /// LoadCurCustXML, which needs no operator name.
        /// </summary>
        private bool GetCurCustClear()
        {
            HTCDebug.LogReg("[GetCurCustClear]+");
            Boolean ret = false;
            if (LoadCurCustXML())
            {
                try
                {
                     ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.

                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();

                    long xmllen = m_strXML.Length;
                   
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, xmllen);

                    ret = true;
                }
                catch (Exception exp)
                {   
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", exp.ToString());
                }
            }

            HTCDebug.LogReg("[GetCurCustClear]-");
            return ret;
        }


        /// <summary>
        /// Same steps and result as GetCIDProvision, using the connection-clear XML for the chosen
        /// operator from LoadCurrentClearXML.
        /// </summary>
        private bool GetCurrentClear()
        {
            HTCDebug.LogReg("[GetCurrentClear]+");
            Boolean ret = false;
            if (LoadCurrentClearXML())
            {
                try
                {
   
                    ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.

                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();

                    long xmllen = m_strXML.Length;
                    HTCDebug.LogReg("m_strXML:{0}", m_strXML); 

                    ObjProvDev.DMProvisionXML(ProvXMLFile, xmllen);

                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", exp.ToString());
                }
            }

            HTCDebug.LogReg("[GetCurrentClear]-");
            return ret;
        }


        /// <summary>
        /// Same steps and result as GetCIDProvision, using the customization XML for the chosen
        /// operator from LoadNewCustXML.
        /// </summary>
        private bool GetNewCustSet()
        {
            HTCDebug.LogReg("[GetNewCustSet]+");

            Boolean ret = false;

            if (LoadNewCustXML())
            {
                try
                {
                    ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.

                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();

                    long xmllen = m_strXML.Length;
                 
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, xmllen);
            

                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", exp.ToString());
                }
            }
            HTCDebug.LogReg("[GetNewCustSet]-");
            return ret;
        }

        /// <summary>
        /// Same steps and result as GetCIDProvision, using the connection XML for the chosen
        /// operator from LoadNewSetXML.
        /// </summary>
        private bool GetNewSet()
        {
            HTCDebug.LogReg("[GetNewSet]+");

            Boolean ret = false;

            if (LoadNewSetXML())
            {
                try
                {
                    ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.

                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();

                    long xmllen = m_strXML.Length;
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);

                    ObjProvDev.DMProvisionXML(ProvXMLFile, xmllen);
  
                    ret = true;
                }
                catch (Exception exp)
                {

                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", exp.ToString());
                }
            }
            HTCDebug.LogReg("[GetNewSet]-");
            return ret;
        }

        /// <summary>
        /// Fills App.g_OperatorItemCollection for the SIM's IMSI according to the launch mode, then
        /// sets up the page for one or many operators. Returns false only after showing the
        /// no-operator warning and exiting. Otherwise it returns true, also when it navigated
        /// straight to the finished page or caught an exception.
        /// </summary>
        private bool GetOperatorbyLaunchMode()
        {
            HTCDebug.LogReg("[GetOperatorbyLaunchMode]+");



            Boolean ret = true;
            try
            {

                string LaunchMode = "MANUAL";
                // Only "OOBE" and "SIMSWAP" are kept, and any other value becomes "MANUAL". A
                // missing "param" leaves LaunchMode null, which also falls to the manual branch.
                // Trace: "?param=SIMSWAP" gives the SIM-change list, while "?param=XYZ" and no
                // param both give the manual list.
                if (NavigationContext.QueryString.TryGetValue("param", out LaunchMode) && (LaunchMode != "OOBE") && (LaunchMode != "SIMSWAP"))
                    LaunchMode = "MANUAL";


                if (LaunchMode == "OOBE" || LaunchMode == "SIMSWAP")
                {
                    if (LaunchMode == "OOBE")
                    {
                        App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(g_IMSI, eLaunchModeType.LAUNCHMODE_OOBE);
                        HTCDebug.LogReg("[LaunchMode == OOBE]");

                        // With NoUI set after the OOBE lookup, the page skips every choice and
                        // goes straight to the finished page without starting provisioning here.
                        if (App.g_CountryItemCollection.NoUI)
                        {
                            HTCDebug.LogReg("[GetOperatorbyLaunchMode]OOBE and SkipUI, done directly");
                            NavigationService.Navigate(new Uri("/CSFinishedPage.xaml", UriKind.Relative));
                            return ret;

                        }



                    }
                    if (LaunchMode == "SIMSWAP")
                    {
                        App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(g_IMSI, eLaunchModeType.LAUNCHMODE_SIMCHANGE);
                        HTCDebug.LogReg("[LaunchMode == SIMSWAP]");
                    }

                    // An empty list for this mode ends the application after the warning.
                    // Returning false keeps SetCountryOperatorBtnwithSIMCard from filling the
                    // buttons.
                    if (App.g_OperatorItemCollection.Count == 0)
                    {
                        MessageBox.Show(LocalizedStrings.GetResourceString("AutoTranslated_NoOperatorinDBWarning"), LocalizedStrings.GetResourceString("AutoTranslated_Waring"), MessageBoxButton.OK);
                        QUIT qt = new QUIT();
                        qt.Exit();
                        return false;
                    }



                    // Building the collection copies App.g_OperatorItemCollection and, as a side
                    // effect, sets g_SelectOperator to its first name. Its Count is therefore the
                    // number of operators found for this SIM.
                    OperatorDataCollection SIMCardOperatorCollection = new OperatorDataCollection();
                    if ( SIMCardOperatorCollection!=null )
                    {

                        // Exactly one operator in OOBE or SIM-swap mode starts provisioning
                        // without waiting for OK, using the same steps as button_ok_Click. With
                        // two or more operators, the bar with OK and Exit is shown instead.
                        if ( SIMCardOperatorCollection.Count==1)
                        {
                            MultiOperatorsDescription.Visibility = Visibility.Collapsed;
                            ConnectionDescription.Visibility = Visibility.Collapsed;
                            ConfigureOperator.Visibility = Visibility.Visible;
                            ButtonAreaCanvas.Visibility=Visibility.Collapsed;
                            progressbar.Visibility = Visibility.Visible;


                            CompCtrlCountryButton.IsEnabled = false;
                            CompCtrlOperatorButton.IsEnabled = false;

                            ProvisioningTimer = new DispatcherTimer();
                            if (ProvisioningTimer != null)
                            {
                                 SetProvisioningTimer();
                            }

                            if (App.selectedOperator == String.Empty)
                                App.selectedOperator = g_SelectOperator;

                           StorageManager.WriteToSettings(StorageManager.eSettingType.PROVISIONOPERATOR,
                                      App.selectedOperator);


                        }
                        else 
                        {
                             // If there are more than one Operator , show the menu bar.
                            ApplicationBar.IsVisible = true;
                        }

                    }


                }
                else
                {

                    // Manual mode never starts provisioning by itself. It only switches the
                    // description text for a single operator and always shows the bar, so the user
                    // has to press OK.
                    App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(g_IMSI, eLaunchModeType.LAUNCHMODE_MANUAL);
                    HTCDebug.LogReg("[LaunchMode == MANUAL]");

                    if (App.g_OperatorItemCollection.Count == 0)
                    {
                        MessageBox.Show(LocalizedStrings.GetResourceString("AutoTranslated_NoOperatorinDBWarning"), LocalizedStrings.GetResourceString("AutoTranslated_Waring"), MessageBoxButton.OK);
                        QUIT qt = new QUIT();
                        qt.Exit();
                        return false;
                    }

                    OperatorDataCollection SIMCardOperatorCollection = new OperatorDataCollection();
                    if (SIMCardOperatorCollection != null)
                    {
                                                // SIM Card Operator Only one
                        if ( SIMCardOperatorCollection.Count==1)
                        {
                            MultiOperatorsDescription.Text = LocalizedStrings.GetResourceString("AutoTranslated_SingleOperator");
                        }
                    }

                    ApplicationBar.IsVisible = true;

                }




            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[GetOperatorbyLaunchMode]-");
            return ret;



        }


        // Handle event of user press device key, stop configure and go directly.
        private void HandleUserPressKey()
        {
            HTCDebug.LogReg("[HandleUserPressKey]+");
            try
            {
                switch (this.CheckUserPressKeyType())
                {
                    case UserPressKeyType.SearchKey: // fall through..
                    case UserPressKeyType.BackKey: // fall through..
                    case UserPressKeyType.HomeKey:
                    default:
                        break;
                }


            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[HandleUserPressKey]-");
        }


        /// <summary>
        /// Builds the bar hidden, with OK and Exit buttons. GetOperatorbyLaunchMode or
        /// InitializeListboxItems shows it later, and OK hides it again when provisioning starts.
        /// UpdateControl adds the About and Manual select menu items afterwards.
        /// </summary>
        private void InitializeApplicationBar()
        {
            HTCDebug.LogReg("[InitializeApplicationBar]+");
            try
            {
 
                ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();
                ApplicationBar.IsVisible = false;
                ApplicationBar.IsMenuEnabled = true;
                ApplicationBar.Opacity = 1.0;

                ApplicationBarIconButton btnok = new ApplicationBarIconButton(new Uri("/Res/Generic/images/check.png", UriKind.Relative))
                {
                    Text = LocalizedStrings.GetResourceString("AutoTranslated_ok")
                    //ok
                };

                btnok.Click += button_ok_Click;



                ApplicationBarIconButton btnexit = new ApplicationBarIconButton(new Uri("/Res/Generic/images/close.png", UriKind.Relative))
                {
                    Text = LocalizedStrings.GetResourceString("AutoTranslated_exit")
                    // Exit
                };

                btnexit.Click += button_exit_Click;

                // Add

                ApplicationBar.Buttons.Add(btnok);
                ApplicationBar.Buttons.Add(btnexit);


            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[InitializeApplicationBar]-");
        }


        /// <summary>
        /// Adds the country and operator select buttons to StackPanel1 in that order, hidden and
        /// disabled. Their click handlers open CountryPage and OperatorPage.
        /// </summary>
        private void InitializeCommonControl()
        {
            HTCDebug.LogReg("[InitializeCommonControl]+");

            try
            {
                StackPanel1.Width = 780;

                CompCtrlCountryButton = new CompCtrlSelectButton();
                CompCtrlCountryButton.SetSubText(LocalizedStrings.GetResourceString("AutoTranslated_CountryLabel"));
                CompCtrlCountryButton.Click += OnCountryButton_Click;
                CompCtrlCountryButton.HorizontalAlignment = HorizontalAlignment.Left;
                CompCtrlCountryButton.IsEnabled = false;
                CompCtrlCountryButton.Visibility = Visibility.Collapsed;
                StackPanel1.Children.Add(CompCtrlCountryButton);

                CompCtrlOperatorButton = new CompCtrlSelectButton();
                CompCtrlOperatorButton.SetSubText(LocalizedStrings.GetResourceString("AutoTranslated_OperatorLabel"));
                CompCtrlOperatorButton.Click += OnOperatorButton_Click;
                CompCtrlOperatorButton.HorizontalAlignment = HorizontalAlignment.Left;
                CompCtrlOperatorButton.IsEnabled = false;
                CompCtrlOperatorButton.Visibility = Visibility.Collapsed;
                StackPanel1.Children.Add(CompCtrlOperatorButton);
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());

            }
            HTCDebug.LogReg("[InitializeCommonControl]-");
        }

        /// <summary>
        /// Makes the same single-versus-many decision as GetOperatorbyLaunchMode. One operator
        /// fills the buttons with g_CurrentCountry and the g_SelectOperator the collection has just
        /// set, then starts provisioning at once. The bar ends up visible in both cases.
        /// </summary>
        private void InitializeListboxItems()
        {
            HTCDebug.LogReg("[InitializeListboxItems]+");
            try
            {
                OperatorDataCollection SIMCardOperatorCollection = new OperatorDataCollection();
                if (SIMCardOperatorCollection != null)
                {

                    // If there isn't any Operator or only one Operator. Single operator directly do provisoning. 
                    if (SIMCardOperatorCollection.Count == 1)
                    {
                        MultiOperatorsDescription.Visibility = Visibility.Collapsed;
                        ConfigureOperator.Visibility = Visibility.Visible;
                        ButtonAreaCanvas.Visibility = Visibility.Collapsed;
                        progressbar.Visibility = Visibility.Visible;
                     
                        CompCtrlCountryButton.SetText(g_CurrentCountry);
                        CompCtrlOperatorButton.SetText(g_SelectOperator);
                        CompCtrlCountryButton.IsEnabled = false;
                        CompCtrlOperatorButton.IsEnabled = false;

                        ProvisioningTimer = new DispatcherTimer();
                        if (ProvisioningTimer != null)
                        {
                            SetProvisioningTimer();
                        }
                    }
                    else
                    {
                        // If there are more than one Operator , show the menu bar.
                        ApplicationBar.IsVisible = true;
                    }
                    ApplicationBar.IsVisible = true;
                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[InitializeListboxItems]-");
        }

        /// <summary>
        /// Loads every visible text from the localized resources; the page title is lower-cased.
        /// </summary>
        private void InitializePageString()
        {
            HTCDebug.LogReg("[InitializePageString]+");

            try
            {
                ApplicationTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle_SETTINGS");
                PageTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle").ToLower();
                ConfigureOperator.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigureOperator");
                ConfigFinished.Text =LocalizedStrings.GetResourceString("AutoTranslated_ConfigFinished");
                ContinueDiscription.Text=LocalizedStrings.GetResourceString("AutoTranslated_ConfigCon");
                RestartDevice.Text =LocalizedStrings.GetResourceString("AutoTranslated_RestartMessage");
                NotConsistent.Text =LocalizedStrings.GetResourceString("AutoTranslated_SelectNotSIM");
                Later.Content =LocalizedStrings.GetResourceString("AutoTranslated_Later");
                Restart.Content =LocalizedStrings.GetResourceString("AutoTranslated_Restart");
                Done.Content = LocalizedStrings.GetResourceString("AutoTranslated_Done");
                LoadingDiscript.Text =LocalizedStrings.GetResourceString("AutoTranslated_Loading");
                MultiOperatorsDescription.Text=LocalizedStrings.GetResourceString("AutoTranslated_MultiOperators");
                ConnectionDescription.Text=LocalizedStrings.GetResourceString("AutoTranslated_AppDescription");
                
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[InitializePageString]-");
        }

        /// <summary>
        /// Every result, progress and action element starts collapsed. button_ok_Click,
        /// GetOperatorbyLaunchMode and UpdateControl each reveal the ones their state needs.
        /// </summary>
        private void InitializeScreenLayoutSetting()
        {
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]+");

            try
            {

                //  We should hide these elements and show when user press OK button
                ConfigureOperator.Visibility = Visibility.Collapsed;
                ConfigFinished.Visibility = Visibility.Collapsed;
                NotConsistent.Visibility = Visibility.Collapsed;
                ContinueDiscriptionCanvas.Visibility = Visibility.Collapsed;
                DiscriptionCanvas.Visibility = Visibility.Collapsed;
                progressbar.Visibility = Visibility.Collapsed;
                Later.Visibility = Visibility.Collapsed;
                Restart.Visibility = Visibility.Collapsed;
                Done.Visibility = Visibility.Collapsed;
                ConnectionDescription.Visibility = Visibility.Collapsed;
                MultiOperatorsDescription.Visibility = Visibility.Collapsed;

            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]-");
        }

        /// <summary>
        /// Runs on the worker thread started by PhoneApplicationPage_LayoutUpdated. It touches only
        /// fields and App state and leaves all UI work to UpdateControl through the dispatcher.
        /// </summary>
        private void InitialShowedData()
        {
            // Fallback when the UI culture has no mapping. The value must keep the "0x" plus four
            // digits shape, because Substring(2, 4) takes exactly those four digits, e.g. "0x0409"
            // becomes "0409".
            g_LocalID = "0x0409";
            string lcid_name = string.Empty;
            lcid_name = App.MappingLCName2LCID(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

            if (lcid_name != string.Empty)
            {
                g_LocalID = lcid_name;
            }

            g_LocalID = g_LocalID.Substring(2, 4);

            m_GetInfo = new GetDeviceInfo();
            // GetRILInfo runs first; the MCC, MNC, IMSI and CID getters below then read from the
            // same GetDeviceInfo instance.
            m_GetInfo.GetRILInfo();

            g_Mcc = m_GetInfo.GetMccString();
            g_Mnc = m_GetInfo.GetMncString();
            // The IMSI doubles as the "SIM present" flag. CheckSIMcardIn treats an empty IMSI as
            // no SIM, and UpdateControl then leaves the loading screen as it is.
            g_IMSI = m_GetInfo.GetIMSIString();
            App.IMSI = g_IMSI;

            HTCDebug.LogReg("[InitialShowedData]App.MCCMNC={0}", App.MCCMNC);
            // App.MCCMNC holds the network code of the last run. Trace: stored "11122" with MCC
            // "111" and MNC "22" gives "11122", so the operator saved by button_ok_Click is
            // restored. MNC "33" gives "11133", which replaces the stored code and clears the
            // choice so the default operator applies. An empty stored code simply takes the new
            // one.
            if (App.MCCMNC != String.Empty)
            {
                if (App.MCCMNC != (g_Mcc + g_Mnc))
                {
                    App.MCCMNC = g_Mcc + g_Mnc;
                    App.selectedOperator = String.Empty;
                }
                else
                {
                    App.selectedOperator = StorageManager.ReadFromSettings(StorageManager.eSettingType.PROVISIONOPERATOR);
                }
            }
            else
            {
                App.MCCMNC = g_Mcc + g_Mnc;
            }

            // The CID chooses the XML for DoProvision and LoadCIDProvisionXML.
            g_CID = m_GetInfo.GetCIDString();

            HTCDebug.LogReg("[InitialShowedData]g_LocalID={0}, g_Mcc={1}, g_Mnc={2}, g_CID={3}, g_IMSI={4}", g_LocalID, g_Mcc, g_Mnc, g_CID, g_IMSI);

            // UpdateControl touches UI elements, so it is marshalled back to the dispatcher
            // thread from the worker thread that runs this method.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()  
            {
                HTCDebug.LogReg("[InitialShowedData]go UpdateControl");
                UpdateControl();
            });

        }


        // Check whether is was more than one operator in SIM card?
        private bool IsMultipleOperatorsfound()
        {
            return true;
        }

        // Check if need to reset device after configuration finished
        private bool IsNeedResetDevice()
        {
            return false;
        }


         /// <summary>
         /// Exits in the same way as Done_Click; nothing is saved first.
         /// </summary>
         private void Later_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Later_Click]+");

            try
            {
                // QUIT
                QUIT qt = new QUIT();
                qt.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }

            HTCDebug.LogReg("[Later_Click]-");
        }

        /// <summary>
        /// The XML depends only on g_CID. Clearing m_strXML first means a lookup that throws leaves
        /// it empty, so no step resends the previous step's XML. An empty result returns false.
        /// </summary>
        private bool LoadCIDProvisionXML()
        {
            HTCDebug.LogReg("[LoadCIDProvisionXML]+");

            Boolean ret = false;

            if (m_strXML != String.Empty)
            {
                m_strXML = String.Empty;
            }

            try
            {
                // read the settings by this calling
                m_strXML = App.g_CountryItemCollection.GetCIDXML(g_CID);

                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == String.Empty)
                {
                    // Get CID XML Fail 
                    HTCDebug.LogReg("m_strXML empty");
                }
                else
                {
                    ret = true;

                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }

            HTCDebug.LogReg("[LoadCIDProvisionXML]-");
            return ret;
        }

        /// <summary>
        /// Same contract as LoadCIDProvisionXML; this lookup takes neither an operator nor the CID.
        /// </summary>
        private bool LoadCurCustXML()
        {
            HTCDebug.LogReg("[LoadCurCustXML]+");

            Boolean ret = false;

            if (m_strXML != String.Empty)
            {
                m_strXML = String.Empty;
            }

            try
            {
                m_strXML = App.g_CountryItemCollection.GetCustClearProvXML();
                HTCDebug.LogReg("\n LoadCurCustXML: m_strXML:{0}", m_strXML);
                if (m_strXML == String.Empty)
                {
                    // Get Cust XML Fail 
                    HTCDebug.LogReg("m_strXML empty");
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[LoadCurCustXML]-");
            return ret;
        }

        /// <summary>
        /// Same contract as LoadCIDProvisionXML. The operator is App.selectedOperator, or
        /// g_SelectOperator while no choice is made: an empty selection after a network change
        /// therefore uses the first operator in the list.
        /// </summary>
        private bool LoadCurrentClearXML()
        {
            HTCDebug.LogReg("[LoadCurrentClearXML]+");

            Boolean ret = false;

            if (m_strXML != String.Empty)
            {
                m_strXML = String.Empty;
            }

            try
            {
                if (App.selectedOperator == String.Empty)
                    m_strXML = App.g_CountryItemCollection.GetConnClearProvXML( App.g_OperatorItemCollection,g_SelectOperator);
                else
                    m_strXML = App.g_CountryItemCollection.GetConnClearProvXML(App.g_OperatorItemCollection, App.selectedOperator);

                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == String.Empty)
                {
                    // Get Clear XML Fail 
                    HTCDebug.LogReg("m_strXML empty");
                }
                else
                {
                    ret = true;

                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }

            HTCDebug.LogReg("[LoadCurrentClearXML]-");
            return ret;
        }

        /// <summary>
        /// Same contract and operator fallback as LoadCurrentClearXML, using the customization
        /// lookup.
        /// </summary>
        private bool LoadNewCustXML()
        {
            HTCDebug.LogReg("[LoadNewCustXML]+");

            Boolean ret = false;

            if (m_strXML != String.Empty)
            {
                m_strXML = String.Empty;
            }

            try
            {
                if (App.selectedOperator == String.Empty)
                    m_strXML = App.g_CountryItemCollection.GetCustProvXML(App.g_OperatorItemCollection, g_SelectOperator);
                else
                    m_strXML = App.g_CountryItemCollection.GetCustProvXML(App.g_OperatorItemCollection, App.selectedOperator);

                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == String.Empty)
                {
                    // Get Cust XML Fail 
                    HTCDebug.LogReg("m_strXML empty");
                }
                else
                {
                    ret = true;

                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[LoadNewCustXML]-");
            return ret;
        }

        /// <summary>
        /// Same contract and operator fallback as LoadCurrentClearXML, using the connection lookup.
        /// </summary>
        private bool LoadNewSetXML()
        {
            HTCDebug.LogReg("[LoadNewSetXML]+");

            Boolean ret = false;

            if (m_strXML != String.Empty)
            {
                m_strXML = String.Empty;
            }

            try
            {
               
                if (App.selectedOperator == String.Empty)
                    m_strXML = App.g_CountryItemCollection.GetConnProvXML(App.g_OperatorItemCollection, g_SelectOperator);
                else
                    m_strXML = App.g_CountryItemCollection.GetConnProvXML(App.g_OperatorItemCollection, App.selectedOperator);

                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == String.Empty)
                {
                    // Get XML Fail 
                    HTCDebug.LogReg("m_strXML empty");
                }
                else
                {
                    ret = true;

                }

            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }


            HTCDebug.LogReg("[LoadNewSetXML]-");
            return ret;
        }

        /// <summary>
        /// Seeds the selection pages: the country comes from the MCC, and the operator from the
        /// current choice or the default. firstpageselectedOperator keeps a copy of that operator
        /// as it stood when leaving this page.
        /// </summary>
        private void manualSelect_Click(object sender, EventArgs e)
        {
            App.selectedCountry = App.g_CountryItemCollection.GetCountryName(g_Mcc);
            if (App.selectedOperator == String.Empty)
                App.selectedOperator = g_SelectOperator;

            App.firstpageselectedOperator = App.selectedOperator;


            NavigationService.Navigate(new Uri("/SelCountryOperator.xaml", UriKind.Relative));
        }

        // Adjust the LayoutRoot width and height for screen orientation change
        public void MultipleConnectionPageOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            // App.prePageOriented is shared through App, so the effect runs only on a real change.
            // The size and position updates below run on every call.
            if (App.prePageOriented != e.Orientation)
            {
                App.prePageOriented = e.Orientation;
                OriChange.StartEffect(LayoutRoot, LayoutSubRoot, e.Orientation.ToString());
            }

            // Any landscape value uses the 800 by 480 layout with the button row at top 253/254.
            // Every other value, including portrait, uses 480 by 800 with the row at 570/571. The
            // text blocks get width 630 or 440, and the select buttons adjust themselves.
            if (e.Orientation == PageOrientation.Landscape || e.Orientation == PageOrientation.LandscapeLeft || e.Orientation == PageOrientation.LandscapeRight)
            {
                LayoutRoot.Width = 800;
                LayoutRoot.Height = 480;
                Canvas.SetTop(ButtonRect, 253);
                Canvas.SetTop(Later,254);
                Canvas.SetTop(Restart,254);
                Canvas.SetTop(Done,254);

                progressbar.Width = 734;
                ButtonRect.Width = 800;
                MultiOperatorsDescription.Width = 630;
                ConnectionDescription.Width=630;
                ConfigureOperator.Width = 630;
                ConfigFinished.Width = 630;

                CompCtrlCountryButton.OnOrientedChanged(sender, e);
                CompCtrlOperatorButton.OnOrientedChanged(sender, e);
            }
            else
            {

                LayoutRoot.Width = 480;
                LayoutRoot.Height = 800;
                Canvas.SetTop(ButtonRect, 570);
                Canvas.SetTop(Later, 571);
                Canvas.SetTop(Restart, 571);
                Canvas.SetTop(Done, 571);
                progressbar.Width = 414;
                ButtonRect.Width = 480;
                MultiOperatorsDescription.Width = 440;
                ConnectionDescription.Width = 440;
                ConfigureOperator.Width = 440;
                ConfigFinished.Width = 440;
                CompCtrlCountryButton.OnOrientedChanged(sender, e);
                CompCtrlOperatorButton.OnOrientedChanged(sender, e);
            }
        }


        // Show about info
        private void OnaboutMenuItem_Click(Object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/VersionInfoPage.xaml", UriKind.Relative));
        }
        /// <summary>
        /// Fills App.selectedCountry and App.selectedOperator only while they are empty, so an
        /// earlier choice survives. OnOperatorButton_Click does the same before opening the
        /// operator page.
        /// </summary>
        private void OnCountryButton_Click(object sender, EventArgs e)
        {
            if (App.selectedCountry == String.Empty)
                App.selectedCountry = g_CurrentCountry;

            if (App.selectedOperator == String.Empty)
                App.selectedOperator = g_SelectOperator;

            NavigationService.Navigate(new Uri("/CountryPage.xaml", UriKind.Relative));


        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            HTCDebug.LogReg("[OnNavigatedFrom]+");

            base.OnNavigatedFrom(e);

            // Set on every departure from this page, whichever page comes next.
            App.operatorType = "GetByIMSI";
            HTCDebug.LogReg("[OnNavigatedFrom]-");
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            HTCDebug.LogReg("[OnNavigatedTo]+");
            base.OnNavigatedTo(e);
 
            try
            {
                // On the first navigation the country list is usually not built yet, so this
                // returns without doing anything and UpdateControl fills in the buttons later.
                // When returning from the selection pages, the list exists and the buttons are
                // refreshed here.
                if (App.g_CountryItemCollection != null)
                {
                    if (App.g_CountryItemCollection.Count == 0)
                    {
                        return;
                    }

                    // Without a SIM the buttons keep whatever state they had.
                    if (CheckSIMcardIn())
                    {
                        SetCountryOperatorBtnwithSIMCard();
                    }
                }
  
	        }catch (Exception exp)
            {
                HTCDebug.LogReg("[OnNavigatedTo]Msg: {0}", exp.Message);
                HTCDebug.LogReg("[OnNavigatedTo]Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[OnNavigatedTo]-");
        }


        private void OnOperatorButton_Click(object sender, EventArgs e)
        {
             if (App.selectedCountry == String.Empty)
                App.selectedCountry = g_CurrentCountry;

             if (App.selectedOperator == String.Empty)
                App.selectedOperator = g_SelectOperator;

             NavigationService.Navigate(new Uri("/OperatorPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// LayoutUpdated fires on every layout pass, and m_FirstLaunch lets only the first one
        /// start a background thread. That keeps the radio queries in InitialShowedData off the UI
        /// thread. The thread is not joined; it reports back through the dispatcher.
        /// </summary>
        private void PhoneApplicationPage_LayoutUpdated(object sender, EventArgs e)
        {

            try
            {
                if (m_FirstLaunch == true)
                {
                    m_FirstLaunch = false;
                    new Thread(() =>
                    {
                        HTCDebug.LogReg("[PhoneApplicationPage_LayoutUpdated]FirstLaunch");

                        InitialShowedData();
                    }).Start();
                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("[PhoneApplicationPage_LayoutUpdated]Msg:{0}", exp.Message);
                HTCDebug.LogReg("[PhoneApplicationPage_LayoutUpdated]Exception: {0}", exp.ToString());
            }
        }
        
        /// <summary>
        /// Each call runs exactly one step and then advances, whether the step succeeded or not.
        /// Trace from idle: Unknown, CID, CurrentClear, NewSet, CurCustClear, NewCustSet, Finished,
        /// five calls in all. In Finished, or any other state, the switch matches nothing and false
        /// is returned.
        /// </summary>
        private Boolean Provision_Process()
        {
            Boolean ret = false;
            HTCDebug.LogReg("[Provision_Process]+");
            try
            {
                // Only an idle page (no run flagged and state Unknown) starts a fresh sequence. A
                // call in the middle of a run continues from the stored state.
                if (IsProvisioning == false && g_ProvisionState == ProvisionStateType.ProvisionState_Unknown)
                {
                    IsProvisioning = true;
                    g_ProvisionState = ProvisionStateType.ProvisionState_GetCIDProvision;
                }
                
                HTCDebug.LogReg("Provision State:{0}",g_ProvisionState);

                switch (g_ProvisionState)
                {
                    case ProvisionStateType.ProvisionState_GetCIDProvision:
                        ret = GetCIDProvision();
                        g_ProvisionState = ProvisionStateType.ProvisionState_GetCurrentClear;
                        break;
                    case ProvisionStateType.ProvisionState_GetCurrentClear:
                        ret = GetCurrentClear();
                        g_ProvisionState = ProvisionStateType.ProvisionState_GetNewSet;
                        break;
                    case ProvisionStateType.ProvisionState_GetNewSet:
                        ret = GetNewSet();
                        g_ProvisionState = ProvisionStateType.ProvisionState_GetCurCustClear;
                        break;
                    case ProvisionStateType.ProvisionState_GetCurCustClear:
                        ret = GetCurCustClear();
                        g_ProvisionState = ProvisionStateType.ProvisionState_GetNewCustSet;
                        break;
                    case ProvisionStateType.ProvisionState_GetNewCustSet:
                        ret = GetNewCustSet();
                        g_ProvisionState = ProvisionStateType.ProvisionState_ProvisionFinished;
                        break;
                }

                HTCDebug.LogReg("ret:{0}", ret);
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }

            HTCDebug.LogReg("[Provision_Process]-");
            return ret;
        }

        /// <summary>
        /// Drives Provision_Process one step per tick. It checks for Finished before running
        /// anything, so the tick after the fifth step ends the run and navigates. A step that
        /// applied XML waits 5 seconds before the next one; a step that found no XML or failed
        /// waits 1 second.
        /// </summary>
        private void ProvisioningTimer_Tick(object sender, EventArgs e)
        {
 
            if (g_ProvisionState == ProvisionStateType.ProvisionState_ProvisionFinished)
            {
                FinishProv();
                ConnectionSettingFinished();
                return;
            }

            if (Provision_Process() == true)
            {
                // it takes a while to save XML file when provisioning
                ProvisioningTimer.Interval = TimeSpan.FromSeconds(5);

            }
            else
            {
                ProvisioningTimer.Interval = TimeSpan.FromSeconds(1);
            }

        }

        /// <summary>
        /// Counts half-second ticks from 0, and ticks that see 0 through 15 do nothing. The tick
        /// that sees 16, the 17th, about 8.5 seconds after Start, ends the run. It marks the state
        /// Finished after FinishProv reset it to Unknown, then opens the finished page.
        /// </summary>
        private void ProvisioningTimer_Tick2(object sender, EventArgs e)
        {
            if (m_TimerCount != 0)
            if (m_TimerCount == 16)
            {
                FinishProv();
                g_ProvisionState = ProvisionStateType.ProvisionState_ProvisionFinished;
                ConnectionSettingFinished();
            }

             // The count keeps rising after 16 only if the timer is still running, but FinishProv
             // stops and nulls the timer on that tick, so 16 is reached once per run;
             // SetProvisioningTimer starts each run from 0.
             m_TimerCount++;
        }


        /// <summary>
        /// Registers the same COM DLL and asks its provisioning object to reset the device; any
        /// failure is only logged. Restart_Click calls it.
        /// </summary>
        private void Restart_AP()
        {
            HTCDebug.LogReg("[Restart_AP]+");
            try
            {
                ComBridge.RegisterComDll(@"Applications\Install\d1e81fdf-f334-478f-9cfe-326a5020fab4\Install\DMXMLCOM.dll",
                                    new Guid("{9B0F4E01-7172-4A75-86AC-7F27AA9DD02D}")); //CID define in DMXMLCOM.dll - mPackageContents.
                IProvisonXML ObjProvDev = new CProvisonXML();

                ObjProvDev.DMResetDevice();

            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", exp.ToString());
            }
            HTCDebug.LogReg("[Restart_AP]-");
        }

        private void Restart_Click(object sender, RoutedEventArgs e)
        {

            Restart_AP();
           
        }


        /// <summary>
        /// Called from OnNavigatedTo and UpdateControl. It fills the country and operator buttons
        /// for the current SIM and, through GetOperatorbyLaunchMode, may start provisioning or
        /// leave the page.
        /// </summary>
        private void SetCountryOperatorBtnwithSIMCard()
        {
            // Country for the SIM's MCC, later used by InitializeListboxItems and the selection
            // click handlers.
            g_CurrentCountry = App.g_CountryItemCollection.GetCountryName(g_Mcc);

            App.selectedindex = 0;
            // The buttons are filled only when GetOperatorbyLaunchMode returned true. That
            // includes the OOBE case where it already navigated to the finished page.
            if (GetOperatorbyLaunchMode())
            {
                if (App.g_OperatorItemCollection!=null)
                {
                    CompCtrlCountryButton.SetText(MainPage.prov_item);
                    // SIM Card Not Readly 
                    CompCtrlCountryButton.IsEnabled = false;

                    // If don't have MCCMNC Information or more than one Operator in Sim Card
                    // We need to enable the OperatorPage
                    OperatorDataCollection SIMCardOperatorCollection = new OperatorDataCollection();
                    // As in GetOperatorbyLaunchMode, Count is the number of operators, and the
                    // constructor has already set g_SelectOperator to the first name, the same
                    // name assigned below. Both buttons end disabled in every branch.
                    if ( SIMCardOperatorCollection.Count==1)
                    {
                        CompCtrlOperatorButton.SetText(MainPage.prov_file);
                        g_SelectOperator =App.g_OperatorItemCollection[0].DisplayName;
                        // Disable operator button
                        CompCtrlOperatorButton.IsEnabled = false;
                    
                      
                    }
                    else
                    {
                        CompCtrlOperatorButton.IsEnabled = false;
                        if (App.selectedOperator == String.Empty)
                            CompCtrlOperatorButton.SetText(MainPage.prov_file);
                        else
                            CompCtrlOperatorButton.SetText(MainPage.prov_file);
                    }

                }

            }
            

        }


        /// <summary>
        /// Precondition: ProvisioningTimer already holds a new timer. DoProvision runs
        /// synchronously here with the CID, the operator list and the chosen or default operator,
        /// and the timer only adds a fixed wait before the finished page. If DoProvision throws,
        /// the timer setup is skipped, the progress view stays and no tick ever ends it.
        /// </summary>
        private void SetProvisioningTimer()
        {
            HTCDebug.LogReg("[SetProvisioningTimer]+");
            try
            {
                      
                HTCDebug.LogReg("[SetProvisioningTimer] go provision+");	
                if (App.selectedOperator==String.Empty)
                   App.g_CountryItemCollection.DoProvision(g_CID, App.g_OperatorItemCollection, g_SelectOperator);
                else			
                   App.g_CountryItemCollection.DoProvision(g_CID, App.g_OperatorItemCollection,App.selectedOperator);
                HTCDebug.LogReg("[SetProvisioningTimer] go provision-"); 

                ProvisioningTimer.Interval = TimeSpan.FromSeconds(0.5);
                ProvisioningTimer.Tick += new EventHandler(ProvisioningTimer_Tick2);
                // Set after the handler is attached but before Start, so no tick of this run can
                // see an older count.
                m_TimerCount = 0;
                ProvisioningTimer.Start();

            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("e.Msg {0} ", exp.Message);
            }



            HTCDebug.LogReg("[SetProvisioningTimer]-");
        }


        /// <summary>
        /// Runs on the UI thread once InitialShowedData has read the SIM. With no IMSI it returns
        /// at once, leaving the loading bar, its text and a bar without menu items. Otherwise it
        /// builds the shared country list only if none exists yet and adds About and Manual select.
        /// It then swaps the loading view for the select buttons and description and fills them
        /// through SetCountryOperatorBtnwithSIMCard.
        /// </summary>
        private void UpdateControl()
        {
            //SIM Card do not have MCCMNC information
            if (CheckSIMcardIn() == false)
            {
                return;
            }

            // SIM Card has MCCMNC. Use MCC to get Country or Operator information.
            if ( App.g_CountryItemCollection==null)
            {
                App.g_CountryItemCollection = new CCountryItemCollection( g_LocalID);
                App.g_CountryItemCollection.GetCountryList();
            }

            // Add menu for About page

            ApplicationBarMenuItem Aboutitem = new ApplicationBarMenuItem(LocalizedStrings.GetResourceString("AutoTranslated_About"));

            Aboutitem.Click += OnaboutMenuItem_Click;

            // UpdateControl is reached once per page instance through m_FirstLaunch, so these two
            // items are added only once.
            ApplicationBar.MenuItems.Add(Aboutitem);

            ApplicationBarMenuItem ManualSelectitem = new ApplicationBarMenuItem(LocalizedStrings.GetResourceString("AutoTranslated_ManualSelect"));

            ManualSelectitem.Click += manualSelect_Click;

            ApplicationBar.MenuItems.Add(ManualSelectitem);

            LoadingProgressbar.Visibility = Visibility.Collapsed;
            LoadingDiscript.Visibility = Visibility.Collapsed;

            CompCtrlCountryButton.Visibility = Visibility.Visible;
            CompCtrlOperatorButton.Visibility = Visibility.Visible;
            MultiOperatorsDescription.Visibility = Visibility.Visible;
            SetCountryOperatorBtnwithSIMCard();
        }
        /// <summary>
        /// Display names of every country in App.g_CountryItemCollection, in its enumeration order.
        /// That list must already be built, as UpdateControl does.
        /// </summary>
        public class CountryDataCollection : ObservableCollection<string>
        {
            public CountryDataCollection()
            {
                foreach(CCountryItem Con in App.g_CountryItemCollection )
                {
                
                    this.Add(Con.DisplayName);  

                }
            }
        }
        /// <summary>
        /// Copies App.g_OperatorItemCollection into items, with only the first one checked. As a
        /// nested class it writes the page's private statics directly: g_SelectOperator becomes the
        /// first name, and g_OperatorNum rises by one per item. An empty source leaves both
        /// untouched and Count at 0.
        /// </summary>
        public class OperatorDataCollection : ObservableCollection<OperatorDataItem>
        {
            public OperatorDataCollection()
            {
                uint index = 0;
                foreach(COperatorItem Con in App.g_OperatorItemCollection)
                {
                    if (index == 0)
                    {
                        this.Add(new OperatorDataItem(Con.DisplayName, true));
                        g_SelectOperator = Con.DisplayName;
                        index++;
                    }
                    else
                    {
                        this.Add(new OperatorDataItem(Con.DisplayName, false));
                    }
                    g_OperatorNum++;
                }
            }
        }
        /// <summary>
        /// Name and checked flag for one operator. The properties only store values and raise no
        /// change notifications.
        /// </summary>
        public class OperatorDataItem
        {
          
            private bool ischecked;
            private string name;
            public OperatorDataItem(string name, bool ischecked)
            {
                this.name = name;
                this.ischecked = ischecked;
            }

            public bool Ischecked
            {
                get
                {
                    return ischecked;    
                }
                set
                {
                    ischecked = value;
                }
            }
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }
        }



    }
    
}
