/*
 * Backs the modal system defaults editor. The constructor fills four dropdown collections from the
 * data service and registers for messages under its own token. An "OpenSystemDefaults" message
 * clones the current defaults into a working copy, shows DefaultsView modally, and saves the copy
 * only when the dialog ends with DialogResult true. Every bound property reads and writes straight
 * into that copy, so a cancelled dialog leaves the stored defaults untouched. IsDirty is set by
 * source updates, cleared on load and save, and checked when the window closes. IDataErrorInfo
 * validates four numeric fields.
 */
#region Using Statements

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Ixrerex.Message;
using Ixrerex.Model;
using Ixrerex.Model.StaticLists;
using Ixrerex.Properties;
using Ixrerex.Utils;
using Ixrerex.View;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Xceed.Wpf.Toolkit;

#endregion

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// I am the view model (VM) for the system defaults window.
    /// </summary>
    public class DefaultsViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Working copy of the defaults, replaced by a fresh clone each time the window opens. It
        /// is passed to SaveDefaults only when the dialog is confirmed. Every property getter below
        /// dereferences it, so they need OpenSystemDefaultWindow to have run first.
        /// </summary>
        private DefaultConfig _defaultConfig;
        /// <summary>
        /// Backing value for SaveEnabled. It is only changed through that property's setter.
        /// </summary>
        private bool _saveEnabled;
        /// <summary>
        /// The dialog that is currently open. It is non-null only from its creation in
        /// OpenSystemDefaultWindow until ShowDialog returns. The save and closing handlers set its
        /// DialogResult, and OpenSystemDefaultWindow reads that value to decide whether to save.
        /// </summary>
        private DefaultsView _systemDefaultWindow;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Did we change any data values for defaults in the midst of working?
        /// </summary>
        private bool IsDirty { get; set; }

        #region dropdowns

        /// <summary>
        /// The collection of species codes
        /// </summary>
        public ObservableCollection<SpCdPrCode> SpeciesCodes { get; set; }

        /// <summary>
        /// The collection of condition codes
        /// </summary>
        public ObservableCollection<SpCdPrCode> ConditionCodes { get; set; }

        /// <summary>
        /// The collection of product codes
        /// </summary>
        public ObservableCollection<SpCdPrCode> ProductCodes { get; set; }

        /// <summary>
        /// The collection of Cull Type codes
        /// </summary>
        public ObservableCollection<CullType> CullTypes { get; set; }

        #endregion dropdowns

        #region commands

        /// <summary>
        /// Command to save the defaults for the system.
        /// </summary>
        public ICommand SaveDefaults { get; private set; }

        /// <summary>
        /// Browse for user default load file path command
        /// </summary>
        public ICommand BrowseBtnCommand { get; set; }

        /// <summary>
        /// The source updated command
        /// </summary>
        public ICommand SourceUpdatedCommand { get; set; }

        /// <summary>
        /// Window has loaded fine not IsDirty
        /// </summary>
        public ICommand FrmLoadedCommand { get; set; }

        /// <summary>
        /// Window is closing and check if IsDirty
        /// </summary>
        public ICommand FrmClosingCommand { get; set; }

        #endregion commands

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DefaultsViewModel class.
        /// </summary>
        public DefaultsViewModel(IDataService dataService)
        {
            #region dropdown command callbacks

            // Each lookup hands its result to a callback. On error the callback returns early, so
            // the matching collection keeps its previous value, which is null on a fresh instance.
            dataService.GetSpeciesCodes(
                (speciesCodes, error) =>
                    {
                        if (error != null)
                        {
                            return;
                        }
                        SpeciesCodes = speciesCodes;
                    });

            // Same pattern as the species codes: an error leaves ConditionCodes unassigned.
            dataService.GetConditionCodes(
                (conditionCodes, error) =>
                    {
                        if (error != null)
                        {
                            return;
                        }
                        ConditionCodes = conditionCodes;
                    });

            // Same pattern: an error leaves ProductCodes unassigned.
            dataService.GetProductCodes(
                (productCodes, error) =>
                    {
                        if (error != null)
                        {
                            return;
                        }
                        ProductCodes = productCodes;
                    });

            // Same pattern: an error leaves CullTypes unassigned.
            dataService.GetCullTypesAndAllowableMethods(
                (cullTypes, error) =>
                    {
                        if (error != null)
                        {
                            return;
                        }
                        CullTypes = cullTypes;
                    });

            #endregion dropdown command callbacks

            // Only messages sent with the "DestinationDefaultsViewVm" token reach
            // OnMessageReceived. The ViewModelLocator registers this class for immediate creation,
            // so this subscription exists from startup until Cleanup removes it with the same
            // token and handler.
            Messenger.Default.Register<IxrerexMessage>(this, "DestinationDefaultsViewVm", OnMessageReceived);

            // No CanExecute delegate is given, so saving is always allowed.
            SaveDefaults = new RelayCommand(OnSaveDefaultsExecute);

            // These three commands pass a CanExecute that always returns true, so they are never
            // disabled.
            BrowseBtnCommand = new RelayCommand(OnBrowseBtnCommand, () => true);
            SourceUpdatedCommand = new RelayCommand(OnSourceUpdatedCommand, () => true);
            FrmLoadedCommand = new RelayCommand(OnFrmLoadedCommand, () => true);
            // The generic command receives the window's CancelEventArgs, which lets the handler
            // veto the close.
            FrmClosingCommand = new RelayCommand<CancelEventArgs>(OnFrmClosingCommand);
        }

        #endregion Constructor

        #region Command Handler

        /// <summary>
        /// Any binding source update marks the edits as unsaved, whichever field changed.
        /// </summary>
        private void OnSourceUpdatedCommand()
        {
            IsDirty = true;
        }

        /// <summary>
        /// Clears the flag once the window has loaded, so the close prompt only reflects changes
        /// made after loading.
        /// </summary>
        private void OnFrmLoadedCommand()
        {
            IsDirty = false;
        }

        /// <summary>
        /// Three outcomes when there are unsaved changes. Cancel vetoes the close. Yes sets
        /// DialogResult true, so OpenSystemDefaultWindow saves the copy. No falls through without
        /// setting DialogResult, so the copy is discarded. A clean window closes without any
        /// prompt.
        /// </summary>
        private void OnFrmClosingCommand(CancelEventArgs cancelEventArgs)
        {
            // Check if value if dirty and confirm close
            if (IsDirty)
            {
                // Modal to the main window with Cancel as the default button, so dismissing the
                // box without a choice keeps the editor open.
                var results = Xceed.Wpf.Toolkit.MessageBox.Show(Application.Current.MainWindow, Resources.DoYouWantToSaveChanges,
                    Resources.PossibleDataLoss, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel);
                switch (results)
                {
                    case MessageBoxResult.Cancel:
                        // Returns before IsDirty is reset, so the next close attempt prompts
                        // again.
                        cancelEventArgs.Cancel = true;
                        return;
                    case MessageBoxResult.Yes:
                        // A true DialogResult is the signal OpenSystemDefaultWindow checks before
                        // saving.
                        _systemDefaultWindow.DialogResult = true;
                        break;
                }
            }
            // Reached after Yes, No or a clean close. It leaves the flag clear for the next time
            // the window opens.
            IsDirty = false;
        }

        /// <summary>
        /// Confirms the edits: the dialog closes with DialogResult true, and
        /// OpenSystemDefaultWindow then saves the working copy. The null check makes the command do
        /// nothing when no window is open.
        /// </summary>
        private void OnSaveDefaultsExecute()
        {
            // Must come before Close. Close raises the closing handler, which would otherwise ask
            // again about saving.
            IsDirty = false;
            if (_systemDefaultWindow != null)
            {
                _systemDefaultWindow.DialogResult = true;
                _systemDefaultWindow.Close();
            }
        }

        // Browse button clicked
        private void OnBrowseBtnCommand()
        {
            // Uses the Windows Forms folder picker, which is why DialogResult here is the Forms
            // enum.
            var dialog = new FolderBrowserDialog();

            DialogResult result = dialog.ShowDialog();

            // Only Cancel aborts. Any other result takes the selected folder.
            if (result == DialogResult.Cancel)
            {
                return;
            }

            // Goes through the property, so the path is stored in the working copy and the change
            // is announced to the view.
            UserDefaultLoadPath = dialog.SelectedPath;
        }

        // Handles the messages sent to this view model
        private void OnMessageReceived(IxrerexMessage msg)
        {
            // Message types other than "OpenSystemDefaults" are ignored.
            switch (msg.Type)
            {
                case "OpenSystemDefaults":
                    OpenSystemDefaultWindow();
                    break;
            }
        }

        /*
         *  Perform necessary actions to open the default windows
           */

        private void OpenSystemDefaultWindow()
        {
            // A clone, so edits only reach the stored defaults through SaveDefaults after
            // confirmation.
            _defaultConfig = (DefaultConfig)App.ManageDefaults.GetDefaults().Clone();
            _systemDefaultWindow = new DefaultsView
                {
                    Owner = Application.Current.MainWindow
                };
            // Blocks until the window closes. The save and closing handlers decide DialogResult
            // during that time.
            _systemDefaultWindow.ShowDialog();

            // if OK was selected, then save defaults
            if (_systemDefaultWindow != null && _systemDefaultWindow.DialogResult == true)
            {
                // Persists the edited copy. A false or null DialogResult skips this and the edits
                // are dropped.
                App.ManageDefaults.SaveDefaults(_defaultConfig);
            }

            // Do not let the window leak
            _systemDefaultWindow = null;
        }
        #endregion Command Handler


        #region Header

        #region Combo box

        // Defaults for dropdowns

        /// <summary>
        /// Indicates Whether Save is enabled
        /// </summary>
        public bool SaveEnabled
        {
            get { return _saveEnabled; }
            set
            {
                // Skipping equal values avoids redundant change notifications.
                if (_saveEnabled == value)
                {
                    return;
                }
                _saveEnabled = value;
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// I get/set the user configured Licensee name
        /// </summary>
        public string Licensee
        {
            get { return _defaultConfig.Header.Licensee; }
            set
            {
                // The comparison ignores case and applies only when both values are non-null. For
                // example, with "North" stored, setting "NORTH" changes nothing. Setting null when
                // null is stored does not match this test, so null is written again and a
                // notification is still raised.
                if (_defaultConfig.Header.Licensee != null && 
                    value != null && 
                    _defaultConfig.Header.Licensee.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                // An empty string is stored as null, so "" and null both mean "no value" in the
                // config. MillName, Disposition, SubDisposition and Source follow the same rules.
                _defaultConfig.Header.Licensee = String.IsNullOrEmpty(value) ? null : value;
                RaisePropertyChanged(() => Licensee);
            }
        }

        /// <summary>
        /// I get/set the user configured Mill Name
        /// </summary>
        public string MillName
        {
            get { return _defaultConfig.Header.MillName; }
            set
            {
                // Same case-insensitive, null-aware test as Licensee.
                if (_defaultConfig.Header.MillName != null && 
                    value != null && 
                    _defaultConfig.Header.MillName.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                _defaultConfig.Header.MillName = String.IsNullOrEmpty(value) ? null : value;
                RaisePropertyChanged(() => MillName);
            }
        }

        /// <summary>
        /// I get/set the user configured Disposition
        /// </summary>
        public string Disposition
        {
            get { return _defaultConfig.Header.Disposition; }
            set
            {
                // Same case-insensitive, null-aware test as Licensee.
                if (_defaultConfig.Header.Disposition != null && 
                    value != null && 
                    _defaultConfig.Header.Disposition.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                _defaultConfig.Header.Disposition = String.IsNullOrEmpty(value) ? null : value;
                RaisePropertyChanged(() => Disposition);
            }
        }

        /// <summary>
        /// I get/set the user configured SubDisposition
        /// </summary>
        public string SubDisposition
        {
            get { return _defaultConfig.Header.SubDisposition; }
            set
            {
                // Same case-insensitive, null-aware test as Licensee.
                if (_defaultConfig.Header.SubDisposition != null &&
                    value != null && 
                    _defaultConfig.Header.SubDisposition.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                _defaultConfig.Header.SubDisposition = String.IsNullOrEmpty(value) ? null : value;
                RaisePropertyChanged(() => SubDisposition);
            }
        }

        /// <summary>
        /// I get/set the user configured Source
        /// </summary>
        public string Source
        {
            get { return _defaultConfig.Header.Source; }
            set
            {
                // Same case-insensitive, null-aware test as Licensee.
                if (_defaultConfig.Header.Source != null &&
                    value != null && 
                    _defaultConfig.Header.Source.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                _defaultConfig.Header.Source = String.IsNullOrEmpty(value) ? null : value;
                RaisePropertyChanged(() => Source);
            }
        }

        /// <summary>
        /// I get/set the user configured Mill Number
        /// </summary>
        public int MillNumber
        {
            get { return _defaultConfig.Header.MillNumber; }
            set
            {
                // Numeric fields use plain equality. No range check happens here; validation only
                // applies to the fields the indexer covers.
                if (_defaultConfig.Header.MillNumber == value)
                {
                    return;
                }
                _defaultConfig.Header.MillNumber = value;
                RaisePropertyChanged(() => MillNumber);
            }
        }

        /// <summary>
        /// I get/set the user configured Block Number
        /// </summary>
        public string BlockNumber
        {
            get { return _defaultConfig.Header.BlockNumber; }
            set
            {
                // Unlike the text fields above, this string comparison is case-sensitive and empty
                // strings are stored as given rather than as null. The same holds for the other
                // string fields below.
                if (_defaultConfig.Header.BlockNumber == value)
                {
                    return;
                }
                _defaultConfig.Header.BlockNumber = value;
                RaisePropertyChanged(() => BlockNumber);
            }
        }

        /// <summary>
        /// I get/set the user configured Load Number
        /// </summary>
        public int LoadNumber
        {
            get { return _defaultConfig.Header.LoadNumber; }
            set
            {
                if (_defaultConfig.Header.LoadNumber == value)
                {
                    return;
                }
                _defaultConfig.Header.LoadNumber = value;
                RaisePropertyChanged(() => LoadNumber);
            }
        }

        /// <summary>
        /// I get/set the user configured Tm9Number
        /// </summary>
        public string Tm9Number
        {
            get { return _defaultConfig.Header.Tm9Number; }
            set
            {
                if (_defaultConfig.Header.Tm9Number == value)
                {
                    return;
                }
                _defaultConfig.Header.Tm9Number = value;
                RaisePropertyChanged(() => Tm9Number);
            }
        }

        /// <summary>
        /// I get/set the user configured Population
        /// </summary>
        public int Population
        {
            // Stored without range checks.
            get { return _defaultConfig.Header.Population; }
            set
            {
                if (_defaultConfig.Header.Population == value)
                {
                    return;
                }
                _defaultConfig.Header.Population = value;
                RaisePropertyChanged(() => Population);
            }
        }

        /// <summary>
        /// I get/set the user configured LogLength
        /// </summary>
        public int LogLength
        {
            // Validated by the indexer through Validate.LogLength, but the setter still stores any
            // value.
            get { return _defaultConfig.Header.LogLength; }
            set
            {
                if (_defaultConfig.Header.LogLength == value)
                {
                    return;
                }
                _defaultConfig.Header.LogLength = value;
                RaisePropertyChanged(() => LogLength);
            }
        }

        /// <summary>
        /// I get/set the user configured TopDiameter
        /// </summary>
        public int TopDiameter
        {
            // Validated by the indexer through Validate.UserDefaultTopD, but the setter still
            // stores any value.
            get { return _defaultConfig.Header.TopDiameter; }
            set
            {
                if (_defaultConfig.Header.TopDiameter == value)
                {
                    return;
                }
                _defaultConfig.Header.TopDiameter = value;
                RaisePropertyChanged(() => TopDiameter);
            }
        }

        /// <summary>
        /// I get/set the user configured Species Code
        /// </summary>
        public string SelectedSpeciesCode
        {
            // Holds the selected code string, which goes into the header's SpeciesCode.
            get { return _defaultConfig.Header.SpeciesCode; }
            set
            {
                if ( _defaultConfig.Header.SpeciesCode == value)
                {
                    return;
                }
                _defaultConfig.Header.SpeciesCode = value;
                RaisePropertyChanged(() => SelectedSpeciesCode);
            }
        }

        /// <summary>
        /// I get/set the user configured Condition Code
        /// </summary>
        public string SelectedConditionCode
        {
            // Holds the selected code string, which goes into the header's ConditionCode.
            get { return _defaultConfig.Header.ConditionCode; }
            set
            {
                if (_defaultConfig.Header.ConditionCode == value)
                {
                    return;
                }
                _defaultConfig.Header.ConditionCode = value;
                RaisePropertyChanged(() => SelectedConditionCode);
            }
        }

        /// <summary>
        /// I get/set the user configured Product Code
        /// </summary>
        public string SelectedProductCode
        {
            // Holds the selected code string, which goes into the header's ProductCode.
            get { return _defaultConfig.Header.ProductCode; }
            set
            {
                if (_defaultConfig.Header.ProductCode == value)
                {
                    return;
                }
                _defaultConfig.Header.ProductCode = value;
                RaisePropertyChanged(() => SelectedProductCode);
            }
        }

        /// <summary>
        /// I get/set the Mill Code
        /// </summary>
        public string MillCode
        {
            get { return _defaultConfig.Header.MillCode; }
            set
            {
                if (_defaultConfig.Header.MillCode == value)
                    return;

                _defaultConfig.Header.MillCode = value;
                RaisePropertyChanged(() => MillCode);
            }
        }

        /// <summary>
        /// I get/set Num Trees in Load
        /// </summary>
        public int NumTreesInLoad
        {
            get { return _defaultConfig.Header.NumTreesInLoad; }
            set
            {
                if ( _defaultConfig.Header.NumTreesInLoad == value)
                    return;

                _defaultConfig.Header.NumTreesInLoad = value;
                RaisePropertyChanged(() => NumTreesInLoad);
            }
        }

        /// <summary>
        /// I get/set Scaler Name
        /// </summary>
        public string ScalerName
        {
            get { return _defaultConfig.Header.ScalerName; }
            set
            {
                if (_defaultConfig.Header.ScalerName == value)
                    return;

                _defaultConfig.Header.ScalerName = value;
                RaisePropertyChanged(() => ScalerName);
            }
        }

        /// <summary>
        /// I get/set Scaler Permit
        /// </summary>
        public string ScalerPermit
        {
            get { return _defaultConfig.Header.ScalerPermit; }
            set
            {
                if (_defaultConfig.Header.ScalerPermit == value)
                    return;

                _defaultConfig.Header.ScalerPermit = value;
                RaisePropertyChanged(() => ScalerPermit);
            }
        }

        /// <summary>
        /// I get/set Small Saw Log
        /// </summary>
        public bool SmallSawLog
        {
            // Boolean flags only notify on a real toggle.
            get { return _defaultConfig.Header.SmallSawLog; }
            set
            {
                if (_defaultConfig.Header.SmallSawLog == value)
                    return;

                _defaultConfig.Header.SmallSawLog = value;
                RaisePropertyChanged(() => SmallSawLog);
            }
        }

        /// <summary>
        /// I get/set Trim Allowance
        /// </summary>
        public bool TrimAllowance
        {
            get { return _defaultConfig.Header.TrimAllowance; }
            set
            {
                if (_defaultConfig.Header.TrimAllowance == value)
                    return;

                _defaultConfig.Header.TrimAllowance = value;
                RaisePropertyChanged(() => TrimAllowance);
            }
        }

        #region Method Cull Type

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod1
        {
            // The seven numbered cull type method slots live in the config's MethodCullType
            // section, not in the header. Each one uses case-sensitive equality.
            get { return _defaultConfig.MethodCullType.MethodCullType1; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType1 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType1 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod1);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod2
        {
            get { return _defaultConfig.MethodCullType.MethodCullType2; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType2 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType2 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod2);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod3
        {
            get { return _defaultConfig.MethodCullType.MethodCullType3; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType3 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType3 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod3);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod4
        {
            get { return _defaultConfig.MethodCullType.MethodCullType4; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType4 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType4 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod4);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod5
        {
            get { return _defaultConfig.MethodCullType.MethodCullType5; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType5 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType5 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod5);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod6
        {
            get { return _defaultConfig.MethodCullType.MethodCullType6; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType6 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType6 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod6);
            }
        }

        /// <summary>
        /// I get/set Selected Cull Type Method Change to dropdown as it is on Config
        /// </summary>
        public string SelectedCullTypeMethod7
        {
            get { return _defaultConfig.MethodCullType.MethodCullType7; }
            set
            {
                if (_defaultConfig.MethodCullType.MethodCullType7 == value)
                {
                    return;
                }
                _defaultConfig.MethodCullType.MethodCullType7 = value;
                RaisePropertyChanged(() => SelectedCullTypeMethod7);
            }
        }

        #endregion Method Cull Type

        /// <summary>
        /// I get/set UserLoadFilePath
        /// </summary>
        public string  UserDefaultLoadPath
        {
            // Set directly by the user or by the folder picker in OnBrowseBtnCommand.
            get { return _defaultConfig.UserDefault.UserLoadFilePath; }
            set
            {
                if (_defaultConfig.UserDefault.UserLoadFilePath == value)
                {
                    return;
                }
                _defaultConfig.UserDefault.UserLoadFilePath = value;
                RaisePropertyChanged(() => UserDefaultLoadPath);
            }
        }

        /// <summary>
        /// I get/set UserDefaultTopD
        /// </summary>
        public int UserDefaultTopD
        {
            get { return _defaultConfig.UserDefault.UserDefaultTopD; }
            set
            {
                if (_defaultConfig.UserDefault.UserDefaultTopD == value)
                {
                    return;
                }
                _defaultConfig.UserDefault.UserDefaultTopD = value;
                RaisePropertyChanged(() => UserDefaultTopD);
            }
        }

        /// <summary>
        /// I get/set UserDefaultLengthClass
        /// </summary>
        public int UserDefaultLengthClass
        {
            // The config property is spelled UserDefaultLenghtClass, while this view model exposes
            // UserDefaultLengthClass.
            get { return _defaultConfig.UserDefault.UserDefaultLenghtClass; }
            set
            {
                if (_defaultConfig.UserDefault.UserDefaultLenghtClass == value)
                {
                    return;
                }
                _defaultConfig.UserDefault.UserDefaultLenghtClass = value;
                RaisePropertyChanged(() => UserDefaultLengthClass);
            }
        }

        #endregion Combo box

        #region Service

        /// <summary>
        /// Removes the registration made in the constructor, matching its token and handler, before
        /// base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister<IxrerexMessage>(this, "DestinationDefaultsViewVm", OnMessageReceived);
            base.Cleanup();
        }

        #endregion Service

        #endregion Header

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Object-level error: passing null to the indexer runs all four checks and joins their
        /// messages.
        /// </summary>
        public string Error
        {
            get { return this[null]; }
        }

        /// <summary>
        /// Runs the check named by columnName, or every check when columnName is null or empty.
        /// TopDiameter and UserDefaultTopD both use Validate.UserDefaultTopD, and LogLength and
        /// UserDefaultLengthClass both use Validate.LogLength. Column names must match the property
        /// names exactly.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = new StringBuilder();

                // This field passes its value to the UserDefaultTopD validator.
                if (string.IsNullOrEmpty(columnName) || columnName == "TopDiameter")
                {
                    var errorMessage = Validate.UserDefaultTopD(TopDiameter);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result.Append(errorMessage);
                    }

                }

                if (string.IsNullOrEmpty(columnName) || columnName == "UserDefaultTopD")
                {
                    var errorMessage = Validate.UserDefaultTopD(UserDefaultTopD);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result.Append(errorMessage);
                    }
                }

                if (string.IsNullOrEmpty(columnName) || columnName == "LogLength")
                {
                    var errorMessage = Validate.LogLength(LogLength);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result.Append(errorMessage);
                    }
                }

                if (string.IsNullOrEmpty(columnName) || columnName == "UserDefaultLengthClass")
                {
                    // This field passes its value to the LogLength validator.
                    var errorMessage = Validate.LogLength(UserDefaultLengthClass);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result.Append(errorMessage);
                    }
                }

                // Messages are appended with no separator added, and trailing line breaks and
                // spaces are trimmed. If no check reports anything, the result is null rather than
                // "", which tells binding there is no error.
                return result.Length == 0 ? null : result.ToString().TrimEnd('\r', '\n', ' ');
            }
        }
        #endregion

    }
}
