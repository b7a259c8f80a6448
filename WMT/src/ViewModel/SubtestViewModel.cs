/*
 * Base for subtest screens. It loads the questions sorted by QNum from the WMT service and starts
 * SelectedQIndex at -1, so the first advance selects index 0. CopyResponses merges a subtest's
 * local responses into WmtResult.Responses. It copies only the named properties, by reflection, so
 * other fields on a shared response are left as they are.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;

namespace WMT.ViewModel
{
    public class SubtestViewModel : TestViewModel
    {
        public const string SelectedQIndexPropertyName = "SelectedQIndex";
        private int _selectedQIndex;
        public int SelectedQIndex
        {
            get { return _selectedQIndex; }
            set { Set(() => SelectedQIndex, ref _selectedQIndex, value); }
        }

        public ObservableCollection<WmtQ> WmtQs { get; private set; }

        public const string InstructionsImageUriStringPropertyName = "InstructionsImageUriString";

        private string _instructionsImageUriString = string.Empty;

        public string InstructionsImageUriString
        {
            get { return _instructionsImageUriString; }
            set { Set(() => InstructionsImageUriString, ref _instructionsImageUriString, value); }
        }

        public SubtestViewModel()
        {
            WmtQs = WmtService.GetQsSortedByQNum();
            // -1 means no question is selected yet. Subclasses increment it before reading WmtQs.
            SelectedQIndex = -1;
        }



        /// <summary>
        /// Every name in propNames must be a public property of WmtResponse. Otherwise GetProperty
        /// returns null and the copy throws.
        /// </summary>
        protected void CopyResponses(List<WmtResponse> tempResps, List<string> propNames)
        {
            foreach (var origResp in tempResps)
            {
                //copy only valid values over to Responses
                var qNum = origResp.WmtQ.QNum;
                // A response is skipped when its QNum is not in the current question list.
                // SingleOrDefault throws if two questions share a QNum.
                var validQ = WmtQs.Where(q => q.QNum == qNum).SingleOrDefault();
                var validResp = WmtResult.Responses.Where(r => r.WmtQ.QNum == qNum).SingleOrDefault();
                if (validQ != null)
                {
                    // When WmtResult has no response for this QNum yet, one is created and added
                    // before the values are copied.
                    if (validResp == null)
                    {
                        validResp = new WmtResponse(validQ);
                        WmtResult.Responses.Add(validResp);
                    }

                    foreach (var propName in propNames)
                    {
                        var newValue = origResp.GetType().GetProperty(propName).GetValue(origResp, null);
                        validResp.GetType().GetProperty(propName).SetValue(validResp, newValue, null);
                    }
                }
            }
        }
    }
}
