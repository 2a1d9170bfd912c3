using System;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;


namespace zalmetro.versioninfo
{
    public partial class PageHTMLContent : PhoneApplicationPage
    {
        private bool contentLoaded;

        public PageHTMLContent()
        {
            // The layout must be loaded before Loaded fires, because OnLoaded and the show/hide
            // helpers use browser and progressBar.
            _InitializeComponent();
            this.Loaded += OnLoaded;            
        }

        /// <summary>
        /// loads the page layout and looks up its named elements
        /// </summary>
        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/zalmetro.versioninfo;component/PageHTMLContent.xaml", UriKind.Relative));
                LayoutRoot = (Grid)FindName("LayoutRoot");
                ContentGrid = (Grid)FindName("ContentGrid");
                progressBar = (ProgressBar)FindName("progressBar");
                browser = (Microsoft.Phone.Controls.WebBrowser)FindName("browser");
            }
        }

        /// <summary>
        /// define event handler when navigated completed
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">information about the navigation</param>
        private void BrowserNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The browser starts Collapsed in the layout, so the progress bar is all that shows
            // until the first navigation completes. Only then is the bar hidden and the browser
            // shown.
            ShowProgressBar(false);
            ShowBrowser(true);
        }

        /// <summary>
        /// define event handler when navigating
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">information of the navigating event</param>
        private void BrowserNavigating(object sender, NavigatingEventArgs e)
        {
            // Each later link followed inside the page brings the bar back. The browser stays
            // visible under it.
            ShowProgressBar(true);
        }

        /// <summary>
        /// method to load various properties once the page is loaded
        /// </summary>
        /// <param name="sender">page that is loaded</param>
        /// <param name="e">instance used to store loaded event information</param>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {  
            // The handlers are attached before Navigate so that the first Navigating event already
            // shows the progress bar. Loaded can fire again when the page is returned to; each
            // time the handlers are detached first, so they stay attached once, and it navigates
            // again.
            browser.Navigating -= BrowserNavigating;
            browser.Navigated -= BrowserNavigated;
            browser.Navigating += BrowserNavigating;
		      browser.Navigated += BrowserNavigated;
            browser.Navigate(new Uri("http://forum.xda-developers.com/showthread.php?s=9618893d1f19ab9d3d7348a92023d679&t=1201169"));
        }

        /// <summary>
        /// method to shows/hides browser
        /// </summary>
        /// <param name="show">indicate whether to shows/hides browser</param>
        public void ShowBrowser( bool show )
        {
            browser.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// method to shows/hides progress bar
        /// </summary>
        /// <param name="show">indicate whether to shows/hides progress bar</param>
        public void ShowProgressBar( bool show )
        {
            progressBar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            // The indeterminate animation is switched off together with the visibility, so a
            // hidden bar does not keep animating.
            progressBar.IsIndeterminate = show;
        }
    }   
}
