/*
 * Holds the client details and options for one API round. Email and Outlook version come from the
 * constructor, the plugin and OS versions from the runtime, and the license key from the registry.
 * The constructor leaves the settable options at their defaults.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace PhishNotify.Core
{
    public class PhishSettings
    {
        private static readonly RegistryHive RegistryRoot = RegistryHive.LocalMachine;
        private static readonly string RegistrySubKey = @"Software\RalvaRio\PhishNotify";
        public PhishSettings(string outlookVersion, string outlookUserEMail)
        {
            EMail = outlookUserEMail;
            OutlookVersion = outlookVersion;
        }

        /// <summary>
        /// Read again from HKLM on every access, in the registry view that matches the process
        /// bitness. The result is null when the subkey is missing and empty when the LicenseKey
        /// value is missing.
        /// </summary>
        public string Key => RegistryKey
            .OpenBaseKey(RegistryRoot, Environment.Is64BitProcess
            ? RegistryView.Registry64
            : RegistryView.Registry32)
            .OpenSubKey(RegistrySubKey)?
            .GetValue("LicenseKey", "")
            .ToString();
        public string EMail { get; }
        public string OutlookVersion { get; }
        public string PluginVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public string OSVersion => Environment.OSVersion.ToString();

        public string ID { get; set; }
        public string PhishDetectMessage { get; set; }
        public string ReportEmailMessage { get; set; }
        public string MultiSubmitMessage { get; set; }
        public bool AllowEMailUpload { get; set; }
        public bool AllowAttachments { get; set; }
        public int TotalStorageMB { get; set; }
        public string EmailAction { get; set; }
        public bool RemoveLinks { get; set; }

        private void _init()
        {
        }
    }
}
