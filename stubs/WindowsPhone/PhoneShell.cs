// Stand-in for the phone itself, which this machine lacks: its storage (one folder here, the phone root), the
// installation and start of an app, the application lifecycle (tombstoning too), the user's actions (one a line: tap,
// back, rotate, wait, home, ok, cancel) and the screen, printed as text once the UI thread is idle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace Microsoft.Phone.Shell
{
    public static class PhoneShell
    {
        /// <summary>The UI thread counts as idle once nothing new has been handed to it for this long.</summary>
        private static readonly TimeSpan s_quiet = TimeSpan.FromMilliseconds(250);
        private const int ListRows = 10;

        private static TextReader s_in;
        private static TextWriter s_out;
        private static string s_ended;
        private static bool s_background;
        private static string[] s_tombstone;
        private static string[] s_resume;
        private static PhoneApplicationFrame s_frame;

        /// <summary>The folder that stands for the phone's storage.</summary>
        public static string Root { get; set; } = Path.Combine(Path.GetTempPath(), "PhoneRoot");

        /// <summary>The installed app's product ID, which names its install and data folders.</summary>
        public static string ProductId { get; private set; } = "";

        internal static bool Ended => s_ended != null;

        private static PhoneApplicationPage CurrentPage => s_frame?.Content as PhoneApplicationPage;

        /// <summary>
        /// Makes the phone root (a copy of the sample storage next to the app when the folder is new), installs
        /// the app's package into \Applications\Install\ProductID\Install\ and runs it there, as a new process
        /// would (again after each tombstone), until it closes or the input ends. Arguments: [--root DIR] [PAGE-URI].
        /// </summary>
        public static int Start(Type appType, string[] args, TextReader input, TextWriter output)
        {
            string root = Root;
            string page = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--root" && i + 1 < args.Length)
                {
                    root = Path.GetFullPath(args[++i]);
                }
                else
                {
                    page = args[i];
                }
            }
            string package = Path.GetDirectoryName(appType.Assembly.Location);
            XElement manifest = XDocument.Load(Path.Combine(package, "Properties", "WMAppManifest.xml")).Descendants("App").First();
            string productId = ((string)manifest.Attribute("ProductID")).Trim('{', '}').ToLowerInvariant();
            page ??= "/" + (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage");

            if (!Directory.Exists(root) || !Directory.EnumerateFileSystemEntries(root).Any())
            {
                Copy(Path.Combine(package, "PhoneRoot"), root, null);
            }
            Root = root;
            foreach (string folder in new[] { @"\Windows", @"\Wallpapers" })
            {
                Directory.CreateDirectory(DevicePath(folder));
            }
            string install = DevicePath(@"\Applications\Install\" + productId + @"\Install");
            Copy(package, install, Path.Combine(package, "PhoneRoot"));

            string folderBefore = Environment.CurrentDirectory;
            string[] resume = null;
            try
            {
                Environment.CurrentDirectory = install;
                do
                {
                    var context = new InstallContext(install);
                    Type shell = context.LoadFromAssemblyPath(Path.Combine(install, Path.GetFileName(typeof(PhoneShell).Assembly.Location))).GetType(typeof(PhoneShell).FullName);
                    resume = (string[])shell.GetMethod(nameof(Run), BindingFlags.NonPublic | BindingFlags.Static)
                        .Invoke(null, new object[] { root, productId, appType.Assembly.GetName().Name, appType.FullName, page, resume, input, output });
                }
                while (resume != null);
            }
            finally
            {
                Environment.CurrentDirectory = folderBefore;
            }
            return 0;
        }

        /// <summary>Shows a page in a frame (a new one unless given) and takes the user's actions on it.</summary>
        public static void Show(PhoneApplicationPage page, TextReader input, TextWriter output, PhoneApplicationFrame frame = null)
        {
            Begin(input, output);
            s_frame = frame ?? new PhoneApplicationFrame();
            Guard(() => s_frame.Show(page, new Uri("/" + page.GetType().Name + ".xaml", UriKind.Relative), true));
            Loop();
        }

        /// <summary>Ends the running app at once (Game.Exit, a device restart); no lifecycle event is raised.</summary>
        public static void Exit(string reason)
        {
            s_ended ??= reason;
        }

        /// <summary>The file on this machine that a device path (\Windows\Country.db) names, matched case-insensitively.</summary>
        public static string DevicePath(string devicePath)
        {
            string path = Root;
            foreach (string part in devicePath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string match = Directory.Exists(path)
                    ? Directory.EnumerateFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase))
                    : null;
                path = match ?? Path.Combine(path, part);
            }
            return path;
        }

        /// <summary>A value of the device's settings, the KEY=value lines of Device.ini in the phone root; "" when absent.</summary>
        public static string DeviceSetting(string key)
        {
            string file = Path.Combine(Root, "Device.ini");
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                int equal = line.IndexOf('=');
                if (equal > 0 && !line.StartsWith(";") && string.Equals(line.Substring(0, equal).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equal + 1).Trim();
                }
            }
            return "";
        }

        /// <summary>One process of the app: launched at the page, or, given what a tombstone kept (the action that returns
        /// to the app, then the page addresses), activated on those pages. Returns what the next tombstone keeps, or null.</summary>
        private static string[] Run(string root, string productId, string assemblyName, string typeName, string page, string[] resume, TextReader input, TextWriter output)
        {
            Root = root;
            ProductId = productId;
            Begin(input, output);
            if (resume == null)
            {
                s_out.WriteLine("(phone storage: " + root + ")");
            }
            Type appType = AssemblyLoadContext.GetLoadContext(typeof(PhoneShell).Assembly).LoadFromAssemblyName(new AssemblyName(assemblyName)).GetType(typeName, true);
            Guard(() => Activator.CreateInstance(appType));
            if (!Ended && resume == null)
            {
                Guard(() => PhoneApplicationService.Current?.RaiseLaunching());
                Guard(() => s_frame.Navigate(new Uri(page, UriKind.Relative)));
            }
            else if (!Ended)
            {
                Guard(() => PhoneApplicationService.Current?.RaiseActivated());
                Guard(() => s_frame.Restore(resume.Skip(1).ToArray()));
                Dispatcher.s_ui.RunUntilIdle(s_quiet);
                Act(resume[0]);
            }
            Loop();
            return s_resume;
        }

        private static void Begin(TextReader input, TextWriter output)
        {
            s_in = input;
            s_out = output;
            s_ended = null;
            s_background = false;
            s_tombstone = null;
            s_resume = null;
            s_frame = null;
            Dispatcher.s_ui.Reset();
        }

        private static void Loop()
        {
            while (!Ended)
            {
                Dispatcher.s_ui.RunUntilIdle(s_quiet);
                if (Ended)
                {
                    break;
                }
                Print();
                string line = s_in.ReadLine();
                if (line == null)
                {
                    Exit("input ended");
                    break;
                }
                s_out.WriteLine("> " + line);
                Act(line.Trim());
            }
            if (s_resume == null)
            {
                s_out.WriteLine("(" + s_ended + ")");
            }
            Dispatcher.s_ui.Release();
        }

        private static void Act(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string argument = words.Length > 1 ? words[1].Trim() : "";
            Dispatcher.s_ui.Touch();
            if (s_tombstone != null)
            {
                s_resume = new[] { line }.Concat(s_tombstone).ToArray();
                Exit("tombstoned");
                return;
            }
            if (s_background)
            {
                s_background = false;
                Guard(() => PhoneApplicationService.Current?.RaiseActivated());
                Guard(() => CurrentPage?.NavigatedTo(new NavigationEventArgs(CurrentPage, null)));
                Dispatcher.s_ui.RunUntilIdle(s_quiet);
            }
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    Tap(argument);
                    break;
                case "back":
                    Guard(Back);
                    break;
                case "rotate":
                    if (Enum.TryParse(argument, true, out PageOrientation orientation) && ((int)orientation & 60) != 0)
                    {
                        Guard(() => s_frame.Turn(orientation));
                    }
                    else
                    {
                        s_out.WriteLine("(rotate PortraitUp, LandscapeLeft or LandscapeRight)");
                    }
                    break;
                case "wait":
                    if (double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    {
                        Dispatcher.s_ui.RunFor(TimeSpan.FromSeconds(seconds), s_quiet);
                    }
                    else
                    {
                        s_out.WriteLine("(wait SECONDS)");
                    }
                    break;
                case "home":
                    Guard(() => CurrentPage?.NavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/"))));
                    Guard(() => PhoneApplicationService.Current?.RaiseDeactivated());
                    s_background = true;
                    // Tombstoning happens only when the action asks for it (home tombstone) and
                    // the app was started through Start, which sets ProductId. On the phone the
                    // system, not the user, decides whether a deactivated app is tombstoned.
                    if (Same(argument, "tombstone") && ProductId.Length > 0)
                    {
                        s_tombstone = s_frame.Addresses();
                    }
                    break;
                case "ok":
                case "cancel":
                    s_out.WriteLine("(no message box is open)");
                    break;
                default:
                    s_out.WriteLine("(actions: tap NAME-OR-TEXT, back, rotate ORIENTATION, wait SECONDS, home [tombstone], ok, cancel)");
                    break;
            }
        }

        /// <summary>Taps the first visible, enabled button or list item, or application bar entry, named or showing the text.</summary>
        private static void Tap(string what)
        {
            foreach (UIElement element in Shown(CurrentPage))
            {
                // On the phone a touch hits whatever lies under a point. Here the first enabled
                // button or list item whose name or text matches is tapped, even one that another
                // element covers, because Shown checks only visibility and opacity.
                if (((element is ButtonBase button && button.IsEnabled) || element is ListBoxItem)
                    && (Same(((FrameworkElement)element).Name, what) || Same(Text(element), what) || Shown((element as ContentControl)?.Content as UIElement).OfType<TextBlock>().Any(t => Same(t.Text, what))))
                {
                    Guard(element.Tap);
                    return;
                }
            }
            ApplicationBar bar = CurrentPage?.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                foreach (ApplicationBarMenuItem item in bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>()))
                {
                    if (item.IsEnabled && Same(item.Text, what))
                    {
                        Guard(item.RaiseClick);
                        return;
                    }
                }
            }
            s_out.WriteLine("(nothing to tap shows \"" + what + "\")");
        }

        /// <summary>The Back key: the page may cancel it; otherwise the frame goes back, or the app closes from its first page.</summary>
        private static void Back()
        {
            var args = new CancelEventArgs();
            CurrentPage?.BackKeyPress(args);
            if (Ended || args.Cancel)
            {
                return;
            }
            if (s_frame.CanGoBack)
            {
                s_frame.GoBack();
            }
            else
            {
                PhoneApplicationService.Current?.RaiseClosing();
                Exit("the app has closed");
            }
        }

        /// <summary>Shows the box over the current screen and waits for the user's answer.</summary>
        internal static MessageBoxResult Ask(string text, string caption, MessageBoxButton button)
        {
            if (s_in == null || Ended)
            {
                return MessageBoxResult.None;
            }
            string answers = button == MessageBoxButton.OKCancel ? "ok or cancel" : "ok";
            Print();
            s_out.WriteLine("  +-- " + caption);
            foreach (string line in (text ?? "").Split('\n'))
            {
                s_out.WriteLine("  | " + line.TrimEnd('\r'));
            }
            s_out.WriteLine("  +-- [" + answers.Replace(" or ", "] [") + "]");
            while (true)
            {
                string answer = s_in.ReadLine();
                if (answer == null)
                {
                    Exit("input ended");
                    return MessageBoxResult.None;
                }
                s_out.WriteLine("> " + answer);
                answer = answer.Trim().ToLowerInvariant();
                if (answer == "ok")
                {
                    return MessageBoxResult.OK;
                }
                if (answer == "cancel" && button == MessageBoxButton.OKCancel)
                {
                    return MessageBoxResult.Cancel;
                }
                s_out.WriteLine("(answer the message box: " + answers + ")");
            }
        }

        /// <summary>Runs a UI-thread callback; what escapes it goes to Application.UnhandledException, and ends the app unless handled.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception thrown)
            {
                Exception ex = thrown;
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                bool handled = false;
                try
                {
                    handled = Application.Current != null && Application.Current.OfferUnhandled(ex);
                }
                catch (Exception inner)
                {
                    ex = inner;
                }
                if (!handled)
                {
                    Exit("the app stopped: " + ex.GetType().Name + ": " + ex.Message);
                }
            }
        }

        internal static void FrameCreated(PhoneApplicationFrame frame)
        {
            s_frame ??= frame;
        }

        /// <summary>A page shown in the frame: Loaded reaches it and every element in it, parents first.</summary>
        internal static void RaiseLoaded(UIElement element)
        {
            (element as FrameworkElement)?.RaiseLoaded();
            foreach (UIElement child in Children(element).ToList())
            {
                RaiseLoaded(child);
            }
        }

        private static IEnumerable<UIElement> Children(UIElement element)
        {
            switch (element)
            {
                case Panel panel:
                    return panel.Children;
                case UserControl user:
                    return user.Content != null ? new[] { user.Content } : new UIElement[0];
                case ListBox list:
                    return list.Containers;
                case ContentControl content:
                    return content.Content is UIElement child ? new[] { child } : new UIElement[0];
                default:
                    return new UIElement[0];
            }
        }

        /// <summary>The visible elements from this one down, in screen order; a button's or item's content counts as its own.</summary>
        private static IEnumerable<UIElement> Shown(UIElement element)
        {
            if (element == null || element.Visibility != Visibility.Visible || element.Opacity <= 0)
            {
                yield break;
            }
            yield return element;
            if (element is ButtonBase || element is ListBoxItem)
            {
                yield break;
            }
            foreach (UIElement child in Children(element).ToList())
            {
                foreach (UIElement shown in Shown(child))
                {
                    yield return shown;
                }
            }
        }

        private static void Print()
        {
            if (s_background)
            {
                s_out.WriteLine("=== Start screen (the app is in the background) ===");
                return;
            }
            PhoneApplicationPage page = CurrentPage;
            var header = new StringBuilder("=== " + (page?.GetType().Name ?? "(no page)"));
            if (page != null)
            {
                header.Append(" · " + page.Orientation);
                if (page.Content is FrameworkElement root)
                {
                    header.Append(Size(root)).Append(Turned(root.RenderTransform));
                }
            }
            s_out.WriteLine(header + " ===");
            foreach (UIElement element in Shown(page))
            {
                if (element is ListBox list)
                {
                    PrintList(list);
                }
                else if (Line(element) is string line)
                {
                    s_out.WriteLine("  " + line);
                }
            }
            ApplicationBar bar = page?.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                string buttons = string.Join(" ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => "[" + b.Text + "]"));
                string menu = string.Join(" · ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(m => m.Text));
                s_out.WriteLine("  -- app bar: " + buttons + (menu.Length > 0 && bar.IsMenuEnabled ? " | menu: " + menu : ""));
            }
        }

        private static void PrintList(ListBox list)
        {
            IList<ListBoxItem> items = list.Containers;
            int selected = list.SelectedIndex;
            int first = Math.Max(0, Math.Min(list.m_firstShown, items.Count - ListRows));
            if (first > 0)
            {
                s_out.WriteLine("  (" + first + " more above)");
            }
            for (int i = first; i < items.Count && i < first + ListRows; i++)
            {
                s_out.WriteLine("  " + (i == selected ? "> " : "  ") + Text(items[i]));
            }
            if (items.Count > first + ListRows)
            {
                s_out.WriteLine("  (" + (items.Count - first - ListRows) + " more below)");
            }
        }

        private static string Line(UIElement element)
        {
            switch (element)
            {
                case TextBlock text:
                    return string.IsNullOrEmpty(text.Text) ? null : text.Text;
                case RadioButton radio:
                    return (radio.IsChecked == true ? "(o) " : "( ) ") + Text(radio);
                case ButtonBase button:
                    return "[" + Text(button) + "]" + (button.IsEnabled ? "" : " (disabled)");
                case ProgressBar _:
                    return "[ ... progress ... ]";
                case WebBrowser browser:
                    return "browser" + Size(browser) + ": " + (browser.Source?.OriginalString ?? "(blank)");
                default:
                    return null;
            }
        }

        /// <summary>The text a button or list item shows: its text content, or the texts inside it.</summary>
        private static string Text(UIElement element)
        {
            object content = (element as ContentControl)?.Content;
            string text = content is UIElement inner
                ? string.Join(" | ", Shown(inner).OfType<TextBlock>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)))
                : content?.ToString();
            return string.IsNullOrEmpty(text) ? (element as FrameworkElement)?.Name ?? "" : text;
        }

        private static string Size(FrameworkElement element)
        {
            return double.IsNaN(element.Width) || double.IsNaN(element.Height) ? "" : " " + element.Width + "x" + element.Height;
        }

        /// <summary>How a render transform turns and moves the page's layout, as the user would see it.</summary>
        private static string Turned(Transform transform)
        {
            IEnumerable<Transform> parts = transform is TransformGroup group ? group.Children : new[] { transform };
            double angle = parts.OfType<RotateTransform>().Sum(r => r.Angle);
            double x = parts.OfType<TranslateTransform>().Sum(t => t.X);
            double y = parts.OfType<TranslateTransform>().Sum(t => t.Y);
            return transform == null || (angle == 0 && x == 0 && y == 0) ? "" : " · turned " + angle + "° moved " + x + "," + y;
        }

        private static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Copies a folder's files that changed; an installed file is replaced, never overwritten in place.</summary>
        private static void Copy(string from, string to, string skip)
        {
            foreach (string file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
            {
                if (skip != null && file.StartsWith(skip + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                {
                    continue;
                }
                var source = new FileInfo(file);
                var target = new FileInfo(Path.Combine(to, Path.GetRelativePath(from, file)));
                if (target.Exists && target.Length == source.Length && target.LastWriteTimeUtc == source.LastWriteTimeUtc)
                {
                    continue;
                }
                Directory.CreateDirectory(target.DirectoryName);
                target.Delete();
                source.CopyTo(target.FullName);
            }
        }

        /// <summary>Loads the installed app and its libraries, and a copy of this stand-in, apart from the caller's: a new process.</summary>
        private sealed class InstallContext : AssemblyLoadContext
        {
            private readonly string m_folder;

            public InstallContext(string folder) : base("installed app")
            {
                m_folder = folder;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string file = Path.Combine(m_folder, name.Name + ".dll");
                return File.Exists(file) ? LoadFromAssemblyPath(file) : null;
            }
        }
    }
}
