/*
 * Runs the PA subtest. The constructor sets the instruction image paths and loads the first
 * question. CorrectCommand saves the target's Item as the answer and advances. IncorrectCommand
 * only enables the actual-response entry. NextCommand and PreviousCommand save the typed text and
 * move forward or back. Answers are kept in a local list indexed by QNum - 1, so going back shows
 * the earlier answer. Moving past the last question copies the PA values into WmtResult.Responses,
 * flags PA complete, saves FR as the next subtest and sends a navigation message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using log4net;
using WMT.Helpers;

namespace WMT.ViewModel
{
    public class PAViewModel : SubtestViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string SelectedQPropertyName = "SelectedQ";
        private WmtQ _selectedQ;

        public WmtQ SelectedQ
        {
            get { return _selectedQ; }
            set { Set(() => SelectedQ, ref _selectedQ, value); }
        }

        public const string CurrentResponsePropertyName = "CurrentResponse";
        /// <summary>
        /// The response slot of the question on screen. LoadNext and SaveResponse both set it from
        /// the local list.
        /// </summary>
        private WmtResponse _currentResponse;

        public WmtResponse CurrentResponse
        {
            get { return _currentResponse; }
            set { Set(() => CurrentResponse, ref _currentResponse, value); }
        }

        public const string EnableActualResponsePropertyName = "EnableActualResponse";
        /// <summary>
        /// LoadNext resets this to false on every question. Only IncorrectCommand sets it to true.
        /// </summary>
        private bool _enableActualResponse;
        public bool EnableActualResponse
        {
            get { return _enableActualResponse; }
            set { Set(() => EnableActualResponse, ref _enableActualResponse, value); }
        }

        /// <summary>
        /// Set only when the language has translated sub-instructions, and null otherwise.
        /// </summary>
        public List<string> SubInstructionsImageUriStrings { get; set; }

        /// <summary>
        /// Never assigned. It is only used in the lambda that names the PA property for
        /// CopyResponses.
        /// </summary>
        private WmtResponse _response;

        private RelayCommand _correctCommand;

        public RelayCommand CorrectCommand
        {
            get
            {
                return _correctCommand ?? (_correctCommand = new RelayCommand(
                                               () =>
                                               {
                                                   // isCorrect is true, so the log shows "Correct"
                                                   // rather than the item text.
                                                   SaveResponse(SelectedQ.Target.Item, true);
                                                   LoadNext(false);
                                               }));
            }
        }

        private RelayCommand _incorrectCommand;

        public RelayCommand IncorrectCommand
        {
            get
            {
                return _incorrectCommand ?? (_incorrectCommand = new RelayCommand(
                                                 () =>
                                                 {
                                                     // Only enables the input. Nothing is saved and the
                                                     // question does not change.
                                                     EnableActualResponse = true;
                                                 }));
            }
        }


        private RelayCommand<string> _nextCommand;

        public RelayCommand<string> NextCommand
        {
            get
            {
                return _nextCommand ?? (_nextCommand = new RelayCommand<string>(
                                            resp =>
                                            {
                                                SaveResponse(resp, false);
                                                LoadNext(false);
                                            },
                                            resp => (SelectedQIndex < WmtQs.Count) && !string.IsNullOrEmpty(resp)));
            }
        }




        private RelayCommand<string> _previousCommand;

        public RelayCommand<string> PreviousCommand
        {
            get
            {
                return _previousCommand ?? (_previousCommand = new RelayCommand<string>(resp =>
                {
                    // Empty text is not saved, so stepping back with an empty box keeps the stored
                    // answer.
                    if (!string.IsNullOrEmpty(resp))
                    {
                        SaveResponse(resp, false);
                    }
                    LoadNext(true);
                }, resp => SelectedQIndex > 0));
            }
        }






        private void LoadNext(bool loadPrevious)
        {
            try
            {
                // A true argument relies on SelectedQIndex being above 0, which PreviousCommand's
                // can-execute ensures. At index 0 the call would fall through to the else branch
                // and end the subtest.
                if (loadPrevious && SelectedQIndex > 0)
                {
                    SelectedQIndex--;
                }
                else if (!loadPrevious && SelectedQIndex < (WmtQs.Count-1)) //0-based
                {
                    SelectedQIndex++;
                }
                else
                {
                    // Only the PA property is copied, so values other subtests put on the same
                    // responses are kept.
                    var propNames = new List<string> { GetMemberInfo.GetMemberName(() => _response.PA) };
                    CopyResponses(_responses, propNames);

                    WmtResult.IsPACompleted = true;
                    ExecuteSetNextSubtestCommand();
                    Messenger.Default.Send(new NavigateSubtestMessage(this));
                    // Returns early because SelectedQIndex no longer points at a question to show.
                    return;
                }

                SelectedQ = WmtQs[SelectedQIndex];
                SelectedQ.Prompt.SetCurrentImageUriString(WmtResult.Language.Name, @"PA\", _selectedQ.QNum);
                // The Target image is set along with the prompt, because this subtest displays
                // both.
                SelectedQ.Target.SetCurrentImageUriString(WmtResult.Language.Name, @"PA\", _selectedQ.QNum);

                // Reuses the stored slot when going back or revisiting, so CurrentResponse shows
                // the earlier answer. Otherwise a new slot is appended.
                if (_responses.Count >= SelectedQ.QNum)
                {
                    CurrentResponse = _responses[SelectedQ.QNum - 1];
                }
                else
                {
                    CurrentResponse = new WmtResponse(SelectedQ);
                    _responses.Add(CurrentResponse);
                }

                // Each newly shown question starts with the actual-response input disabled.
                EnableActualResponse = false;
            }
            catch (Exception e)
            {
                Log.Error("Error in LoadNext", e);
                throw;
            }
        }

        protected override void ExecuteSetNextSubtestCommand()
        {
            // PA leads to FR, and the change is persisted at once.
            WmtResult.NextSubtest = WmtSubtestNames.FR;
            WmtService.UpdateEntity(WmtResult);
        }


        private List<WmtResponse> _responses = new List<WmtResponse>();

        private void SaveResponse(string response, bool isCorrect)
        {
            // Null or empty text is ignored, so no slot is created and nothing is logged.
            if (!string.IsNullOrEmpty(response))
            {
                try
                {
                    if (_responses.Count >= SelectedQ.QNum)
                    {
                        CurrentResponse = _responses[SelectedQ.QNum - 1];
                    }
                    else
                    {
                        CurrentResponse = new WmtResponse(SelectedQ);
                        _responses.Add(CurrentResponse);
                    }

                    // Overwrites any earlier answer for this question.
                    CurrentResponse.PA = response;

                    // The logged text is "Correct" when the caller says so or when PACorrect is
                    // already true. For example, isCorrect false, response "cat" and PACorrect
                    // true log "Correct".
                    var resp = isCorrect ? "Correct" : response;
                    if (CurrentResponse.PACorrect.HasValue)
                    {
                        if (CurrentResponse.PACorrect.Value)
                        {
                            resp = "Correct";
                        }
                    }
                    // The struct is passed as the log message, and its ToString supplies the text.
                    Log.Info(new PARespLog(_selectedQ.QNum, resp, WmtResult.Id));
                }
                catch (Exception e)
                {
                    Log.Error("Error in SaveResp", e);
                    throw;
                }
            }
        }

        public PAViewModel()
        {
            InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, "Instructions\\", "PAInstructions.png");

            // Seven sub-instruction image paths are built under the language's Instructions\PA\
            // folder.
            if (WmtResult.Language.IsTranslatedSubInstructions)
            {
                var dir = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, "Instructions\\", "PA\\");
                SubInstructionsImageUriStrings = new List<string> 
                {
                    Path.Combine(dir,"SayThisWord")+".png",
                    Path.Combine(dir,"CorrectResponse")+".png",
                    Path.Combine(dir,"Correct") +".png",
                    Path.Combine(dir,"Incorrect") +".png",
                    Path.Combine(dir,"ActualResponse")+".png",
                    Path.Combine(dir,"Previous") +".png",
                    Path.Combine(dir,"Next") +".png"
                };
            }

            // Starting from index -1, this selects question 0. With an empty question list, -1 is
            // not less than -1, so the subtest finishes during construction.
            LoadNext(false);
        }


    }

    /// <summary>
    /// Carries the question number, the response text and the result Id so that a PA log entry can
    /// be formatted from them.
    /// </summary>
    struct PARespLog
    {
        private int qNum;
        private string resp;
        private int wmtResultId;

        public PARespLog(int qNum, string resp, int wmtResultId)
        {
            this.qNum = qNum;
            this.resp = resp;
            this.wmtResultId = wmtResultId;
        }

        public override string ToString()
        {
            return string.Format("PA Resp. QNum:{0}, Resp:{1}, WmtResultId: {2}", qNum, resp, wmtResultId);
        }
    }
}
