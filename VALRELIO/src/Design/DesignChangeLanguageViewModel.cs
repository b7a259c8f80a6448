/*
 * Supplies a fixed list of Language objects built in the constructor, with no service or file
 * access. Each entry is a WmtLanguage with a distinct integer id from 1 to 29, false as the third
 * argument and its own new, empty ObservableCollection<DummyName>, so no two entries share a
 * collection.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;

#endregion

namespace VALRELIO.Design
{
    /// <summary>
    /// Plain class with no base type or change notification, so replacing Languages after
    /// construction is not announced to any binding.
    /// </summary>
    public class DesignChangeLanguageViewModel
    {
        /// <summary>
        /// Declared as List&lt;Language&gt; but filled with WmtLanguage instances, so readers see
        /// only the Language members unless they cast.
        /// </summary>
        public List<Language> Languages { get; set; }

        public DesignChangeLanguageViewModel()
        {
            // Ids 1 to 17 all use the same name text, while ids 18 to 29 append their id to it, so
            // only entries 18 to 29 can be told apart by name. The list holds 29 items in id
            // order.
            Languages = new List<Language>
            {
                new WmtLanguage(1, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(2, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(3, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(4, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(5, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(6, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(7, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(8, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(9, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(10, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(11, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(12, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(13, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(14, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(15, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(16, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(17, "LangName", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(18, "LangName18", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(19, "LangName19", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(20, "LangName20", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(21, "LangName21", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(22, "LangName22", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(23, "LangName23", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(24, "LangName24", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(25, "LangName25", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(26, "LangName26", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(27, "LangName27", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(28, "LangName28", false, new ObservableCollection<DummyName>()),
                new WmtLanguage(29, "LangName29", false, new ObservableCollection<DummyName>())
            };
        }
    }
}
