using System.IO;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// Shows the word pairs one at a time between two blank slides. The view times each slide with
    /// the Resources key times and then calls LoadNextCommand. After the last slide the index goes
    /// back to -1, so the second presentation starts again from the first slide.
    /// </summary>
    public class ListPresentationViewModel : SubtestViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly WmtQ _blankQ = new WmtQ();

        public const string SelectedQPropertyName = "SelectedQ";
        private WmtQ _selectedQ;

        public WmtQ SelectedQ
        {
            get { return _selectedQ; }
            set { Set(() => SelectedQ, ref _selectedQ, value); }
        }

        private RelayCommand _loadNextCommand;

        public RelayCommand LoadNextCommand
        {
            get { return _loadNextCommand ?? (_loadNextCommand = new RelayCommand(LoadNext)); }
        }

        private void LoadNext()
        {
            SelectedQIndex++;
            if (SelectedQIndex < WmtQs.Count)
            {
                SelectedQ = WmtQs[SelectedQIndex];
                if (_selectedQ != _blankQ)
                {
                    SelectedQ.Prompt.SetCurrentImageUriString(WmtResult.Language.Name, "ListPresentation", _selectedQ.QNum);
                    SelectedQ.Target.SetCurrentImageUriString(WmtResult.Language.Name, "ListPresentation", _selectedQ.QNum);
                }
            }
            else
            {
                SelectedQIndex = -1;
                Log.Info("Completed List Presentation.  WmtResultId:" + WmtResult.Id);
                Messenger.Default.Send(new NavigateSubtestMessage(this));
            }
        }

        public ListPresentationViewModel()
        {
            var blankImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, "BlankListPresImage") + ".png";
            _blankQ.Prompt = new WmtQItem { CurrentImageUriString = blankImageUriString };
            _blankQ.Target = new WmtQItem { CurrentImageUriString = blankImageUriString };

            // The same blank slide opens and closes the list.
            WmtQs.Insert(0, _blankQ);
            WmtQs.Add(_blankQ);
        }
    }
}
