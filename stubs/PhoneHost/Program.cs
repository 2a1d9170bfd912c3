// The start: a console phone that installs the app on the phone root and runs it (see README.md).
using System;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            return PhoneShell.Start(typeof(U2M7720.App), args, Console.In, Console.Out);
        }
    }
}
