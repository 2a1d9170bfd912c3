/*
 * Shows the operators of the selected country in a SimpleSelectPage and writes the chosen operator
 * name back to App.selectedOperator. The constructor derives a four-character locale ID, builds
 * the shared country list once and loads the XAML. If the XAML set no content, it also builds the
 * select page and hooks Loaded and orientation changes. On Loaded, the operator list in App is
 * filled if needed, the current operator is located and the list is shown. State moves between
 * pages only through App's static fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using U2M7720;
using System.Threading;
using Microsoft.Phone.InteropServices;
using System.IO.IsolatedStorage;
using HTC.Common.Controls;

namespace U2M7720
{
    public class OperatorPage : PhoneApplicationPage
    {
        /// <summary>
        /// LocalID
        /// </summary>
        private static string g_LocalID = String.Empty;

        private bool contentLoaded;
        private bool _contentLoaded;

        private int selectedindex = -1;
        SimpleSelectPage selectPage = null;

        /// <summary>
        /// Initializes a new instance of the OperatorPage class.
        /// </summary>
        public OperatorPage()
        {
            HTCDebug.LogReg("[OperatorPage]+");
            try
            {
                // The default locale is used when the mapping returns an empty string.
                // Substring(2, 4) drops the "0x" prefix, turning "0x0409" into "0409". A shorter
                // mapped string throws, which skips the rest of the constructor and goes to the
                // log at 445.
                g_LocalID = "0x0409";
                String strLocalID = String.Empty;
                strLocalID = App.MappingLCName2LCID(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                if (strLocalID != String.Empty)
                {
                    //Replace string g_LocalID
                    g_LocalID = strLocalID;
                }
                g_LocalID = g_LocalID.Substring(2, 4);

                // The country list is built once and reused by later instances for as long as App
                // holds it.
                if (App.g_CountryItemCollection == null)
                {
                    App.g_CountryItemCollection = new CCountryItemCollection(g_LocalID);
                    App.g_CountryItemCollection.GetCountryList();
                }

                // This loader and InitializeComponent each keep their own loaded flag; the
                // constructor calls only this one.
                this._InitializeComponent();

                // The select page and its handlers are set up only when the XAML supplied no
                // content; otherwise selectPage stays null.
                if (Content == null)
                {
                    selectPage = new SimpleSelectPage(false);
                    selectPage.SetTitle(LocalizedStrings.GetResourceString("AutoTranslated_OperatorPage"));
                    selectPage.OnItemSelect += selectPage_OnItemSelect;
                    this.Content = selectPage;
                    // The page stays invisible until the deferred callback at 502 has scrolled to
                    // the selection.
                    Opacity = 0;
                    this.Loaded += OperatorPage_Loaded;
                    this.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                    this.OrientationChanged += OperatorPageOrientedChanged;
                }
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[OperatorPage]-");
        }

        /// <summary>
        /// InitializeComponent.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void _InitializeComponent()
        {
            if (!this.contentLoaded)
            {
                this.contentLoaded = true;
                System.Windows.Application.LoadComponent(this, new System.Uri("/U2M7720;component/OperatorPage.xaml", System.UriKind.Relative));
            }
        }

        void OperatorPage_Loaded(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[OperatorPage_Loaded]+");
            try
            {
                //get operator info.
                if (App.g_OperatorItemCollection == null)
                {
                    // The loop has no break, so if several country names match, the last match
                    // decides. If none matches, the operator list stays null, the loop at 491
                    // throws, and the page is never made visible.
                    int findIndex = -1;
                    foreach (CCountryItem item in App.g_CountryItemCollection)
                    {
                        if (App.selectedCountry == item.DisplayName)
                        {
                            findIndex = App.g_CountryItemCollection.IndexOf(item);
                            App.selectedindex = findIndex;
                            // "GetByIMSI" looks operators up from App.IMSI in manual launch mode;
                            // any other type looks them up by country index.
                            if (App.operatorType == "GetByIMSI")
                            {
                                App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(App.IMSI, eLaunchModeType.LAUNCHMODE_MANUAL);
                            }
                            else
                            {
                                App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(findIndex);
                            }
                        }
                    }
                }

                // If no operator name matches, selectedindex stays -1 when passed to
                // SetSelectedIndex; if several match, the last one wins.
                foreach (COperatorItem item in App.g_OperatorItemCollection)
                {
                    if (item.DisplayName == App.selectedOperator)
                    {
                        selectedindex = App.g_OperatorItemCollection.IndexOf(item);
                    }
                }

                selectPage.SetCollection(new OperatorDataCollection());
                selectPage.SetSelectedIndex(selectedindex);

                // Deferring to the dispatcher lets layout finish before scrolling and revealing
                // the page.
                Deployment.Current.Dispatcher.BeginInvoke(delegate()
                {
                    selectPage.UpdateLayout();
                    selectPage.ScrollToSelectedItem();
                    Opacity = 1;
                });
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[OperatorPage_Loaded]-");
        }

        void selectPage_OnItemSelect(int index)
        {
            HTCDebug.LogReg("[OperatorPage_OnItemSelect]+");
            try
            {
                // Selecting the row that was already current leaves App.selectedOperator
                // unchanged.
                if (selectedindex != index)
                {
                    App.selectedOperator = App.g_OperatorItemCollection[index].DisplayName;
                }
                if (this.NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("Msg: {0}", ex.Message);
                HTCDebug.LogReg("Exception: {0}", ex.ToString());
            }
            HTCDebug.LogReg("[OperatorPage_OnItemSelect]-");
        }

        public void OperatorPageOrientedChanged(Object sender, OrientationChangedEventArgs e)
        {
            HTCDebug.LogReg("[OperatorPageOrientedChanged]+");
            // App.prePageOriented is shared across pages; true is passed only when the orientation
            // differs from the last one recorded there.
            if (App.prePageOriented != e.Orientation)
            {
                App.prePageOriented = e.Orientation;
                selectPage.SimpleSelectPageOrientedChanged(sender, e, true);
            }
            else
            {
                selectPage.SimpleSelectPageOrientedChanged(sender, e, false);
            }

            HTCDebug.LogReg("[OperatorPageOrientedChanged]-");
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U2M7720;component/OperatorPage.xaml", System.UriKind.Relative));
        }
    }
}
