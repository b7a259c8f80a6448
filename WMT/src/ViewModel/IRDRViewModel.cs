/*
 * Runs the recognition trials for one pass through WmtQs. The view executes LoadNextCommand on
 * load and again after each answer's feedback delay; each call moves between a question's prompt
 * trial and its target trial. SaveResponseCommand records the clicked word and its reaction time
 * in one WmtResponse per question. SelectedQIndex, _isTargetTrial, the stopwatch and the response
 * list are shared by both commands. Once the index passes the last question, the pass is stored
 * and marked complete, and that state is reset so the same instance can run the next pass.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// Immediate recognition, and delayed recognition once IsIRCompleted is set, on the same
    /// screen. Each question gives two trials: its prompt against the Foil (DFoil in DR), then its
    /// target against the TFoil (DTFoil in DR), on the sides IsPromptLeft and IsTargetLeft give.
    /// </summary>
    public class IRDRViewModel : SubtestViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string SelectedQPropertyName = "SelectedQ";
        private WmtQ _selectedQ;

        public WmtQ SelectedQ
        {
            get { return _selectedQ; }
            set { Set(() => SelectedQ, ref _selectedQ, value); }
        }

        public const string LeftWordPropertyName = "LeftWord";
        private WmtQItem _leftWord;

        public WmtQItem LeftWord
        {
            get { return _leftWord; }
            set { Set(() => LeftWord, ref _leftWord, value); }
        }

        public const string RightWordPropertyName = "RightWord";
        private WmtQItem _rightWord;

        public WmtQItem RightWord
        {
            get { return _rightWord; }
            set { Set(() => RightWord, ref _rightWord, value); }
        }

        /// <summary>
        /// Null until the shown pair is answered, then whether the answer was right.
        /// </summary>
        public const string IsResponseCorrectPropertyName = "IsResponseCorrect";
        private bool? _isResponseCorrect;

        public bool? IsResponseCorrect
        {
            get { return _isResponseCorrect; }
            set { Set(() => IsResponseCorrect, ref _isResponseCorrect, value); }
        }

        /// <summary>
        /// False while SelectedQ's prompt is shown and true while its target is shown; LoadNext
        /// advances the index only after a target trial.
        /// </summary>
        private bool _isTargetTrial;
        /// <summary>
        /// Times each trial from display to answer; LoadNext resets and starts it, and
        /// SaveResponseCommand stops it.
        /// </summary>
        private Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// One WmtResponse per question, holding both its prompt and its target answers; a new list
        /// is made after each pass.
        /// </summary>
        private List<WmtResponse> _responses = new List<WmtResponse>();

        /// <summary>
        /// Only the result's IR flag chooses the pass, so the same questions and screen serve both
        /// IR and DR.
        /// </summary>
        private bool IsDR
        {
            get { return WmtResult.IsIRCompleted; }
        }

        private RelayCommand _loadNextCommand;

        public RelayCommand LoadNextCommand
        {
            get { return _loadNextCommand ?? (_loadNextCommand = new RelayCommand(LoadNext)); }
        }

        /// <summary>
        /// Shows the next trial. After the last one the answers are copied into the result, which is
        /// saved, and the screen is reset for the next run before the view navigates on.
        /// </summary>
        private void LoadNext()
        {
            // Trace: from index -1 the first call goes to question 0, prompt trial; the second
            // call stays on 0 and switches to target; the third goes to question 1, prompt. Each
            // question therefore takes two calls.
            if (SelectedQIndex < 0 || _isTargetTrial)
            {
                SelectedQIndex++;
                _isTargetTrial = false;
            }
            else
            {
                _isTargetTrial = true;
            }

            if (SelectedQIndex < WmtQs.Count)
            {
                SelectedQ = WmtQs[SelectedQIndex];
                var correct = _isTargetTrial ? _selectedQ.Target : _selectedQ.Prompt;
                var foil = _isTargetTrial ? (IsDR ? _selectedQ.DTFoil : _selectedQ.TFoil) : (IsDR ? _selectedQ.DFoil : _selectedQ.Foil);
                var isCorrectLeft = _isTargetTrial ? _selectedQ.IsTargetLeft : _selectedQ.IsPromptLeft;
                // Both words get this language's image path for this question before they are
                // placed on the two sides.
                correct.SetCurrentImageUriString(WmtResult.Language.Name, "IRDR", _selectedQ.QNum);
                foil.SetCurrentImageUriString(WmtResult.Language.Name, "IRDR", _selectedQ.QNum);

                LeftWord = isCorrectLeft ? correct : foil;
                RightWord = isCorrectLeft ? foil : correct;
                // Null marks the new trial as not yet answered.
                IsResponseCorrect = null;

                // Reset comes before Start so that only this trial is timed; Start alone would add
                // to the time already elapsed.
                _stopwatch.Reset();
                _stopwatch.Start();
            }
            else
            {
                var type = IsDR ? "DR" : "IR";
                // The four names are the response fields of this pass, for example IRPrompt,
                // IRTarget, IRPromptRT and IRTargetRT, and CopyResponses is given them for copying
                // the answers into the result.
                CopyResponses(_responses, new List<string> { type + "Prompt", type + "Target", type + "PromptRT", type + "TargetRT" });

                // The completion flag must be set before ExecuteSetNextSubtestCommand, which reads
                // IsDRCompleted to choose the next subtest and then saves the result.
                if (IsDR)
                    WmtResult.IsDRCompleted = true;
                else
                    WmtResult.IsIRCompleted = true;
                ExecuteSetNextSubtestCommand();
                Log.Info("Completed " + type + ".  Saving to DB.  WmtResultId:" + WmtResult.Id);

                // Resetting the index, the trial flag and the list lets this instance start the DR
                // pass from the first question, with none of the IR answers carried over.
                SelectedQIndex = -1;
                _isTargetTrial = false;
                _responses = new List<WmtResponse>();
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
                    // A click with no item, or before any trial is loaded, is ignored.
                    if (qItem != null && SelectedQ != null)
                    {
                        // The stopwatch is not restarted until the next LoadNext, so a repeated
                        // answer to the same trial records the same time.
                        _stopwatch.Stop();
                        var ms = _stopwatch.ElapsedMilliseconds;

                        // A second answer to the same trial overwrites the first.
                        var response = _responses.FirstOrDefault(r => r.WmtQ == SelectedQ);
                        // Responses are looked up by question, so the prompt trial creates the
                        // response and the target trial fills in the same object.
                        if (response == null)
                        {
                            response = new WmtResponse(SelectedQ);
                            _responses.Add(response);
                        }

                        // The answer is right only if the clicked item equals the correct word of
                        // this trial: the target in a target trial, otherwise the prompt.
                        IsResponseCorrect = qItem.Equals(_isTargetTrial ? SelectedQ.Target : SelectedQ.Prompt);
                        // Fast mode plays no sound, but the view still waits the quick feedback
                        // time before the next trial.
                        if (!WmtService.FastMode)
                        {
                            PlayFeedbackSound(IsResponseCorrect.Value);
                        }

                        // The pass and the trial kind choose which of the four answer and time
                        // pairs is written; for example, a target trial in DR fills DRTarget and
                        // DRTargetRT.
                        if (_isTargetTrial && IsDR) { response.DRTarget = qItem; response.DRTargetRT = ms; }
                        else if (_isTargetTrial) { response.IRTarget = qItem; response.IRTargetRT = ms; }
                        else if (IsDR) { response.DRPrompt = qItem; response.DRPromptRT = ms; }
                        else { response.IRPrompt = qItem; response.IRPromptRT = ms; }

                        Log.Info((IsDR ? "DR" : "IR") + (_isTargetTrial ? " Target" : " Prompt") + " Resp. QNum:" + SelectedQ.QNum + ", QItemId:" + qItem.Id + ", ms:" + ms + ", WmtResultId:" + WmtResult.Id);
                    }
                }));
            }
        }

        private static void PlayFeedbackSound(bool isCorrect)
        {
            // The colour handed to FeedbackSound carries the outcome: lime for a right answer, red
            // for a wrong one.
            FeedbackSound.PlaySound(isCorrect ? Colors.Lime : Colors.Red);
        }

        /// <summary>
        /// IR leads to DR and DR to MC; the result is saved straight away.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            // This reads IsDRCompleted, which LoadNext sets just before the call, so the flag of
            // the pass that has just ended decides the next subtest.
            WmtResult.NextSubtest = WmtResult.IsDRCompleted ? WmtSubtestNames.MC : WmtSubtestNames.DR;
            WmtService.UpdateEntity(WmtResult);
        }

        public IRDRViewModel()
        {
            // The path uses the result's language name, so WmtResult must already be set when this
            // view model is built.
            InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, "Instructions\\", "IRDRInstructions.png");
        }
    }
}
