using System;

namespace U2M7720
{
    /// <summary>
    /// Thrown when the COM dll could not be registered.
    /// </summary>
    public class RegisterComException : Exception
    {
        /// <summary>
        /// Carries only a message; the constructor of the file-access wrapper throws it when the
        /// native DLL cannot be registered.
        /// </summary>
        public RegisterComException(string msg)
            : base(msg)
        {
        }
    }
}
