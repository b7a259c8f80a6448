/*
 * Fills a registration-code view model with fixed values in its constructor: a name string, two
 * nullable ints and four separate four-character code strings.
 */
#region

using GalaSoft.MvvmLight;

#endregion

namespace VALRELIO.Design
{
    public class DesignRegCodeViewModel : ViewModelBase
    {
        public string PsychName { get; set; }
        public int? SessionId { get; set; }
        public int? Key { get; set; }
        /// <summary>
        /// The four parts are independent strings with no length check here, and nothing in this
        /// class combines them.
        /// </summary>
        public string RegCode1 { get; set; }
        public string RegCode2 { get; set; }
        public string RegCode3 { get; set; }
        public string RegCode4 { get; set; }

        public DesignRegCodeViewModel()
        {
            PsychName = "DR SMITH-JOHNSON";
            SessionId = 99999;
            Key = 4096;
            RegCode1 = "DDDD";
            RegCode2 = "EEEE";
            RegCode3 = "FFFF";
            RegCode4 = "9999";
        }
    }
}
