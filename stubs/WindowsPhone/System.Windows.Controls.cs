// Stand-in for Silverlight for Windows Phone 7's controls (System.Windows.Controls, System.Windows.Shapes):
// panels, text, buttons, lists and pages as plain objects, without rendering or layout.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        /// <summary>
        /// IsEnabled is only stored here: a disabled button still clicks when tapped, whereas
        /// Silverlight sends no input to a disabled control.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        public Brush Foreground { get; set; }
    }

    public class ContentControl : Control
    {
        private object m_content;

        public object Content
        {
            get { return m_content; }
            set { m_content = Adopt(this, m_content, value); }
        }

        /// <summary>Makes the new content a child of the owner and releases the old one.</summary>
        internal static T Adopt<T>(DependencyObject owner, object oldContent, T newContent)
        {
            if (oldContent is FrameworkElement old && old.Parent == owner)
            {
                old.Parent = null;
            }
            // An element that already has another parent is simply re-parented here, where
            // Silverlight throws instead.
            if (newContent is FrameworkElement element)
            {
                element.Parent = owner;
            }
            return newContent;
        }
    }

    public class UserControl : Control
    {
        private UIElement m_content;

        public UIElement Content
        {
            get { return m_content; }
            set { m_content = ContentControl.Adopt(this, m_content, value); }
        }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public Brush Background { get; set; }
        public UIElementCollection Children { get; }
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly DependencyObject m_owner;

        internal UIElementCollection(DependencyObject owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Only insertion sets Parent here: removing, clearing or replacing an item leaves its
        /// Parent pointing at the owner, while Silverlight detaches a removed child.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, ContentControl.Adopt(m_owner, null, item));
        }
    }

    public class Canvas : Panel
    {
        public static void SetLeft(UIElement element, double length)
        {
            element.m_attached["Canvas.Left"] = length;
        }

        public static void SetTop(UIElement element, double length)
        {
            element.m_attached["Canvas.Top"] = length;
        }

        public static double GetLeft(UIElement element)
        {
            return element.m_attached.TryGetValue("Canvas.Left", out object length) ? (double)length : 0.0;
        }

        public static double GetTop(UIElement element)
        {
            return element.m_attached.TryGetValue("Canvas.Top", out object length) ? (double)length : 0.0;
        }
    }

    public class Grid : Panel
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    }

    public sealed class RowDefinition : DependencyObject
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
    }

    public class Image : FrameworkElement
    {
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        protected virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        /// <summary>A button keeps the press to itself and clicks on release.</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
            OnClick();
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    public class RadioButton : ButtonBase
    {
        public string GroupName { get; set; }
        public bool? IsChecked { get; set; } = false;

        /// <summary>Checking a radio button clears the others of its group in the same panel.</summary>
        protected override void OnClick()
        {
            // Only siblings in the same panel are cleared here, even when GroupName is set;
            // Silverlight groups radio buttons that share a GroupName across the whole visual
            // tree.
            if (Parent is Panel panel)
            {
                foreach (UIElement sibling in panel.Children)
                {
                    if (sibling is RadioButton other && other.GroupName == GroupName)
                    {
                        other.IsChecked = false;
                    }
                }
            }
            IsChecked = true;
            base.OnClick();
        }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
        public double Value { get; set; }
    }

    /// <summary>A list whose items the user taps; the item pressed becomes the selected one.</summary>
    public class ListBox : Control
    {
        private IEnumerable m_itemsSource;
        private readonly List<ListBoxItem> m_items = new List<ListBoxItem>();

        public IEnumerable ItemsSource
        {
            get { return m_itemsSource; }
            set
            {
                m_itemsSource = value;
                m_items.Clear();
                foreach (object item in value ?? new object[0])
                {
                    m_items.Add(new ListBoxItem { Content = item, Parent = this });
                }
            }
        }

        public int SelectedIndex
        {
            get { return m_items.FindIndex(item => item.IsSelected); }
            set
            {
                for (int i = 0; i < m_items.Count; i++)
                {
                    m_items[i].IsSelected = i == value;
                }
            }
        }

        /// <summary>The item scrolled to, which the screen shows first.</summary>
        internal int m_firstShown;

        public void ScrollIntoView(object item)
        {
            m_firstShown = Math.Max(0, m_items.FindIndex(container => Equals(container.Content, item)));
        }

        internal IList<ListBoxItem> Containers => m_items;
    }

    public class ListBoxItem : ContentControl
    {
        public bool IsSelected { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // This leaves e.Handled false, so the press keeps bubbling to the list and its
            // ancestors; Silverlight's ListBoxItem marks it handled.
            if (Parent is ListBox list)
            {
                list.SelectedIndex = list.Containers.IndexOf(this);
            }
        }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
