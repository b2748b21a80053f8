/*
 * Backs a window where the user picks load CSV files, checks each one, and then either writes one
 * CSV row per load or opens a multi-load summary report. Picked files enter ExportLoads flagged as
 * unchecked. ValidateLoads parses each unchecked file through ReadLoad, lists failures in
 * RejectedLoads with the exception message, and rebuilds the shared _loadSummaries list from every
 * file that has a summary. The export and report commands both read _loadSummaries, so they
 * reflect the most recent validation run. Collection-change handlers keep the rejected-list
 * visibility and the button-enabled flag in step with the two lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using Ixrerex.Model;
using Ixrerex.Model.Summary;
using Ixrerex.Properties;
using Ixrerex.Utils;
using Ixrerex.View;
using Load = Ixrerex.Model.Load;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// This class contains properties that the export View can data bind to.
    /// </summary>
    public class ExportViewModel : ViewModelBase
    {
        #region Fields
        private readonly IDataService _dataService;
        private ObservableCollection<ExportFile> _exportLoads;
        private ObservableCollection<ExportFile> _rejectedLoads;
        /// <summary>
        /// Summaries of the loads that parsed, cleared and refilled by every ValidateLoads run.
        /// ExportSummary and OnGenerateReportCommand read it.
        /// </summary>
        private readonly ObservableCollection<LoadSummary> _loadSummaries;
        /// <summary>
        /// Only ValidateLoads sets this true, and only when at least one summary exists and no file
        /// was rejected. An emptied export list or closing the window sets it false.
        /// </summary>
        private bool _isBtnEnabled;
        /// <summary>
        /// No code in this class sets this outside design mode, so it keeps whatever value is
        /// assigned through the property.
        /// </summary>
        private Visibility _exportBtnVisibility;
        /// <summary>
        /// OnAddLoadCommand reads this to pick the file dialog title. Visible means the window is
        /// in report mode, anything else means export mode.
        /// </summary>
        private Visibility _reportBtnVisibility;
        /// <summary>
        /// Starts collapsed so the rejected list shows only after a validation run finds a bad
        /// file.
        /// </summary>
        private Visibility _isRejectedListVisible = Visibility.Collapsed;
        private string _lblIncludedLoads;
        private string _windowIconUri;
        private string _windowTitle;

        #endregion

        #region Properties

        #region Commands
        public ICommand RemoveCommand { get; set; }

        public ICommand AddLoadBtnCommand { get; set; }

        public ICommand ClosingCommand { get; set; }

        public ICommand ExportBtnCommand { get; set; }
        public ICommand GenerateReportBtnCommand { get; set; }
        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the ExportViewModel class.
        /// </summary>
        public ExportViewModel(IDataService dataService)
        {
            // In the designer, the backing fields are set directly so the preview shows the
            // rejected list, both buttons and sample captions. The collections and commands below
            // are still created in every case.
            if (IsInDesignMode)
            {
                _isRejectedListVisible = Visibility.Visible;
                _windowTitle = "IXREREX 2015 - Multiple Load Summary Report (Design Mode)";
                _lblIncludedLoads = "Loads to include in Report: (Design Mode)";
                _exportBtnVisibility = Visibility.Visible;
                _reportBtnVisibility = Visibility.Visible;
            }

            _dataService = dataService;
            _exportLoads = new ObservableCollection<ExportFile>();
            _rejectedLoads = new ObservableCollection<ExportFile>();
            _loadSummaries = new ObservableCollection<LoadSummary>();

            // Every can-execute predicate returns true, so these commands are never disabled
            // through CanExecute. Availability depends on IsBtnEnabled and the visibility
            // properties instead.
            RemoveCommand = new RelayCommand<RoutedEventArgs>(OnRemoveCommand, routedEventArgs => true);
            ClosingCommand = new RelayCommand(OnClosingCommand, () => true);
            AddLoadBtnCommand = new RelayCommand(OnAddLoadCommand, () => true);
            ExportBtnCommand = new RelayCommand(OnExportCommand, () => true);
            GenerateReportBtnCommand = new RelayCommand(OnGenerateReportCommand, () => true);


            // These subscriptions are attached to the instances created just above, and Cleanup
            // removes them from the current field values.
            _exportLoads.CollectionChanged += OnExportCollectionChangeEvent;
            _rejectedLoads.CollectionChanged += OnRejectsCollectionChangeEvent;

        }

        private void OnRejectsCollectionChangeEvent(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised on any add, remove or clear of the rejected list. Clear in ValidateLoads
            // first collapses the list, and each later Add makes it visible again.
            IsRejectedListVisible = _rejectedLoads.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnExportCollectionChangeEvent(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the transition to an empty export list matters here. Adding files or removing
            // some of them leaves the button state to ValidateLoads.
            if (_exportLoads.Count != 0) return;

            IsRejectedListVisible = Visibility.Collapsed;
            IsBtnEnabled = false;
        }

        public ObservableCollection<ExportFile> ExportLoads
        {
            get { return _exportLoads; }
            set
            {
                // Reference comparison: assigning the same collection instance raises no
                // notification.
                if (_exportLoads == value) return;
                _exportLoads = value;
                RaisePropertyChanged(() => ExportLoads);
            }
        }

        public ObservableCollection<ExportFile> RejectedLoads
        {
            get { return _rejectedLoads; }
            set
            {
                if (_rejectedLoads == value) return;
                _rejectedLoads = value;
                RaisePropertyChanged(() => RejectedLoads);
            }
        }

        public Visibility IsRejectedListVisible
        {
            get { return _isRejectedListVisible; }
            set
            {
                if (_isRejectedListVisible == value) return;
                _isRejectedListVisible = value;
                RaisePropertyChanged(() => IsRejectedListVisible);
            }
        }

        public bool IsBtnEnabled
        {
            get { return _isBtnEnabled; }
            set
            {
                if (_isBtnEnabled == value) return;
                _isBtnEnabled = value;
                RaisePropertyChanged(() => IsBtnEnabled);
            }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                if (_windowTitle == value) return;
                _windowTitle = value;
                RaisePropertyChanged(() => WindowTitle);
            }
        }

        public string WindowIconUri
        {
            get { return _windowIconUri; }
            set
            {
                if (Equals(_windowIconUri, value)) return;
                _windowIconUri = value;
                RaisePropertyChanged(() => WindowIconUri);
            }
        }

        public string LblIncludedLoads
        {
            get { return _lblIncludedLoads; }
            set
            {
                if (_lblIncludedLoads == value) return;
                _lblIncludedLoads = value;
                RaisePropertyChanged(() => LblIncludedLoads);
            }
        }

        public Visibility ExportBtnVisibility
        {
            get { return _exportBtnVisibility; }
            set
            {
                if (_exportBtnVisibility == value) return;
                _exportBtnVisibility = value;
                RaisePropertyChanged(() => ExportBtnVisibility);
            }
        }

        public Visibility ReportBtnVisibility
        {
            get { return _reportBtnVisibility; }
            set
            {
                if (_reportBtnVisibility == value) return;
                _reportBtnVisibility = value;
                RaisePropertyChanged(() => ReportBtnVisibility);
            }
        }

        private void OnClosingCommand()
        {
            // Clearing ExportLoads already triggers OnExportCollectionChangeEvent, which collapses
            // the rejected list and disables the button. _loadSummaries is left as is until the
            // next ValidateLoads rebuilds it.
            ExportLoads.Clear();
            RejectedLoads.Clear();
            IsBtnEnabled = false;
        }

        private void OnAddLoadCommand()
        {
            string loadFilePath = null;
            var globalVm = new ViewModelLocator().GlobalVm;
            // A stored user folder, when present, becomes the dialog's starting location.
            // Otherwise null is passed and the data service decides.
            if (!string.IsNullOrEmpty(globalVm.DefaultConfig.UserDefault.UserLoadFilePath))
            {
                loadFilePath = globalVm.DefaultConfig.UserDefault.UserLoadFilePath;
            }

            // The same picker serves both modes, so only its title changes with the report
            // button's visibility.
            var dialogTitle = ReportBtnVisibility == Visibility.Visible
                ? Resources.SelectLoadsForReport
                : Resources.ExportTransferFileSelectLoadFileDialogTitle;

            var picker = _dataService.SelectFiles(loadFilePath, null, true, dialogTitle);

            // A cancelled or empty selection leaves both lists and the summaries untouched.
            if (picker == null || picker.FileNames.Length <= 0) return;

            foreach (var fileNameFullPath in picker.FileNames)
            {
                // BadStatus starts true so ValidateLoads reads this file. Nothing checks for
                // duplicates, so picking a path already in the list adds a second entry that is
                // parsed separately.
                var exportFile = new ExportFile
                {
                    FileNameAndPath = fileNameFullPath,
                    BadStatus = true
                };

                IsRejectedListVisible = Visibility.Collapsed;
                // Each Add raises CollectionChanged, but the count is non-zero, so the export
                // handler returns without changing anything.
                ExportLoads.Add(exportFile);
            }

            // Runs once after all selected files are added, rather than once per file.
            ValidateLoads();
        }

        private void OnRemoveCommand(RoutedEventArgs routedEventArgs)
        {
            // The command parameter is the click's routed event args. Its Source is the row's
            // remove button, whose DataContext is the ExportFile bound to that row.
            var button = (Button)routedEventArgs.Source;
            var exportFile = button.DataContext as ExportFile;

            IsRejectedListVisible = Visibility.Collapsed;
            // If the DataContext is not an ExportFile, the null passed here matches nothing and
            // the list is unchanged.
            ExportLoads.Remove(exportFile);
            // Re-validation rebuilds summaries and rejects from what remains. Files already marked
            // good are not re-read, so this mostly recomputes the lists and the button state.
            ValidateLoads();
        }

        private void ValidateLoads()
        {
            // The previous override is saved and restored at the end, so an outer wait cursor, if
            // any, survives. Per-file exceptions are caught inside the loop, so the restore line
            // is reached after a parse failure.
            var cachedCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            // Rejects and summaries are rebuilt from scratch each run. Only the per-file BadStatus
            // and LoadSummary carry over between runs.
            RejectedLoads.Clear();
            _loadSummaries.Clear();
            var globalVm = new ViewModelLocator().GlobalVm;
            foreach (var exportFile in _exportLoads)
            {
                // The global flag is switched off while a file is read and its log checks run. It
                // is switched back on after the try/catch, so it is restored even when the file is
                // rejected.
                globalVm.CheckProductOverride = false;
                try
                {
                    // Files that passed before are skipped, while rejected files keep BadStatus
                    // true and are parsed again on every run. For example, adding one new file to
                    // a list of three good ones reads only the new file.
                    if (exportFile.BadStatus)
                    {
						// read the file and build its load summary
						exportFile.LoadSummary = ReadLoad(exportFile.FileNameAndPath);
                        exportFile.BadStatus = false; // this load passed, do not check again.
                    }
                }
                catch (Exception exception)
                {
                    // Any exception from ReadLoad becomes the reason shown for this file. That
                    // includes the InvalidDataException messages it builds and any I/O error. The
                    // file stays in ExportLoads and is also listed in RejectedLoads.
                    exportFile.RejectedReason = exception.Message;
                    exportFile.BadStatus = true;
                    RejectedLoads.Add(exportFile);
                    IsRejectedListVisible = Visibility.Visible;
                }
                globalVm.CheckProductOverride = true;
                // A file that failed on its first read has no summary to add. A file that passed
                // earlier keeps contributing its stored summary.
                if (exportFile.LoadSummary != null) _loadSummaries.Add(exportFile.LoadSummary);
            }

            // Example: three files where one fails gives two summaries and one reject, so the
            // buttons stay disabled until the bad file is removed.
            IsBtnEnabled = _loadSummaries.Count > 0 && !(RejectedLoads.Count > 0);

            Mouse.OverrideCursor = cachedCursor;
        }

        private void OnExportCommand()
        {
            try
            {
                // ExportSummary returns false when there was nothing to export or the save dialog
                // was cancelled. In both cases no success message is shown.
                var fileSaved = ExportSummary(_loadSummaries);

                if (fileSaved)
                {
                    MessageBox.Show(Application.Current.MainWindow, Resources.ExportTransferFileCreated, Resources.ExportTransferFileCreate, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception exception)
            {
                // Errors from opening or writing the output file reach here and are shown instead
                // of propagating to the caller.
                MessageBox.Show(Application.Current.MainWindow, exception.Message, Resources.ExportTransferFileCreate, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void OnGenerateReportCommand()
        {
            var cachedCursor = Mouse.OverrideCursor;
            // The report name is the resource prefix format filled with the current local time,
            // formatted by the SaveDateFormat resource.
            var reportFileName = string.Format(Resources.RptMulipleLoadSummaryFileNamePrefix, DateTime.Now.ToString(Resources.SaveDateFormat));
            Mouse.OverrideCursor = Cursors.Wait;
            // LoadSummaries gets a new list, so the report works from a snapshot of the current
            // summaries rather than the live collection.
            var childWindow = new ReportView
            {
                Owner = Application.Current.MainWindow,
                ReportFileName = reportFileName,
                LoadSummaries = new List<LoadSummary>(_loadSummaries),
                IsSingleLoadReport = false,
                RdlcFile = "Ixrerex.Reports.RptFullSummary.rdlc",
				ReportDatasetName = "RptFullSummaryDataSet"
			};
            // ShowDialog blocks until the report window closes. The wait cursor therefore stays in
            // force while the window is open and is restored only afterwards.
            childWindow.ShowDialog();
            Mouse.OverrideCursor = cachedCursor;
        }

        private static bool ExportSummary(ObservableCollection<LoadSummary> loadSummaries)
        {

            // A warning is shown and no dialog is opened when there is nothing to export. The
            // caller then shows no success message.
            if (loadSummaries == null || loadSummaries.Count==0)
            {
                MessageBox.Show(Application.Current.MainWindow, Resources.NoLoadsToExport, Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }


            var globalVm = new ViewModelLocator().GlobalVm;
            var save = new SaveFileDialog {Title = Resources.ExportTransferFileSaveDialogTitle, Filter = Resources.CsvFileFilter};

            if (!string.IsNullOrEmpty(globalVm.DefaultConfig.UserDefault.UserLoadFilePath))
            {
                save.InitialDirectory = globalVm.DefaultConfig.UserDefault.UserLoadFilePath;
            }

            // ShowDialog returns a nullable bool. Only true continues, and a cancel or a null
            // result leaves no file created.
            var fileSave = save.ShowDialog(Application.Current.MainWindow);
            if (fileSave == false || fileSave == null)
            {
                return false;
            }

            // The stream from OpenFile is handed to the writer, and the finally block below
            // disposes the writer even if a row fails to write.
            var output = new CsvFileWriter(save.OpenFile());

            var exprow = new List<string>();
            try
            {
                // The header row has 27 fixed columns, matching the 27 fixed values written per
                // load below, in the same order.
                exprow.Add(Resources.ExpHeader_DispositionHolder);
                exprow.Add(Resources.ExpHeader_MillName);
                exprow.Add(Resources.ExpHeader_MillPrefix);
                exprow.Add(Resources.ExpHeader_MillNumber);
                exprow.Add(Resources.ExpHeader_Disposition);
                exprow.Add(Resources.ExpHeader_SubDisp);
                exprow.Add(Resources.ExpHeader_Source);
                exprow.Add(Resources.ExpHeader_LoadNo);
                exprow.Add(Resources.ExpHeader_DateWeighed);
                exprow.Add(Resources.ExpHeader_Population);
                exprow.Add(Resources.ExpHeader_TopDiameter);
                exprow.Add(Resources.ExpHeader_NetWeight);
                exprow.Add(Resources.ExpHeader_Tm9Number);
                exprow.Add(Resources.ExpHeader_PrimarySP);
                exprow.Add(Resources.ExpHeader_PrimaryCD);
                exprow.Add(Resources.ExpHeader_PrimaryPR);
                exprow.Add(Resources.ExpHeader_Block);
                exprow.Add(Resources.ExpHeader_Trees);
                exprow.Add(Resources.ExpHeader_MillCode);
                exprow.Add(Resources.ExpHeader_ScalerName);
                exprow.Add(Resources.ExpHeader_ScalerPermit);
                exprow.Add(Resources.ExpHeader_SmallSawlogs);

                exprow.Add(Resources.ExpHeader_TotalLogs);
                exprow.Add(Resources.ExpHeader_TotalLength);
                exprow.Add(Resources.ExpHeader_TotalGrossVolume);
                exprow.Add(Resources.ExpHeader_TotalGrossCullVolume);
                exprow.Add(Resources.ExpHeader_TotalNetVolume);

                // Loads can have different numbers of groups, so the header is sized for the load
                // with the most.
                var groupSummaryCounts = loadSummaries.Select(loadSummary => loadSummary.GroupSummaries.Count);
                // Appending 0 keeps Max from throwing on an empty sequence and gives 0 group
                // columns in that case.
                var maxGroupSummaries = groupSummaryCounts.Concat(new[] { 0 }).Max();

                // Seven columns per group, numbered from 1 through the format argument. Example:
                // loads with 2 and 3 groups give 27 + 3*7 = 48 header columns. The 2-group load's
                // row then has 27 + 14 = 41 fields, with no padding for the missing third group.
                for (var i = 1; i <= maxGroupSummaries; i++)
                {
                    exprow.Add(string.Format(Resources.ExpHeader_GroupSP, i));
                    exprow.Add(string.Format(Resources.ExpHeader_GroupCD, i));
                    exprow.Add(string.Format(Resources.ExpHeader_GroupPR, i));
                    exprow.Add(string.Format(Resources.ExpHeader_LogsInGroup, i));
                    exprow.Add(string.Format(Resources.ExpHeader_GroupLength, i));
                    exprow.Add(string.Format(Resources.ExpHeader_GroupGrossVolume, i));
                    exprow.Add(string.Format(Resources.ExpHeader_GroupCullVolume, i));
                }

                output.WriteRow(exprow);

                foreach (var loadSummary in loadSummaries)
                {
                    // One list is reused for every row, so it is cleared before each load is
                    // written.
                    exprow.Clear();
                    exprow.Add(loadSummary.DispositionHolder.Trim());
                    exprow.Add(loadSummary.MillName.Trim());
                    exprow.Add(loadSummary.MillPrefix.Trim());
                    // Numeric fields equal to 0 are written as empty cells rather than "0".
                    // Invariant culture keeps the output free of locale-specific formatting.
                    exprow.Add(loadSummary.MillNumber == 0 ? string.Empty : loadSummary.MillNumber.ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.Disposition.Trim());
                    exprow.Add(loadSummary.SubDisp.Trim());
                    exprow.Add(loadSummary.Source.Trim());
                    exprow.Add(loadSummary.LoadNo == 0 ? string.Empty : loadSummary.LoadNo.ToString(CultureInfo.InvariantCulture));
                    // Hyphens are removed from the weighed date before it is written.
                    exprow.Add(loadSummary.DateWeighed.Replace("-", "").Trim());
                    exprow.Add(loadSummary.Population == 0 ? string.Empty : loadSummary.Population.ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.TopDiameter == 0 ? string.Empty : loadSummary.TopDiameter.ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.NetWeight == 0 ? string.Empty : loadSummary.NetWeight.ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.Tm9Number.Trim());
                    exprow.Add(loadSummary.PrimarySpCode.Trim());
                    exprow.Add(loadSummary.PrimaryCdCode.Trim());
                    exprow.Add(loadSummary.PrimaryPrCode.Trim());
                    exprow.Add(loadSummary.BlockNUmber.Trim());
                    exprow.Add(loadSummary.NumTreesInLoad==0?string.Empty:loadSummary.NumTreesInLoad.ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.MillCode.Trim());
                    exprow.Add(loadSummary.ScalerName.Trim());
                    exprow.Add(loadSummary.ScalerPermit.Trim());
                    exprow.Add(loadSummary.SmallSawlogs.Trim());

                    exprow.Add(loadSummary.TotalLogs == 0 ? string.Empty : loadSummary.TotalLogs.ToString(CultureInfo.InvariantCulture));
                    // Length is rounded to 1 decimal and volumes to 3 decimals, with '.' as the
                    // separator from the invariant culture. Example: 12.345 m is written as 12.3,
                    // and 1.23456 m3 as 1.235.
                    exprow.Add(loadSummary.TotalLengthInMeters == 0 ? string.Empty : Math.Round(loadSummary.TotalLengthInMeters, 1).ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.TotalGrossVolumeInM3 == 0 ? string.Empty : Math.Round(loadSummary.TotalGrossVolumeInM3, 3).ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.TotalGrossCullVolumeInM3 == 0 ? string.Empty : Math.Round(loadSummary.TotalGrossCullVolumeInM3, 3).ToString(CultureInfo.InvariantCulture));
                    exprow.Add(loadSummary.TotalNetVolumeInM3 == 0 ? string.Empty : Math.Round(loadSummary.TotalNetVolumeInM3, 3).ToString(CultureInfo.InvariantCulture));
                  
                    // Group columns follow the same order as the header: species, condition,
                    // product, log count, length, gross volume, cull volume. Null or empty codes
                    // are written as empty cells.
                    foreach (var groupSummary in loadSummary.GroupSummaries)
                    {
                        exprow.Add(string.IsNullOrEmpty(groupSummary.SpeciesCode) ? string.Empty : groupSummary.SpeciesCode);
                        exprow.Add(string.IsNullOrEmpty(groupSummary.ConditionCode) ? string.Empty : groupSummary.ConditionCode);
                        exprow.Add(string.IsNullOrEmpty(groupSummary.ProductCode) ? string.Empty : groupSummary.ProductCode);
                        exprow.Add(groupSummary.LogsInGoup==0 ? string.Empty : groupSummary.LogsInGoup.ToString(CultureInfo.InvariantCulture));
                        exprow.Add(groupSummary.LengthInMeters == 0 ? string.Empty : Math.Round(groupSummary.LengthInMeters, 1).ToString(CultureInfo.InvariantCulture));
                        exprow.Add(groupSummary.GVolInCubicMeter == 0 ? string.Empty : Math.Round(groupSummary.GVolInCubicMeter, 3).ToString(CultureInfo.InvariantCulture));
                        exprow.Add(groupSummary.CullVolInCubicMeter == 0 ? string.Empty : Math.Round(groupSummary.CullVolInCubicMeter, 3).ToString(CultureInfo.InvariantCulture));
                    }
                    output.WriteRow(exprow);
                }

                
            }
            finally
            {
                if (output != null)
                    output.Dispose();
            }
            // Reached only when the header and every load row were written without an exception.
            return true;
            
        }

		/// <summary>
		/// Parses one load CSV and returns its summary, throwing InvalidDataException with a
		/// user-facing message at the first problem found. Expected layout: a 23-column caption
		/// row, a 23-column header-values row, a blank row, a 17-column log caption row, then one
		/// or more 17-column log rows. ValidateLoads stores the exception message as the file's
		/// rejected reason.
		/// </summary>
		private static LoadSummary ReadLoad(string fileNameAndPath)
        {
			var load = new Load { PathAndFile = fileNameAndPath, Header = new Header(), ScaleLogs = new ObservableCollection<ScaleLog>() };

            var loadSummary = new LoadSummary();
            // NoColumns makes an empty line read as a row with zero columns, which the blank-row
            // check below relies on. The reader is disposed in the finally block whether parsing
            // succeeds or throws.
            var csv = new CsvFileReader(fileNameAndPath, EmptyLineBehavior.NoColumns);

            try
            {
                var row = new List<string>();


                #region HeaderValidation

                // Ensure the header has 23 columns
                csv.ReadRow(row);
                if (row.Count != 23)
                {
                    throw new InvalidDataException(Resources.IncorrectFormat);
                }

                // Ensure the 2nd row has 23 columns
                csv.ReadRow(row);
                if (row.Count != 23)
                {
                    throw new InvalidDataException(Resources.IncorrectFormat);
                }

                // Header text fields are trimmed, and null or empty cells become string.Empty.
                load.Header.Licensee = string.IsNullOrEmpty(row[0]) ? string.Empty : row[0].Trim();

                load.Header.MillName = string.IsNullOrEmpty(row[1]) ? string.Empty : row[1].Trim();

                load.Header.MillNumber = Common.ToInt32(row[2]);

                load.Header.Disposition = string.IsNullOrEmpty(row[3]) ? string.Empty : row[3].Trim();

                load.Header.SubDisposition = string.IsNullOrEmpty(row[4]) ? string.Empty : row[4].Trim();

                load.Header.Source = string.IsNullOrEmpty(row[5]) ? string.Empty : row[5].Trim();

                // Each Validate call returns an empty or null string when the value is acceptable,
                // or a message otherwise. That message is wrapped in the header-error resource, so
                // the first failing check ends the read.
                var dispSrcValidation = Validate.Disposition(load.Header.Disposition, load.Header.Source);
                if (!string.IsNullOrEmpty(dispSrcValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, dispSrcValidation));
                }

                dispSrcValidation = Validate.Source(load.Header.Disposition, load.Header.Source);
                if (!string.IsNullOrEmpty(dispSrcValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, dispSrcValidation));
                }

                load.Header.LoadNumber = Common.ToInt32(row[6]);

                var loadNumberValidation = Validate.HeaderLoadNumber(load.Header.LoadNumber);
                if (!string.IsNullOrEmpty(loadNumberValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, loadNumberValidation));
                }

                load.Header.DateWeighed = string.IsNullOrEmpty(row[7]) ? string.Empty : row[7].Trim();

                load.Header.Population = Common.ToInt32(row[8]);
                var headerPopulationValidation = Validate.HeaderPopulation(load.Header.Population);
                if (!string.IsNullOrEmpty(headerPopulationValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, headerPopulationValidation));
                }

                load.Header.TopDiameter = Common.ToInt32(row[9]);
                var headerTopDiameterValidation = Validate.HeaderTopDiameter(load.Header.TopDiameter);
                if (!string.IsNullOrEmpty(headerTopDiameterValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, headerTopDiameterValidation));
                }

                load.Header.NetWeight = Common.ToInt32(row[10]);

                load.Header.Tm9Number = string.IsNullOrEmpty(row[11]) ? string.Empty : row[11].Trim();

                load.Header.SpeciesCode = string.IsNullOrEmpty(row[12]) ? string.Empty : row[12].Trim();

                load.Header.ConditionCode = string.IsNullOrEmpty(row[13]) ? string.Empty : row[13].Trim();

                load.Header.ProductCode = string.IsNullOrEmpty(row[14]) ? string.Empty : row[14].Trim();

                load.Header.LogLength = Common.ToInt32(row[15]);

                load.Header.BlockNumber = string.IsNullOrEmpty(row[16]) ? string.Empty : row[16].Trim();

                load.Header.NumTreesInLoad = Common.ToInt32(row[17]);

                load.Header.MillCode = string.IsNullOrEmpty(row[18]) ? string.Empty : row[18].Trim();
                var millCodeValidation = Validate.HeaderMillCode(load.Header.MillCode);
                if (!string.IsNullOrEmpty(millCodeValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, millCodeValidation));
                }

                load.Header.ScalerName = string.IsNullOrEmpty(row[19]) ? string.Empty : row[19].Trim();
                var scalerNameValidation = Validate.ScalerName(load.Header.ScalerName);
                if (!string.IsNullOrEmpty(scalerNameValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, scalerNameValidation));
                }

                load.Header.ScalerPermit = string.IsNullOrEmpty(row[20]) ? string.Empty : row[20].Trim();
                var scalerPermitValidation = Validate.ScalerPermit(load.Header.ScalerPermit);
                if (!string.IsNullOrEmpty(scalerPermitValidation))
                {
                    throw new InvalidDataException(string.Format(Resources.ExportTransferFileHeaderError, scalerPermitValidation));
                }

                // Yes/no cells count as false only when empty or "N" in any case. Any other text
                // is true, so "n" gives false while "Y" or "X" give true.
                load.Header.SmallSawLog = !(string.IsNullOrEmpty(row[21]) || row[21].Equals("N", StringComparison.InvariantCultureIgnoreCase));
                load.Header.TrimAllowance = !(string.IsNullOrEmpty(row[22]) || row[22].Equals("N", StringComparison.InvariantCultureIgnoreCase));

                csv.ReadRow(row); // this row must be blank

                // A row with any content, even a single value, means the header block is not
                // followed by the required separator.
                if (row.Count != 0)
                {
                    throw new InvalidDataException(Resources.DataFoundWhereBlankRowShouldBe);
                }

                #endregion // HeaderValidation

                csv.ReadRow(row); // column header row of the logs

                if (row.Count != 17)
                {
                    throw new InvalidDataException(string.Format(Resources.IncorectNumHeaderColumns, row.Count));
                }

                var logCount = 0;

                // ReadRow returns false at the end of the file, which ends the loop. logCount is
                // the 1-based data row number after the caption row, used in error messages.
                while (csv.ReadRow(row))
                {
                    logCount++;

                    if (row.Count != 17)
                    {
                        throw new InvalidDataException(string.Format(Resources.IncorrectNumberDataColumns, logCount));
                    }

                    // Loading is true while the fields are filled from the row and is set false
                    // only after the checks and volume calculations below.
                    var log = new ScaleLog { Loading = true, LoadHeader = load.Header };

                    log.LogId = Common.ToInt32(row[0]);

                    log.SelectedLogSpeciesCode = string.IsNullOrEmpty(row[1]) ? string.Empty : row[1].Trim();

                    log.SelectedLogConditionCode = string.IsNullOrEmpty(row[2]) ? string.Empty : row[2].Trim();

                    log.SelectedLogProductCode = string.IsNullOrEmpty(row[3]) ? string.Empty : row[3].Trim();

                    log.ButtDiameter = Common.ToInt32(row[4]);

                    log.TopDiameter = Common.ToInt32(row[5]);

                    // The file's length column goes to ActualLength when the header's
                    // trim-allowance flag is set, and to Length otherwise.
                    if (load.Header.TrimAllowance)
                    {
                        log.ActualLength = Common.ToInt32(row[6]);
                    }
                    else
                    {
                        log.Length = Common.ToInt32(row[6]);
                    }

                    log.GrossVolume = Common.ToInt32(row[7]);

                    log.CullTypeId = Common.ToInt32(row[8]);

                    log.CullMethodId = Common.ToInt32(row[9]);

                    log.Cull1 = Common.ToInt32(row[10]);

                    log.Cull2 = Common.ToInt32(row[11]);

                    log.Cull3 = Common.ToInt32(row[12]);

                    log.CullVolume = Common.ToInt32(row[13]);

                    log.FlagCode = string.IsNullOrEmpty(row[14]) ? string.Empty : row[14].Trim();

                    log.DiameterAtBreastHeight = Common.ToInt32(row[15]);

                    log.ProductOverride = !(string.IsNullOrEmpty(row[16]) || row[16].Equals("N", StringComparison.InvariantCultureIgnoreCase));

                    // The dimension and cull checks run before the volumes are recalculated, and
                    // any problems show up through log.Error below.
                    log.CheckForDimensionErrors();

                    log.CheckForCullError();

                    // reset the logs volume calcs and cull volume
                    log.CalculateGrossVolume();
                    log.CalculateCullVolume();
                    log.Loading = false;

                    if (log.Error != null)
                    {
                        // The error text is split at each period and rejoined with line breaks,
                        // then trailing breaks and spaces are trimmed. Example: "A. B." becomes
                        // "A", line break, " B".
                        var errors = log.Error.Split('.');
                        var errorLog = errors.Aggregate((i, j) => i + "\r\n" + j).TrimEnd('\r', '\n', ' ');
                        throw new InvalidDataException(string.Format(Resources.ExportTransferFileLogRowError, logCount, errorLog));
                    }

                    // Each log becomes its own one-log group summary carrying its species,
                    // condition and product codes, which is passed to AddToGrpDictionary.
                    var grpSummary = new GroupSummary();
                    grpSummary.SpeciesCode = string.Copy(log.SelectedLogSpeciesCode);
                    grpSummary.ConditionCode = string.Copy(log.SelectedLogConditionCode);
                    grpSummary.ProductCode = string.Copy(log.SelectedLogProductCode);
                    grpSummary.LogsInGoup = 1;
                    grpSummary.Length = log.Length;
                    grpSummary.GrossVolume = log.GrossVolume;
                    grpSummary.CullVolume = log.CullVolume;
                    loadSummary.AddToGrpDictionary(grpSummary);

                    // Running totals across the load's logs, with one log counted per accepted
                    // row.
                    loadSummary.TotalLength += log.Length;
                    loadSummary.TotalGrossVolume += log.GrossVolume;
                    loadSummary.TotalGrossCullVolume += log.CullVolume;
                    loadSummary.TotalLogs += 1;

                    load.ScaleLogs.Add(log);
                }

                // A file with valid headers but no data rows after the log caption row is
                // rejected.
                if (load.ScaleLogs.Count == 0)
                {
                    throw new InvalidDataException(Resources.LoadDoesNotContainAnyLog);
                }
			}
            finally
            {
                if (csv != null)
                    csv.Dispose();
            }

            // The returned summary comes from CreateFromLoad applied to the parsed header and
            // logs.
            return CreateLoadSummary.CreateFromLoad(load);
        }

        public override void Cleanup()
        {
            // Detaches the handlers from the collections currently held in the fields, so they no
            // longer call into this view model, then runs the base class teardown.
            _exportLoads.CollectionChanged -= OnExportCollectionChangeEvent;
            _rejectedLoads.CollectionChanged -= OnRejectsCollectionChangeEvent;

            base.Cleanup();
        }
    }
}
