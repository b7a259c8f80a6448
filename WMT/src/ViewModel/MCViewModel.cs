/*
 * Runs the MC subtest. LoadNextCommand moves through the inherited, QNum-sorted question list. For
 * each question it sets the prompt and item images, orders the items by MCIndex and restarts a
 * stopwatch. SaveResponseCommand stops the stopwatch and stores the chosen item and the elapsed
 * milliseconds in a local response list indexed by QNum - 1. Once the index passes the last
 * question, the MC and MCRT values are merged into WmtResult.Responses, MC is flagged complete, PA
 * is saved as the next subtest, and a navigation message is sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using log4net;
using WMT.Helpers;

namespace WMT.ViewModel
{
    public class MCViewModel : SubtestViewModel
    {
        public const string SelectedQPropertyName = "SelectedQ";
        private WmtQ _selectedQ;

        public WmtQ SelectedQ
        {
            get { return _selectedQ; }
            set { Set(() => SelectedQ, ref _selectedQ, value); }
        }

        /// <summary>
        /// The colour starts white. It becomes Lime when the clicked item equals the question's
        /// Target and Red otherwise.
        /// </summary>
        private Color _feedbackColour = Colors.White;
        public const string FeedbackColourPropertyName = "FeedbackColour";

        public Color FeedbackColour
        {
            get { return _feedbackColour; }
            set { Set(() => FeedbackColour, ref _feedbackColour, value); }
        }

        public const string MCItemsPropertyName = "MCItems";
        private ObservableCollection<WmtQItem> _mcItems;

        public ObservableCollection<WmtQItem> MCItems
        {
            get { return _mcItems; }
            set { Set(() => MCItems, ref _mcItems, value); }
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private RelayCommand _loadNextCommand;
        /// <summary>
        /// Measures from the moment a question is shown until an item is clicked. LoadNext restarts
        /// it and SaveResponseCommand stops it.
        /// </summary>
        private Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Slot QNum - 1 holds the response for question QNum. This only lines up when questions
        /// are answered in QNum order starting at 1.
        /// </summary>
        private List<WmtResponse> _responses = new List<WmtResponse>();
        /// <summary>
        /// Holds the response most recently written. It is also used in the lambdas that name the
        /// MC and MCRT properties.
        /// </summary>
        private WmtResponse _response;

        public RelayCommand LoadNextCommand
        {
            get { return _loadNextCommand ?? (_loadNextCommand = new RelayCommand(LoadNext)); }
        }

        private void LoadNext()
        {
            // SelectedQIndex starts at -1, so the first call selects index 0.
            SelectedQIndex++;
            // With 10 questions, the call that raises the index to 10 takes the else branch and
            // ends the subtest.
            if (SelectedQIndex < WmtQs.Count)
            {
                SelectedQ = WmtQs[SelectedQIndex];
                // The image path is built from the language name, the MC folder and the question
                // number.
                SelectedQ.Prompt.SetCurrentImageUriString(WmtResult.Language.Name, @"MC\", _selectedQ.QNum);
                
                // Items are sorted by MCIndex so that their order in the view follows that index.
                MCItems = (from i in SelectedQ.GetWmtQItems() 
                           orderby i.MCIndex select i).ToObservableCollection();
                foreach (var item in MCItems)
                {
                    item.SetCurrentImageUriString(WmtResult.Language.Name, @"MC\", _selectedQ.QNum);
                }

                // Reset before Start, so the time counts only from this question's display.
                _stopwatch.Reset();
                _stopwatch.Start();
            }
            else
            {
                // These names tell CopyResponses which properties to copy by reflection.
                var propNames = new List<string>
                    {
                        GetMemberInfo.GetMemberName(() => _response.MC),
                        GetMemberInfo.GetMemberName(() => _response.MCRT)
                    };
                 
                CopyResponses(_responses, propNames);

                // The completion flag is set before ExecuteSetNextSubtestCommand saves WmtResult,
                // so the saved entity includes it. Navigation comes last.
                WmtResult.IsMCCompleted = true;
                ExecuteSetNextSubtestCommand();
                Messenger.Default.Send(new NavigateSubtestMessage(this));
            }

        }

        private RelayCommand<WmtQItem> _saveResponseCommand;

        public RelayCommand<WmtQItem> SaveResponseCommand
        {
            get
            {
                return _saveResponseCommand ?? (_saveResponseCommand = new RelayCommand<WmtQItem>(qItem =>
                {
                    // A null parameter is ignored, so no time or response is recorded.
                    if (qItem != null)
                    {
                        try
                        {
                            // Stopping here makes ms the time from question load to this click.
                            _stopwatch.Stop();
                            var ms = _stopwatch.ElapsedMilliseconds;


                            // Reuses an existing slot when one exists. For example, QNum 3 with 3
                            // stored responses reuses index 2, so a second click on the same
                            // question overwrites MC and MCRT.
                            if (_responses.Count >= SelectedQ.QNum)
                            {
                                _response = _responses[SelectedQ.QNum - 1];
                            }
                            else
                            {
                                _response = new WmtResponse(SelectedQ);
                                _responses.Add(_response);
                            }

                            if (qItem.Equals(SelectedQ.Target))
                            {
                                FeedbackColour = Colors.Lime;
                            }
                            else
                            {
                                FeedbackColour = Colors.Red;
                            }

                            // In FastMode the colour still changes, but no sound plays.
                            if (!WmtService.FastMode)
                            {
                                FeedbackSound.PlaySound(FeedbackColour);
                            }

                            _response.MC = qItem;
                            _response.MCRT = ms;
                            Log.Info("MC Resp. QNum:" + _selectedQ.QNum +", QItemId:" + qItem.Id + ", ms:"+ms + ", WmtResultId:"+ WmtResult.Id);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Error in SaveRespCmd", e);
                            // The error is logged and then rethrown, so the caller still sees the
                            // failure.
                            throw;
                        }
                    }
               }));
            }
        }

        protected override void ExecuteSetNextSubtestCommand()
        {
            // Records PA as the next subtest and persists the whole WmtResult through the service.
            WmtResult.NextSubtest = WmtSubtestNames.PA;
            WmtService.UpdateEntity(WmtResult);
            Log.Info("Completed MC.  Saving to DB.  WmtResultId:"+ WmtResult.Id);
        }


        public MCViewModel()
        {
            // The base constructors have already set WmtResult and, if needed, its default
            // Language, so Language.Name is available here.
            InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, "Instructions\\", "MCTestInstructions.png");
        }
    }



}
