using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace VALRELIO.Model
{
    public class PerQuestionReport : Report
    {
        private const string FR_INTRUSIONS = "Intrusions on free recall:";
        private const string NO_FR_INTRUSIONS = "There were no intrusions on free recall.";
        private const string LDFR_INTRUSIONS = "Intrusions on long-delay free recall:";
        private const string NO_LDFR_INTRUSIONS = "There were no intrusions on long-delay free recall.";
        private Thickness _intrusionMargin = new Thickness(6);

        public void AddReportPage()
        {
            _section = new Section();
            // BreakPageBefore is not set, so this page follows earlier content directly. A later
            // TextReport page will still break before its own section.
            _isFirstPage = false;
            AddMainHeader();

            var view = new PerQuestionReportView();
            _section.Blocks.Add(new BlockUIContainer(view));

            // Intrusions are listed only for completed recall subtests, each block preceded by an
            // empty spacer paragraph.
            if (_selectedTestResult.IsFRCompleted)
            {
                AddIntrusionParagraph(string.Empty);
                AddIntrusions(_selectedTestResult.FRIntrusions.ToList(), FR_INTRUSIONS, NO_FR_INTRUSIONS);
            }

            if (_selectedTestResult.IsLDFRCompleted)
            {
                AddIntrusionParagraph(string.Empty);
                AddIntrusions(_selectedTestResult.LDFRIntrusions.ToList(), LDFR_INTRUSIONS, NO_LDFR_INTRUSIONS);
            }

            AddMainFooter();
            _flowDoc.Blocks.Add(_section);
        }

        /// <summary>
        /// null or empty input gives noIntrString. Entries with Count ≤ 0 are skipped, and counts
        /// above 1 get a suffix. For example, (cat,1), (dog,3), (owl,0) → "cat, dog x3". If every
        /// count is ≤ 0, an empty line follows the heading.
        /// </summary>
        public void AddIntrusions(IEnumerable<Intrusion> intrusions, string hasIntrString, string noIntrString)
        {
            if (intrusions != null && intrusions.Count() > 0)
            {
                AddIntrusionParagraph(hasIntrString);
                StringBuilder builder = new StringBuilder();
                foreach (var intrusion in intrusions)
                {
                    if (intrusion.Count > 0)
                    {
                        builder.Append(intrusion.Word);
                    }

                    if (intrusion.Count > 1)
                    {
                        builder.Append(" x" + intrusion.Count.ToString());
                    }

                    if (intrusion.Count > 0)
                    {
                        builder.Append(", ");
                    }
                }
                // Removes the separator after the last word. A word's own trailing commas or
                // spaces are stripped too.
                AddIntrusionParagraph(builder.ToString().TrimEnd(new char[] { ',', ' ' }));
            }
            else
            {
                AddIntrusionParagraph(noIntrString);
            }
        }

        private void AddIntrusionParagraph(string text)
        {
            _paragraph = new Paragraph(new Run(text));
            _paragraph.Margin = _intrusionMargin;
            _paragraph.FontSize = _footerMediumFontSize;
            _section.Blocks.Add(_paragraph);
        }

        public PerQuestionReport(WmtResult TestResult)
            : base(TestResult)
        { }
    }
}
