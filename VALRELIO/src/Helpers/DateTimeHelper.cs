using System;

namespace VALRELIO.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The current local time in a form that sorts and is allowed in file names, e.g.
        /// 2020-03-05_14-07-09.
        /// </summary>
        public static string CurrentTimeForFileName
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"); }
        }
    }
}
