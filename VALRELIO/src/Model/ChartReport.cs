using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.View;
using VALRELIO.ViewModel;
using log4net;
using CommonServiceLocator;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace VALRELIO.Model
{
    /// <summary>
    /// Adds chart and interpretation pages to the shared document; each page is its own section
    /// with header and footer.
    /// </summary>
    public class ChartReport : Report
    {
        /// <summary>
        /// {0} is the patient's full name.
        /// </summary>
        private const string PASS_EASY = "In the case tested currently ({0}), the WMT IR, DR and CNS scores were all above 82.5% and so, technically, this would be a pass.  However, please review carefully all other subtest scores.  Note that a score of 70% or lower on MC (or 50% or lower on PA) is usually a sign of poor effort, unless the clinical history and presentation are consistent with very severe impairment equivalent to that seen in dementia.";
        private const string FAIL_HEADER = "In the case tested currently ({0}):";
        private const string FAIL_EASY_A = "A) One or more of the WMT IR, DR or CNS scores was at or below 82.5%.  This would be a \"fail\" but in such cases it is important to rule out dementia or another serious neurological condition capable of producing severe impairment of the type seen in dementia.";
        private const string FAIL_EASY_B = "B) Examine the \"easy\"- \"hard\" difference.  In people who cannot score higher than 82.5% on WMT IR, DR or CNS because of dementia the \"easy\"-\"hard\" difference is expected to be greater than 30 points in most cases.";
        private const string MEAN_EASY = "    The mean of the \"easy\" WMT subtest scores in the current case = (IR+DR+CNS)/3 = {0}";
        private const string MEAN_HARD = "    The mean of the \"hard\" WMT subtest scores in the current case = (MC+PA+FR)/3 = {0}";
        private const string DIFF = "    The value of the difference between the mean scores from the easy and hard subtests = {0}";
        private const string DIFF_LT_30 = "The difference between the mean of the easy and hard subtests is less than 30 points, which is not typical for people with dementia.";
        private const string DIFF_GTE_30 = "The difference between the mean of the easy and hard subtests is 30 points or higher, which is typical for people with dementia.";
        private const string FAIL_FOOTER_A = "Note: In interpreting the WMT profile, please use the REPORTING feature at the top of the administrator’s screen and then select CHART BUILDER or REPORT BUILDER.  This way, you may select groups whose mean scores may be compared with the person tested.";
        private const string FAIL_FOOTER_B = "You may draw a Z-score graph with any group selected as the central reference line by choosing Z-score chart and using the CHANGE button on the right side of the screen.";
        private const string MISSING_SUBTESTS = "It is strongly recommended that users should not administer only the IR and DR subtests without also administering MC, PA and FR subtests.  Pay careful attention to the MC, PA and FR scores and not just the IR and DR scores.  The MC and PA subtests are also effort tests.  Note that a score of 70% or lower on MC (or 50% or lower on PA) is usually a sign of poor effort, unless the clinical history and presentation are consistent with very severe impairment equivalent to that seen in dementia.";
        public const string ZSCORE_NOTE = "Note: Pay attention to the Z-Score scale. IR, DR, and CNS are NOT normally distributed. The free recall scores ARE normally distributed.";
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public IChartService ChartService { get { return ServiceLocator.Current.GetInstance<IChartService>(); } }        

        /// <summary>
        /// Leaves BreakPageBefore unset and _isFirstPage unchanged, so this page does not force a
        /// page break before it.
        /// </summary>
        public void AddChartPage()
        {
            _section = new Section();
            AddMainHeader();
            // The chart view is laid out off screen, so its Loaded never runs.
            ServiceLocator.Current.GetInstance<ChartViewModel>().UpdatePlot();
            var view = new ChartView();
            _section.Blocks.Add(new BlockUIContainer(view));
            // The Z-score note is added only for Z-score charts.
            if (ChartService.ChartType == Contracts.Model.ChartType.ZScore)
            {
                _paragraph = new Paragraph(new Run(ZSCORE_NOTE));
                _paragraph.FontSize = _paragraphFontSize;
                _section.Blocks.Add(_paragraph);
            }
            AddMainFooter();
            _flowDoc.Blocks.Add(_section);
        }

        /// <summary>
        /// Always starts a new printed page. PassEasySubtests picks the text: null gives the
        /// missing-subtests warning, true the pass text, false the full fail explanation.
        /// </summary>
        public void AddTextPage()
        {
            _section = new Section();
            _section.BreakPageBefore = true;
            // Any TextReport page added after this one will break before it.
            _isFirstPage = false;
            AddMainHeader();
            // An empty paragraph used as a spacer under the header.
            AddParagraph(string.Empty);
            if (!_selectedTestResult.PassEasySubtests.HasValue)
            {
                AddParagraph(MISSING_SUBTESTS);
            }
            else if (_selectedTestResult.PassEasySubtests.Value == true)
            {
                AddParagraph(string.Format(PASS_EASY, _selectedTestResult.Patient.FullName));
            }
            else
            {
                AddParagraph(string.Format(FAIL_HEADER, _selectedTestResult.Patient.FullName));
                AddParagraph(FAIL_EASY_A);
                AddParagraph(FAIL_EASY_B);

                string noData = "No Data";
                decimal? meanEasy = _selectedTestResult.MeanEasy, meanHard = _selectedTestResult.MeanHard, easyHardDiff = _selectedTestResult.EasyHardDiff;
                // Gives one or two decimals in the current culture and no leading zero below 1.
                // For example, 45.333 → "45.33", 45 → "45.0", 0.5 → ".5".
                var format = "{0:.0#}";

                var meanEasyStr = meanEasy.HasValue ? string.Format(format, meanEasy.Value) : noData;
                var meanHardStr = meanHard.HasValue ? string.Format(format, meanHard.Value) : noData;
                var easyHardDiffStr = easyHardDiff.HasValue ? string.Format(format, easyHardDiff.Value) : noData;

                AddParagraph(new List<string>()
                {
                   string.Format(MEAN_EASY, meanEasyStr),
                   string.Format(MEAN_HARD, meanHardStr),
                   string.Format(DIFF, easyHardDiffStr)
                });

                // With no difference value, neither verdict sentence is added. A difference of
                // exactly 30 counts as 30 or higher.
                if (easyHardDiff.HasValue)
                {
                    if (easyHardDiff.Value < 30)
                    {
                        AddParagraph(DIFF_LT_30);
                    }
                    else
                    {
                        AddParagraph(DIFF_GTE_30);
                    }
                }
                AddParagraph(FAIL_FOOTER_A);
                AddParagraph(FAIL_FOOTER_B);
                // The missing-subtests advice is repeated in the fail case as well.
                AddParagraph(MISSING_SUBTESTS);
            }
            AddMainFooter();
            _flowDoc.Blocks.Add(_section);
        }

        /// <summary>
        /// The local Margin replaces the document-wide Paragraph style (15 above) with 15 below.
        /// </summary>
        private void AddParagraph(string text)
        {
            _paragraph = new Paragraph(new Run(text));
            _paragraph.Margin = new Thickness(0, 0, 0, 15);
            _paragraph.FontSize = _paragraphFontSize;
            _section.Blocks.Add(_paragraph);
        }

        /// <summary>
        /// Puts the lines in one paragraph, separated by line breaks, so no paragraph margin falls
        /// between them. No break follows the last line, and an empty list gives an empty
        /// paragraph.
        /// </summary>
        private void AddParagraph(List<string> lines)
        {
            _paragraph = new Paragraph();
            for (int i = 0; i < lines.Count; i++)
            {
                _paragraph.Inlines.Add(new Run(lines[i]));
                if (i != lines.Count - 1)
                {
                    _paragraph.Inlines.Add(new LineBreak());
                }
            }
            _paragraph.Margin = new Thickness(0, 0, 0, 15);
            _paragraph.FontSize = _paragraphFontSize;
            _section.Blocks.Add(_paragraph);
        }

        public ChartReport(WmtResult TestResult)
            : base(TestResult)
        { }
    }
}
