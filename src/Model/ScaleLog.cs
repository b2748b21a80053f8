using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Ixrerex.Model.StaticLists;
using Ixrerex.Message;
using Ixrerex.Utils;
using Ixrerex.ViewModel;
using Xceed.Wpf.Toolkit;

namespace Ixrerex.Model
{
    /// <summary>
    /// One scaled log row. Setters run validation and recalculation, and send the IsDirty message,
    /// only when Loading is false.
    /// </summary>
    public class ScaleLog : ViewModelBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Holds the current error per property; the volume calculations read it to decide whether
        /// to zero their results.
        /// </summary>
        private readonly ValidationErrorDictonary _validationErrorDictonary;
        private readonly GlobalViewModel _globalVm;
        private int _logId;
        private string _selectedLogSpeciesCode;
        private string _selectedLogConditionCode;
        private string _selectedLogProductCode;
        private int _buttDiameter;
        private int _topDiameter;
        private int _actualLength;
        private int _length;
        private int _grossVolume;
        private int _cullTypeId;
        private int _cullMethodId;
        private int _cull1;
        private int _cull2;
        private int _cull3;
        private int _cullVolume;
        private string _flagCode;
        
        private int _diameterAtBreastHeight;
        private bool _productOverride;
        private int _loadId;
        private Header _header;
        private ObservableCollection<CullMethod> _cullMethods;

        

        /// <summary>
        /// Set while rows are built from a file, so setters store values without recalculating,
        /// validating or marking the load dirty.
        /// </summary>
        public bool Loading { get; set; }
        /// <summary>
        /// Once set, it blocks the override prompt; every setter call of SelectedLogProductCode
        /// that gets past the equality check ends by setting it.
        /// </summary>
        public bool SuppressOverrideMessage { get; set; } 
        #endregion

        #region CTOR
        /// <summary>
        /// Base constructor
        /// </summary>
        public ScaleLog()
        {
            _validationErrorDictonary = new ValidationErrorDictonary();

            // Each log fetches the shared view model through a new locator, and CullTypeId reads
            // the cull type list from it.
            _globalVm = new ViewModelLocator().GlobalVm;
        }
        #endregion

        #region Properties
        public int LogId
        {
            get
            {
                return _logId;
            }
            set
            {
                if (_logId == value)
                {
                    return;
                }
                _logId = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => LogId);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty",true), "DestinationDataEntryVm");
                }
            }
        }

        public string SelectedLogSpeciesCode
        {
            get
            {
                return _selectedLogSpeciesCode;
            }
            set
            {
                if (_selectedLogSpeciesCode == value)
                {
                    return;
                }
                _selectedLogSpeciesCode = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    CalculateCullVolume();
                    // Species affects the marginal product code, so that code is worked out again
                    // as soon as species changes.
                    Calculation.DetermineMarginalProductCode(this, LoadHeader.SmallSawLog);
                    RaisePropertyChanged(() => SelectedLogSpeciesCode);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public string SelectedLogConditionCode
        {
            get
            {
                return _selectedLogConditionCode;
            }
            set
            {
                if (_selectedLogConditionCode == value)
                {
                    return;
                }
                _selectedLogConditionCode = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => SelectedLogConditionCode);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public string SelectedLogProductCode
        {
            get
            {
                return _selectedLogProductCode;
            }
            set
            {
                if (_selectedLogProductCode == value)
                {
                    // Setting an unchanged value also turns off the override prompt.
                    SuppressOverrideMessage = true;
                    return;
                }

                var oldValue = _selectedLogProductCode;
                if (!Loading)
                {
                    // LoadHeader must be set here, or this line throws; the prompt rules differ
                    // when the header product is "18".
                    if (LoadHeader.ProductCode.Equals("18", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Asks only when a small saw log coded "06" moves to "01", "18" or "99"
                        // and the prompt is not suppressed.
                        if ((value.Equals("01") || value.Equals("18") || value.Equals("99")) && (oldValue == "06" && LoadHeader.SmallSawLog) && !SuppressOverrideMessage)
                        {
                            // Set before the dialog opens, so the assignments made while reverting
                            // below do not open it again.
                            SuppressOverrideMessage = true;
                            var msgText = string.Format("Do you want to override product coding of 06 to {0}?",value);
                            MessageBoxResult result = Xceed.Wpf.Toolkit.MessageBox.Show(msgText, string.Format("Override Product Code: {0}", LogId),
                                                                      MessageBoxButton.OKCancel, MessageBoxImage.Exclamation,
                                                                      MessageBoxResult.Cancel);
                            switch (result)
                            {
                                case MessageBoxResult.OK:
                                    ProductOverride = true;
                                    _selectedLogProductCode = value;

                                    break;
                                default:
                                    ProductOverride = false;
                                    // The old code is kept below and announced, which takes the
                                    // bound editor back to it. The set queued at idle priority
                                    // then finds it already in place.
                                    SelectedLogProductCode = oldValue;
                                    value = oldValue;
                                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                                                                            {
                                                                                                SelectedLogProductCode =
                                                                                                    oldValue;
                                                                                            })
                                                                                             , DispatcherPriority.
                                                                                                   ApplicationIdle);

                                    break;
                            }
                        }
                    }
                    else if (value.Equals("01") || value.Equals("99"))
                    {
                        if (oldValue == "06" && LoadHeader.SmallSawLog && !SuppressOverrideMessage)
                        {
                            SuppressOverrideMessage = true;
                            var msgText = string.Format("Do you want to override product coding of 06 to {0}?",value);
                            MessageBoxResult result = Xceed.Wpf.Toolkit.MessageBox.Show(msgText, string.Format("Override Product Code: {0}", LogId),
                                                                      MessageBoxButton.OKCancel, MessageBoxImage.Exclamation,
                                                                      MessageBoxResult.Cancel);
                            switch (result)
                            {
                                case MessageBoxResult.OK:
                                    ProductOverride = true;
                                    _selectedLogProductCode = value;

                                    break;
                                default:
                                    ProductOverride = false;
                                    SelectedLogProductCode = oldValue;
                                    value = oldValue;
                                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                                                                            {
                                                                                                SelectedLogProductCode =
                                                                                                    oldValue;
                                                                                            })
                                                                                             , DispatcherPriority.
                                                                                                   ApplicationIdle);
                                    break;
                            }
                        }
                    }
                    // Reached after either choice. On Cancel value holds the old code again, so the
                    // code asked for is never stored.
                    _selectedLogProductCode = value;
                }
                else
                {
                    _selectedLogProductCode = value;
                }
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => SelectedLogProductCode);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
                SuppressOverrideMessage = true;
            }
        }
        
        public int ButtDiameter
        {
            get
            {
                return _buttDiameter;
            }
            set
            {
                if (_buttDiameter == value)
                {
                    return;
                }
                _buttDiameter = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => ButtDiameter);
                    // Butt and top are checked against each other, so both bindings are refreshed
                    // to show the current errors.
                    RaisePropertyChanged(() => TopDiameter);
                    CheckButtHasError();
                    CalculateGrossVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        public int TopDiameter
        {
            get
            {
                return _topDiameter;
            }
            set
            {
                if (_topDiameter == value)
                {
                    return;
                }
                _topDiameter = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => ButtDiameter);
                    RaisePropertyChanged(() => TopDiameter);
                    
                    // Undersize is worked out only when the top diameter is valid.
                    if (CheckTopHasError() == null)
                    {
                        Calculation.CalcUndersize(this);
                    }
                    CalculateGrossVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        public int ActualLength
        {
            get
            {
                return _actualLength;
            }
            set
            {

                if (_actualLength == value)
                {
                    return;
                }
                _actualLength = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => ActualLength);
                    CheckActualLengthHasError();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }   
            }
        }
        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                if (_length == value)
                {
                    return;
                }
                _length = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => Length);
                    // With trim allowance on, Length comes from ActualLength and is checked there,
                    // so it is only checked here when the allowance is off.
                    if (LoadHeader != null && !LoadHeader.TrimAllowance)
                    {
                        CheckLengthClassHasError();
                    }
                    CalculateGrossVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }

        public int GrossVolume
        {
            get
            {
                return _grossVolume;
            }
            set
            {
                if (_grossVolume == value)
                {
                    return;
                }
                _grossVolume = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => GrossVolume);
                    // Cull type validation takes gross volume into account, so its binding is
                    // refreshed as well.
                    RaisePropertyChanged(() => CullTypeId);
                    CalculateCullVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public int CullTypeId
        {
            get
            {
                return _cullTypeId;
            }
            set
            {
                if (_cullTypeId == value)
                {
                    return;
                }
                _cullTypeId = value;
                // Picks the matching cull type. Id 0 clears the method list and sets the method to
                // 0; any other id loads its methods and default method. An id not in the list
                // leaves both as they are.
                foreach (var cullType in _globalVm.CullTypes)
                {
                    if (cullType.CullTypeId == value)
                    {
                        if (cullType.CullTypeId == 0)
                        {
                            CullMethods = null;
                            CullMethodId = cullType.CullTypeId;
                            break;
                        }
                        // A new collection is made, so the cull type's own list is not shared with
                        // this row.
                        CullMethods = new ObservableCollection<CullMethod>(cullType.CullMethods);
                        CullMethodId = cullType.DefaultCullMethodId;
                        break;
                    }
                }

                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => CullTypeId);
                    CheckCullTypeHasError();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }

            }
        }

        public int CullMethodId
        {
            get
            {
                return _cullMethodId;
            }
            set
            {
                if (_cullMethodId == value)
                {
                    return;
                }
                _cullMethodId = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => CullMethodId);
                    // The cull inputs are read according to the method, so all three are checked
                    // again.
                    RaisePropertyChanged(() => Cull1);
                    RaisePropertyChanged(() => Cull2);
                    RaisePropertyChanged(() => Cull3);
                    CheckForCullError();
                    CalculateCullVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }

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
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => CullMethods);
                    CheckForCullError();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public int Cull1
        {
            get
            {
                return _cull1;
            }
            set
            {
                if (_cull1 == value)
                {
                    return;
                }
                _cull1 = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => Cull1);
                    CheckCull1HasError();
                    CalculateCullVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        public int Cull2
        {
            get
            {
                return _cull2;
            }
            set
            {
                if (_cull2 == value)
                {
                    return;
                }
                _cull2 = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => Cull2);
                    CheckCull2HasError();
                    CalculateCullVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        public int Cull3
        {
            get
            {
                return _cull3;
            }
            set
            {
                if (_cull3 == value)
                {
                    return;
                }
                _cull3 = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => Cull3);
                    CheckCull3HasError();
                    CalculateCullVolume();
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public int CullVolume
        {
            get
            {
                return _cullVolume;
            }
            set
            {
                // Compares through the property getter, which returns the field.
                if (CullVolume == value)
                {
                    return;
                }
                _cullVolume = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => CullVolume);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public string FlagCode
        {
            get
            {
                return _flagCode;
            }
            set
            {
                if (_flagCode == value)
                {
                    return;
                }
                _flagCode = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(()=>FlagCode);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public int DiameterAtBreastHeight
        {
            get
            {
                return _diameterAtBreastHeight;
            }
            set
            {
                if (_diameterAtBreastHeight == value)
                {
                    return;
                }
                _diameterAtBreastHeight = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(()=>DiameterAtBreastHeight);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }

        public bool ProductOverride
        {
            get
            {
                return _productOverride;
            }
            set
            {
                if (_productOverride == value)
                {
                    return;
                }
                _productOverride = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => ProductOverride);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        
        public int LoadId
        {
            get
            {
                return _loadId;
            }
            set
            {
                if (_loadId == value)
                {
                    return;
                }
                _loadId = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(()=>LoadId);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }

        public Header LoadHeader
        {
            get
            {
                return _header;
            }
            set
            {
                if (_header == value)
                {
                    return;
                }
                _header = value;
                //If we are not loading data from file (as in initial create) we want to send a message that the data scource is dirty if a change takes place on this property
                if (!Loading)
                {
                    RaisePropertyChanged(() => LoadHeader);
                    Messenger.Default.Send(new IxrerexMessage("IsDirty", true), "DestinationDataEntryVm");
                }
            }
        }
        #endregion

        #region Commands

        #endregion
        #region Calculation Methods

        public void CalculateGrossVolume()
        {
            // Any error in butt, top or length forces gross volume to 0 and leaves the product
            // code as it is.
            if (_validationErrorDictonary.GroupHasError("ButtDiameter", "TopDiameter", "Length"))
            {
                GrossVolume = 0;
                return;
            }

            // Smalian volume, here TopDiameter, ButtDiameter and Length in that order.
            GrossVolume = Calculation.SmalianVolume(TopDiameter, ButtDiameter, Length);
            // LoadHeader must be set here as well, or this line throws.
            Calculation.DetermineMarginalProductCode(this, LoadHeader.SmallSawLog); //Needed to calculate marginal product code;

        }

        public void CalculateCullVolume()
        {
            // Any error among the inputs forces cull volume to 0, so a bad value never produces a
            // cull figure.
            if (_validationErrorDictonary.GroupHasError("CullMethodId", "LogId", "SelectedLogSpeciesCode", "TopDiameter", "Length", "GrossVolume", "ButtDiameter", "Cull1", "Cull2", "Cull3"))
            {
                CullVolume = 0;
                return;
            }

            CullVolume = Calculation.CullVolume(CullMethodId, LogId, SelectedLogSpeciesCode, TopDiameter, Length, GrossVolume,
                                     ButtDiameter, Cull1, Cull2, Cull3);

        }


        public bool HasError
        {
            get { return _validationErrorDictonary.HasErrors; }
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Runs all four checks in order; &amp;&amp; stops at the first error, so checks after it
        /// are not run and their dictionary entries stay as they were.
        /// </summary>
        public bool CheckForCullError()
        {
           
            return !(string.IsNullOrEmpty(CheckCullTypeHasError()) &&
                   string.IsNullOrEmpty(CheckCull1HasError()) &&
                   string.IsNullOrEmpty(CheckCull2HasError()) &&
                   string.IsNullOrEmpty(CheckCull3HasError()));
        }

        private string CheckCullTypeHasError()
        {
            var error = Validate.CullType(CullTypeId, GrossVolume);
            if (!string.IsNullOrEmpty(error))
            {
                // Stored under the field name "_cullTypeId" rather than "CullTypeId".
                _validationErrorDictonary.Add(nameof(_cullTypeId), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(_cullTypeId));
            }
            return error;
        }

        private string CheckCull1HasError()
        {
            // Passes the backing field _cull1, with 'S' as a fixed last argument.
            var error = Validate.Cull1(CullMethodId, _cull1, Cull2, TopDiameter, Length, GrossVolume, ButtDiameter, 'S');
            if (!string.IsNullOrEmpty(error))
            {
                _validationErrorDictonary.Add(nameof(Cull1), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(Cull1));
            }
            return error;
        }

        private string CheckCull2HasError()
        {
            var error = Validate.Cull2(CullMethodId,Cull1,_cull2,TopDiameter);
            if (!string.IsNullOrEmpty(error))
            {
                _validationErrorDictonary.Add(nameof(Cull2), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(Cull2));
            }
            return error;
        }

        private string CheckCull3HasError()
        {
            var error = Validate.Cull3(CullMethodId,_cull3,Length);
            if (!string.IsNullOrEmpty(error))
            {
                _validationErrorDictonary.Add(nameof(Cull3), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(Cull3));
            }
            return error;
        }

        /// <summary>
        /// Goes in sequence and if an error shows up begins throwing it that makes this bool true
        /// </summary>
        /// <returns></returns>
        public bool CheckForDimensionErrors()
        {
            return !(string.IsNullOrEmpty(CheckButtHasError()) && 
                string.IsNullOrEmpty(CheckTopHasError()) && 
                string.IsNullOrEmpty(CheckActualLengthHasError()) && 
                string.IsNullOrEmpty(CheckLengthClassHasError()));
             
        }

        private string CheckButtHasError()
        {
            var error = Validate.ButtDiameter(_buttDiameter, TopDiameter);
            if (!string.IsNullOrEmpty(error))
            {
                _validationErrorDictonary.Add(nameof(ButtDiameter), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(ButtDiameter));
            }
            return error;
        }

        private string CheckTopHasError()
        {
            var error = Validate.TopDiameter(_topDiameter, ButtDiameter);
            if (!string.IsNullOrEmpty(error))
            {
                _validationErrorDictonary.Add(nameof(TopDiameter), error);
            }
            else
            {
                _validationErrorDictonary.Remove(nameof(TopDiameter));
            }
            return error;
        }

        private string CheckActualLengthHasError()
        {
            string error = null;
            // Only runs with a trim allowance. An invalid actual length sets Length to 0; a valid
            // one sets Length from it, which runs the Length setter.
            if (LoadHeader != null && LoadHeader.TrimAllowance)
            {
                error = Validate.ActualLogLength(ActualLength,LoadHeader.TrimAllowance);
                if (!string.IsNullOrEmpty(error))
                {
                    _validationErrorDictonary.Add(nameof(ActualLength), error);
                    Length = 0;
                }
                else
                {
                    _validationErrorDictonary.Remove(nameof(ActualLength));
                    Length = Calculation.LengthFromActualLength(_actualLength);
                }
            }
            // An empty error is turned into null, so callers get either null or a message.
            return !string.IsNullOrEmpty(error) ? error : null;

        }
        private string CheckLengthClassHasError()
        {
            string error = null;
            if (LoadHeader != null && !LoadHeader.TrimAllowance)
            {
                error = Validate.LogLength(_length);
                if (!string.IsNullOrEmpty(error))
                {
                    _validationErrorDictonary.Add(nameof(Length), error);

                }
                else
                {
                    _validationErrorDictonary.Remove(nameof(Length));
                }
                
            }
            return !string.IsNullOrEmpty(error) ? error : null;
        }

       
        #endregion
        #region IDataErrorInfo Methods

        /// <summary>
        /// Asks the indexer with null, so every property is checked and the messages are joined.
        /// </summary>
        public string Error
        {
            get { return this[null]; }
        }

        /// <summary>
        /// Validating also updates the error dictionary, so reading this indexer changes state.
        /// While Loading it returns null.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                var sb = new StringBuilder();
                if (!Loading)
                {
                    propertyName = propertyName ?? string.Empty;
                    var all = string.IsNullOrEmpty(propertyName);
                    if (all || propertyName==nameof(ButtDiameter))
                    {
                        var error = CheckButtHasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(TopDiameter))
                    {
                        var error = CheckTopHasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(ActualLength))
                    {
                        var error = CheckActualLengthHasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(Length))
                    {

                        var error = CheckLengthClassHasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(CullTypeId))
                    {
                        
                        var error = CheckCullTypeHasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }
                    if (all || propertyName == nameof(Cull1))
                    {
                        var error =CheckCull1HasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(Cull2))
                    {
                        var error = CheckCull2HasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }

                    if (all || propertyName == nameof(Cull3))
                    {
                        var error = CheckCull3HasError();
                        if (!string.IsNullOrEmpty(error))
                        {
                            sb.Append(error);
                        }
                    }
                }
                // Null when there is no error, which is what binding expects for a valid value.
                return sb.Length != 0 ? sb.ToString().TrimEnd('\r', '\n', ' ') : null;
            }
        }

        #endregion
    }
}
