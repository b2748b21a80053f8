using System.Collections.ObjectModel;
using Ixrerex.Model;
using Ixrerex.Model.StaticLists;

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// This GlobalViewModel has singletone instances for most
    /// Observable objects
    /// </summary>
    public class GlobalViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private readonly IDataService _dataService;

        /// <summary>
        /// Each list stays null until its data service callback succeeds, so bindings must tolerate
        /// a null source.
        /// </summary>
        private ObservableCollection<SpCdPrCode> _speciesCodes = null;
        private ObservableCollection<SpCdPrCode> _conditionCodes = null;
        private ObservableCollection<SpCdPrCode> _productCodes = null;
        private ObservableCollection<FlagCode> _flagCodes = null;
        private ObservableCollection<CullType> _cullTypes = null;
        /// <summary>
        /// Nothing in this class assigns this field, so CullMethods stays null unless a caller sets
        /// the property.
        /// </summary>
        private ObservableCollection<CullMethod> _cullMethods = null;

        // Used to Allow for  manual override of this check
        public bool CheckProductOverride = true; 

        /// <summary>
        /// Load all the Global Values Main, View, and Validation use
        /// </summary>
        /// <param name="dataService">Instance of IDataService</param>
        public GlobalViewModel(IDataService dataService)
        {
            _dataService = dataService;

            InitializeGlobals();
        }

        /// <summary>
        /// Kept separate from the constructor so the field is assigned before any data service
        /// callback can run.
        /// </summary>
        private void InitializeGlobals()
        {
            // Load a Clone copy of  Default values
            // changes to copy have no effect on Current values 
            LoadCopyOfDefaultValues();
        }

        /// <summary>
        /// Make a copy of the Default config values
        /// </summary>
        private void LoadCopyOfDefaultValues()
        {
            // Load the Species codes
            _dataService.GetSpeciesCodes((speciesCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    // On error the list is left unchanged (null on first load) and the error is
                    // dropped without being reported.
                    return;
                }
                // load the data
                SpeciesCodes = speciesCodes;
            });

            // Load the Condition codes
            _dataService.GetConditionCodes((conditionCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // load the data
                ConditionCodes = conditionCodes;
            });

            // Load the Product Codes
            _dataService.GetProductCodes((productCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // load the data
                ProductCodes = productCodes;
            });

            // Load the Flag Codes
            _dataService.GetFlagCodes((flagCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // load the data
                FlagCodes = flagCodes;
            });

            // Load the Cull Types and Allowable Methods
            _dataService.GetCullTypesAndAllowableMethods((cullTypes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    // Only the cull types are stored here; the allowable methods come with each
                    // type rather than being copied into CullMethods.
                    return;
                }
                    // load the data
                CullTypes = cullTypes;
            });
        }

        /// <summary>
        /// Get the Default Config and return it as a Copy of the current values
        /// </summary>
        public DefaultConfig DefaultConfig
        {
            get
            {
                // A new clone is built on every get, so two reads return separate objects and
                // edits to one never reach the stored defaults.
                return (DefaultConfig)App.ManageDefaults.GetDefaults().Clone();
            }
        }

        /// <summary>
        /// Get the Default Config Header and return it as a Copy of the current values
        /// </summary>
        public Header Header
        {
            get
            {
                // Only the Header is cloned, so code that needs both Header and DefaultConfig gets
                // two unrelated copies.
                return (Header)App.ManageDefaults.GetDefaults().Header.Clone(); 
            }
        }

        /// <summary>
        /// Get the Default MethodCullType and return a Copy of the current values
        /// </summary>
        public MethodCullType MethodCullType
        {
            get
            {
                // Like Header, each read gives a fresh copy, so changes must be written back
                // through App.ManageDefaults to persist.
                return (MethodCullType)App.ManageDefaults.GetDefaults().MethodCullType.Clone();
            }
        }

        /// <summary>
        /// Map List of the valid Species Codes and config UIComboBox 
        /// for the EditSpcde Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> SpeciesCodes
        {
            get { return _speciesCodes; }
            set
            {
                // Reference comparison only: assigning the same instance raises no notification,
                // even if its contents changed.
                if (_speciesCodes == value)
                {
                    return;
                }
                _speciesCodes = value;
                RaisePropertyChanged(() => SpeciesCodes);
            }
        }

        /// <summary>
        /// Map List of the valid Condition Codes and config UIComboBox 
        /// for the EditConditionCode Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> ConditionCodes
        {
            get { return _conditionCodes; }
            set
            {
                if (_conditionCodes == value)
                {
                    return;
                }
                _conditionCodes = value;
                RaisePropertyChanged(() => ConditionCodes);
            }
        }

        /// <summary>
        /// Map List of the valid Product Codes and config UIComboBox 
        /// for the EditProductCode Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> ProductCodes
        {
            get { return _productCodes; }
            set
            {
                if (_productCodes == value)
                {
                    return;
                }
                _productCodes = value;
                RaisePropertyChanged(() => ProductCodes);
            }
        }

        /// <summary>
        /// Map List of the valid Flag Codes and config UIComboBox 
        /// for the EditFlag1 Combobox
        /// </summary>
        public ObservableCollection<FlagCode> FlagCodes
        {
            get { return _flagCodes; }
            set
            {
                if (_flagCodes == value)
                {
                    return;
                }
                _flagCodes = value;
                RaisePropertyChanged(() => FlagCodes);
            }
        }
       
        /// <summary>
        /// Map List of the valid CullType and config UIComboBox 
        /// for the EditCullTypeId Combobox
        /// </summary>
        public ObservableCollection<CullType> CullTypes
        {
            get { return _cullTypes; }
            set
            {
                if (_cullTypes == value)
                {
                    return;
                }
                _cullTypes = value;
                RaisePropertyChanged(() => CullTypes);
            }
        }
       
        /// <summary>
        /// Map List of the valid Cull Methods and config UIComboBox 
        /// for the EditCullMethodId Combobox
        /// </summary>
        public ObservableCollection<CullMethod> CullMethods
        {
            get { return _cullMethods; }
            set
            {
                if (_cullMethods == value)
                {
                    return;
                }
                _cullMethods = value;
                RaisePropertyChanged(() => CullMethods);
            }
        }
    }
}
