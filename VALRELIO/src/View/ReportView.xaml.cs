/*
 * Code-behind for a report window: on load it shows the document that the XPS service supplies in
 * docViewer, and a command's preview phase prints that document's paginator through
 * Printing.PrintReport. Each service property asks the global service locator on every read rather
 * than keeping an instance.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using log4net;
using Microsoft.Win32;
using System.Windows.Input;
using VALRELIO.Contracts.Model;

using CommonServiceLocator;

namespace VALRELIO.View
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView
    {
        public System.Windows.Controls.ListView ListView { get; set; }

        public FlowDocument NewFlowDoc { get; set; }

        public IGroupsService GroupsService
        {
            get { return ServiceLocator.Current.GetInstance<IGroupsService>(); }
        }

        public IXpsService XpsService
        {
            get { return ServiceLocator.Current.GetInstance<IXpsService>(); }
        }

        public ReportView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The cast on the next line needs the returned paginator source to be a
            // FrameworkContentElement, or it throws InvalidCastException.
            docViewer.Document = XpsService.LoadXpsFilePaginatorSource();
            ((FrameworkContentElement)docViewer.Document).BringIntoView();
            docViewer.UpdateLayout();

        }


       
        /// <summary>
        /// Printing runs in the preview phase of the command, so it relies on Window_Loaded having
        /// set docViewer.Document first.
        /// </summary>
        private void CommandBinding_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {

            Printing.PrintReport(docViewer.Document.DocumentPaginator);
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

    }
}
