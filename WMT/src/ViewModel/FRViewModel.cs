/*
 * Runs the scoring screen for free recall and long-delay free recall. LoadedCommand calls Reset to
 * make a fresh TempResult and builds one response row per question. The prompt, target and
 * intrusion mouse-up commands and AddCommand then raise or lower counts on TempResult, mostly
 * through RecordResponse. DoneCommand merges those counts into WmtResult, advances NextSubtest,
 * saves and navigates away. WmtResult.IsFRCompleted is the shared switch that tells every handler
 * whether to touch the FR fields or the LDFR fields. TempResult is created only by Reset, so
 * LoadedCommand must run before any other command can use it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using WMT.Helpers;
using VALRELIO.Contracts.Model;
using System.Windows.Input;

namespace WMT.ViewModel
{
    /// <summary>
    /// Scores free recall and, once IsFRCompleted is set, long-delay free recall, on the same
    /// screen. Counts build up in TempResult and reach WmtResult only when Done is pressed.
    /// </summary>
    public class FRViewModel : SubtestViewModel
    {
        /// <summary>
        /// One logger for the class. Entries are FRRespLog or FRIntrusionLog values, which log4net
        /// writes out through their ToString.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public WmtResponse SelectedTargetResponse { get; set; }

        public WmtResponse SelectedPromptResponse { get; set; }

        /// <summary>
        /// Set only by the constructor, and only when the language has translated sub-instructions.
        /// It is a plain auto property that raises no change notification, so bindings see only the
        /// value it has at construction.
        /// </summary>
        public string DoneButtonImageUriString { get; set; }

        /// <summary>
        /// Holds the word typed by the examiner. AddCommand can run only while this is non-empty,
        /// and every path through AddCommand sets it back to empty.
        /// </summary>
        private string _intrusionToAdd;
        public const string IntrusionToAddPropertyName = "IntrusionToAdd";
        public string IntrusionToAdd
        {
            get
            {
                return _intrusionToAdd;
            }
            set
            {
                Set(() => IntrusionToAdd, ref _intrusionToAdd, value);
            }
        }

        /// <summary>
        /// Replaced as a whole by Reset. Set raises the change, so bindings move over to the new
        /// object's Responses and intrusion lists.
        /// </summary>
        private WmtResult _tempResult;
        public const string TempResultPropertyName = "TempResult";
        public WmtResult TempResult
        {
            get
            {
                return _tempResult;
            }
            set
            {
                Set(() => TempResult, ref _tempResult, value);
            }
        }

        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                       ?? (_loadedCommand = new RelayCommand(
                           () =>
                           {
                               // A fresh TempResult must come first, so a reload drops counts that
                               // were not yet saved.
                               Reset();

                               // A new collection for each load. Each WmtResponse wraps its
                               // question, and the handlers below reach QNum and the prompt and
                               // target words through resp.WmtQ.
                               TempResult.Responses = new ObservableCollection<WmtResponse>();
                               foreach (var wq in WmtQs)
                               {
                                   // Images are taken from the FR folder for the current language,
                                   // one response row per question.
                                   wq.Prompt.SetCurrentImageUriString(WmtResult.Language.Name, @"FR\", wq.QNum);
                                   // Target images come from the same FR folder and question
                                   // number as the prompt images.
                                   wq.Target.SetCurrentImageUriString(WmtResult.Language.Name, @"FR\", wq.QNum);
                                   // Rows appear in the order of WmtQs.
                                   TempResult.Responses.Add(new WmtResponse(wq));
                               }
                           }));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _promptMouseUpCommand;
        public RelayCommand<MouseButtonEventArgs> PromptMouseUpCommand
        {
            get
            {
                return _promptMouseUpCommand
                    ?? (_promptMouseUpCommand = new RelayCommand<MouseButtonEventArgs>(
                                                                (e) =>
                                                                {
                                                                    // OriginalSource is the element that was clicked,
                                                                    // and its DataContext is the row bound to it. A
                                                                    // click on anything not bound to a WmtResponse gives
                                                                    // null, and the click is ignored.
                                                                    var wmtResp = ((FrameworkElement)e.OriginalSource).DataContext as WmtResponse;
                                                                    // ChangedButton is the button whose release raised
                                                                    // the event, and it is what RecordResponse branches
                                                                    // on.
                                                                    var mouseButton = e.ChangedButton;
                                                                    // Before free recall is finished clicks score
                                                                    // FRPrompt; after it they score LDFRPrompt.
                                                                    if (wmtResp != null)
                                                                        if (!WmtResult.IsFRCompleted)
                                                                            wmtResp.FRPrompt = RecordResponse(mouseButton, wmtResp, wmtResp.FRPrompt, true);
                                                                        else
                                                                            wmtResp.LDFRPrompt = RecordResponse(mouseButton, wmtResp, wmtResp.LDFRPrompt, true);
                                                                }));
            }
        }
        /// <summary>
        /// Left click adds one, turning null into 1. Right click takes one away but never below 0
        /// and leaves null as it is. Any other button returns the count unchanged and logs nothing.
        /// </summary>
        public int? RecordResponse(MouseButton mouseButton, WmtResponse resp, int? respCount, bool isPrompt)
        {
            // With a null response the count is returned as it came in, and nothing is logged.
            if (resp != null)
            {
                // Feeds the log label only, for example "LDFR Target".
                var type = WmtResult.IsFRCompleted ? "LDFR" : "FR";
                // isPrompt only picks the label; the caller decides which field gets the result.
                var respType = isPrompt ? "Prompt" : "Target";

                if (mouseButton == MouseButton.Left)
                {
                    // Trace: null becomes 0 and then 1. A count of 2 becomes 3.
                    if (!respCount.HasValue)
                        respCount = 0;
                    respCount = respCount + 1;

                    // The log shows the count after the change, together with the question number
                    // and the result id.
                    Log.Info(new FRRespLog(type + " " + respType, resp.WmtQ.QNum, "Up", respCount.Value, WmtResult.Id));
                    return respCount;
                }
                // A right click on a null count skips this block. A right click on 0 enters it but
                // changes nothing, so 0 comes back with no log entry.
                if (mouseButton == MouseButton.Right && respCount.HasValue)
                {
                    if (respCount > 0)
                    {
                        // Trace: 2 becomes 1. 1 becomes 0 and is logged as "Down".
                        respCount = respCount - 1;

                        Log.Info(new FRRespLog(type + " " + respType, resp.WmtQ.QNum, "Down", respCount.Value, WmtResult.Id));

                        return respCount;
                    }
                }
            }
            // Reached for a null response, a right click on null or on 0, and any button other
            // than left or right.
            return respCount;
        }

        private RelayCommand<MouseButtonEventArgs> _targetMouseUpCommand;
        public RelayCommand<MouseButtonEventArgs> TargetMouseUpCommand
        {
            get
            {
                return _targetMouseUpCommand
                    ?? (_targetMouseUpCommand = new RelayCommand<MouseButtonEventArgs>(
                                                                e =>
                                                                {
                                                                    // Works like the prompt handler, but writes the
                                                                    // FRTarget or LDFRTarget field and passes isPrompt
                                                                    // as false.
                                                                    var wmtResp = ((FrameworkElement)e.OriginalSource).DataContext as WmtResponse;
                                                                    var mouseButton = e.ChangedButton;
                                                                    if (wmtResp != null)
                                                                        if (!WmtResult.IsFRCompleted)
                                                                            wmtResp.FRTarget = RecordResponse(mouseButton, wmtResp, wmtResp.FRTarget, false);
                                                                        else
                                                                            wmtResp.LDFRTarget = RecordResponse(mouseButton, wmtResp, wmtResp.LDFRTarget, false);
                                                                }));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _intrusionMouseUpCommand;
        public RelayCommand<MouseButtonEventArgs> IntrusionMouseUpCommand
        {
            get
            {
                return _intrusionMouseUpCommand
                    ?? (_intrusionMouseUpCommand = new RelayCommand<MouseButtonEventArgs>(
                                                                e =>
                                                                {
                                                                    // Used only as the log label for this click.
                                                                    string type = WmtResult.IsFRCompleted ? "LDFR" : "FR";
                                                                    // Stays empty for any button other than left or
                                                                    // right. Such a click is still logged below, with
                                                                    // its count unchanged.
                                                                    var intrusionDir = string.Empty;

                                                                    // Both intrusion kinds are handled through the
                                                                    // shared WmtIntrusion type, using its Word and
                                                                    // Count.
                                                                    WmtIntrusion intrusion;
                                                                    // The expected intrusion type depends on the phase,
                                                                    // so a row from the other phase casts to null and is
                                                                    // ignored.
                                                                    if (!WmtResult.IsFRCompleted)
                                                                        intrusion = ((FrameworkElement) e.OriginalSource).DataContext as WmtFRIntrusion;
                                                                    else
                                                                        intrusion = ((FrameworkElement) e.OriginalSource).DataContext as WmtLDFRIntrusion;

                                                                    if (intrusion != null)
                                                                    {
                                                                        // Right click stops at 0; a middle click logs with
                                                                        // an empty direction and does not change the count.
                                                                        if (e.ChangedButton == MouseButton.Left)
                                                                            {intrusion.Count++; intrusionDir = "Up";}
                                                                        else if (e.ChangedButton == MouseButton.Right)
                                                                        {
                                                                            // "Down" is logged even when the count is already 0
                                                                            // and stays there.
                                                                            intrusionDir = "Down";
                                                                            if (intrusion.Count > 0)
                                                                                intrusion.Count--;
                                                                        }

                                                                        
                                                                        // Logs every click that lands on an intrusion row of
                                                                        // the current phase, whether or not the count
                                                                        // changed.
                                                                        Log.Info(new FRIntrusionLog(type, intrusion.Word, intrusionDir, intrusion.Count, WmtResult.Id));
                                                                    }
                                                                }));
            }
        }

        /// <summary>
        /// Runs when the examiner types a word and adds it. The word goes to a matching response if
        /// there is one; otherwise it is counted as an intrusion in the current phase.
        /// </summary>
        private RelayCommand _addCommand;
        public RelayCommand AddCommand
        {
            get
            {
                return _addCommand
                       ?? (_addCommand = new RelayCommand(
                                         () =>
                                         {
                                             // A typed word that matches a prompt or target, in
                                             // any letter case, counts as that response instead of
                                             // an intrusion. Prompts are checked before targets.
                                             var promptResp = TempResult.Responses.Where(r => string.Equals(r.WmtQ.Prompt.Item, IntrusionToAdd, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                                             // Both lookups run before the phase check, and
                                             // FirstOrDefault takes the first matching row.
                                             // Example: typing "Apple" matches a prompt whose item
                                             // is "apple".
                                             var targetResp = TempResult.Responses.Where(r => string.Equals(r.WmtQ.Target.Item, IntrusionToAdd, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                                             // Before free recall is completed, matches go to the
                                             // FR fields and FRIntrusions; after it, to the LDFR
                                             // fields and LDFRIntrusions.
                                             if (!WmtResult.IsFRCompleted)
                                             {
                                                 if (promptResp != null)
                                                 {
                                                     // Passing MouseButton.Left makes a typed match count
                                                     // exactly like a left click: null becomes 1, and 1
                                                     // becomes 2.
                                                     promptResp.FRPrompt = RecordResponse(MouseButton.Left, promptResp, promptResp.FRPrompt, true);
                                                     // The early return skips the clear at the end, so
                                                     // the box is cleared here instead.
                                                     IntrusionToAdd = string.Empty;
                                                     return;
                                                 }
                                                 if (targetResp != null)
                                                 {
                                                     targetResp.FRTarget = RecordResponse(MouseButton.Left, targetResp, targetResp.FRTarget, false);
                                                     IntrusionToAdd = string.Empty;
                                                     return;
                                                 }

                                                 // This match is case sensitive, unlike the prompt
                                                 // and target match, and SingleOrDefault throws if
                                                 // the word is listed twice.
                                                 var frIntrusion = TempResult.FRIntrusions.Where(i => i.Word == IntrusionToAdd).SingleOrDefault();
                                                 // No earlier intrusion with this exact word exists
                                                 // in this phase.
                                                 if (frIntrusion == null)
                                                 {
                                                      // A new intrusion starts at 1 because this call is
                                                      // its first recall.
                                                      frIntrusion = new WmtFRIntrusion {Word = IntrusionToAdd, Count = 1};
                                                      // Adding it to TempResult's bound list makes it
                                                      // appear on screen, where later clicks can raise or
                                                      // lower it.
                                                      TempResult.FRIntrusions.Add(frIntrusion);
                                                 }
                                                 else
                                                     frIntrusion.Count++;

                                                 // Logged the same way as a left click on an
                                                 // intrusion row, with the count after the change.
                                                 Log.Info(new FRIntrusionLog("FR", frIntrusion.Word, "Up", frIntrusion.Count, WmtResult.Id));
                                             }
                                             else
                                             {
                                                 if (promptResp != null)
                                                 {
                                                     promptResp.LDFRPrompt = RecordResponse(MouseButton.Left, promptResp, promptResp.LDFRPrompt, true);
                                                     IntrusionToAdd = string.Empty;
                                                     return;
                                                 }
                                                 if (targetResp != null)
                                                 {
                                                     targetResp.LDFRTarget = RecordResponse(MouseButton.Left, targetResp, targetResp.LDFRTarget, false);
                                                     IntrusionToAdd = string.Empty;
                                                     return;
                                                 }

                                                    
                                                 // Same steps as the FR branch, but on LDFRIntrusions
                                                 // and with the same case-sensitive, single-match
                                                 // lookup.
                                                 var ldfrIntrusion = TempResult.LDFRIntrusions.Where(i => i.Word == IntrusionToAdd).SingleOrDefault();
                                                 if (ldfrIntrusion == null)
                                                 {
                                                      // A new long-delay intrusion also starts at 1, for
                                                      // the same reason as in the FR branch.
                                                      ldfrIntrusion = new WmtLDFRIntrusion { Word = IntrusionToAdd, Count = 1 };
                                                      TempResult.LDFRIntrusions.Add(ldfrIntrusion);
                                                 }
                                                 else
                                                     ldfrIntrusion.Count++;

                                                 // Logs the long-delay intrusion with its count after
                                                 // the change.
                                                 Log.Info(new FRIntrusionLog("LDFR", ldfrIntrusion.Word, "Up", ldfrIntrusion.Count, WmtResult.Id));
                                             }
                                             

                                             // Clears the box after an intrusion, which in turn
                                             // disables the command through its can-execute check.
                                             IntrusionToAdd = string.Empty;
                                         },
                                         () => !string.IsNullOrEmpty(IntrusionToAdd)));
            }
        }

        /// <summary>
        /// Commits the current phase. IsFRCompleted is flipped during the first press, so the
        /// second press takes the other branch.
        /// </summary>
        private RelayCommand _doneCommand;
        public RelayCommand DoneCommand
        {
            get
            {
                return _doneCommand
                       ?? (_doneCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Done runs twice: the first press commits free
                                              // recall, the second commits long-delay free recall.
                                              if (!WmtResult.IsFRCompleted)
                                              {
                                                  // Only the named FR properties are copied, so
                                                  // long-delay counts already in WmtResult stay
                                                  // untouched.
                                                  CopyResponses(TempResult.Responses.ToList(), new List<string>{"FRPrompt", "FRTarget"});
                                                  // The intrusion objects are appended one by one to
                                                  // WmtResult's list; they are not merged by word with
                                                  // entries already there.
                                                  foreach (var intrusion in TempResult.FRIntrusions)
                                                  {
                                                        WmtResult.FRIntrusions.Add(intrusion);
                                                  }

                                            
                                                  // Must be set before ExecuteSetNextSubtestCommand,
                                                  // which saves the result and recomputes the score.
                                                  WmtResult.IsFRCompleted = true;
                                                  // Because NextSubtest is still FR at this point,
                                                  // this call moves it to LDFR, recomputes the score
                                                  // and saves the result.
                                                  ExecuteSetNextSubtestCommand();
                                                  // Reset runs after the copy, since the copy reads
                                                  // TempResult.
                                                  Reset();

                                                  // In fast mode the next subtest is opened at once;
                                                  // otherwise control goes back to the examiner.
                                                  if (WmtService.FastMode)
                                                      Messenger.Default.Send(new NavigateSubtestMessage(this));
                                                  else
                                                      Messenger.Default.Send(new VALRELIO.Contracts.Helpers.LeaveTestAdminMessage(WmtResult));
                                                  }
                                              else
                                              {
                                                  // The second press copies only the long-delay
                                                  // counts, so the free-recall counts saved by the
                                                  // first press are kept.
                                                  CopyResponses(TempResult.Responses.ToList(), new List<string> { "LDFRPrompt", "LDFRTarget" });
                                                  foreach (var intrusion in TempResult.LDFRIntrusions)
                                                  {
                                                        WmtResult.LDFRIntrusions.Add(intrusion);
                                                  }

                                            
                                                  // Set before the save, so the stored result already
                                                  // shows long-delay recall as completed.
                                                  WmtResult.IsLDFRCompleted = true;
                                                  // NextSubtest is no longer FR here, so it becomes
                                                  // Finished before the score is computed and the
                                                  // result saved.
                                                  ExecuteSetNextSubtestCommand();
                                                  Reset();

                                                  // After long-delay recall, control always goes back
                                                  // to test administration; fast mode plays no part in
                                                  // this branch.
                                                  Messenger.Default.Send(new VALRELIO.Contracts.Helpers.LeaveTestAdminMessage(WmtResult));
                                              }
                                          }));
            }
        }


        /// <summary>
        /// Drops every unsaved count by replacing TempResult. Responses and intrusions are not
        /// carried over, so LoadedCommand must rebuild the rows.
        /// </summary>
        private void Reset()
        {
            // The new temporary result keeps the same patient and language as the real one.
            TempResult = new WmtResult(WmtResult.Patient, WmtResult.Language);
        }


        private void SaveResponse()
        {

        }

        /// <summary>
        /// FR leads to LDFR; after LDFR the test is finished. The score is computed before saving so
        /// the stored score matches the new counts.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            // Only FR leads on to LDFR. Any other value, such as LDFR after the second Done,
            // becomes Finished.
            if(WmtResult.NextSubtest == WmtSubtestNames.FR)
                WmtResult.NextSubtest = WmtSubtestNames.LDFR;
            else
                WmtResult.NextSubtest = WmtSubtestNames.Finished;

            // Runs after the copy into WmtResult, so the score reflects the counts just committed.
            WmtResult.CalculateScore();

            // Persists WmtResult with its new NextSubtest, completion flags and score.
            WmtService.UpdateEntity(WmtResult);
        }

        /// <summary>
        /// The Done image is loaded from the PA instructions folder; with untranslated instructions
        /// it stays null.
        /// </summary>
        public FRViewModel()
        {
            // When instructions are not translated, DoneButtonImageUriString is left null.
            if (WmtResult.Language.IsTranslatedSubInstructions)
            {
                // Example: for a language named "English" this is the images base path, then
                // "English\Instructions\PA\".
                var baseUriString = Path.Combine(VALRELIO.Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, "Instructions\\", "PA\\");
                // The extension is appended after the combine, so the file name is always Done.png
                // in that folder.
                DoneButtonImageUriString = (Path.Combine(baseUriString, "Done") + ".png");
            }



        }
    }

    /// <summary>
    /// Formatted by log4net through ToString, for example "FR Prompt Resp. QNum:3, CountDir:Up,
    /// NewCount:2, WmtResultId:7".
    /// </summary>
    struct FRRespLog
    {
        /// <summary>
        /// Text that opens the log line, for example "FR Prompt" or "LDFR Target".
        /// </summary>
        string respDesc;
        int qNum;
        /// <summary>
        /// "Up" or "Down" as passed in by RecordResponse.
        /// </summary>
        string upOrDown;
        /// <summary>
        /// The count after the change, not the change itself.
        /// </summary>
        int newCount;
        int wmtResultId;
        public FRRespLog(string respDesc, int qNum, string upOrDown, int newCount, int wmtResultId)
        {
            this.respDesc = respDesc;
            this.qNum = qNum;
            this.upOrDown = upOrDown;
            this.newCount = newCount;
            this.wmtResultId = wmtResultId;
        }
        public override string ToString()
        {
            // Renders the fields in the order shown in the summary example. A new value is only
            // formatted when log4net writes the entry.
            return string.Format("{0} Resp. QNum:{1}, CountDir:{2}, NewCount:{3}, WmtResultId:{4}", respDesc, qNum, upOrDown, newCount, wmtResultId);
        }
    }

    /// <summary>
    /// Formatted the same way for intrusions, for example "LDFR Intrusion:cat. CountDir:Down,
    /// NewCount:0, WmtResultId:7".
    /// </summary>
    struct FRIntrusionLog
    {
        /// <summary>
        /// Phase label only, "FR" or "LDFR", with no prompt or target part.
        /// </summary>
        string respDesc;
        /// <summary>
        /// The intrusion word exactly as stored, case included.
        /// </summary>
        string intrusion;
        /// <summary>
        /// Empty when the click was neither left nor right.
        /// </summary>
        string upOrDown;
        int newCount;
        int wmtResultId;
        public FRIntrusionLog(string respDesc, string intrusion, string upOrDown, int newCount, int wmtResultId)
        {
            this.respDesc = respDesc;
            this.intrusion = intrusion;
            this.upOrDown = upOrDown;
            this.newCount = newCount;
            this.wmtResultId = wmtResultId;
        }
        public override string ToString()
        {
            // Renders the phase, word, direction, new count and result id into one line, as in the
            // summary example.
            return string.Format("{0} Intrusion:{1}. CountDir:{2}, NewCount:{3}, WmtResultId:{4}", respDesc, intrusion, upOrDown, newCount, wmtResultId);
        }
    }
}
