/*
 * Tracks one archive for display: its file name, a language taken from that name, a progress
 * number and an unzip status. Each property raises change notification through MvvmLight's Set.
 * When Progress is set to 100 while the status is Unzipping, the status moves to Done, so the
 * status must be Unzipping before the final progress arrives.
 */
using GalaSoft.MvvmLight;
using System.ComponentModel.DataAnnotations.Schema;

namespace VALRELIO.Contracts.Model
{
    public class ZipWithProgress : ObservableObject
    {
        #region Language Property
        public const string LanguagePropertyName = "Language";
        private string _language;
        public string Language
        {
            get { return _language; }
            set { Set(() => Language, ref _language, value); }
        }
        #endregion Language Property

        #region FileName Property
        public const string FileNamePropertyName = "FileName";
        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                Set(() => FileName, ref _fileName, value);
            }
        }
        #endregion FileName Property

        #region Progress Property
        public const string ProgressPropertyName = "Progress";
        private int _progress;
        public int Progress
        {
            get { return _progress; }
            set
            {
                Set(() => Progress, ref _progress, value);

                // This check runs on every set, even when Set sees no change. For example, a final
                // 100 arriving while the status is Unzipping raises a Progress notification and
                // then an UnzipStatus notification.
                if (_progress == 100 && _unzipStatus == UnzipStatus.Unzipping)
                {
                    UnzipStatus = UnzipStatus.Done;
                }
            }
        }
        #endregion Progress Property

        #region Status Property
        /// <summary>
        /// The constant's value is "UnzipStatus", which matches the property name that Set reports,
        /// not the region's name "Status".
        /// </summary>
        public const string StatusPropertyName = "UnzipStatus";
        private UnzipStatus _unzipStatus;
        public UnzipStatus UnzipStatus
        {
            get { return _unzipStatus; }
            set
            {
                Set(() => UnzipStatus, ref _unzipStatus, value);
            }
        }
        #endregion Status Property

        public ZipWithProgress(string fileName)
        {
            FileName = fileName;
            // The language is the file name without its folder or extension; for example, a path
            // ending in name.zip gives "name".
            Language = System.IO.Path.GetFileNameWithoutExtension(fileName);
        }
    }
}
