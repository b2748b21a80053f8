#region Using Statements

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Ixrerex.Message;
using Ixrerex.Model;
using Ixrerex.Properties;
using Ixrerex.Utils;
using Ixrerex.View;
using Xceed.Wpf.DataGrid;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

#endregion

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// I am the view model (VM) for the data entry view: the header and the logs of the open load.
    /// </summary>
    public class DataEntryViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Null until the first load arrives and after the load is closed; every header property
        /// reads and writes through its Header.
        /// </summary>
        private Load _load;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The open load. Setting it refreshes every binding of the view.
        /// </summary>
        public Load Load
        {
            get { return _load; }
            private set
            {
                _load = value;
                RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// The view's log grid, set by DataEntryView.
        /// </summary>
        public DataGridControl LogDataGrid { get; set; }

        /// <summary>
        /// Has the open load changed since it was opened or saved?
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// True while the header top diameter is not valid; no log can be added meanwhile.
        /// </summary>
        public bool HeaderTopDiameterError { get; set; }

        public ICommand SaveCommand { get; private set; }
        public ICommand SaveAsCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }
        public ICommand NewLogCommand { get; private set; }
        public ICommand GotoLogCommand { get; private set; }
        public ICommand InsertLogCommand { get; private set; }
        public ICommand DeleteLogCommand { get; private set; }

        private Header Header => Load?.Header;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DataEntryViewModel class.
        /// </summary>
        public DataEntryViewModel()
        {
            SaveCommand = new RelayCommand(OnSave);
            SaveAsCommand = new RelayCommand(OnSaveAs);
            CloseCommand = new RelayCommand(OnClose);
            NewLogCommand = new RelayCommand(OnNewLog);
            GotoLogCommand = new RelayCommand(OnGotoLog);
            InsertLogCommand = new RelayCommand(OnInsertLog);
            DeleteLogCommand = new RelayCommand(OnDeleteLog);

            Messenger.Default.Register<IxrerexMessage>(this, IxrerexMessage.DestinationDataEntryVm, OnMessageReceived);
        }

        #endregion Constructor

        #region Message and Command Handlers

        private void OnMessageReceived(IxrerexMessage msg)
        {
            switch (msg.Type)
            {
                case IxrerexMessage.LoadNew:
                    OpenLoad(new Load { Header = new ViewModelLocator().GlobalVm.Header, ScaleLogs = new ObservableCollection<ScaleLog>() });
                    break;
                case IxrerexMessage.LoadFile:
                case IxrerexMessage.LoadLegacyFile:
                    OpenLoad((Load)msg.Data);
                    break;
                case IxrerexMessage.AddNewLog:
                    OnNewLog();
                    break;
                case IxrerexMessage.IsDirty:
                    IsDirty = (bool)msg.Data;
                    break;
            }
        }

        private void OpenLoad(Load load)
        {
            Load = load;
            IsDirty = false;
            HeaderTopDiameterError = !string.IsNullOrEmpty(Validate.HeaderTopDiameter(HeaderTopDiameter));
        }

        /// <summary>
        /// Commits the grid cell being edited, so its value is in the load before IsDirty is read.
        /// </summary>
        public void ForceSourceUpdate()
        {
            if (LogDataGrid.IsBeingEdited)
            {
                try
                {
                    LogDataGrid.EndEdit();
                }
                catch { }
            }
        }

        /// <summary>
        /// The main window enables Save only once the load has a CSV file of its own, so a new or
        /// imported load goes to Save As. SaveAsCsv returns true when nothing was saved.
        /// </summary>
        private void OnSave()
        {
            if (Load == null)
            {
                return;
            }
            if (!new ViewModelLocator().MainVm.SaveEnabled)
            {
                OnSaveAs();
                return;
            }
            ForceSourceUpdate();
            if (new SaveAsCsv().Save(Load))
            {
                MessageBox.Show(Application.Current.MainWindow, Resources.LoadCouldNotBeSaved, Resources.Menu_SaveCurrentLoad,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            IsDirty = false;
        }

        /// <summary>
        /// A cancelled dialog and a failed write both return true from SaveAs and leave the load as
        /// it was.
        /// </summary>
        private void OnSaveAs()
        {
            if (Load == null)
            {
                return;
            }
            ForceSourceUpdate();
            if (new SaveAsCsv().SaveAs(Load))
            {
                return;
            }
            IsDirty = false;
            Messenger.Default.Send(new IxrerexMessage(IxrerexMessage.UpdateMainTitle, Load.PathAndFile), IxrerexMessage.DestinationMainVm);
        }

        /// <summary>
        /// Asks before unsaved changes are lost, as MainViewModel does; Cancel keeps the load open.
        /// </summary>
        private void OnClose()
        {
            if (Load == null)
            {
                return;
            }
            ForceSourceUpdate();
            if (IsDirty && MessageBox.Show(Application.Current.MainWindow, Resources.UnsavedChangesWillBeLost, Resources.PossibleDataLoss,
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            OpenLoad(null);
            Messenger.Default.Send(new IxrerexMessage(IxrerexMessage.CloseCurrentLoad), IxrerexMessage.DestinationMainVm);
        }

        private void OnNewLog()
        {
            if (Load != null)
            {
                AddLog(Load.ScaleLogs.Count);
            }
        }

        private void OnGotoLog()
        {
            var log = AskForLog(Resources.HelpItem_LogData_GotoLog);
            if (log != null)
            {
                MakeCurrent(log);
            }
        }

        private void OnInsertLog()
        {
            var log = AskForLog(Resources.ContextMenu_InsertAfterCurrentLog);
            if (log != null)
            {
                AddLog(Load.ScaleLogs.IndexOf(log) + 1);
            }
        }

        private void OnDeleteLog()
        {
            var log = AskForLog(Resources.ContextMenu_DeleteCurrentLog);
            if (log == null)
            {
                return;
            }
            Load.ScaleLogs.Remove(log);
            RenumberLogs();
        }

        #endregion Message and Command Handlers

        #region Logs

        /// <summary>
        /// Adds a log at the index, filled from the header's primary codes and the user's default
        /// top diameter and length class. No log is added while the header top diameter is wrong,
        /// since the undersize rule compares each log with it.
        /// </summary>
        private void AddLog(int index)
        {
            if (HeaderTopDiameterError)
            {
                return;
            }
            ForceSourceUpdate();
            var userDefault = new ViewModelLocator().GlobalVm.DefaultConfig.UserDefault;
            var log = new ScaleLog { Loading = true };
            log.LoadHeader = Load.Header;
            log.LogId = index + 1;
            log.SelectedLogSpeciesCode = Load.Header.SpeciesCode;
            log.SelectedLogConditionCode = Load.Header.ConditionCode;
            log.SelectedLogProductCode = Load.Header.ProductCode;
            // The defaults go through the log's rules (undersize, gross volume); with a trim
            // allowance the length class comes from the actual length instead.
            log.Loading = false;
            if (userDefault.UserDefaultTopD > 0)
            {
                log.TopDiameter = userDefault.UserDefaultTopD;
            }
            if (userDefault.UserDefaultLenghtClass > 0 && !Load.Header.TrimAllowance)
            {
                log.Length = userDefault.UserDefaultLenghtClass;
            }

            Load.ScaleLogs.Insert(index, log);
            RenumberLogs();
            MakeCurrent(log);
        }

        /// <summary>
        /// Keeps the log numbers in sequence, 1 to the number of logs.
        /// </summary>
        private void RenumberLogs()
        {
            for (var i = 0; i < Load.ScaleLogs.Count; i++)
            {
                Load.ScaleLogs[i].LogId = i + 1;
            }
            IsDirty = true;
        }

        private void MakeCurrent(ScaleLog log)
        {
            LogDataGrid.CurrentItem = log;
            LogDataGrid.SelectedItem = log;
            LogDataGrid.BringItemIntoView(log);
        }

        /// <summary>
        /// Asks for a log number, offering the current log's, and returns that log; null when
        /// cancelled, when no load is open or when no log has the number.
        /// </summary>
        private ScaleLog AskForLog(string title)
        {
            if (Load == null)
            {
                return null;
            }
            ForceSourceUpdate();
            var current = LogDataGrid.CurrentItem as ScaleLog;
            var dialog = new DeleteLogView { Owner = Application.Current.MainWindow, Title = title };
            dialog.TbxLogId.Text = current == null ? string.Empty : current.LogId.ToString(CultureInfo.InvariantCulture);

            int logId;
            if (dialog.ShowDialog() != true || !int.TryParse(dialog.TbxLogId.Text.Trim(), out logId))
            {
                return null;
            }
            return Load.ScaleLogs.FirstOrDefault(log => log.LogId == logId);
        }

        #endregion Logs

        #region Header

        /// <summary>
        /// Stores a header edit and marks the load dirty; with no load open, or an unchanged value,
        /// it does nothing and returns false.
        /// </summary>
        private bool SetHeader<T>(T current, T value, Action store, [CallerMemberName] string propertyName = null)
        {
            if (Header == null || EqualityComparer<T>.Default.Equals(current, value))
            {
                return false;
            }
            store();
            RaisePropertyChanged(propertyName);
            IsDirty = true;
            return true;
        }

        public string Licensee
        {
            get { return Header?.Licensee; }
            set { SetHeader(Licensee, value, () => Header.Licensee = value); }
        }

        public string MillName
        {
            get { return Header?.MillName; }
            set { SetHeader(MillName, value, () => Header.MillName = value); }
        }

        public int HeaderMillNumber
        {
            get { return Header?.MillNumber ?? 0; }
            set { SetHeader(HeaderMillNumber, value, () => Header.MillNumber = value); }
        }

        /// <summary>
        /// Disposition and Source are checked against each other, so each refreshes the other.
        /// </summary>
        public string Disposition
        {
            get { return Header?.Disposition; }
            set
            {
                if (SetHeader(Disposition, value, () => Header.Disposition = value))
                {
                    RaisePropertyChanged(() => Source);
                }
            }
        }

        public string SubDisposition
        {
            get { return Header?.SubDisposition; }
            set { SetHeader(SubDisposition, value, () => Header.SubDisposition = value); }
        }

        public string Source
        {
            get { return Header?.Source; }
            set
            {
                if (SetHeader(Source, value, () => Header.Source = value))
                {
                    RaisePropertyChanged(() => Disposition);
                }
            }
        }

        public int HeaderLoadNumber
        {
            get { return Header?.LoadNumber ?? 0; }
            set { SetHeader(HeaderLoadNumber, value, () => Header.LoadNumber = value); }
        }

        /// <summary>
        /// The header keeps the date as yyyy-MM-dd text, the form ImportLoad writes.
        /// </summary>
        public DateTime? DateWeighed
        {
            get
            {
                DateTime date;
                return DateTime.TryParse(Header?.DateWeighed, out date) ? date : (DateTime?)null;
            }
            set
            {
                var text = value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                SetHeader(Header?.DateWeighed, text, () => Header.DateWeighed = text);
            }
        }

        public int HeaderPopulation
        {
            get { return Header?.Population ?? 0; }
            set { SetHeader(HeaderPopulation, value, () => Header.Population = value); }
        }

        /// <summary>
        /// A valid top diameter reruns the undersize rule over every log.
        /// </summary>
        public int HeaderTopDiameter
        {
            get { return Header?.TopDiameter ?? 0; }
            set
            {
                if (!SetHeader(HeaderTopDiameter, value, () => Header.TopDiameter = value))
                {
                    return;
                }
                HeaderTopDiameterError = !string.IsNullOrEmpty(Validate.HeaderTopDiameter(value));
                if (!HeaderTopDiameterError)
                {
                    Calculation.RecalculateAllUndersize(Load.ScaleLogs, value, Header.SmallSawLog, Header.ProductCode);
                }
            }
        }

        public int HeaderNetWeight
        {
            get { return Header?.NetWeight ?? 0; }
            set { SetHeader(HeaderNetWeight, value, () => Header.NetWeight = value); }
        }

        public string HeaderTm9Number
        {
            get { return Header?.Tm9Number; }
            set { SetHeader(HeaderTm9Number, value, () => Header.Tm9Number = value); }
        }

        public string HeaderSpeciesCode
        {
            get { return Header?.SpeciesCode; }
            set { SetHeader(HeaderSpeciesCode, value, () => Header.SpeciesCode = value); }
        }

        public string HeaderConditionCode
        {
            get { return Header?.ConditionCode; }
            set { SetHeader(HeaderConditionCode, value, () => Header.ConditionCode = value); }
        }

        public string HeaderProductCode
        {
            get { return Header?.ProductCode; }
            set { SetHeader(HeaderProductCode, value, () => Header.ProductCode = value); }
        }

        public int HeaderLogLength
        {
            get { return Header?.LogLength ?? 0; }
            set { SetHeader(HeaderLogLength, value, () => Header.LogLength = value); }
        }

        public string HeaderBlockNumber
        {
            get { return Header?.BlockNumber; }
            set { SetHeader(HeaderBlockNumber, value, () => Header.BlockNumber = value); }
        }

        public int HeaderNumTreesInLoad
        {
            get { return Header?.NumTreesInLoad ?? 0; }
            set { SetHeader(HeaderNumTreesInLoad, value, () => Header.NumTreesInLoad = value); }
        }

        public string HeaderMillCode
        {
            get { return Header?.MillCode; }
            set { SetHeader(HeaderMillCode, value, () => Header.MillCode = value); }
        }

        public string ScalerName
        {
            get { return Header?.ScalerName; }
            set { SetHeader(ScalerName, value, () => Header.ScalerName = value); }
        }

        public string ScalerPermit
        {
            get { return Header?.ScalerPermit; }
            set { SetHeader(ScalerPermit, value, () => Header.ScalerPermit = value); }
        }

        /// <summary>
        /// Small sawlogs change which logs are marginal, so every log's product code is worked out
        /// again.
        /// </summary>
        public bool SmallSawLog
        {
            get { return Header?.SmallSawLog ?? false; }
            set
            {
                if (SetHeader(SmallSawLog, value, () => Header.SmallSawLog = value))
                {
                    Calculation.RecalculateMarginalProductCodes(Load.ScaleLogs, value);
                }
            }
        }

        /// <summary>
        /// With a trim allowance the actual length is entered and the length class worked out from
        /// it; DataEntryView binds the two length columns to this.
        /// </summary>
        public bool TrimAllowance
        {
            get { return Header?.TrimAllowance ?? false; }
            set { SetHeader(TrimAllowance, value, () => Header.TrimAllowance = value); }
        }

        #endregion Header

        #region Implementation of IDataErrorInfo

        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                if (Load == null)
                {
                    return null;
                }
                switch (columnName)
                {
                    case nameof(HeaderMillNumber): return Validate.HeaderMillNumber(HeaderMillNumber);
                    case nameof(Disposition): return Validate.Disposition(Disposition, Source);
                    case nameof(Source): return Validate.Source(Disposition, Source);
                    case nameof(HeaderLoadNumber): return Validate.HeaderLoadNumber(HeaderLoadNumber);
                    case nameof(DateWeighed): return Validate.DateWeighed(Header.DateWeighed);
                    case nameof(HeaderPopulation): return Validate.HeaderPopulation(HeaderPopulation);
                    case nameof(HeaderTopDiameter): return Validate.HeaderTopDiameter(HeaderTopDiameter);
                    case nameof(HeaderNetWeight): return Validate.HeaderNetWeight(HeaderNetWeight);
                    case nameof(HeaderTm9Number): return Validate.HeaderTm9Number(HeaderTm9Number);
                    case nameof(HeaderBlockNumber): return Validate.HeaderBlockNumber(HeaderBlockNumber);
                    case nameof(HeaderMillCode): return Validate.HeaderMillCode(HeaderMillCode);
                    case nameof(ScalerName): return Validate.ScalerName(ScalerName);
                    case nameof(ScalerPermit): return Validate.ScalerPermit(ScalerPermit);
                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Removes the registration made in the constructor.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister<IxrerexMessage>(this, IxrerexMessage.DestinationDataEntryVm, OnMessageReceived);
            base.Cleanup();
        }
    }
}
