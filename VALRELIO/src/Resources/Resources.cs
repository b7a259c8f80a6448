/*
 * Formats the running assembly's version as a major.minor.build string, leaving out the revision
 * number.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace VALRELIO.Resources
{
    public static class Resources
    {
        public static string GetCurrentVersionString()
        {
            var v = Assembly.GetExecutingAssembly().GetName().Version;
            return $"{v.Major}.{v.Minor}.{v.Build}";
        }
    }
}
