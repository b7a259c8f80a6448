/*
 * The choices are not stored here but written into the groups service and the chart service, which
 * act as shared state. Each change then broadcasts UpdateChartMessage so that every
 * ChartViewModel, including the preview and the clipboard copy, rebuilds from that state. Loaded
 * switches the groups panel to chart-group mode, marks every listed group selected and draws once.
 * Print and Preview both build the XPS report through CreateReport; Print then prints it and
 * closes the window, while Preview opens a report view. Copy lays out and renders a separate chart
 * view off screen and puts the resulting bitmap on the clipboard.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Model;
using VALRELIO.View;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Builds the chart of the shared result: the chart groups (ticked in the groups panel, or the
    /// best fit), the chart type, the regression line and the base group of the Z-score chart.
    /// Every change redraws the chart through UpdateChartMessage.
    /// </summary>
    public class ChartBuilderViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by PreviewCommand to record report-building failures.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Pixel size of the clipboard image and the layout size given to the off-screen copy view;
        /// at 96 DPI one layout unit is one pixel, so the bitmap is exactly 700 by 450.
        /// </summary>
        private const int ChartWidth = 700;
        private const int ChartHeight = 450;

        private readonly IGroupsService _groupsService;
        private readonly IChartService _chartService;
        private readonly IXpsService _xpsService;
        private readonly IValrelioDialogService _dialogService;

        #region GroupsViewModel property
        public const string GroupsViewModelPropertyName = "GroupsViewModel";

        /// <summary>
        /// Resolved from the service locator when this view model is constructed, not injected
        /// through the constructor like the services are.
        /// </summary>
        private GroupsViewModel _groupsViewModel = ServiceLocator.Current.GetInstance<GroupsViewModel>();

        public GroupsViewModel GroupsViewModel
        {
            get
            {
                return _groupsViewModel;
            }

            set
            {
                Set(() => GroupsViewModel, ref _groupsViewModel, value);
            }
        }
        #endregion

        #region BaseGroup property
        public const string BaseGroupPropertyName = "BaseGroup";

        /// <summary>
        /// Kept for display only; it is read back from the groups service after Loaded and after
        /// the change dialog, and setting it never writes to the service.
        /// </summary>
        private CompGroup _baseGroup;

        public CompGroup BaseGroup
        {
            get
            {
                return _baseGroup;
            }

            set
            {
                Set(() => BaseGroup, ref _baseGroup, value);
            }
        }
        #endregion

        #region Chart type properties
        /// <summary>
        /// The three flags are views onto the chart service's single ChartType, so exactly one of
        /// them is true at a time. Setters ignore false because a radio group clears the old button
        /// by setting it false, and only the newly ticked true value should switch the type.
        /// </summary>
        public bool IsBarChart
        {
            get
            {
                return _chartService.ChartType == ChartType.Bar;
            }

            set
            {
                if (value) SetChartType(ChartType.Bar);
            }
        }

        public bool IsLineChart
        {
            get
            {
                return _chartService.ChartType == ChartType.Line;
            }

            set
            {
                if (value) SetChartType(ChartType.Line);
            }
        }

        public bool IsZScoreChart
        {
            get
            {
                return _chartService.ChartType == ChartType.ZScore;
            }

            set
            {
                if (value) SetChartType(ChartType.ZScore);
            }
        }

        /// <summary>
        /// All three flags are raised because one switch changes two of them, for example Bar to
        /// Line turns IsBarChart off and IsLineChart on.
        /// </summary>
        private void SetChartType(ChartType chartType)
        {
            _chartService.ChartType = chartType;
            RaisePropertyChanged(() => IsBarChart);
            RaisePropertyChanged(() => IsLineChart);
            RaisePropertyChanged(() => IsZScoreChart);
            Messenger.Default.Send(new UpdateChartMessage());
        }
        #endregion

        /// <summary>
        /// Stored in the chart service so that every chart view model reads the same setting when
        /// it redraws.
        /// </summary>
        public bool IsShowRegression
        {
            get
            {
                return _chartService.IsShowRegression;
            }

            set
            {
                _chartService.IsShowRegression = value;
                RaisePropertyChanged(() => IsShowRegression);
                Messenger.Default.Send(new UpdateChartMessage());
            }
        }

        #region Commands
        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // Every group in the panel is marked selected through the groups service, not just
                // on the view model, so the chart starts with all groups in it.
                return _loadedCommand ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        // The groups panel now ticks the chart groups.
                        GroupsViewModel.IsChartGroups = true;
                        foreach (CompGroup group in GroupsViewModel.Groups)
                        {
                            _groupsService.UpdateIsSelected(group, true);
                        }
                        BaseGroup = _groupsService.BaseGroup;
                        Messenger.Default.Send(new UpdateChartMessage());
                    }));
            }
        }

        private RelayCommand _changeBaseGroupCommand;
        public RelayCommand ChangeBaseGroupCommand
        {
            get
            {
                return _changeBaseGroupCommand ?? (_changeBaseGroupCommand = new RelayCommand(
                    () =>
                    {
                        // The base group is read back after ShowDialog returns, whatever the user
                        // did in the dialog, and the chart is redrawn with it.
                        _dialogService.ShowDialog(ServiceLocator.Current.GetInstance<SelectBaseGroupViewModel>(), new SelectBaseGroupView());
                        BaseGroup = _groupsService.BaseGroup;
                        Messenger.Default.Send(new UpdateChartMessage());
                    }));
            }
        }

        private RelayCommand _bestFitCommand;
        public RelayCommand BestFitCommand
        {
            get
            {
                return _bestFitCommand ?? (_bestFitCommand = new RelayCommand(
                    () =>
                    {
                        // Without a shared result there is nothing to fit, so the command does
                        // nothing. Otherwise the chart is cleared first, the groups service picks
                        // the best-fit groups for its selected age range and records the BestFit
                        // mode, listeners are told, and only then is the chart redrawn.
                        WmtResult result = WmtResultInstance.Instance.WmtResult;
                        if (result == null) return;
                        Messenger.Default.Send(new ClearChartMessage());
                        _groupsService.ChartGroups = _groupsService.GetBestFitByWeightedAverages(result, _groupsService.SelectedAgeRange);
                        _groupsService.ChartGroupsType = ChartGroupsType.BestFit;
                        Messenger.Default.Send(new BestFitChartMessage());
                        Messenger.Default.Send(new UpdateChartMessage());
                    }));
            }
        }

        private RelayCommand<ICloseable> _printCommand;
        public RelayCommand<ICloseable> PrintCommand
        {
            get
            {
                return _printCommand ?? (_printCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        // Unlike Preview, a failure in CreateReport is not caught here, so the
                        // exception propagates and neither printing nor closing happens.
                        CreateReport();
                        Printing.PrintReport(_xpsService.LoadXpsFile());
                        if (v != null) v.Close();
                    }));
            }
        }

        private RelayCommand<ICloseable> _previewCommand;
        public RelayCommand<ICloseable> PreviewCommand
        {
            get
            {
                return _previewCommand ?? (_previewCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        try
                        {
                            // Failures are logged and swallowed, so the report view opens even
                            // when building the report failed.
                            CreateReport();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error Creating Chart Report", ex);
                        }
                        _dialogService.ShowDialog(new ReportView());
                    }));
            }
        }

        private RelayCommand _copyCommand;
        public RelayCommand CopyCommand
        {
            get
            {
                return _copyCommand ?? (_copyCommand = new RelayCommand(
                    () =>
                    {
                        // The copy view is laid out off screen, so its Loaded never runs.
                        ServiceLocator.Current.GetInstance<ChartCopyViewModel>().UpdatePlot();
                        var view = new ChartCopyView();
                        // Measure, Arrange and UpdateLayout size a view that has no window;
                        // without them it would render at zero size and the bitmap would be blank.
                        view.Measure(new Size(ChartWidth, ChartHeight));
                        view.Arrange(new Rect(0, 0, ChartWidth, ChartHeight));
                        view.UpdateLayout();
                        // Pbgra32 is the pixel format RenderTargetBitmap needs, and 96 DPI keeps
                        // one pixel per layout unit.
                        var bitmap = new RenderTargetBitmap(ChartWidth, ChartHeight, 96, 96, PixelFormats.Pbgra32);
                        bitmap.Render(view);
                        Clipboard.SetImage(bitmap);
                    }));
            }
        }

        private RelayCommand<ICloseable> _closeCommand;
        public RelayCommand<ICloseable> CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion

        /// <summary>
        /// The chart page and the easy/hard analysis page, written to the XPS file.
        /// </summary>
        private void CreateReport()
        {
            // Pages appear in the order they are added, chart first and then text; Finalize comes
            // last so both pages are included in the XPS file that Print and Preview then read.
            var report = new ChartReport(WmtResultInstance.Instance.WmtResult);
            report.AddChartPage();
            report.AddTextPage();
            report.Finalize();
        }

        public ChartBuilderViewModel(IGroupsService groupsService, IChartService chartService, IXpsService xpsService,
                                     IValrelioDialogService dialogService)
        {
            _groupsService = groupsService;
            _chartService = chartService;
            _xpsService = xpsService;
            _dialogService = dialogService;
        }
    }
}
