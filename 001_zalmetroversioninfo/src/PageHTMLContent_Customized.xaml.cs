using System;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace zalmetro.versioninfo
{
    public partial class PageHTMLContent_Customized : PhoneApplicationPage
    {
        private bool contentLoaded;

        public PageHTMLContent_Customized()
        {
            _InitializeComponent();
            // The layout is loaded first, because OnLoaded and the orientation handler use browser
            // and progressBar.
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
                Application.LoadComponent(this, new Uri("/zalmetro.versioninfo;component/PageHTMLContent_Customized.xaml", UriKind.Relative));
                LayoutRoot = (Canvas)FindName("LayoutRoot");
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
            ShowProgressBar(true);
        }

        /// <summary>
        /// method to load various properties once the page is loaded
        /// </summary>
        /// <param name="sender">page that is loaded</param>
        /// <param name="e">instance used to store loaded event information</param>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {  
            browser.Navigating -= BrowserNavigating;
            browser.Navigated -= BrowserNavigated;
            browser.Navigating += BrowserNavigating;
		      browser.Navigated += BrowserNavigated;
            // The handlers are attached before Navigate so that the first Navigating event already
            // shows the progress bar. A repeated Loaded detaches them first, so they stay attached
            // once.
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
            progressBar.IsIndeterminate = show;
        }

        /// <summary>
        /// Resizes the browser and rotates the layout to follow the new orientation
        /// </summary>
        /// <param name="e">To provide information about the newly selected orientation.</param>
        protected override void OnOrientationChanged(Microsoft.Phone.Controls.OrientationChangedEventArgs e)
        {
            // Orientations are compared by name. Any orientation other than these three keeps the
            // previous transform and browser size.
            if (e.Orientation.ToString().Equals("PortraitUp"))
            {
                // The browser size matches a 480 by 800 portrait screen, with no rotation or
                // shift.
                this.browser.Height = 800;
                this.browser.Width = 480;

                // Fresh transforms replace the previous group, so the rotations never add up
                // across changes.
                RotateTransform _rotateTransform = new RotateTransform();
                TranslateTransform _TranslateTransform = new TranslateTransform();
                TransformGroup _GroupTransform = new TransformGroup();

                _TranslateTransform.X = 0;                
                _rotateTransform.Angle = 0;                
                // Rotation comes before translation in the group. Swapping them would shift along
                // the unrotated axes and move the layout off screen.
                _GroupTransform.Children.Add(_rotateTransform);
                _GroupTransform.Children.Add(_TranslateTransform);                
                this.LayoutRoot.RenderTransform = _GroupTransform;
            }
            else
            {
                if (e.Orientation.ToString().Equals("LandscapeLeft"))
                {
                    this.browser.Height = 480;
                    this.browser.Width = 800;

                    RotateTransform _rotateTransform = new RotateTransform();
                    TranslateTransform _TranslateTransform = new TranslateTransform();
                    TransformGroup _GroupTransform = new TransformGroup();

                    // Rotating the 800 by 480 canvas by 90 degrees about its top-left corner maps
                    // y from 0..480 onto x from 0..-480. Shifting X by 480 brings it back to
                    // 0..480, the screen width.
                    _TranslateTransform.X = 480;
                    _rotateTransform.Angle = 90;
                    _GroupTransform.Children.Add(_rotateTransform);
                    _GroupTransform.Children.Add(_TranslateTransform);
                    this.LayoutRoot.RenderTransform = _GroupTransform;
                }
                else
                {
                    if (e.Orientation.ToString().Equals("LandscapeRight"))
                    {
                        this.browser.Height = 480;
                        this.browser.Width = 800;

                        RotateTransform _rotateTransform = new RotateTransform();
                        TranslateTransform _TranslateTransform = new TranslateTransform();
                        TransformGroup _GroupTransform = new TransformGroup();

                        
                        // Rotating by -90 degrees maps x from 0..800 onto y from 0..-800. Shifting
                        // Y by 800 brings it back to 0..800, the screen height.
                        _TranslateTransform.Y = 800;
                        _rotateTransform.Angle = -90;
                        _GroupTransform.Children.Add(_rotateTransform);
                        _GroupTransform.Children.Add(_TranslateTransform);
                        this.LayoutRoot.RenderTransform = _GroupTransform;
                    }                  
                }
            }
        }
    }
}
