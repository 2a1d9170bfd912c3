// Stand-in for the Windows Phone 7 SDK's Microsoft.Phone assembly (pages, the frame, the web browser, the
// application bar, the application service, the COM bridge) and for XNA's Game, whose Exit ends the app.
// The browser fetches nothing; ending the app and the lifecycle events are the phone shell's (PhoneShell.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34,
    }

    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3,
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; }
    }

    public class NavigatingEventArgs : EventArgs
    {
        internal NavigatingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
        public bool Cancel { get; set; }
    }

    public class PhoneApplicationPage : Page
    {
        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;
        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;
        public ApplicationBar ApplicationBar { get; set; }

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        /// <summary>Called when the phone turns; raises OrientationChanged, as the phone's page does.</summary>
        protected virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            OrientationChanged?.Invoke(this, e);
        }

        internal void BackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }

        /// <summary>The phone turned: the page takes the orientation only if it supports it, and hears of it either way.</summary>
        internal void Turn(PageOrientation orientation)
        {
            if (((int)SupportedOrientations & (int)orientation & 3) != 0)
            {
                Orientation = orientation;
            }
            OnOrientationChanged(new OrientationChangedEventArgs(orientation));
        }
    }

    /// <summary>Shows one page at a time, keeps the pages left behind for Back and follows the phone's orientation.</summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<KeyValuePair<Uri, PhoneApplicationPage>> m_back = new Stack<KeyValuePair<Uri, PhoneApplicationPage>>();
        private readonly NavigationService m_service;
        private Uri m_uri;

        public PhoneApplicationFrame()
        {
            m_service = new NavigationService(this);
            PhoneShell.FrameCreated(this);
        }

        public PageOrientation Orientation { get; private set; } = PageOrientation.PortraitUp;
        public bool CanGoBack => m_back.Count > 0;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        /// <summary>Opens the page whose XAML is at the URI once the UI thread gets to it.</summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.s_ui.BeginInvoke(() => Open(source));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }
            Dispatcher.s_ui.BeginInvoke(delegate
            {
                KeyValuePair<Uri, PhoneApplicationPage> entry = m_back.Pop();
                if (entry.Value == null)
                {
                    Open(entry.Key, false);
                }
                else
                {
                    Show(entry.Value, entry.Key, false);
                }
            });
        }

        /// <summary>The addresses of the pages left behind and of the page shown, oldest first, as the phone keeps them for a tombstoned app.</summary>
        internal string[] Addresses()
        {
            return m_back.Reverse().Select(entry => entry.Key).Append(m_uri).Select(uri => uri.OriginalString).ToArray();
        }

        /// <summary>A tombstoned app's pages come back: the last one opens, the ones left behind are made again when Back returns to them.</summary>
        internal void Restore(string[] addresses)
        {
            foreach (string address in addresses.Take(addresses.Length - 1))
            {
                m_back.Push(new KeyValuePair<Uri, PhoneApplicationPage>(new Uri(address, UriKind.Relative), null));
            }
            Navigate(new Uri(addresses[addresses.Length - 1], UriKind.Relative));
        }

        private void Open(Uri source, bool forward = true)
        {
            PhoneApplicationPage page;
            try
            {
                page = XamlLoader.CreatePage(source, out IDictionary<string, string> query);
                page.NavigationContext = new NavigationContext(query);
            }
            catch (Exception ex)
            {
                var args = new NavigationFailedEventArgs(source, ex);
                NavigationFailed?.Invoke(this, args);
                if (!args.Handled)
                {
                    throw;
                }
                return;
            }
            Show(page, source, forward);
        }

        internal void Show(PhoneApplicationPage page, Uri uri, bool forward)
        {
            var args = new NavigationEventArgs(page, uri);
            if (Content is PhoneApplicationPage old)
            {
                old.NavigatedFrom(args);
                if (forward)
                {
                    m_back.Push(new KeyValuePair<Uri, PhoneApplicationPage>(m_uri, old));
                }
            }
            m_uri = uri;
            page.NavigationService = m_service;
            page.NavigationContext ??= new NavigationContext(new Dictionary<string, string>());
            Content = page;
            if (((int)page.Orientation & 3) != ((int)Orientation & 3))
            {
                page.Turn(Orientation);
            }
            page.NavigatedTo(args);
            Navigated?.Invoke(this, args);
            PhoneShell.RaiseLoaded(page);
            page.RaiseLayoutUpdated();
        }

        internal void Turn(PageOrientation orientation)
        {
            Orientation = orientation;
            OrientationChanged?.Invoke(this, new OrientationChangedEventArgs(orientation));
            (Content as PhoneApplicationPage)?.Turn(orientation);
        }
    }

    /// <summary>A browser that fetches nothing: a page "loads" for LoadTime, then shows its address.</summary>
    public class WebBrowser : Control
    {
        internal static readonly TimeSpan LoadTime = TimeSpan.FromSeconds(1.5);

        public Uri Source { get; private set; }

        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;

        public void Navigate(Uri uri)
        {
            Dispatcher.s_ui.BeginInvoke(delegate
            {
                var navigating = new NavigatingEventArgs(uri);
                Navigating?.Invoke(this, navigating);
                if (navigating.Cancel)
                {
                    return;
                }
                // After LoadTime this only sets Source and raises Navigated with no content. It
                // has no LoadCompleted or NavigationFailed events, which the phone's browser
                // raises.
                var loading = new DispatcherTimer { Interval = LoadTime };
                loading.Tick += delegate
                {
                    loading.Stop();
                    Source = uri;
                    Navigated?.Invoke(this, new NavigationEventArgs(null, uri));
                };
                loading.Start();
            });
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public sealed class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public bool IsMenuEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1.0;
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;

        public event EventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public ApplicationBarIconButton(Uri iconUri) : base("")
        {
            IconUri = iconUri;
        }

        public Uri IconUri { get; set; }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>The application's lifecycle, raised by the phone shell.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        /// <summary>
        /// The phone's service also carries a State dictionary that survives tombstoning. This one
        /// has none, so after a tombstone only the page addresses that PhoneShell keeps come back.
        /// </summary>
        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void RaiseActivated() => Activated?.Invoke(this, new ActivatedEventArgs());
        internal void RaiseDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public static class SystemTray
    {
        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            // Only records the value among the element's attached values and draws nothing. On the
            // phone this shows or hides the system tray at the top of the screen.
            element.m_attached["SystemTray.IsVisible"] = isVisible;
        }
    }
}

namespace Microsoft.Phone.InteropServices
{
    /// <summary>The native DLLs are managed classes here, so registering one only records it.</summary>
    public static class ComBridge
    {
        internal static readonly List<KeyValuePair<string, Guid>> s_registered = new List<KeyValuePair<string, Guid>>();

        public static uint RegisterComDll(string componentName, Guid classId)
        {
            lock (s_registered)
            {
                s_registered.Add(new KeyValuePair<string, Guid>(componentName, classId));
            }
            return 0;
        }
    }

    public static class Devices
    {
        internal static bool s_initialized;

        public static void Initialize()
        {
            s_initialized = true;
        }
    }

    public static class FileViewer
    {
        internal static bool s_initialized;

        public static void Initialize()
        {
            s_initialized = true;
        }
    }
}

namespace Microsoft.Xna.Framework
{
    /// <summary>On the phone, Exit from a Silverlight page ends the app at once, without Closing.</summary>
    public class Game
    {
        public void Exit()
        {
            PhoneShell.Exit("the app has exited");
        }
    }
}
