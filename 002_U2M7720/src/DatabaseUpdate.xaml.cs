/*
 * Sets up a settings page. The constructor loads the page's XAML, binds the named elements to
 * fields, then fills their text from localized resources. InitializeApplicationBar builds an
 * application bar with two icon buttons and two menu items, and the nested collection supplies
 * three fixed schedule labels for binding. The text setup uses the element fields, so it must run
 * after the XAML load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace U2M7720
{
    public partial class DatabaseUpdate : PhoneApplicationPage
    {
        private bool contentLoaded;

        public DatabaseUpdate()
        {
            _InitializeComponent();
            // This runs second because each of its lines dereferences a field that
            // _InitializeComponent assigns; called first, the first assignment would throw
            // NullReferenceException.
            InitializePageString();

        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void _InitializeComponent()
        {
            if (!contentLoaded)
            {
                contentLoaded = true;
                Application.LoadComponent(this, new Uri("/U2M7720;component/DatabaseUpdate.xaml", UriKind.Relative));
                LayoutRoot = (Grid)FindName("LayoutRoot");
                TitlePanel = (StackPanel)FindName("TitlePanel");
                ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
                PageTitle = (TextBlock)FindName("PageTitle");
                ContentGrid = (Grid)FindName("ContentGrid");
                Canvas1 = (Canvas)FindName("Canvas1");
                Updateoptions = (TextBlock)FindName("Updateoptions");
                RadioButton1 = (RadioButton)FindName("RadioButton1");
                RadioButton1TextBlock = (TextBlock)FindName("RadioButton1TextBlock");
                RadioButton2 = (RadioButton)FindName("RadioButton2");
                RadioButton2TextBlock = (TextBlock)FindName("RadioButton2TextBlock");
                BtnDBupdateManually = (Button)FindName("BtnDBupdateManually");
            }
        }

        private void button_exit_Click(object sender, EventArgs e)
        {
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void database_update_Click(object sender, EventArgs e)
        {
        }

        private void DBupdate_manually_Click(object sender, RoutedEventArgs e)
        {
        }

        private void InitializeApplicationBar()
        {
            HTCDebug.LogReg("[InitializeApplicationBar]+");

            try
            {
                // A new bar replaces any bar the page already had, so calling this twice leaves
                // only the second set of buttons.
                ApplicationBar = new ApplicationBar();
                ApplicationBar.IsVisible = true;
                ApplicationBar.IsMenuEnabled = true;
                ApplicationBar.Opacity = 1;

                ApplicationBarIconButton appBarIconOk = new ApplicationBarIconButton(new Uri("/Res/Generic/images/check.png", UriKind.Relative)) { Text = LocalizedStrings.GetResourceString("AutoTranslated_ok") };
                appBarIconOk.Click += new EventHandler(button_ok_Click);
                ApplicationBarIconButton appBarIconExit = new ApplicationBarIconButton(new Uri("/Res/Generic/images/close.png", UriKind.Relative)) { Text = LocalizedStrings.GetResourceString("AutoTranslated_exit") };
                appBarIconExit.Click += new EventHandler(button_exit_Click);
                // Buttons appear in the order they are added, so OK sits before Exit.
                ApplicationBar.Buttons.Add(appBarIconOk);
                ApplicationBar.Buttons.Add(appBarIconExit);

                ApplicationBarMenuItem menuItemUpdate = new ApplicationBarMenuItem("dadabase update");
                menuItemUpdate.Click += new EventHandler(database_update_Click);
                ApplicationBarMenuItem menuItemMultipleConnection = new ApplicationBarMenuItem("Go to MultipleConnection");

                ApplicationBar.MenuItems.Add(menuItemUpdate);
                ApplicationBar.MenuItems.Add(menuItemMultipleConnection);
            }
            catch (System.Exception exc)
            {
                // Anything added before the exception stays on the bar, since ApplicationBar was
                // already assigned.
                HTCDebug.LogReg("Excepion={0}", exc.Message);
            }

            HTCDebug.LogReg("[InitializeApplicationBar]-");
        }
		
		#region Initialize String
        private void InitializePageString()
        {
            ApplicationTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_DatabaseUpdate");
            PageTitle.Text = LocalizedStrings.GetResourceString("AutoTranslated_AppTitle");
            Updateoptions.Text = LocalizedStrings.GetResourceString("AutoTranslated_UpdateOptionLabel");
            RadioButton1TextBlock.Text = LocalizedStrings.GetResourceString("AutoTranslated_UpdateCurOperator");
            RadioButton2TextBlock.Text = LocalizedStrings.GetResourceString("AutoTranslated_UpdateAllOperators");
            BtnDBupdateManually.Content = LocalizedStrings.GetResourceString("AutoTranslated_UpdateButton");
        }
		#endregion

        public class UpdatescheduleDataCollection : System.Collections.ObjectModel.ObservableCollection<string>
        {
            /// <summary>
            /// Each new instance starts with the same three entries in this order; as an
            /// ObservableCollection it tells bound controls about later adds or removes.
            /// </summary>
            public UpdatescheduleDataCollection()
            {
                Add("1 day");
                Add("1 month");
                Add("1 year");
            }
        }
    }
}
