/*
 * Gives each test its own copy of the sample storage in a uniquely named temp folder, with the
 * IMSI line in Device.ini set for that test. It can run the app on the copy and read back device
 * files and provisioned documents. Parallel runs are turned off for the assembly because
 * PhoneShell.Root is static and every test sets it.
 */
using System;
using System.IO;
using Microsoft.Phone.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace U2M7720.Tests
{
    /// <summary>A phone for one test: a copy of the sample storage, and the app started on it as the console phone starts it.</summary>
    internal sealed class Phone
    {
        public Phone(string imsi = "310260123456789")
        {
            Root = Path.Combine(Path.GetTempPath(), "u2m7720-tests", Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppContext.BaseDirectory, "PhoneRoot"), Root);
            // Replace matches only the exact default IMSI line. The default argument leaves the
            // file unchanged, another IMSI swaps it in, and null removes the line.
            string ini = File.ReadAllText(Path.Combine(Root, "Device.ini")).Replace("IMSI=310260123456789", imsi == null ? "" : "IMSI=" + imsi);
            File.WriteAllText(Path.Combine(Root, "Device.ini"), ini);
        }

        public string Root { get; }

        /// <summary>Starts the app (at the page URI, if given), enters the actions and returns the screens it printed.</summary>
        public string Run(string actions, string page = null)
        {
            var output = new StringWriter();
            // The page URI is passed as a third argument only when one is given.
            string[] args = page == null ? new[] { "--root", Root } : new[] { "--root", Root, page };
            PhoneShell.Start(typeof(App), args, new StringReader(actions), output);
            // Dropping "\r" lets expected screens be written with "\n" alone.
            return output.ToString().Replace("\r", "");
        }

        public string Read(string devicePath)
        {
            // Device paths such as "windows/CustClear.provxml" resolve under the copy. A missing
            // file gives null rather than an exception.
            string file = Path.Combine(Root, devicePath);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        public string[] Provisioned()
        {
            string folder = Path.Combine(Root, "Provisioned");
            // A missing folder gives an empty array. The ordinal sort fixes the order whatever
            // order the file system lists the files in.
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            Array.Sort(files, StringComparer.Ordinal);
            return Array.ConvertAll(files, File.ReadAllText);
        }

        private static void Copy(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's relative path, so the copy has the same layout as the source.
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
