using System;
using System.IO;

namespace VALRELIO.Contracts.Resources
{
    public static class StringConstants
    {
        /// <summary>
        /// The writable root of the per-language image packs: AppData\VALRELIO\WMT\Images.
        /// </summary>
        public static readonly string BaseWmtAppDataImagesPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALRELIO", "WMT", "Images");

        public const string CheckImageUri = "pack://application:,,,/VALRELIO.Contracts;component/src/Resources/Check.png";
        public const string RedXImageUri = "pack://application:,,,/VALRELIO.Contracts;component/src/Resources/RedX.png";
    }
}
