// Stand-in for HTC's common controls (HTC.Common.Controls), built from the phone stand-in's elements: a select
// button showing a label over its value, a select page with a title over a list, and the layout change that goes
// with an orientation change (the animation itself is not drawn).
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace HTC.Common.Controls
{
    public class CompCtrlSelectButton : Button
    {
        private readonly TextBlock m_subText = new TextBlock();
        private readonly TextBlock m_text = new TextBlock();

        public CompCtrlSelectButton()
        {
            var panel = new StackPanel();
            panel.Children.Add(m_subText);
            panel.Children.Add(m_text);
            Content = panel;
            Width = 480;
        }

        public void SetText(string text)
        {
            m_text.Text = text;
        }

        public void SetSubText(string text)
        {
            m_subText.Text = text;
        }

        /// <summary>Fits the button to the width of the screen in the new orientation.</summary>
        public void OnOrientedChanged(object sender, OrientationChangedEventArgs e)
        {
            Width = ((int)e.Orientation & (int)PageOrientation.Landscape) != 0 ? 800 : 480;
        }
    }

    public class SimpleSelectPage : UserControl
    {
        public delegate void ItemSelectHandler(int index);

        private readonly StackPanel m_root = new StackPanel();
        private readonly TextBlock m_title = new TextBlock();
        private readonly ListBox m_list = new ListBox();
        private readonly OrientationChangeEffect m_effect = new OrientationChangeEffect();

        /// <summary>The flag its callers pass (false) changes nothing in this stand-in.</summary>
        public SimpleSelectPage(bool bFlag)
        {
            m_root.Children.Add(m_title);
            m_root.Children.Add(m_list);
            Content = m_root;
            Width = 480;
            Height = 800;
            m_list.MouseLeftButtonUp += delegate
            {
                if (m_list.SelectedIndex >= 0)
                {
                    OnItemSelect?.Invoke(m_list.SelectedIndex);
                }
            };
        }

        /// <summary>Raised with the index of the item the user taps.</summary>
        public event ItemSelectHandler OnItemSelect;

        public void SetTitle(string title)
        {
            m_title.Text = title;
        }

        public void SetCollection(IEnumerable items)
        {
            m_list.ItemsSource = items;
        }

        public void SetSelectedIndex(int index)
        {
            m_list.SelectedIndex = index;
        }

        public void ScrollToSelectedItem()
        {
            if (m_list.SelectedIndex >= 0)
            {
                m_list.ScrollIntoView(m_list.ItemsSource.Cast<object>().ElementAt(m_list.SelectedIndex));
            }
        }

        public void SimpleSelectPageOrientedChanged(object sender, OrientationChangedEventArgs e, bool bEffect)
        {
            bool landscape = ((int)e.Orientation & (int)PageOrientation.Landscape) != 0;
            Width = landscape ? 800 : 480;
            Height = landscape ? 480 : 800;
            if (bEffect)
            {
                m_effect.StartEffect(this, m_root, e.Orientation.ToString());
            }
        }
    }

    public class OrientationChangeEffect
    {
        /// <summary>Lays subRoot out for the new orientation: 800x480 for the landscape names, 480x800 otherwise.</summary>
        public void StartEffect(FrameworkElement root, FrameworkElement subRoot, string orientation)
        {
            bool landscape = orientation.StartsWith("Landscape", System.StringComparison.Ordinal);
            subRoot.Width = landscape ? 800 : 480;
            subRoot.Height = landscape ? 480 : 800;
        }
    }
}
