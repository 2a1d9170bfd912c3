// Stand-in for Silverlight for Windows Phone 7 (System.Windows): the element tree, the application, resources,
// message boxes and visual states. Nothing is rendered: elements are objects with properties and events, and
// the phone shell (PhoneShell.cs) prints what they show.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class DependencyObject
    {
        /// <summary>Values of attached properties (Canvas.Left, SystemTray.IsVisible...) set on this object.</summary>
        internal readonly Dictionary<string, object> m_attached = new Dictionary<string, object>();
    }

    /// <summary>Names a property that a storyboard animates.</summary>
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(object parameter)
        {
            Path = parameter;
        }

        internal object Path { get; }

        internal string Name => Path is DependencyProperty property ? property.Name : Path?.ToString();
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; }
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty = new DependencyProperty("Opacity");

        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1.0;
        public Transform RenderTransform { get; set; }
        public Projection Projection { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>Lays the element out again; the stand-in has no layout pass, so this only reports it.</summary>
        public void UpdateLayout()
        {
            (this as FrameworkElement)?.RaiseLayoutUpdated();
        }

        protected virtual void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        protected virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// A tap as the touch screen reports it: press, manipulation start, release and manipulation end, each
        /// bubbling from this element to its ancestors until one marks it handled.
        /// </summary>
        internal void Tap()
        {
            Bubble(e => { var a = new MouseButtonEventArgs(); e.OnMouseLeftButtonDown(a); e.MouseLeftButtonDown?.Invoke(e, a); return a.Handled; });
            Bubble(e => { var a = new ManipulationStartedEventArgs(); e.ManipulationStarted?.Invoke(e, a); return a.Handled; });
            Bubble(e => { var a = new MouseButtonEventArgs(); e.OnMouseLeftButtonUp(a); e.MouseLeftButtonUp?.Invoke(e, a); return a.Handled; });
            Bubble(e => { var a = new ManipulationCompletedEventArgs(); e.ManipulationCompleted?.Invoke(e, a); return a.Handled; });
        }

        private void Bubble(Func<UIElement, bool> raise)
        {
            for (UIElement element = this; element != null; element = (element as FrameworkElement)?.Parent as UIElement)
            {
                if (raise(element))
                {
                    return;
                }
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>Names registered by Application.LoadComponent when this element is a loaded component.</summary>
        internal Dictionary<string, object> m_names;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public DependencyObject Parent { get; internal set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public event RoutedEventHandler Loaded;
        public event EventHandler LayoutUpdated;

        /// <summary>Looks the name up in the name scope this element belongs to.</summary>
        public object FindName(string name)
        {
            for (DependencyObject element = this; element != null; element = (element as FrameworkElement)?.Parent)
            {
                Dictionary<string, object> names = (element as FrameworkElement)?.m_names;
                if (names != null)
                {
                    names.TryGetValue(name, out object found);
                    return found;
                }
            }
            return null;
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal void RaiseLayoutUpdated()
        {
            LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Resources of an element; keys it does not hold come from the phone's theme.</summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
        /// <summary>The dark theme the stand-in phone uses.</summary>
        internal static readonly Dictionary<string, object> s_theme = new Dictionary<string, object>
        {
            { "PhoneBackgroundBrush", new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)) },
            { "PhoneForegroundBrush", new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)) },
            { "PhoneChromeBrush", new SolidColorBrush(Color.FromArgb(255, 0x1f, 0x1f, 0x1f)) },
        };

        public new object this[object key]
        {
            get
            {
                if (TryGetValue(key, out object value))
                {
                    return value;
                }
                s_theme.TryGetValue(key as string ?? "", out value);
                return value;
            }
            set { base[key] = value; }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool isTerminating)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Reads the XAML embedded at "/Assembly;component/Path" into the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>Offers an exception that escaped a UI-thread callback to the app; true when it handled it.</summary>
        internal bool OfferUnhandled(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public sealed class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher => Dispatcher.s_ui;
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>Shows the box on the phone's screen and waits for the user's answer.</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return PhoneShell.Ask(messageBoxText, caption, button);
        }
    }

    public sealed class VisualStateManager : DependencyObject
    {
        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            if (!obj.m_attached.TryGetValue("VisualStateGroups", out object groups))
            {
                obj.m_attached["VisualStateGroups"] = groups = new List<VisualStateGroup>();
            }
            return (IList)groups;
        }

        /// <summary>
        /// Moves the control to the named state of one of its groups (declared on the control or on its root
        /// element) and starts the state's storyboard; false when no group has that state.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            foreach (FrameworkElement element in new[] { control, (control as UserControl)?.Content as FrameworkElement })
            {
                if (element == null)
                {
                    continue;
                }
                foreach (VisualStateGroup group in GetVisualStateGroups(element))
                {
                    foreach (VisualState state in group.States)
                    {
                        if (state.Name == stateName)
                        {
                            group.CurrentState = state;
                            state.Storyboard?.Begin();
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public sealed class VisualStateGroup : DependencyObject
    {
        public string Name { get; set; }
        public IList States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; internal set; }
    }

    public sealed class VisualState : DependencyObject
    {
        public string Name { get; set; }
        public Storyboard Storyboard { get; set; }
    }
}
