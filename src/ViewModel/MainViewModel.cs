using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Threading;
using Ixrerex.Message;
using Ixrerex.Model;
using Ixrerex.Properties;
using Ixrerex.Utils;
using Ixrerex.View;
using Xceed.Wpf.Toolkit;


namespace Ixrerex.ViewModel
{
	/// <summary>
	/// This class contains properties that the main View can data bind to.
	/// <para>
	/// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
	/// </para>
	/// <para>
	/// You can also use Blend to data bind with the tool's support.
	/// </para>
	/// <para>
	/// See http://www.galasoft.ch/mvvm
	/// </para>
	/// </summary>
	public class MainViewModel : ViewModelBase
	{
		/// <summary>
		/// Only one data entry view is ever created; it is added to AdditionalMainWindowViews once
		/// and afterwards only shown or hidden. Collapsed means no load is open, and
		/// CloseExistingDataEntry relies on that.
		/// </summary>
		private DataEntryView _dataEntryView;

		private string _selectedTabIndex = "0";
		private bool _saveEnabled;
		private bool _saveAsEnabled;

		private HelpView _helpView;
		private HelpKeyBoardShortCut _helpKeyBoardShortCutView;
		private HelpCullMeasurents _helpCullMeasurentsView;

		public ObservableCollection<FrameworkElement> AdditionalMainWindowViews { get; set; } 
		public ICommand ExitIxreRex { get; private set; }
		public ICommand ShowAboutView { get; private set; }
		public ICommand ShowHelp { get; private set; }
		public ICommand ShowCullMeasurementsHelp { get; set; }
		public ICommand ShowKeyboardHelp { get; private set; }
		public ICommand ShowSystemDefaults { get; private set; }
		public ICommand ShowNewDataEntry { get; private set; }
		public ICommand ShowImportFileDialog { get; private set; }
		public ICommand ShowOpenFileDialog { get; private set; }
		public ICommand ShowExport { get; private set; }
		public ICommand ShowGenReport { get; private set; }
		public ICommand AppClosing { get; private set; }
		public string ProductTitle { get; set; }


		/// <summary>
		/// Initializes a new instance of the MainViewModel class.
		/// </summary>
		public MainViewModel()
		{
			// Initialize
			AdditionalMainWindowViews = new ObservableCollection<FrameworkElement>();

			// Setup Link Commands
			ExitIxreRex = new RelayCommand(OnExitIxrerex, () => true);
			ShowAboutView = new RelayCommand(OnShowAboutView, () => true);
			ShowSystemDefaults = new RelayCommand(OnShowSystemDefaults, () => true);
			ShowNewDataEntry = new RelayCommand(OnShowNewDataEntry, () => true);
			ShowImportFileDialog = new RelayCommand(OnShowImportFileDialog, () => true);
			ShowOpenFileDialog = new RelayCommand(OnShowOpenFileDialog, () => true);
			ShowExport = new RelayCommand(OnExportSummary, () => true);
			ShowHelp = new RelayCommand(OnShowHelp, () => true);
			ShowKeyboardHelp = new RelayCommand(OnShowKeyboardHelp, () => true);
			ShowCullMeasurementsHelp = new RelayCommand(OnShowCullMeasurementsHelp, () => true);
			ShowGenReport = new RelayCommand(OnGenerateFullReport, () => true);

			// Closing Command for Verifying save before exiting the App
			AppClosing = new RelayCommand<System.ComponentModel.CancelEventArgs>(OnAppClosing);

			// Initialize flags that control the Save functions of the Main Tool Bar
			_saveEnabled = false;
			_saveAsEnabled = false;

			// Setup product title
			ProductTitle = Resources.IxrerexProductTitle;

			// Register Message receivers
			Messenger.Default.Register<IxrerexMessage>(this,
			  "DestinationMainVm",
			  OnMessageReceived);
		}

		/// <summary>
		/// This is bound to the window's Closing event. Setting Cancel keeps the application open
		/// when the user declines to discard unsaved changes.
		/// </summary>
		private void OnAppClosing(System.ComponentModel.CancelEventArgs cancelEventArgs)
		{
			if (!CloseExistingDataEntry())
			{
				cancelEventArgs.Cancel = true;
			}
		}

		private void OnMessageReceived(IxrerexMessage msg)
		{
			switch (msg.Type)
			{
				// This hides the data entry view and resets the title and save buttons, returning
				// the window to its no-load state.
				case "CloseCurrentLoad":
					if (_dataEntryView != null)
					{
						_dataEntryView.Visibility = Visibility.Collapsed;
					}
					// Set Title
					System.Windows.Application.Current.MainWindow.Title = Resources.IxrerexProductTitle;
					// Disable Save buttons
					SaveEnabled = SaveAsEnabled = false;
					break;

				case "UpdateMainTitle":
					{
						// An empty or null path leaves only the product title. Any string payload,
						// even an empty one, enables Save.
						if (msg.Data is string)
						{
							var fileNameAndPath = msg.Data as string;
							System.Windows.Application.Current.MainWindow.Title = !string.IsNullOrEmpty(fileNameAndPath)
								? string.Format("{0} - {1}", Resources.IxrerexProductTitle, fileNameAndPath)
								: Resources.IxrerexProductTitle;
							SaveEnabled = true;

						}
					}
					break;
			}
		}

		public string SelectedTabIndex
		{
			get { return _selectedTabIndex; }
			set
			{
				if (_selectedTabIndex == value)
				{
					return;
				}
				_selectedTabIndex = value;
				RaisePropertyChanged(() => SelectedTabIndex);
			}
		}

		public bool SaveEnabled
		{
			get { return _saveEnabled; }
			set
			{
				if (_saveEnabled == value)
				{
					return;
				}

				_saveEnabled = value;
				RaisePropertyChanged(() => SaveEnabled);
			}
		}

		public bool SaveAsEnabled
		{
			get { return _saveAsEnabled; }
			set
			{
				if (_saveAsEnabled == value)
				{
					return;
				}

				_saveAsEnabled = value;
				RaisePropertyChanged(() => SaveAsEnabled);
			}
		}

		private void OnExitIxrerex()
		{
			System.Windows.Application.Current.MainWindow.Close();
		}

		private void OnShowHelp()
		{

			// Only one help window is allowed. Calling this again reuses the open window instead
			// of creating a second one.
			if (_helpView == null)
			{
				_helpView = new HelpView
				{
					Owner = Application.Current.MainWindow
				};

				_helpView.Closed += HelpViewOnClosed;
				_helpView.Show();
			}
			_helpView.BringIntoView();
			// Setting Topmost on and then off brings an existing window to the front without
			// keeping it above other windows.
			_helpView.Topmost = true;
			_helpView.Topmost = false;
			_helpView.Focus();

		}

		private void HelpViewOnClosed(object sender, EventArgs eventArgs)
		{
			// The handler is unhooked and the field cleared so that the next request creates a
			// fresh window. A closed WPF window cannot be shown again.
			if (_helpView != null)
			{
				_helpView.Closed -= HelpViewOnClosed;
				_helpView = null;
			}

			Application.Current.MainWindow.Focus();
		}

		private void OnShowKeyboardHelp()
		{
			if (_helpKeyBoardShortCutView == null)
			{
				_helpKeyBoardShortCutView = new HelpKeyBoardShortCut
				{
					Owner = Application.Current.MainWindow
				};

				_helpKeyBoardShortCutView.Closed += HelpKeyBoardShortCutViewOnClosed;
				_helpKeyBoardShortCutView.Show();
			}
			_helpKeyBoardShortCutView.BringIntoView();
			// Setting Topmost on and then off brings the window to the front without pinning it
			// above other windows.
			_helpKeyBoardShortCutView.Topmost = true;
			_helpKeyBoardShortCutView.Topmost = false;
			_helpKeyBoardShortCutView.Focus();

		}

		private void HelpKeyBoardShortCutViewOnClosed(object sender, EventArgs eventArgs)
		{
			if (_helpKeyBoardShortCutView != null)
			{
				// The field is cleared so the next request creates a new window, because a closed
				// window cannot be reopened.
				_helpKeyBoardShortCutView.Closed -= HelpKeyBoardShortCutViewOnClosed;
				_helpKeyBoardShortCutView = null;
			}

			Application.Current.MainWindow.Focus();
		}


		private void OnShowCullMeasurementsHelp()
		{
			if (_helpCullMeasurentsView == null)
			{
				_helpCullMeasurentsView = new HelpCullMeasurents
				{
					Owner = Application.Current.MainWindow,
					Title = string.Format("{0} - {1}", Resources.IxrerexProductTitle, Resources.HelpCullMeasurementsTitle)
				};

				_helpCullMeasurentsView.Closed += CullMeasurementsHelpViewClosed;
				_helpCullMeasurentsView.Show();
			}
			_helpCullMeasurentsView.BringIntoView();
			// Setting Topmost on and then off brings the window to the front without pinning it
			// above other windows.
			_helpCullMeasurentsView.Topmost = true;
			_helpCullMeasurentsView.Topmost = false;
			_helpCullMeasurentsView.Focus();

		}

		private void CullMeasurementsHelpViewClosed(object sender, EventArgs eventArgs)
		{
			if (_helpCullMeasurentsView != null)
			{
				// The field is cleared so the next request creates a new window, because a closed
				// window cannot be reopened.
				_helpCullMeasurentsView.Closed -= CullMeasurementsHelpViewClosed;
				_helpCullMeasurentsView = null;
			}

			Application.Current.MainWindow.Focus();
		}

		private void OnShowAboutView()
		{
			var aboutView = new AboutView(Application.Current.MainWindow);
			aboutView.ShowDialog();
		}

		private void OnShowSystemDefaults()
		{
			// The defaults window is opened by its own view model, which receives this message.
			Messenger.Default.Send(
				new IxrerexMessage("OpenSystemDefaults", null),
				"DestinationDefaultsViewVm");
		}

		private void OnShowNewDataEntry()
		{
			if (!CloseExistingDataEntry())
			{
				return;
			}

			// Disable Save buttons
			SaveEnabled = SaveAsEnabled = false;
			if (_dataEntryView == null)
			{
				_dataEntryView = new DataEntryView {Visibility = Visibility.Collapsed};
				AdditionalMainWindowViews.Add(_dataEntryView);
			}
			SaveAsEnabled = true;
			// Set Title
			System.Windows.Application.Current.MainWindow.Title =
				string.Format("{0} - {1}", Resources.IxrerexProductTitle, Resources.LabelNew);
			// Pass a Load object to the Data Entry view
			Messenger.Default.Send(
				new IxrerexMessage("LoadNew", null),
				"DestinationDataEntryVm");
			// The view is made visible only after the LoadNew message has been sent, so the data
			// entry view model has the new load before the grid appears.
			_dataEntryView.Visibility = Visibility.Visible;
		}

		private void OnShowImportFileDialog()
		{
			if (!CloseExistingDataEntry())
			{
				return;
			}

			// Get Current Save states, Save prior to load verification
			var priorSaveState = SaveEnabled;
			var priorSaveAsState = SaveAsEnabled;

			// Close Current Load
			SaveEnabled = SaveAsEnabled = false;
			if (_dataEntryView == null)
			{
				_dataEntryView = new DataEntryView { Visibility = Visibility.Collapsed };
				AdditionalMainWindowViews.Add(_dataEntryView);
			}
			// Disable Data entry for the duration of this process
			_dataEntryView.IsEnabled = false;

			var globalVm = new ViewModelLocator().GlobalVm;

			// Need to ensure that the import does not fail based on product
			globalVm.CheckProductOverride = false;


			// Get saved User Default - Load file path to use as a default
			string defaultPath = null;
			if (!string.IsNullOrEmpty(globalVm.DefaultConfig.UserDefault.UserLoadFilePath))
			{
				defaultPath = globalVm.DefaultConfig.UserDefault.UserLoadFilePath;
			}

			// Import legacy load file
			var importLoad = new ImportLoad();
			var result = importLoad.Import(defaultPath);

			// If we get a result launch an open load
			if (result != null)
			{
				// Verify dimensions for all logs immediately
				foreach (var scaleLog in result.ScaleLogs)
				{
					scaleLog.CheckForDimensionErrors();
					scaleLog.CheckForCullError();
					scaleLog.CalculateGrossVolume();
					scaleLog.CalculateCullVolume();
				    scaleLog.Loading = false;
				}

				
				// Set Title
				System.Windows.Application.Current.MainWindow.Title =
					string.Format("{0} - {1}", Resources.IxrerexProductTitle, result.PathAndFile);
				// Pass a Load object to the Data Entry view
				Messenger.Default.Send(
					new IxrerexMessage("LoadLegacyFile", result),
					"DestinationDataEntryVm");
				_dataEntryView.Visibility = Visibility.Visible;
				// Enable Save As
				SaveAsEnabled = true;
			}
			else
			{
				// Canceled or Failed to successfully read file into object
				// Reset Save states
				SaveEnabled = priorSaveState;
				SaveAsEnabled = priorSaveAsState;
			}

			// Return product check
			globalVm.CheckProductOverride = true;

			// Re-enable dataentry view
			_dataEntryView.IsEnabled = true;
		}

		private void OnShowOpenFileDialog()
		{
			if (!CloseExistingDataEntry())
			{
				return;
			}

			// Get Current Save states, Save prior to load verification
			var priorSaveState = SaveEnabled;
			var priorSaveAsState = SaveAsEnabled;

			// Close Current Load
			SaveEnabled = SaveAsEnabled = false;
			if (_dataEntryView == null)
			{
				_dataEntryView = new DataEntryView { Visibility = Visibility.Collapsed };
				AdditionalMainWindowViews.Add(_dataEntryView);
			}
			// Disable Data entry for the duration of this process
			_dataEntryView.IsEnabled = false;

			var globalVm = new ViewModelLocator().GlobalVm;

			// Need to ensure that the import does not fail based on product
			globalVm.CheckProductOverride = false;


			// Get saved User Default - Load file path to use as a default
			string defaultPath = null;
			if (!string.IsNullOrEmpty(globalVm.DefaultConfig.UserDefault.UserLoadFilePath))
			{
				defaultPath = globalVm.DefaultConfig.UserDefault.UserLoadFilePath;
			}

			// Launch open file dialog
			var openCsvLoad = new OpenCsvLoad();
			var result = openCsvLoad.OpenUsingDialog(defaultPath);

			// If we get a result launch an open load
			if (result != null)
			{
				// Verify dimensions for all logs immediately
				foreach (var scaleLog in result.ScaleLogs)
				{
					scaleLog.CheckForDimensionErrors();
					scaleLog.CheckForCullError();
					scaleLog.CalculateGrossVolume();
					scaleLog.CalculateCullVolume();
				    scaleLog.Loading = false;
				}

				// Set Title
				System.Windows.Application.Current.MainWindow.Title =
					string.Format("{0} - {1}", Resources.IxrerexProductTitle, result.PathAndFile);
				// Pass a Load object to the Data Entry view
				Messenger.Default.Send(
					new IxrerexMessage("LoadFile", result),
					"DestinationDataEntryVm");
				_dataEntryView.Visibility = Visibility.Visible;
				// Enable Save
				SaveEnabled = SaveAsEnabled = true;
			}
			else
			{
				// Canceled or Failed to successfully read file into object
				// Reset Save states
				SaveEnabled = priorSaveState;
				SaveAsEnabled = priorSaveAsState;
			}

			// Return product check
			globalVm.CheckProductOverride = true;

			// Re-enable dataentry view
			_dataEntryView.IsEnabled = true;
		}

		private void OnExportSummary()
		{
			// Set View model values
			var vm = new ViewModelLocator().ExportVm;
			vm.WindowTitle = Resources.ExportTransferFileWindowTitle;
			vm.LblIncludedLoads = Resources.ExportTransferFileWindowLabel;
			vm.WindowIconUri = Resources.ExportTransferFileWindowIcon;
			vm.ReportBtnVisibility = System.Windows.Visibility.Collapsed;
			vm.ExportBtnVisibility = System.Windows.Visibility.Visible;

			var exportView = new ExportView { Owner = Application.Current.MainWindow };
			exportView.ShowDialog();
		}

		private void OnGenerateFullReport()
		{
			// Set View model values
			var vm = new ViewModelLocator().ExportVm;
			vm.WindowTitle = Resources.MultipleLoadSummaryReportWindowTitle;
			vm.LblIncludedLoads = Resources.MultipleLoadSummaryReportWindowLabel;
			vm.WindowIconUri = Resources.MultipleLoadSummaryReportWindowIcon;
			vm.ReportBtnVisibility = System.Windows.Visibility.Visible;
			vm.ExportBtnVisibility = System.Windows.Visibility.Collapsed;

			var exportView = new ExportView { Owner = Application.Current.MainWindow };
			exportView.ShowDialog();
		}

		/// <summary>
		/// Verifies current data entry can be closed and closes it if Possible
		/// </summary>
		/// <returns></returns>
		private bool CloseExistingDataEntry()
		{
			// A missing or collapsed view means no load is open, so there is nothing to lose. The
			// dirty flag is not consulted in that case.
			if (_dataEntryView == null || _dataEntryView.Visibility == Visibility.Collapsed)
			{
				return true;
			}

			// Get dataentry ViewModel to grab flag to determine dirty state
			var vm = new ViewModelLocator().DataEntryVm;

			// Force source update on cell currently in Edit mode
			vm.ForceSourceUpdate();

			if (!vm.IsDirty)
			{
				return true;
			}

			// Cancel is the default button, so pressing Enter keeps the load open. Only OK lets
			// the caller discard the unsaved changes.
			var result = Xceed.Wpf.Toolkit.MessageBox.Show(Application.Current.MainWindow, Resources.UnsavedChangesWillBeLost, Resources.PossibleDataLoss,
				MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel);

			return (result != MessageBoxResult.Cancel);
		}

		public override void Cleanup()
		{
			// This must use the same token it was registered with, or the messenger keeps a
			// reference to this view model.
			Messenger.Default.Unregister<IxrerexMessage>(this, "DestinationMainVm", OnMessageReceived);
			base.Cleanup();
		}
	}
}
