/*
 * Reports whether the current application has an open window of type T and, when a name is given,
 * whether one of them has a Name that equals it exactly.
 */
using System.Linq;
using System.Windows;

namespace VALRELIO.Contracts.Helpers
{
    public static class WindowHelpers
    {
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            return string.IsNullOrEmpty(name)
               ? Application.Current.Windows.OfType<T>().Any()
               : Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }
    }
}
