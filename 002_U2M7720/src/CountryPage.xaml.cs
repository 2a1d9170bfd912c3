/*
 * Builds the country picker page. The constructor resolves a locale ID from the UI culture, loads
 * the shared country list once and installs a select-list control as the page content. The current
 * selection lives in static App fields (country name, index, operator list and operator name). The
 * constructor, the Loaded handler and the selection handler read and update them. The page stays
 * transparent until Loaded has scrolled to the chosen item, and picking a country updates the
 * shared fields and navigates back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

using HTC.Common.Controls;

namespace U2M7720
{
    public partial class CountryPage : PhoneApplicationPage
    {
        /// <summary>
        /// Static, so the last computed value carries over between page instances; it keeps only
        /// the four characters after "0x".
        /// </summary>
        private static string g_LocalID = string.Empty;

        private bool contentLoaded;
        private SimpleSelectPage selectPage;


        #region Constructor method for CountryPage
        public CountryPage()
        {
            HTCDebug.LogReg("[CountryPage]+");
            try
            {

                g_LocalID = "0x0409";  //set default local ID
                string strLocalID = string.Empty;
                strLocalID = App.MappingLCName2LCID(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                if (strLocalID != string.Empty)
                {
                    g_LocalID = strLocalID;
                }
                // Example: "0x0409" becomes "0409". The mapped value needs at least six
                // characters; otherwise Substring throws and the catch skips the rest of setup.
                g_LocalID = g_LocalID.Substring(2, 4); //remove 0x of local ID

                // The country list is built only once and shared through App, so later pages reuse
                // it with the locale ID from the first construction.
                if (App.g_CountryItemCollection == null)
                {
                    App.g_CountryItemCollection = new CCountryItemCollection(g_LocalID);
                    App.g_CountryItemCollection.GetCountryList();
                }

                //Create country select page
                _InitializeComponent();
                // Setup below runs only when the loaded XAML left Content empty, so the select
                // page is built once per instance.
                if (Content == null)
                {
                    selectPage = new SimpleSelectPage(false);
                    selectPage.SetTitle(LocalizedStrings.GetResourceString("AutoTranslated_CountryPage"));
                    selectPage.OnItemSelect += new SimpleSelectPage.ItemSelectHandler(CountryPage_OnItemSelect);
                    Content = selectPage;
                    // Starts invisible; the Loaded handler sets opacity back to 1 after scrolling
                    // to the selection.
                    Opacity = 0.0;

                    Loaded += new RoutedEventHandler(CountryPage_Loaded);

                    SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
                    OrientationChanged += new EventHandler<OrientationChangedEventArgs>(CountryPageOrientedChanged);

                    //Default Operator when init driver 
                    if (App.g_OperatorItemCollection == null)
                    {                    
                        // Each entry whose name equals the selected country is matched, so with
                        // duplicates the last one wins. With no match, the index and operator list
                        // keep their earlier values.
                        int nCounter = -1;
                        foreach (CCountryItem item in App.g_CountryItemCollection)
                        {                        
                           if ( App.selectedCountry == item.DisplayName)
                           {
                                nCounter = App.g_CountryItemCollection.IndexOf(item);
                                App.selectedindex = nCounter;
                                App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(nCounter);
                           }
                        }
                    }

                    selectPage.SetCollection(new CountryDataCollection());
                }

            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("Msg: {0}", exn.Message);
                HTCDebug.LogReg("Exception: {0}", exn.ToString());
            }
            HTCDebug.LogReg("[CountryPage]-");

        }
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/U2M7720;component/CountryPage.xaml", UriKind.Relative));
            }
        }

        #region Private method

        private void CountryPage_Loaded(object sender, RoutedEventArgs e)
        {
            HTCDebug.LogReg("[CountryPage_Loaded]+");
            try
            {
                selectPage.SetSelectedIndex(App.selectedindex);

                // The layout update, scroll and fade-in are queued on the dispatcher, so they run
                // after this handler returns rather than inside it.
                System.Action action = delegate()
                {
                  selectPage.UpdateLayout();
                  selectPage.ScrollToSelectedItem();
                  Opacity = 1.0;
                };
                System.Windows.Deployment.Current.Dispatcher.BeginInvoke(action);
            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("Msg: {0}", exn.Message);
                HTCDebug.LogReg("Exception: {0}", exn.ToString());
            }

            HTCDebug.LogReg("[CountryPage_Loaded]-");
        }

        #endregion

        #region On Item select method

        private void CountryPage_OnItemSelect(int index)
        {
            HTCDebug.LogReg("[CountryPage_OnItemSelect]+");
            try
            {
                // Reselecting the current country keeps the chosen operator. A new country resets
                // it to the first entry of that country's operator list; an empty list makes the
                // indexer throw into the catch.
                if (App.selectedindex != index)
                {
                    App.selectedindex = index;
                    App.selectedCountry = App.g_CountryItemCollection[index].DisplayName;
                    App.g_OperatorItemCollection = App.g_CountryItemCollection.GetOperatorList(App.selectedindex);
                    App.selectedOperator = App.g_OperatorItemCollection[0].DisplayName;
                }

                // Goes back to the previous page whether or not the choice changed.
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            catch (Exception exn)
            {
                HTCDebug.LogReg("Msg: {0}", exn.Message);
                HTCDebug.LogReg("Exception: {0}", exn.ToString());
            }

            HTCDebug.LogReg("[CountryPage_Loaded]-");
        }

        #endregion

        #region Oriented  change
        public void CountryPageOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            HTCDebug.LogReg("[CountryPageOrientedChanged]+");

            //Landscape or LandscapeLeft
            if (App.prePageOriented != e.Orientation)
            {
                // App.prePageOriented is shared with other pages, so true is passed only when this
                // orientation differs from the last one any page recorded.
                App.prePageOriented = e.Orientation;
                selectPage.SimpleSelectPageOrientedChanged(sender, e, true);
            }
            else
            {
                selectPage.SimpleSelectPageOrientedChanged(sender, e, false);
            }

            HTCDebug.LogReg("[CountryPageOrientedChanged]-");
        }
        #endregion

    }
}
