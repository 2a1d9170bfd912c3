/*
 * Lets the user pick a country and a mobile operator, then applies that operator's connection
 * settings to the device. The constructor reads the MCC, MNC, IMSI and CID from the radio and
 * loads the country list into the shared App collection. OnNavigatedTo resolves the country,
 * either from the MCC or from App.selectedCountry, then loads that country's operators and picks a
 * default one. The OK button starts provisioning through DoProvision and records the chosen
 * operator in settings; a half-second DispatcherTimer then navigates to the finished page. Choices
 * pass between this page and the picker pages through static fields on App and on this class,
 * which outlive any one page instance.
 */
namespace U2M7720
{
    #region - using directives -
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using System.Threading;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Microsoft.Phone.InteropServices;
    using System.Reflection;
    using System.Resources;
    using HTC.Common.Controls;
    using System.Security.Cryptography;
    using System.Text;
    using System.Diagnostics;
    #endregion

    public partial class SelCountryOperator : PhoneApplicationPage
    {
        #region - Declaration -
        /// <summary> Host the country data information </summary>
        public class CountryDataCollection : System.Collections.ObjectModel.ObservableCollection<string>
        {
            /// <summary> Constructor </summary>
            public CountryDataCollection()
            {
                // Counts only the items that did not match, so with a single match the recorded
                // index equals that item's position: if the third item matches, index is 0, 1,
                // then 2 when it is reached. g_Mcc must already be set, which the page constructor
                // does before anything can build this collection.
                int index = 0;
                // Reads the shared App country collection and fills this list with display names
                // only; the items themselves are not kept.
                foreach (CCountryItem item in App.g_CountryItemCollection)
                {
                    this.Add(item.DisplayName);

                    // Compares only the first entry of the item's CountryCode with the radio's
                    // MCC; an item whose matching code sits later in that list is not picked as
                    // the current country.
                    if (item.CountryCode[0] == g_Mcc)
                    {
                        // Writes into the outer page's private static fields, so building this
                        // collection also changes the page's notion of the current country.
                        g_CurrentCountry = item.DisplayName;
                        g_CountryIndex = index;
                    }
                    else
                    {
                        index = index + 1;
                    }
                }
            }
        }

        /// <summary> Host the Operator Data information </summary>
        public class OperatorDataCollection : System.Collections.ObjectModel.ObservableCollection<string>
        {
            /// <summary> Constructor </summary>
            public OperatorDataCollection()
            {
                // Acts as a one-shot flag: it goes from 0 to 1 after the first item, so only the
                // first operator's name is stored.
                int index = 0;
                // Uses App.g_OperatorItemCollection as it stands when the collection is built, so
                // OnNavigatedTo must load the operator list for the selected country first.
                foreach (COperatorItem item in App.g_OperatorItemCollection)
                {
                    if (0 == index) 
                    {
                        // Side effect on the outer static field: the first operator becomes the
                        // fallback choice. With an empty operator list the earlier value stays.
                        g_SelectOperator = item.DisplayName;
                        index = index + 1;
                    }
                    this.Add(item.DisplayName);
                }
            }
        }
        /// <summary> Indicates the Screen used by which button</summary>
        public enum UserPressKeyType
        {
            /// <summary> Pressed Back button </summary>
            BackKey,
            /// <summary> Pressed home button </summary>
            HomeKey,
            /// <summary> Pressed search button </summary>
            SearchKey,
            /// <summary> Unknown key </summary>
            UnKnowKey = 0xff,
        }

        /// <summary> Indicates the provisioning state type</summary>
        public enum ProvisionStateType
        {
            /// <summary> state :ProvisionState_GetCIDProvision </summary>
            ProvisionState_GetCIDProvision,
            /// <summary> state :ProvisionState_GetCurrentClear </summary>
            ProvisionState_GetCurrentClear,
            /// <summary> state :ProvisionState_GetNewSet </summary>
            ProvisionState_GetNewSet,
            /// <summary> state :ProvisionState_GetCurCustClear </summary>
            ProvisionState_GetCurCustClear,
            /// <summary> state :ProvisionState_GetNewCustSet </summary>
            ProvisionState_GetNewCustSet,
            /// <summary> state :ProvisionState_ProvisionFinished </summary>
            ProvisionState_ProvisionFinished,
            /// <summary> state :Unknown. </summary>
            ProvisionState_Unknown = 0xff,
        };

        /// <summary> Host the Quit function </summary>
        public class QUIT : Microsoft.Xna.Framework.Game
        {
            /// <summary> Constructor </summary>
            public QUIT() 
            {
            }
        }
        /// <summary>
        /// Read only by GetCountrySelectIndex; nothing shown here writes to it, so it stays at 0.
        /// </summary>
        private static int CountryComboboxIndex = 0;
        //Current country
        private static string      g_CurrentCountry = "";
        /// <summary>
        /// Fallback operator name, used wherever App.selectedOperator is empty.
        /// OperatorDataCollection sets it to the first operator, and OnNavigatedTo may then replace
        /// it with the default from GetDefaultOperator.
        /// </summary>
        private static string      g_SelectOperator = "";
        //CID
        private static string      g_CID         = "";
        //country index
        private static int         g_CountryIndex = -1;
        //localID
        private static string      g_LocalID      = "";
        //Mcc
        private static string      g_Mcc          = "";
        //Mnc
        private static string      g_Mnc          = "";
        //IMSI
        private static string      g_IMSI         = "";
        /// <summary>
        /// Drives the step-by-step provisioning in Provision_Process. Unknown means idle;
        /// FinishProv resets it to Unknown, and ProvisioningTimer_Tick2 then marks it Finished.
        /// </summary>
        private ProvisionStateType g_ProvisionState = ProvisionStateType.ProvisionState_Unknown;

        /// <summary>
        /// Scratch buffer shared by the Load*XML methods and the matching Get* methods. Each Load
        /// call clears it and refills it, so a Get* method always sends whatever its own Load call
        /// just produced.
        /// </summary>
        private string              m_strXML = string.Empty;
        /// <summary>
        /// Radio information source; GetRILInfo must run before the Mcc/Mnc/IMSI/CID getters are
        /// read, which is the order the constructor uses.
        /// </summary>
        public GetDeviceInfo m_GetInfo;
        /// <summary>
        /// Created anew in button_ok_Click and set to null by FinishProv; OnBackKeyPress treats a
        /// non-null, enabled timer as provisioning in progress.
        /// </summary>
        private DispatcherTimer    ProvisioningTimer;
        /// <summary>
        /// Plays the transition animation when the orientation actually changes (see
        /// SelCountryOperatorPageOrientedChanged).
        /// </summary>
        private OrientationChangeEffect OriChange = new OrientationChangeEffect();
        /// <summary>
        /// Counts ticks of ProvisioningTimer_Tick2. SetProvisioningTimer starts each run from 0.
        /// </summary>
        private int m_TimerCount = 0;
        /// <summary>
        /// Built in code by InitializeCommonControl rather than declared in XAML, so it is null
        /// until that method has run.
        /// </summary>
        private CompCtrlSelectButton CompCtrlCountryButton;
        private CompCtrlSelectButton CompCtrlOperatorButton;
        #endregion
        
        #region - Init Func -
        /// <summary> Constructor </summary>
        public SelCountryOperator()
        {
            // Every step of the constructor sits in one try block; if any call throws, the rest is
            // skipped and the page may be only partly built.
            HTCDebug.LogReg("[SelCountryOperator]+");
            try 
            {
                // Default locale ID in hex form, used when the UI culture has no mapping.
                g_LocalID = "0x0409";
                string strLocalID = string.Empty;
                strLocalID = App.MappingLCName2LCID(Thread.CurrentThread.CurrentUICulture.Name);
                // An empty result from the mapping means the culture is unknown, so the default
                // stays in place.
                if (strLocalID != string.Empty) 
                {
                    g_LocalID = strLocalID;
                }
                // Strips the two-character prefix and keeps four digits: "0x0409" becomes "0409".
                // A mapped value shorter than six characters throws here, and the catch below ends
                // the constructor.
                g_LocalID = g_LocalID.Substring(2, 4);

                m_GetInfo = new GetDeviceInfo();
                // Loads the radio data first; the four getters that follow read from it.
                m_GetInfo.GetRILInfo();
                g_Mcc = m_GetInfo.GetMccString();
                g_Mnc = m_GetInfo.GetMncString();
                g_IMSI = m_GetInfo.GetIMSIString();
                g_CID = m_GetInfo.GetCIDString();
                HTCDebug.LogReg("g_LocalID={0}, g_Mcc={1}, g_Mnc={2}, g_CID={3}, g_IMSI={4}\n", 
                    g_LocalID, g_Mcc, g_Mnc, g_CID, g_IMSI);

                // The country list is loaded once per application and kept on App. Later page
                // instances reuse it, so it is not rebuilt for a new locale.
                if (null == App.g_CountryItemCollection)
                {
                    App.g_CountryItemCollection = new CCountryItemCollection(g_LocalID);
                    App.g_CountryItemCollection.GetCountryList();
                }

                // Must precede the Initialize* helpers, because they use XAML-named elements such
                // as StackPanel1 and the text blocks.
                InitializeComponent();
                this.InitializeCommonControl();
                this.InitializeApplicationBar();
                this.InitializePageString();
                // Hides the progress, result and restart/later/done elements, so the page first
                // shows only the description and the two selectors.
                this.InitializeScreenLayoutSetting();
                this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                // The handler resizes layout parts and forwards the event to the two select
                // buttons, so those buttons must already exist, as they do after
                // InitializeCommonControl.
                this.OrientationChanged += this.SelCountryOperatorPageOrientedChanged;
                SolidColorBrush backgroundBrush;
                backgroundBrush = (SolidColorBrush)base.Resources["PhoneBackgroundBrush"];
                // Averages the theme background's RGB channels and treats anything below the
                // midpoint as a dark theme. For example, black (0,0,0) averages 0 and counts as
                // dark, while white (255,255,255) averages 255 and counts as light.
                bool isDark = (((backgroundBrush.Color.R + backgroundBrush.Color.G + backgroundBrush.Color.B) / 3.0) >= 127.5 ? false : true);
                // A dark theme gets a near-black grey background; a light theme gets a light grey
                // one.
                if (isDark)
                    LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 24, 28, 24));
                else
                    LayoutRoot.Background = new SolidColorBrush(Color.FromArgb(255, 222, 223, 222));
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[SelCountryOperator]-");
        }

        private void InitializeScreenLayoutSetting()
        {
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]+");
            try 
            {
                // The configuring, finished, mismatch and restart elements stay hidden until
                // button_ok_Click or the finished flow shows them.
                ConfigureOperator.Visibility = Visibility.Collapsed;
                ConfigFinished.Visibility = Visibility.Collapsed;
                NotConsistent.Visibility = Visibility.Collapsed;
                ContinueDiscriptionCanvas.Visibility = Visibility.Collapsed;
                DiscriptionCanvas.Visibility = Visibility.Collapsed;
                progressbar.Visibility = Visibility.Collapsed;
                Later.Visibility = Visibility.Collapsed;
                Restart.Visibility = Visibility.Collapsed;
                Done.Visibility = Visibility.Collapsed;
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[InitializeScreenLayoutSetting]-");
        }

        private void InitializeApplicationBar()
        {
            HTCDebug.LogReg("[InitializeApplicationBar]+");
            try 
            {
                // Builds the bar in code with two icon buttons (OK, Exit) and one menu entry
                // (About). button_ok_Click hides it again once provisioning starts.
                this.ApplicationBar = new ApplicationBar();
                this.ApplicationBar.IsVisible = true;
                this.ApplicationBar.IsMenuEnabled = true;
                this.ApplicationBar.Opacity = 1.0;

                // The icon path is relative to the application package; the caption comes from the
                // localized resources.
                ApplicationBarIconButton buttonOk = new ApplicationBarIconButton(new Uri("/Res/Generic/images/check.png", UriKind.Relative)) { Text = LocalizedStrings.GetResourceString("AutoTranslated_ok") };
                buttonOk.Click += new EventHandler(button_ok_Click);

                ApplicationBarIconButton buttonExit = new ApplicationBarIconButton(new Uri("/Res/Generic/images/close.png", UriKind.Relative)) { Text = LocalizedStrings.GetResourceString("AutoTranslated_exit") };
                buttonExit.Click += new EventHandler(button_exit_Click);

                this.ApplicationBar.Buttons.Add(buttonOk);
                this.ApplicationBar.Buttons.Add(buttonExit);

                ApplicationBarMenuItem menuAbout = new ApplicationBarMenuItem(LocalizedStrings.GetResourceString("AutoTranslated_About"));
                menuAbout.Click += new EventHandler(OnaboutMenuItem_Click);
                this.ApplicationBar.MenuItems.Add(menuAbout);
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[InitializeApplicationBar]-");
        }

        private void InitializePageString()
        {
            HTCDebug.LogReg("[InitializePageString]+");
            try 
            {
                ApplicationTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle_SETTINGS");
                // The page title is shown in lower case, whatever the case of the resource string.
                PageTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle").ToLower();
                ConnectionDescription.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppDescription");
                ConfigureOperator.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigureOperator");
                ConfigFinished.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigFinished");
                ContinueDiscription.Text = LocalizedStrings.GetResourceString("AutoTranslated_ConfigCon");
                RestartDevice.Text = LocalizedStrings.GetResourceString("AutoTranslated_RestartMessage");
                NotConsistent.Text = LocalizedStrings.GetResourceString("AutoTranslated_SelectNotSIM");
                Later.Content = LocalizedStrings.GetResourceString("AutoTranslated_Later");
                Restart.Content = LocalizedStrings.GetResourceString("AutoTranslated_Restart");
                Done.Content = LocalizedStrings.GetResourceString("AutoTranslated_Done");
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[InitializePageString]-");
        }

        private void InitializeCommonControl()
        {
            HTCDebug.LogReg("[InitializeCommonControl]+");
            try 
            {
                // Fixed width wide enough for the landscape layout; the select buttons handle
                // their own size through OnOrientedChanged.
                StackPanel1.Width = 780;
                // The country selector's main text is set later, by OnNavigatedTo or
                // button_ok_Click. Here only the sub-label and click handler are attached.
                CompCtrlCountryButton = new CompCtrlSelectButton();
                CompCtrlCountryButton.SetSubText(LocalizedStrings.GetResourceString("AutoTranslated_CountryLabel"));
                CompCtrlCountryButton.Click += new RoutedEventHandler(this.OnCountryButton_Click);
                CompCtrlCountryButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                StackPanel1.Children.Add(CompCtrlCountryButton);

                // The operator selector is built the same way; OnNavigatedTo decides whether it
                // stays enabled.
                CompCtrlOperatorButton = new CompCtrlSelectButton();
                CompCtrlOperatorButton.SetSubText(LocalizedStrings.GetResourceString("AutoTranslated_OperatorLabel"));
                CompCtrlOperatorButton.Click += new RoutedEventHandler(this.OnOperatorButton_Click);
                CompCtrlOperatorButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                StackPanel1.Children.Add(CompCtrlOperatorButton);

            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[InitializeCommonControl]-");
        }

        private void GetResource() 
        {
            HTCDebug.LogReg("[GetResource]+");
            try 
            {
                Assembly  assembly = Assembly.GetExecutingAssembly();
                ResourceManager rm = new ResourceManager("U2M7720.Lang.Generic.U2M_7720", assembly);
                rm.GetString("AutoTranslated_AppDescription");
            } 
            catch (Exception e) 
            {
                HTCDebug.LogReg("e.Msg {0} ", e.Message);
            }
            HTCDebug.LogReg("[GetResource]-");
        }

        #endregion

        #region - Logic Func -
        private UserPressKeyType CheckUserPressKeyType()
        {
            return UserPressKeyType.UnKnowKey;
        }

        /// <summary>
        /// A SIM is treated as present only when both MCC and MNC were read as non-empty strings.
        /// </summary>
        private bool CheckSIMcardIn()
        {
            if (g_Mcc == "" || g_Mnc == "")
            {
                return false;
            }

            return true;
        }

        private bool CheckSIMcardchanged()
        {
            return false;
        }

        private void HandleUserPressKey()
        {
            HTCDebug.LogReg("[HandleUserPressKey]+");
            try 
            {
                switch (this.CheckUserPressKeyType())

                {
                    case UserPressKeyType.BackKey:
                        break;
                    case UserPressKeyType.HomeKey:
                        break;
                    case UserPressKeyType.SearchKey:
                        break;
                    default:
                        break; 
                }
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[HandleUserPressKey]-");
        }          

        bool IsNeedResetDevice()
        {
            return false;
        }

        bool IsMultipleOperatorsfound()
        {
            return true;
        }
        
        private int GetCountrySelectIndex() 
        {
            return CountryComboboxIndex;
        }

        /// <summary> navigate to the connection setting finished page </summary>
        private void ConnectionSettingFinished() 
        {
            HTCDebug.LogReg("[ConnectionSettingFinished]+");
            try
            {
                // NavigationService can throw if a navigation is already under way; the catch logs
                // it, and the page stays where it is.
                this.NavigationService.Navigate(new Uri("/CSFinishedPage.xaml", UriKind.Relative));
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[ConnectionSettingFinished]-");
        }
        #endregion

        #region - UI Event - onclick -
        /// <summary>
        /// Closes the application by calling Exit on a new QUIT instance, the same way as Done and
        /// the Exit button.
        /// </summary>
        private void Later_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Later_Click]+");
            try
            {
                var game = new QUIT();
                game.Exit();
            }
            catch(Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[Later_Click]-");
        }

        private void Restart_Click(object sender, RoutedEventArgs e)
        {
            Restart_AP();
        }

        /// <summary>
        /// Registers the provisioning COM DLL with its class ID before creating CProvisonXML, as
        /// each provisioning step also does, and then asks that object to reset the device.
        /// </summary>
        private void Restart_AP()
        {
            HTCDebug.LogReg("[Restart_AP]+");
            try
            {
                ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                IProvisonXML ObjProvDev = new CProvisonXML();
                ObjProvDev.DMResetDevice();
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[Restart_AP]-");
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[Done_Click]+");
            try
            {
                var game = new QUIT();
                game.Exit();
            }
            catch(Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[Done_Click]-");
        }


        /// <summary>
        /// Navigates to this page's own address, giving a fresh page instance; the static
        /// selections remain.
        /// </summary>
        private void manualSelect_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/SelCountryOperator.xaml", UriKind.Relative));
        }

        private void OnaboutMenuItem_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/VersionInfoPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Starts provisioning. It swaps the selectors for the progress view, freezes the chosen
        /// country and operator, starts the timer path, and saves the operator name to settings.
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            HTCDebug.LogReg("[button_ok_Click]+");
            try
            {
                //switch contents
                ConnectionDescription.Visibility = Visibility.Collapsed;
                ConfigureOperator.Visibility = Visibility.Visible;
                ButtonAreaCanvas.Visibility = Visibility.Collapsed;
                progressbar.Visibility = Visibility.Visible;
                ApplicationBar.IsVisible = false;

                // An empty App.selectedCountry means the user never opened the country picker, so
                // the MCC-derived country is shown.
                if (App.selectedCountry == string.Empty)
                {
                    CompCtrlCountryButton.SetText(g_CurrentCountry);
                }
                else
                {
                    CompCtrlCountryButton.SetText(App.selectedCountry);
                }

                if (App.selectedOperator == string.Empty)
                {
                    CompCtrlOperatorButton.SetText(SelCountryOperator.g_SelectOperator);
                }
                else
                {
                    CompCtrlOperatorButton.SetText(App.selectedOperator);
                }
                // Both selectors are disabled so the choice cannot change while provisioning runs.
                CompCtrlCountryButton.IsEnabled = false;
                CompCtrlOperatorButton.IsEnabled = false;

                ProvisioningTimer = new DispatcherTimer();
                if (ProvisioningTimer != null)
                {
                    // SetProvisioningTimer calls DoProvision synchronously and only then starts
                    // the timer, so any delay in provisioning holds the UI thread here.
                    this.SetProvisioningTimer();
                }

                // Runs after SetProvisioningTimer has already picked the operator through its own
                // fallback, so this only makes App.selectedOperator hold the same name for what
                // follows.
                if (App.selectedOperator == string.Empty)
                {
                   App.selectedOperator = SelCountryOperator.g_SelectOperator;
                }

                int isOprFound = -1;
                // Loads the operator list for the IMSI in manual launch mode; this list is only
                // used to check that the chosen name exists in it.
                COperatorItemCollection collection = App.g_CountryItemCollection.GetOperatorList(g_IMSI, eLaunchModeType.LAUNCHMODE_MANUAL);

                // Scans every item without stopping, so if two operators share the display name,
                // the later index wins. Only whether a match exists matters below.
                foreach (COperatorItem item in collection)
                {
                    if (item.DisplayName == App.selectedOperator)
                    {
                        isOprFound = collection.IndexOf(item);
                    }
                }

                // Stores the operator name only when it appears in the IMSI-based list; otherwise
                // the setting is cleared to an empty string.
                if (-1 != isOprFound)
                {
                    StorageManager.WriteToSettings(StorageManager.eSettingType.PROVISIONOPERATOR, App.selectedOperator);
                }
                else
                {
                    StorageManager.WriteToSettings(StorageManager.eSettingType.PROVISIONOPERATOR, string.Empty);
                }
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[button_ok_Click]-");
        }

        /// <summary>
        /// Closes the application; it is bound to the Exit button of the application bar.
        /// </summary>
        private void button_exit_Click(object sender, EventArgs e)
        {
            HTCDebug.LogReg("[button_exit_Click]+");
            try
            {
                var game = new QUIT();
                game.Exit();
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            HTCDebug.LogReg("[button_exit_Click]-");
        }

        /// <summary>
        /// Process the message when pressed the back button of phone
        /// </summary>
        /// <param name="e">cancel event's parameter</param>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // A running timer means provisioning is still in progress; the user is warned before
            // leaving.
            if (ProvisioningTimer != null && ProvisioningTimer.IsEnabled)
            {
                // OK closes the whole application. Cancel sets e.Cancel, so the page stays and the
                // timer keeps running.
                if (MessageBox.Show(LocalizedStrings.GetResourceString("AutoTranslated_ProvisionWarning1") + "\n\n"
                                    + LocalizedStrings.GetResourceString("AutoTranslated_ProvisionWarning2"), 
                                    LocalizedStrings.GetResourceString("AutoTranslated_Waring"), 
                                    MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    QUIT game = new QUIT();
                    game.Exit();
                }
                else
                {
                    e.Cancel = true;
                }
            }

            // Runs in every case, including when the back press was cancelled or the timer was not
            // running.
            base.OnBackKeyPress(e);
            // Restores the operator to the value held in App.firstpageselectedOperator. This also
            // happens when the back press was cancelled above.
            App.selectedOperator = App.firstpageselectedOperator;  // reset operator
        }

        /// <summary>
        /// Seeds the shared App selections with this page's defaults before opening the country
        /// picker. On return, OnNavigatedTo then finds App.selectedCountry non-empty and takes its
        /// name-based branch.
        /// </summary>
        private void OnCountryButton_Click(object sender, EventArgs e)
        {
            if (App.selectedCountry == string.Empty)
            {
                App.selectedCountry = g_CurrentCountry;
            }
            if (App.selectedOperator == string.Empty)
            {
                App.selectedOperator = g_SelectOperator;
            }
            this.NavigationService.Navigate(new Uri("/CountryPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Same seeding as the country button, then opens the operator picker; on return, the
        /// chosen operator is read from App.selectedOperator.
        /// </summary>
        private void OnOperatorButton_Click(object sender, EventArgs e)
        {
            if (App.selectedCountry == string.Empty)
            {
                App.selectedCountry = g_CurrentCountry;
            }
            if (App.selectedOperator == string.Empty)
            {
                App.selectedOperator = g_SelectOperator;
            }
            this.NavigationService.Navigate(new Uri("/OperatorPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            HTCDebug.LogReg("[OnNavigatedFrom]+");
            base.OnNavigatedFrom(e);
            // Clears the shared operator type on every departure from this page, including
            // navigation to a picker page.
            App.operatorType = string.Empty;
            HTCDebug.LogReg("[OnNavigatedFrom]-");
        }

        /// <summary>
        /// Navigate to
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Runs on first display and again on each return from the picker pages; it rebuilds
            // the country and operator state from the App fields.
            HTCDebug.LogReg("[OnNavigatedTo]+");
            
            base.OnNavigatedTo(e);

            try
            {

                // An empty country database leaves nothing to choose, so the user is warned and
                // the application closes; return skips the rest.
                if (App.g_CountryItemCollection.Count == 0)
                {
                    MessageBox.Show(LocalizedStrings.GetResourceString("AutoTranslated_NoDatabaseWarning1") + "\n" + LocalizedStrings.GetResourceString("AutoTranslated_NoDatabaseWarning2"), LocalizedStrings.GetResourceString("AutoTranslated_Waring"), MessageBoxButton.OK);
                    var game = new QUIT();
                    game.Exit();
                    return;
                }

                // No country chosen yet: the name is looked up from the radio's MCC, and its index
                // and operator list are loaded.
                if (App.selectedCountry == string.Empty)
                {
                    g_CurrentCountry = App.g_CountryItemCollection.GetCountryName(g_Mcc);
                    foreach (CCountryItem item in App.g_CountryItemCollection)
                    {
                        // Matches by display name; if several items share the name, the last one
                        // decides the index and operator list.
                        if (g_CurrentCountry == item.DisplayName)
                        {
                            // Keeps the App index and this page's static index in step.
                            App.selectedindex = g_CountryIndex = App.g_CountryItemCollection.IndexOf(item);
                            App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(App.selectedindex);
                        }
                    }
                    CompCtrlCountryButton.SetText(g_CurrentCountry);
                }
                else
                {
                    // Stays -1 if no item matches the chosen name; App.selectedindex and the
                    // operator list then keep their earlier values.
                    int selectedindex = -1;
                    foreach (CCountryItem item in App.g_CountryItemCollection)
                    {
                        if (App.selectedCountry == item.DisplayName)
                        {
                            selectedindex = App.g_CountryItemCollection.IndexOf(item);
                            App.selectedindex = selectedindex;
                            App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(selectedindex);
                        }
                    }
                    CompCtrlCountryButton.SetText(App.selectedCountry);
                }

                // Built mainly for its count and its side effect: its constructor sets
                // g_SelectOperator to the first operator of the list loaded above.
                OperatorDataCollection OperatorList = new OperatorDataCollection();

                // Exactly one operator: it is shown, made the fallback choice and the selector is
                // disabled, because there is nothing to pick. An empty list falls into the else
                // branch.
                if (OperatorList.Count == 1)
                {
                    CompCtrlOperatorButton.SetText(App.g_OperatorItemCollection[0].DisplayName);
                    g_SelectOperator = App.g_OperatorItemCollection[0].DisplayName;
                    CompCtrlOperatorButton.IsEnabled = false;
                }
                else
                {
                    // The default operator index is chosen from the IMSI by the country
                    // collection. It replaces the first-item fallback that OperatorDataCollection
                    // set, but only when the user has made no choice.
                    int selectedindex = App.g_CountryItemCollection.GetDefaultOperator(App.g_OperatorItemCollection, g_IMSI);
                    CompCtrlOperatorButton.IsEnabled = true;
                    if (App.selectedOperator == string.Empty)
                    {
                        g_SelectOperator = App.g_OperatorItemCollection[selectedindex].DisplayName;
                        CompCtrlOperatorButton.SetText(g_SelectOperator);
                    }
                    else
                    {
                        // A choice made on the operator page takes precedence over the IMSI-based
                        // default; g_SelectOperator keeps its earlier value in this case.
                        CompCtrlOperatorButton.SetText(App.selectedOperator);
                    }
                }
            }
            catch (Exception exp) 
            {
                HTCDebug.LogReg("Msg: {0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[OnNavigatedTo]-");
        }

        #endregion

        #region - API -
         /// <summary> 
        /// Start the provision
        /// </summary>
        private void SetProvisioningTimer()
        {
            HTCDebug.LogReg("[SetProvisioningTimer]+");
            try 
            {
                HTCDebug.LogReg("[SetProvisioningTimer] go provision+");
                // Uses the user's operator if set, otherwise the page fallback. The provisioning
                // runs before the timer starts.
                if (App.selectedOperator == string.Empty)
                {
                    App.g_CountryItemCollection.DoProvision(g_CID, App.g_OperatorItemCollection, SelCountryOperator.g_SelectOperator);
                }
                else
                {
                    App.g_CountryItemCollection.DoProvision(g_CID, App.g_OperatorItemCollection, App.selectedOperator);
                }
                HTCDebug.LogReg("[SetProvisioningTimer] go provision-");

                // At 0.5 s per tick, with the count starting at 0, the seventeenth tick (count 16)
                // fires about 8.5 s after start and finishes the flow.
                ProvisioningTimer.Interval = TimeSpan.FromSeconds(0.5 /* seconds */ );
                // FinishProv removes this same handler, so the subscription lasts only one run;
                // button_ok_Click creates a new timer for each run.
                ProvisioningTimer.Tick += new EventHandler(ProvisioningTimer_Tick2);
                // Reset before Start so that each run counts from zero.
                m_TimerCount = 0;
                ProvisioningTimer.Start();

            } 
            catch (Exception e) 
            {
                HTCDebug.LogReg("e.Msg {0} ", e.Message);
            }
            HTCDebug.LogReg("[SetProvisioningTimer]-");
        }

        /// <summary>
        /// Fixed-delay completion: ticks with counts 0 to 15 do nothing, and at count 16 the timer
        /// is stopped and the page moves on to the finished page.
        /// </summary>
        private void ProvisioningTimer_Tick2(object sender, EventArgs e)
        {
            if (m_TimerCount == 0)
            {
                //first time
            }
            else if (m_TimerCount == 16)
            {
                // FinishProv stops the timer and sets it to null, so no further tick arrives and
                // the increment below is the last.
                FinishProv();
                // Set after FinishProv, which resets the state to Unknown, so the state ends up as
                // Finished.
                this.g_ProvisionState = ProvisionStateType.ProvisionState_ProvisionFinished;
                this.ConnectionSettingFinished();
            }
            else
            {
                //later
            }
            m_TimerCount++;
        }
        
        /// <summary>
        /// Stepwise variant: each tick runs one step of Provision_Process. A successful step waits
        /// 5 s before the next, a failed one 1 s, and once the state reaches Finished the timer is
        /// shut down and the page navigates on.
        /// </summary>
        private void ProvisioningTimer_Tick(object sender, EventArgs e)
        {
            if (g_ProvisionState != ProvisionStateType.ProvisionState_ProvisionFinished)
            {
                if (Provision_Process() == true)
                {
                    ProvisioningTimer.Interval = TimeSpan.FromSeconds(5 /* seconds */ );
                }
                else
                {
                    // Failure does not stop or repeat the step, because Provision_Process advances
                    // the state anyway; only the wait before the next step is shorter.
                    ProvisioningTimer.Interval = TimeSpan.FromSeconds(1 /* seconds */ );
                }
                return;
            }

            // Reached on the tick after the last step, when the state is already Finished.
            FinishProv();
            this.ConnectionSettingFinished();
        }
        private void FinishProv()
        {
            try
            {
                HTCDebug.LogReg("Provision State:{0}\n", ProvisionStateType.ProvisionState_ProvisionFinished);
                // Returns the state machine to idle, so a later Provision_Process call can start
                // again from the first step.
                this.g_ProvisionState = ProvisionStateType.ProvisionState_Unknown;
                //free the DispatcherTimer
                if (ProvisioningTimer != null)
                {
                    // Stops the timer and detaches the Tick2 handler; setting the field to null
                    // means OnBackKeyPress no longer sees provisioning as in progress.
                    this.ProvisioningTimer.Stop();
                    this.ProvisioningTimer.Tick -= new EventHandler(ProvisioningTimer_Tick2);
                    this.ProvisioningTimer = null;
                }

                // Clears the in-progress flag set by Provision_Process.
                if (IsProvisioning == true)
                {
                    IsProvisioning = false;
                }

                // Only the progress bar is hidden here; the result texts are shown by the finished
                // page reached afterwards.
                progressbar.Visibility = Visibility.Collapsed;
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("exp.Msg {0} ", exp.Message);
            }
            return;
        }

        /// <summary>
        /// Set on the first step of a run and cleared by FinishProv; with the state, it keeps a new
        /// run from starting in the middle of one.
        /// </summary>
        private bool IsProvisioning = false;
        /// <summary>
        /// Runs one provisioning step per call and moves to the next state whatever the step
        /// returned. Order: CID, clear current connection, set new connection, clear current
        /// customization, set new customization, then Finished. It returns that step's result; in
        /// Finished or any other state it returns false.
        /// </summary>
        private bool Provision_Process()
        {
            bool ret = false;
            HTCDebug.LogReg("[Provision_Process]+");
            try
            {
                // A run starts only from idle: Unknown and not already provisioning. Otherwise the
                // current state continues.
                if ((!IsProvisioning) && (g_ProvisionState == ProvisionStateType.ProvisionState_Unknown))
                {
                    IsProvisioning = true;
                    g_ProvisionState = ProvisionStateType.ProvisionState_GetCIDProvision;
                }

                HTCDebug.LogReg("Provision State:{0}", g_ProvisionState);
                switch (this.g_ProvisionState)
                {
                    case ProvisionStateType.ProvisionState_GetCIDProvision:
                        {
                            ret = this.GetCIDProvision();
                            // The state advances even when the step failed, so a failing document
                            // is skipped and never retried.
                            this.g_ProvisionState = ProvisionStateType.ProvisionState_GetCurrentClear;
                        }
                        break;
                    case ProvisionStateType.ProvisionState_GetCurrentClear:
                        {
                            ret = this.GetCurrentClear();
                            this.g_ProvisionState = ProvisionStateType.ProvisionState_GetNewSet;
                        }
                        break;
                    case ProvisionStateType.ProvisionState_GetNewSet:
                        {
                            ret = this.GetNewSet();
                            this.g_ProvisionState = ProvisionStateType.ProvisionState_GetCurCustClear;
                        }
                        break;
                    case ProvisionStateType.ProvisionState_GetCurCustClear:
                        {
                            ret = this.GetCurCustClear();
                            this.g_ProvisionState = ProvisionStateType.ProvisionState_GetNewCustSet;
                        }
                        break;
                    case ProvisionStateType.ProvisionState_GetNewCustSet:
                        {
                            ret = this.GetNewCustSet();
                            // After the fifth step, the next call falls to the default branch and
                            // returns false, and the caller sees Finished and shuts down.
                            this.g_ProvisionState = ProvisionStateType.ProvisionState_ProvisionFinished;
                        }
                        break;
                    default:
                        break;
                }

                HTCDebug.LogReg("ret:{0}", ret);
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[Provision_Process]-");
            return ret;
        }

        /// <summary>
        /// Loads the CID document into m_strXML and, if non-empty, sends it to the COM provisioning
        /// object. Returns true only when the send raised no exception; an empty document returns
        /// false without any COM call.
        /// </summary>
        private bool GetCIDProvision()
        {
            HTCDebug.LogReg("[GetCIDProvision]+");
            bool ret = false;

            if (this.LoadCIDProvisionXML())
            {
                try
                {
                    // The COM DLL is registered before each use, and a new CProvisonXML object is
                    // created for each document.
                    ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                    // The provisioning call takes the text in a StringBuilder together with its
                    // length in characters.
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();
                    long lFileLen = ProvXMLFile.Length;
                    HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, lFileLen);
                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
                }
            }

            HTCDebug.LogReg("[GetCIDProvision]-");
            return ret;
        }

        /// <summary>
        /// Same send sequence as GetCIDProvision, for the document that clears the current
        /// operator's connection settings.
        /// </summary>
        private bool GetCurrentClear()
        {
            HTCDebug.LogReg("[GetCurrentClear]+");
            bool ret = false;
            if (LoadCurrentClearXML())
            {
                try
                {
                    ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();
                    long lFileLen = ProvXMLFile.Length;
                    HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, lFileLen);
                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
                }
            }
            HTCDebug.LogReg("[GetCurrentClear]-");
            return ret;
        }

        /// <summary>
        /// Same send sequence, for the new operator's connection settings.
        /// </summary>
        private bool GetNewSet()
        {
            HTCDebug.LogReg("[GetNewSet]+");
            bool ret = false;
            if (LoadNewSetXML())
            {
                try
                {
                    ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();
                    long lFileLen = ProvXMLFile.Length;
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, lFileLen);
                    ret = true;
               }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
                }
            }
            HTCDebug.LogReg("[GetNewSet]-");
            return ret;
        }

        /// <summary>
        /// Same send sequence, for the document that clears the current customization; it does not
        /// depend on the chosen operator.
        /// </summary>
        private bool GetCurCustClear()
        {
            HTCDebug.LogReg("[GetCurCustClear]+");
            bool ret = false;
            if (LoadCurCustXML())
            {
                try
                {
                    ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();
                    long lFileLen = ProvXMLFile.Length;
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, lFileLen);
                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
                }
            }
            HTCDebug.LogReg("[GetCurCustClear]-");
            return ret;
        }

        /// <summary>
        /// Same send sequence, for the chosen operator's customization settings.
        /// </summary>
        private bool GetNewCustSet()
        {
            HTCDebug.LogReg("[GetNewCustSet]+");
            bool ret = false;
            if (LoadNewCustXML())
            {
                try
                {
                    ComBridge.RegisterComDll("Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\DMXMLCOM.dll", new Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
                    StringBuilder ProvXMLFile = new StringBuilder(m_strXML);
                    IProvisonXML ObjProvDev = new CProvisonXML();
                    long lFileLen = ProvXMLFile.Length;
                    HTCDebug.LogReg("m_strXML {0}", m_strXML);
                    ObjProvDev.DMProvisionXML(ProvXMLFile, lFileLen);
                    ret = true;
                }
                catch (Exception exp)
                {
                    HTCDebug.LogReg("Msg:{0}", exp.Message);
                    HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
                }
            }
            HTCDebug.LogReg("[GetNewCustSet]-");
            return ret;
        }

        /// <summary>
        /// Fetches the document for the device CID. Returns false when the lookup gives an empty
        /// string or throws; m_strXML is cleared beforehand, so an exception leaves it empty.
        /// </summary>
        private bool LoadCIDProvisionXML()
        {
            HTCDebug.LogReg("[LoadCIDProvisionXML]+");
            bool ret = false;

            if (m_strXML != string.Empty)
            {
                m_strXML = string.Empty;
            }

            try
            {
                m_strXML = App.g_CountryItemCollection.GetCIDXML(g_CID);
                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == string.Empty)
                {
                    HTCDebug.LogReg("m_strXML is empty");
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception exp)
            {
                HTCDebug.LogReg("Msg:{0}", exp.Message);
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }

            HTCDebug.LogReg("[LoadCIDProvisionXML]-");
            return ret;
        }

        private bool LoadCurrentClearXML()
        {
            HTCDebug.LogReg("[LoadCurrentClearXML]+");
            bool ret = false;
            if (m_strXML != string.Empty)
            {
                m_strXML = string.Empty;
            }

            try
            {
                // The operator name comes from App.selectedOperator, falling back to
                // g_SelectOperator when it is empty, as in SetProvisioningTimer.
                if (App.selectedOperator == string.Empty)
                {
                    m_strXML = App.g_CountryItemCollection.GetConnClearProvXML(App.g_OperatorItemCollection, SelCountryOperator.g_SelectOperator);
                }
                else
                {
                    m_strXML = App.g_CountryItemCollection.GetConnClearProvXML(App.g_OperatorItemCollection, App.selectedOperator);
                }
                

                HTCDebug.LogReg("\n LoadCurrentClearXML: m_strXML:{0}", m_strXML);
                if (m_strXML == string.Empty)
                {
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
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[LoadCurrentClearXML]-");
            return ret;
        }

        /// <summary>
        /// Fetches the connection settings of the chosen operator from the loaded operator list; an
        /// empty result means none are defined, and the method returns false.
        /// </summary>
        private bool LoadNewSetXML()
        {
            HTCDebug.LogReg("[LoadNewSetXML]+");
            bool ret = false;
            if (m_strXML != string.Empty)
            {
                m_strXML = string.Empty;
            }

            try
            {
                if (App.selectedOperator == string.Empty)
                {
                    m_strXML = App.g_CountryItemCollection.GetConnProvXML(App.g_OperatorItemCollection, SelCountryOperator.g_SelectOperator);
                }
                else
                {
                    m_strXML = App.g_CountryItemCollection.GetConnProvXML(App.g_OperatorItemCollection, App.selectedOperator);
                }
                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == string.Empty)
                {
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
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[LoadNewSetXML]-");
            return ret;
        }

        /// <summary>
        /// Fetches the clearing document for the current customization; no operator is passed, so
        /// the result depends only on the country collection.
        /// </summary>
        private bool LoadCurCustXML()
        {
            HTCDebug.LogReg("[LoadCurCustXML]+");
            bool ret = false;
            if (m_strXML != string.Empty)
            {
                m_strXML = string.Empty;
            }

            try
            {
                m_strXML = App.g_CountryItemCollection.GetCustClearProvXML();
                HTCDebug.LogReg("\n LoadCurCustXML: m_strXML:{0}", m_strXML);
                if (m_strXML == string.Empty)
                {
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
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[LoadCurCustXML]-");
            return ret;
        }

        /// <summary>
        /// Fetches the chosen operator's customization document, using the same fallback for the
        /// operator name.
        /// </summary>
        private bool LoadNewCustXML()
        {
            HTCDebug.LogReg("[LoadNewCustXML]+");
            bool ret = false;
            if (m_strXML != string.Empty)
            {
                m_strXML = string.Empty;
            }

            try
            {
                if (App.selectedOperator == string.Empty)
                {
                    m_strXML = App.g_CountryItemCollection.GetCustProvXML(App.g_OperatorItemCollection, SelCountryOperator.g_SelectOperator);
                }
                else
                {
                    m_strXML = App.g_CountryItemCollection.GetCustProvXML(App.g_OperatorItemCollection, App.selectedOperator);
                }
                HTCDebug.LogReg("m_strXML:{0}", m_strXML);
                if (m_strXML == string.Empty)
                {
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
                HTCDebug.LogReg("Exception: {0}", (exp.ToString()));
            }
            HTCDebug.LogReg("[LoadNewCustXML]-");
            return ret;
        }

        #endregion

        #region - OrientationChanged -
        /// <summary>
        /// Handles every orientation change. The animation plays only when the orientation differs
        /// from the last one stored on App, and the sizes are applied in every case.
        /// </summary>
        public void SelCountryOperatorPageOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            // The last orientation is kept on App, so it carries across page instances, and an
            // unchanged orientation plays no animation.
            if (App.prePageOriented != e.Orientation)
            {
                App.prePageOriented = e.Orientation;
                OriChange.StartEffect(LayoutRoot, LayoutSubRoot, e.Orientation.ToString());
            }

            if (e.Orientation == PageOrientation.Landscape ||
                e.Orientation == PageOrientation.LandscapeLeft ||
                e.Orientation == PageOrientation.LandscapeRight)
            {
                // Landscape uses an 800x480 root. The button strip sits about 253 pixels from the
                // top, and the progress bar is 734 wide, leaving 66 pixels of the 800.
                this.LayoutRoot.Width = 800;
                this.LayoutRoot.Height = 480;
                
                Canvas.SetTop(ButtonRect, 253);
                Canvas.SetTop(Later, 254);
                Canvas.SetTop(Restart, 254);
                Canvas.SetTop(Done, 254);
                progressbar.Width = 734;
                ButtonRect.Width = 800;
                ConnectionDescription.Width = 630;
                ConfigureOperator.Width = 630;
                ConfigFinished.Width = 630;

                // The select buttons get the same event so they can lay themselves out; both must
                // exist, which InitializeCommonControl provides.
                CompCtrlCountryButton.OnOrientedChanged(sender, e);
                CompCtrlOperatorButton.OnOrientedChanged(sender, e);
            }
            else
            {
                // Portrait uses a 480x800 root. The strip moves down to about 570, and the
                // progress bar is 414 wide, again 66 pixels short of the root width.
                this.LayoutRoot.Width = 480;
                this.LayoutRoot.Height = 800;
                
                Canvas.SetTop(ButtonRect, 570);
                Canvas.SetTop(Later, 571);
                Canvas.SetTop(Restart, 571);
                Canvas.SetTop(Done, 571);
                progressbar.Width = 414;
                ButtonRect.Width = 480;
                ConnectionDescription.Width = 440;
                ConfigureOperator.Width = 440;
                ConfigFinished.Width = 440;
                
                CompCtrlCountryButton.OnOrientedChanged(sender, e);
                CompCtrlOperatorButton.OnOrientedChanged(sender, e);
            }
        }
        #endregion
    }
}
