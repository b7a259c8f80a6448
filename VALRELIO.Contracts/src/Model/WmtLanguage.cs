using System;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// Model class for VALRELIO languages. Stores all image URIs for all the items in the test and contains methods for 
    /// getting the images.
    /// </summary>
    [Serializable]
    public class WmtLanguage : Language
    {

        // Public API

        private WmtLanguage()
        {
        }

        /// <summary>
        /// folderName becomes Name, which is also the language folder used in image paths.
        /// </summary>
        public WmtLanguage(int id, string folderName, bool isDefault, ObservableCollection<DummyName> dummyNames, bool isRightToLeft = false)
            : base(id, folderName, isDefault, dummyNames, isRightToLeft)
        {
        }
    }
}
