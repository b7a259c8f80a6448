using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.View;
using VALRELIO.ViewModel;
using CommonServiceLocator;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace VALRELIO.Model
{
    /// <summary>
    /// Adds group-comparison pages, each with patient scores and effort warnings above the groups
    /// table.
    /// </summary>
    public class TextReport : Report
    {
        private const string STRANGE_MC = "Warning: MC is more than 10 points below PA. This happens in less than 3 cases out of 1000.";
        private const string FAIL_MC = "70% or less on MC";
        private const string FAIL_PA = "50% or less on PA";
        private const string BORDERLINE_PA = "This patient has scored at or below 60% on PA, but above 50%.  This is a borderline score.";
        private const string FAIL_EASY_MEM = ". This suggests poor effort unless the patient has obvious severe neurological disease such as Alzheimer's disease.";
        private const string ANY_MISSING_SUBTESTS = "Important data are missing.";
        private const string ONLY_EFFORT = "Use of only IR and DR subtests is not recommended.";
        private const string SEE_AI = "See the Advanced Interpretation (AI) program for worse than chance combinations.";

        public void AddReportPage(string groupsTableTitle, List<CompGroup> groups, bool isShowWA, string footNote = "")
        {
            _section = new Section();
            // Only the first page added to this report starts without a page break.
            _section.BreakPageBefore = _isFirstPage ? false : true;
            _isFirstPage = false;
            AddMainHeader();

            AddPageHeader();

            _paragraph = new Paragraph(new Run(groupsTableTitle));
            _paragraph.FontSize = _tableTitleFontSize;
            _section.Blocks.Add(_paragraph);
            UserControl view;
            if (isShowWA)
            {
                view = new GroupsReportWAView();
            }
            else
            {
                view = new GroupsReportView();
            }
            // Assumes the view's DataContext is a GroupsReportBaseViewModel; groups must be
            // non-null.
            var viewModel = view.DataContext as GroupsReportBaseViewModel;
            viewModel.SelectedGroups = groups.ToObservableCollection();
            _section.Blocks.Add(new BlockUIContainer(view));
            if (!string.IsNullOrEmpty(footNote))
            {
                _paragraph = new Paragraph(new Run(footNote));
                _paragraph.FontSize = _footerLargeFontSize;
                _paragraph.Margin = new Thickness(0);
                _section.Blocks.Add(_paragraph);
            }
            AddMainFooter();
            _flowDoc.Blocks.Add(_section);
        }

        #region AddPageHeader
        public void AddPageHeader()
        {
            // Thresholds for determining MC and PA failure
            var mc_thresh = 70;
            var pa_thresh = 50;

            // Patient Scores heading
            _paragraph = new Paragraph(new Run("Patient Scores"));
            _paragraph.FontSize = _tableTitleFontSize;
            _paragraph.Margin = new Thickness(0, 3, 0, 0);
            _section.Blocks.Add(_paragraph);

            // Create table of patient score data and add it to the page
            var view = new PatientReportView();
            _section.Blocks.Add(new BlockUIContainer(view));

            //Now check to see if it's appropriate to add warnings to the header.

            //First, is data missing?
            bool isDataMissing = false;
            bool isMCFail = false;
            bool isPAFail = false;
            bool isPABorderline = false;
            bool isMCLT10PAFlag = false;
            StringBuilder failMemStr = new StringBuilder();
            // Data counts as missing when any of DR, CNS, MC or PA is null. IR is not checked.
            if (_selectedTestResult.DRScoreRatio == null || _selectedTestResult.CNSScoreRatio == null
                || _selectedTestResult.MCScoreRatio == null || _selectedTestResult.PAScoreRatio == null)
            {
                isDataMissing = true;
            }

            //If we're OK, what about MC?
            if (_selectedTestResult.MCPcent != null)
            {
                // Thresholds are inclusive: MC 70 fails and PA 50 fails. PA above 50 up to 60,
                // such as 55, is borderline.
                if (_selectedTestResult.MCPcent <= mc_thresh)
                {
                    isMCFail = true;
                }
            }
            //PA?
            if (_selectedTestResult.PAPcent != null)
            {
                if (_selectedTestResult.PAPcent <= pa_thresh)
                {
                    isPAFail = true;
                }

                else if ((_selectedTestResult.PAPcent > pa_thresh) && _selectedTestResult.PAPcent <= 60)
                {
                    isPABorderline = true;
                }
            }

            // Build "failed effort" string, if need be.
            if (isMCFail || isPAFail)
            {
                // With both failing, the text reads "This patient has scored 70% or less on MC and
                // 50% or less on PA. This suggests…". FAIL_EASY_MEM supplies the leading full
                // stop.
                failMemStr.Append("This patient has scored ");
            }

            if (isMCFail)
            {
                failMemStr.Append(FAIL_MC);
                if (isPAFail)
                {
                    failMemStr.Append(" and ");
                }
            }

            if (isPAFail)
            {
                failMemStr.Append(FAIL_PA);
            }

            if (isMCFail || isPAFail)
            {
                failMemStr.Append(FAIL_EASY_MEM);
            }

            //Check strange case of MC more than 10 points lower than PA
            if (_selectedTestResult.MCPcent != null && _selectedTestResult.PAPcent != null && _selectedTestResult.MCPcent < (_selectedTestResult.PAPcent - 10))
            {
                isMCLT10PAFlag = true;
            }

            // Warnings appear in a fixed order: missing data, effort fail, MC/PA gap, borderline
            // PA. The AI note always comes last.
            if (isDataMissing)
            {
                // The same text as ANY_MISSING_SUBTESTS and ONLY_EFFORT joined by a space.
                AddPageHeaderParagraph("Important data are missing. Use of only IR and DR subtests is not recommended.");
            }
            if (isMCFail || isPAFail)
            {
                AddPageHeaderParagraph(failMemStr.ToString());
            }
            if (isMCLT10PAFlag)
            {
               AddPageHeaderParagraph(STRANGE_MC);
            }
            //Check for borderline PA score
            if (isPABorderline)
            {
               AddPageHeaderParagraph(BORDERLINE_PA);
            }

            AddPageHeaderParagraph(SEE_AI);
        }

        /// <summary>
        /// Italic notes with 6 units of side margin and no vertical margin, so consecutive warnings
        /// sit close together.
        /// </summary>
        private void AddPageHeaderParagraph(string text)
        {
            Paragraph p = new Paragraph(new Run(text));
            p.Margin = new Thickness(6, 0, 6, 0);
            p.FontSize = _footerMediumFontSize;
            p.FontStyle = FontStyles.Italic;
            _section.Blocks.Add(p);
        }
        #endregion

        public TextReport(WmtResult TestResult)
            : base(TestResult)
        { }
    }
}
