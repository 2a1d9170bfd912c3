/*
 * Applies one of a fixed set of device customizations when a button is tapped. Each handler
 * deletes \Windows\CustClear.provxml and copies a replacement provxml from a subfolder of one
 * install directory; two handlers also copy an image. It then records a label and a file name in
 * two static strings and navigates to /multipleconnection.xaml. The two statics are the only state
 * the handlers share, and every tap overwrites them, so only the latest choice is kept. Each
 * handler creates its own file-access helper and builds its source path by joining the same
 * install root with a per-item subfolder.
 */
using HTC.Shell.FileAccess;
using HTC.Debug.Log;
using System;

using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace U2M7720
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Label of the most recently applied item. It is public static so it outlives this page
        /// instance and other pages can reach it after the navigation that ends each handler. It
        /// stays empty until a button is tapped.
        /// </summary>
        public static string prov_item = string.Empty;
        /// <summary>
        /// Name of the file the last item installed. For provxml-only items this is dumm_file; for
        /// the two image handlers it is the copied asset's name (mologo.bmp or MyWallPaper_16.jpg).
        /// </summary>
        public static string prov_file = string.Empty;
        /// <summary>
        /// Fixed name that the provxml-only handlers assign to prov_file. It matches the file name
        /// every handler writes under \Windows.
        /// </summary>
        public static string dumm_file = "CustClear.provxml";

        // Constructor
        public MainPage()
        {
            // InitializeComponent runs first so the generated control fields are bound from the
            // XAML before the page is used. The log call that follows records that the page was
            // constructed.
            InitializeComponent();
            HTCDebug.LogReg("[MainPage]+");
        }

        /// <summary>
        /// Installs the Update2B2 variant of CustClear.provxml and labels the choice "Update 2B2".
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            // The target path is cleared before the copy writes to it. Every handler below keeps
            // this delete-then-copy order.
            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // The source is the shared install root plus the \Update2B2 subfolder. The root
            // literal is repeated in every handler, so moving the install directory means editing
            // each copy. Every CopyFile call passes the same trailing 0.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Update2B2\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            // Both statics are set before Navigate so they already hold this item's values when
            // the next page loads.
            prov_item = "Update 2B2";
            prov_file = dumm_file;
            // Every handler navigates to this same relative URI, whichever item was applied.
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Counterpart of button1 with the same steps but copying from \DoNotUpdate2B2. Together
        /// the two buttons choose between two variants of the same provxml.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\DoNotUpdate2B2\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            // This label is the only visible difference from button1 once the file has been
            // copied.
            prov_item = "Do Not Update 2B2";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Installs a logo image together with the provxml from the \Dummy folder. Unlike the
        /// provxml-only handlers, it deletes and replaces two files and reports the image, not the
        /// provxml, in prov_file.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // The old image is removed before the new one is copied, mirroring the provxml delete
            // above.
            myio.DeleteFile(@"\Windows\mologo.bmp");

            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Mologo\jdoe\mologo.bmp", @"\Windows\mologo.bmp", 0);

            // The provxml here comes from \Dummy rather than an item-specific folder, so the image
            // copy above is what sets this item apart.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Dummy\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "MY MoLoGo";
            // prov_file names the asset here, so anything reading the statics sees mologo.bmp
            // rather than dumm_file for this item.
            prov_file = "mologo.bmp";
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Follows the button3 pattern for a wallpaper. The image goes under \Wallpapers instead of
        /// \Windows, and the \Dummy provxml is installed next to it.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.DeleteFile(@"\Wallpapers\MyWallPaper_16.jpg");

            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\WallPaper\jdoe\MyWallpaper_16.jpg", @"\Wallpapers\MyWallpaper_16.jpg", 0);
            // The same \Dummy provxml as in button3 is used, so the two image handlers differ only
            // in the asset, its destination and the label.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Dummy\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "MY WallPaPer";
            // Reports the wallpaper file name in prov_file in place of dumm_file.
            prov_file = "MyWallPaper_16.jpg";
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Provxml-only handler for the \WallPaper folder. Unlike button4, it copies no image and
        /// reports dumm_file.
        /// </summary>
        private void button5_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\WallPaper\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "WallPaPer";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Provxml-only handler that copies the \DisplayName variant. Its label keeps the mixed
        /// casing exactly as written in the string.
        /// </summary>
        private void button6_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\DisplayName\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "DisPLaY Name";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Provxml-only handler for the \ROMVersion folder, labelled "ROM Version".
        /// </summary>
        private void button7_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\ROMVersion\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "ROM Version";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Provxml-only handler for the \ThemeAccents folder. Apart from the subfolder and label,
        /// its steps match button9.
        /// </summary>
        private void button8_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\ThemeAccents\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "Theme Accents";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Provxml-only handler for the \Themes folder, labelled "Themes".
        /// </summary>
        private void button9_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Themes\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "Themes";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        /// <summary>
        /// The language handlers from here through button24 differ only in the \Languages subfolder
        /// and the label. Each label repeats the folder's hex code with a 0x prefix and the
        /// language name.
        /// </summary>
        private void button10_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // The subfolder is named code_language, here 040B_Finnish, and the label below is
            // built from the same two parts.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\040B_Finnish\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x040B Finnish";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button11_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from the 040E_Hungarian folder; the label carries the same 040E code.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\040E_Hungarian\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x040E Hungarian";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button12_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // The folder spelling (0804_Chenese_S) differs from the label text. Only this path
            // string locates the file, so the label can change without affecting the copy.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0804_Chenese_S\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0804 Chinese Simplified";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button13_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from the 0404_Chinese_T folder. As with 0804, the label wording does not have
            // to match the folder name.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0404_Chinese_T\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0404 Chinese Tradional";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button14_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from the 0405_Czech folder. The source concatenation differs only in spacing
            // around +, not in the resulting path.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0405_Czech\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0405 Czech";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button15_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0406_Danish under the same install root.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0406_Danish\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0406 Danish";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button16_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 041D_Swedish; the label keeps the hex code in the same case as the
            // folder.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\041D_Swedish\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x041D Swedish";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button17_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0411_Japanese; the rest of the handler is identical to the other
            // language handlers.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0411_Japanese\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0411 Japanese";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button18_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0412_Korean under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0412_Korean\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0412 Korean";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button19_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0413_Dutch under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC"+ @"\Languages\0413_Dutch\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0413 Dutch";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button20_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0414_Norwegian under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0414_Norwegian\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0414 Norwegian";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button21_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0415_Polish under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0415_Polish\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0415 Polish";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button22_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0416_Portuguese under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0416_Portuguese\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0416 Portuguese";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button23_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Copies from 0419_Russian under \Languages.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0419_Russian\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0419 Russian";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }

        private void button24_Click(object sender, RoutedEventArgs e)
        {
            MyHTCFileAccess myio = new MyHTCFileAccess();

            myio.DeleteFile(@"\Windows\CustClear.provxml");
            // Last language handler, copying from 0408_Ellenic. The label uses the same word as
            // the folder name.
            myio.CopyFile("\\Applications\\Install\\d1e81fdf-f334-478f-9cfe-326a5020fab4\\Install\\UC" + @"\Languages\0408_Ellenic\CustClear.provxml", @"\Windows\CustClear.provxml", 0);

            HTCDebug.LogReg("[MainPage]-");

            prov_item = "0x0408 Ellenic";
            prov_file = dumm_file;
            NavigationService.Navigate(new System.Uri("/multipleconnection.xaml", UriKind.Relative));
        }
    }
}
