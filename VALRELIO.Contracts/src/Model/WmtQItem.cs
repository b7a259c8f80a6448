using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using VALRELIO.Contracts.Resources;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// One word of a WMT question. MCIndex is its place among the eight multiple-choice items.
    /// </summary>
    public class WmtQItem : QItem
    {
        public WmtQItemType QItemType { get; set; }

        public int MCIndex { get; set; }

        public const string CurrentImageUriStringPropertyName = "CurrentImageUriString";
        private string _currentImageUriString;
        [NotMapped]
        public string CurrentImageUriString
        {
            get { return _currentImageUriString; }
            set { Set(() => CurrentImageUriString, ref _currentImageUriString, value); }
        }

        public WmtQItem()
        {
        }

        public WmtQItem(string item, WmtQItemType type)
        {
            Item = item;
            QItemType = type;
        }

        public WmtQItem(string item, WmtQItemType type, int mcIndex) : this(item, type)
        {
            MCIndex = mcIndex;
        }

        /// <summary>
        /// Points CurrentImageUriString at base/language/subtestFolder/QNum_Item.png.
        /// </summary>
        public void SetCurrentImageUriString(string languageName, string subtestFolder, int qNum)
        {
            CurrentImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, languageName, subtestFolder, qNum + "_" + Item + ".png");
        }
    }
}
