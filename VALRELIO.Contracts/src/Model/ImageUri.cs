/*
 * Holds the image path for one QItem in one Language, kept under a named folder; changes to
 * UriString are assigned through Set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts.Model
{
    public class ImageUri : BaseEntity
    {
        private string _uriString = string.Empty;

        public int Id { get; set; }


        // Create foreign key relationship
        public virtual Language Language { get; set; }


        public virtual QItem QItem { get; set; }
      
        public string FolderName { get; set; }

        public const string UriStringPropertyName = "UriString";
        public string UriString
        {
            get { return _uriString; }
            set { Set(() => UriString, ref _uriString, value); }
        }

        public ImageUri(string folderName)
        {
            FolderName = folderName;
        }

        /// <summary>
        /// baseFolder is joined with no separator, so it must end with one. language and qItem must
        /// be non-null, since their Name and Item are read.
        /// </summary>
        public ImageUri(string baseFolder, Language language, string folderName, QItem qItem)
            : this(folderName)
        {
            QItem = qItem;
            Language = language;

            // Looks like ../VanAndAnim/English/1.png
            UriString = baseFolder + folderName + "/" + language.Name + "/" + qItem.Item + ".png";
        }
    }
}
