using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using CommonServiceLocator;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml;
using System.Windows.Controls;
using Licensing.Services;

namespace VALRELIO.Model
{
    /// <summary>
    /// Base for report pages. Each page is a Section in _flowDoc, with a header and a numbered
    /// footer.
    /// </summary>
    public class Report
    {
        public const string LICENSED_TO = "This copy of the WMT is licensed exclusively to ";

        /// <summary>
        /// Static, so the year is fixed when the class is first used, not per report.
        /// </summary>
        public static string COPYRIGHT = Properties.Settings.Default.CopyrightStartText + DateTime.Now.Year.ToString();
        public static string SUPPORT_STR = ".  Support and Technical Assistance are available at " + Properties.Settings.Default.Website;
        /// <summary>
        /// A window used only to lay out the document off screen.
        /// </summary>
        private static string ForceRenderFlowDocumentXaml = @"<Window xmlns=""http://schemas.microsoft.com/netfx/2007/xaml/presentation""
                  xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
               <FlowDocumentScrollViewer Name=""viewer"" />
          </Window>";


        public Patient Patient { get; set; }

        protected WmtResult _selectedTestResult { get; set; }

        private IXpsService _xpsService { get { return ServiceLocator.Current.GetInstance<IXpsService>(); } }
        public FlowDocument _flowDoc = new FlowDocument();
        /// <summary>
        /// Advanced by every AddMainFooter call, so page numbers follow the order pages are added.
        /// </summary>
        public int _pageNum = 1;
        protected Section _section;
        protected Paragraph _paragraph;
        protected double _tableTitleFontSize = 17;
        protected double _footerLargeFontSize = 14;
        protected double _footerMediumFontSize = 12;
        protected double _footerSmallFontSize = 11;
        protected double _headerSmallFontSize = 14;
        protected double _headerLargeFontSize = 22;
        protected double _paragraphFontSize = 13;
        protected bool _isFirstPage = true;
        protected string _psychName;
        public Report(WmtResult TestResult)
        {
            Patient = TestResult.Patient;
            _selectedTestResult = TestResult;

            ICheckRegistration cr = new CheckRegistration();
            _psychName = cr.GetUntrimmedPsychName();

            // 816 = 8.5 in × 96 units per inch. The padding of 48 is half an inch.
            _flowDoc.PageWidth = 816;  // US Letter 8.5"x11" at 96
            _flowDoc.PagePadding = new Thickness(48);
            // A column as wide as the page, flexible, gives a single column of text.
            _flowDoc.ColumnWidth = _flowDoc.PageWidth;
            _flowDoc.IsColumnWidthFlexible = true;
            Style paraStyle = new Style(typeof(Paragraph));
            // Implicit style: paragraphs without a local Margin get 15 above.
            paraStyle.Setters.Add(new Setter(Paragraph.MarginProperty, new Thickness(0, 15, 0, 0)));
            _flowDoc.Resources.Add(typeof(Paragraph), paraStyle);
        }

        public void AddMainHeader()
        {
            _paragraph = new Paragraph(new Run("Halden's Word Memory Test"));
            _paragraph.FontSize = _headerLargeFontSize;
            _paragraph.Margin = new Thickness(0, 0, 0, 3);
            _section.Blocks.Add(_paragraph);
            Table headerTable = new Table();
            headerTable.Margin = new Thickness(0);
            for (int i = 0; i < 2; i++)
            {
                headerTable.Columns.Add(new TableColumn());
            }

            TableRowGroup rowGroups = new TableRowGroup();
            headerTable.RowGroups.Add(rowGroups);

            TableRow row1 = new TableRow();
            row1.FontSize = _headerSmallFontSize;
            rowGroups.Rows.Add(row1);

            row1.FontSize = _headerSmallFontSize;
            StringBuilder patient = new StringBuilder(@"PATIENT: ");
            StringBuilder education = new StringBuilder(@"EDUCATION: ");
            StringBuilder lang = new StringBuilder("Language: ");
            StringBuilder age = new StringBuilder("AGE: ");
            StringBuilder gender = new StringBuilder("GENDER: ");
            StringBuilder testdate = new StringBuilder("Administered on: ");

            // When Patient is null, every label keeps only its prefix, including the test date.
            if (Patient != null)
            {
                patient.Append(Patient.FullName);
                education.Append(Patient.Education.GetDisplayAttribute());
                // Language and Age may be null; their labels then stay bare.
                if (_selectedTestResult.Language != null)
                {
                    lang.Append(_selectedTestResult.Language.FriendlyName);
                }
                if (Patient.Age != null)
                {
                    age.Append(Patient.Age);
                }
                gender.Append(Patient.Gender.GetDisplayAttribute());
                // The date uses the current culture's short pattern.
                testdate.Append(_selectedTestResult.TestDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
            }

            row1.Cells.Add(new TableCell(new Paragraph(new Run(patient.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));

            row1.Cells.Add(new TableCell(new Paragraph(new Run(education.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));

            row1.Cells.Add(new TableCell(new Paragraph(new Run(testdate.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));

            rowGroups.Rows.Add(new TableRow());

            // Index 1 is this new row, since row1 was added first.
            var row2 = rowGroups.Rows[1];
            row2.Cells.Add(new TableCell(new Paragraph(new Run(age.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));

            row2.Cells.Add(new TableCell(new Paragraph(new Run(gender.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));
            row2.Cells.Add(new TableCell(new Paragraph(new Run(lang.ToString()))
            {
                TextAlignment = TextAlignment.Left,
                Margin = new Thickness(0),
                FontSize = _headerSmallFontSize
            }));

            _section.Blocks.Add(headerTable);
        }

        public void AddMainFooter()
        {
            Table footerTable = new Table();
            footerTable.Margin = new Thickness(0, 0, 0, 3);
            for (int i = 0; i < 3; i++)
            {
                footerTable.Columns.Add(new TableColumn());
            }

            TableRowGroup rowGroups = new TableRowGroup();
            footerTable.RowGroups.Add(rowGroups);

            TableRow row = new TableRow();
            rowGroups.Rows.Add(row);
            row.FontSize = _footerLargeFontSize;

            row.Cells.Add(new TableCell(new Paragraph(new Run(COPYRIGHT))
            {
                TextAlignment = TextAlignment.Left
            }));

            row.Cells.Add(new TableCell(new Paragraph(new Run("Page " + _pageNum.ToString()))
            {
                TextAlignment = TextAlignment.Center
            }));

            // An empty third cell, so the page number sits in the middle column.
            row.Cells.Add(new TableCell());

            _section.Blocks.Add(footerTable);

            StringBuilder licensedToString = new StringBuilder(LICENSED_TO);
            if (!string.IsNullOrEmpty(_psychName))
            {
                licensedToString.Append(_psychName);
            }
            
            _paragraph = new Paragraph(new Run(licensedToString.ToString()))
            {
                TextAlignment = TextAlignment.Center,
                FontSize = _footerSmallFontSize,
                FontStyle = FontStyles.Italic,
                Margin = new Thickness(0)
            };
            _paragraph.Inlines.Add(new Run(SUPPORT_STR));
            _section.Blocks.Add(_paragraph);
            // Incremented after the footer is built, so the next page gets the next number.
            _pageNum++;
        }

        /// <summary>
        /// Lays the document out in an off-screen window so embedded UI containers are measured and
        /// loaded before the XPS file is written.
        /// </summary>
        private void ForceRenderFlowDocument()
        {
            using (XmlTextReader tr = new XmlTextReader(new StringReader(ForceRenderFlowDocumentXaml)))
            {
                Window window = XamlReader.Load(tr) as Window;
                FlowDocumentScrollViewer dv;

                dv = LogicalTreeHelper.FindLogicalNode(window, "viewer") as FlowDocumentScrollViewer;
                dv.Document = _flowDoc;

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Places the window far outside any screen so it is never visible.
                window.Top = int.MaxValue;
                window.Left = int.MaxValue;
                window.ShowInTaskbar = false;
                window.Show();

                // Runs the dispatcher until work at Loaded priority and above, including layout,
                // has run.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Loaded, (Action)(() => { }));

                // Detached before closing, since a FlowDocument can belong to only one viewer at a
                // time.
                dv.Document = null;
                window.Close();
            }
        }

        /// <summary>
        /// Call after all pages are added. The document is rendered, written as XPS, then returned.
        /// </summary>
        public FlowDocument Finalize()
        {
            ForceRenderFlowDocument();
            _xpsService.WriteXpsFile(_flowDoc);

            return _flowDoc;
        }
    }
}
