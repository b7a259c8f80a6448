using System;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// "Windows XP" on Windows XP; elsewhere the platform name.
    /// </summary>
    public class OSVersionInfo
    {
        public string Name { get; private set; }

        public static OSVersionInfo GetOSVersionInfo()
        {
            var os = Environment.OSVersion;
            var name = os.Platform.ToString();
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1)
                name = "Windows XP";
            return new OSVersionInfo { Name = name };
        }
    }
}
