/*
 * Design-time model for the dummy-names view, filling the selected name and two image paths with
 * fixed sample values. The two string properties go through Set, which raises PropertyChanged only
 * when the value actually changes. SelectedDummyName is a plain auto-property and raises nothing.
 */
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;
namespace WMT.Design
{
    public class DesignDummyNamesViewModel : ViewModelBase
    {
        public WmtDummyName SelectedDummyName { get; set; }
        /// <summary>
        /// Holds the property's name as a string, for code that refers to the property by name.
        /// </summary>
        public const string TestImageUriStringPropertyName = "TestImageUriString";
        private string _testImageUriString = string.Empty;
        public string TestImageUriString
        {
            get { return _testImageUriString; }
            set { Set(() => TestImageUriString, ref _testImageUriString, value); }
        }
        public const string ImageUriStringPropertyName = "ImageUriString";
        private string _imageUriString = "C:\\Users\\lannetix\\AppData\\Roaming\\VALRELIO\\WMT\\Images" +
            "\\English\\DummyNames\\Edmonton Memory Test.png";
        public string ImageUriString
        {
            get { return _imageUriString; }
            set { Set(() => ImageUriString, ref _imageUriString, value); }
        }
        public DesignDummyNamesViewModel()
        {
            this.SelectedDummyName = new WmtDummyName("Design Dummy Name");
            // Both image paths get the same file here. ImageUriString already held that value from
            // its initializer, so its Set below finds no change and raises nothing.
            this.TestImageUriString = "C:\\Users\\lannetix\\AppData\\Roaming\\VALRELIO\\" +
                "WMT\\Images\\English\\DummyNames\\Edmonton Memory Test.png";
            this.ImageUriString = "C:\\Users\\lannetix\\AppData\\Roaming\\VALRELIO\\" +
                "WMT\\Images\\English\\DummyNames\\Edmonton Memory Test.png";
        }
    }
}
