using System;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// The name of the running Windows version, e.g. "Windows XP"; off Windows the platform name.
    /// </summary>
    public class OSVersionInfo
    {
        public string Name { get; private set; }

        public static OSVersionInfo GetOSVersionInfo()
        {
            var os = Environment.OSVersion;
            var name = os.Platform.ToString();
            if (os.Platform == PlatformID.Win32NT)
            {
                var v = os.Version;
                if (v.Major == 5 && v.Minor >= 1)
                    name = "Windows XP";
                else if (v.Major == 6 && v.Minor == 0)
                    name = "Windows Vista";
                else if (v.Major == 6 && v.Minor == 1)
                    name = "Windows 7";
                else if (v.Major == 6 && v.Minor >= 2 || v.Major == 10)
                    name = "Windows 8 or later";
                else
                    name = "Windows NT " + v.Major + "." + v.Minor;
            }
            return new OSVersionInfo { Name = name };
        }
    }
}
