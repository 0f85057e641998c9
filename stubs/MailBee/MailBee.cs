// Stand-in for the outside MailBee library, not the real one: its licence check, exceptions and enumerations.
using System;

namespace MailBee
{
    public static class Global
    {
        /// <summary>
        /// Tells whether a key is installed on the machine. Nothing in the product sets it; only a
        /// test's own call does, by reflection.
        /// </summary>
        private static bool licenseKeyInstalled;

        /// <summary>
        /// The stand-in accepts no key: any non-empty key is refused, and an empty one passes only
        /// where a key is installed on the machine.
        /// </summary>
        public static string LicenseKey
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                    throw new MailBeeLicenseException("The license key is invalid.");
                CheckInstalledKey();
            }
        }

        internal static void CheckInstalledKey()
        {
            if (!licenseKeyInstalled)
                throw new MailBeeLicenseException("No license key is installed on this machine.");
        }
    }

    public class MailBeeLicenseException : Exception
    {
        public MailBeeLicenseException(string message) : base(message) { }
    }

    public class MailBeeIOException : Exception
    {
        public MailBeeIOException(string message, Exception innerException) : base(message, innerException) { }
    }

    public enum AuthenticationMethods { None, Auto, SaslLogin, SaslPlain, SaslNtlm, SaslGssApi }
}

namespace MailBee.Security
{
    public enum SslStartupMode { Manual, OnConnect, UseStartTlsIfSupported, UseStartTls }
}
