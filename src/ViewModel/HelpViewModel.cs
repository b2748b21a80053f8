using System.Collections.ObjectModel;
using Ixrerex.Model;
using Ixrerex.Model.StaticLists;
using Ixrerex.Properties;
using Ixrerex.Utils;

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// Retrieve and Populate the lists from the JSON data or the Config file data
    /// used by the Help About Valid Values control
    /// </summary>
    public class HelpViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Map List of the valid Species Codes 
        /// for the EditSpcde Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> SpeciesCodes { get; set; }

        /// <summary>
        /// Map List of the valid Condition Codes
        /// for the EditConditionCode Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> ConditionCodes { get; set; }

        /// <summary>
        /// Map List of the valid Product Codes 
        /// for the EditProductCode Combobox
        /// </summary>
        public ObservableCollection<SpCdPrCode> ProductCodes { get; set; }

        /// <summary>
        /// Map List of the valid Cull Methods 
        /// for the EditCullMethodId Combobox
        /// </summary>
        public ObservableCollection<CullMethod> CullMethods { get; set; }

        /// <summary>
        /// Map List of the valid CullType 
        /// for the EditCullTypeId Combobox
        /// </summary>
        public ObservableCollection<CullType> CullTypes { get; set; }

        /// <summary>
        /// Map List of the HelpValidRanges
        /// used by the Help About Valid Values control
        /// </summary>
        public ObservableCollection<HelpValidRange> HelpValidRanges { get; set; }

        /// <summary>
        /// Each list is only assigned inside its callback. The properties raise no PropertyChanged,
        /// so the view sees them only if the callbacks finish before binding.
        /// </summary>
        public HelpViewModel(IDataService dataService)
        {
            // Load the Species codes
            dataService.GetSpeciesCodes((speciesCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // A null or empty result leaves the list null rather than empty.
                if (speciesCodes != null && speciesCodes.Count > 0)
                {
                    // create the list
                    if (SpeciesCodes == null)
                    {
                        SpeciesCodes = new ObservableCollection<SpCdPrCode>();
                    }
                    // load the data
                    foreach (var code in speciesCodes)
                    {
                        // load the data
                        // remove in code blank code
                        if (code.Id != 0)
                        {
                            // Cloned so the help list cannot change the objects the service
                            // returned.
                            SpeciesCodes.Add((SpCdPrCode)code.Clone());
                        }
                    }
                }
            });

            // Load the Condition codes
            dataService.GetConditionCodes((conditionCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                if (conditionCodes != null && conditionCodes.Count > 0)
                {
                    // create the list
                    if (ConditionCodes == null)
                    {
                        ConditionCodes = new ObservableCollection<SpCdPrCode>();
                    }
                    // load the data
                    foreach (var code in conditionCodes)
                    {
                        // load the data
                        // remove in code blank code
                        if (code.Id != 0)
                        {
                            // Cloned with the blank Id 0 entry left out, the same as species.
                            ConditionCodes.Add((SpCdPrCode)code.Clone());
                        }
                    }
                }
            });

            // Load the Product Codes
            dataService.GetProductCodes((productCodes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                if (productCodes != null && productCodes.Count > 0)
                {
                    // create the list
                    if (ProductCodes == null)
                    {
                        ProductCodes = new ObservableCollection<SpCdPrCode>();
                    }
                    // load the data
                    foreach (var code in productCodes)
                    {
                        // load the data
                        // remove in code blank code
                        if (code.Id != 0)
                        {
                            // Cloned with the blank Id 0 entry left out, the same as species.
                            ProductCodes.Add((SpCdPrCode)code.Clone());
                        }
                    }
                }
            });

            // Load the Cull Methods
            dataService.GetCullMethods((cullMethods, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // Load the Cull Methods
                if (cullMethods != null && cullMethods.Count > 0)
                {
                    // load the data
                    CullMethods = cullMethods;
                }
            });

            // Load the Cull Types and Allowable Methods
            dataService.GetCullTypesAndAllowableMethods((cullTypes, error) =>
            {
                // If Error occurs   
                if (error != null)
                {
                    return;
                }
                // Load the Cull Types
                if (cullTypes != null && cullTypes.Count > 0)
                {
                    // create the list
                    if (CullTypes == null)
                    {
                        CullTypes = new ObservableCollection<CullType>();
                    }
                    // load the data
                    foreach (var type in cullTypes)
                    {
                        // load the data
                        // remove in code blank code
                        if (type.CullTypeId != 0)
                        {
                            // Added by reference, not cloned, unlike the code lists above.
                            CullTypes.Add(type);
                        }
                    }
                }
            });

            // Load The Valid Vaule Ranges
            HelpValidRanges = new ObservableCollection<HelpValidRange>();
            // Validate checks the same ranges; here they are only shown.
            HelpValidRanges.Add(new HelpValidRange
            {
                Item = Resources.ButtDiameterCm, From = Common.MinButtD, To = Common.MaxButtD
            });
            HelpValidRanges.Add(new HelpValidRange
            {
                Item = Resources.TopDiameterCm, From = Common.MinTopD, To = Common.MaxTopD
            });
            // The length range is in centimetres, for example 51 to 9025 cm, which is about 0.5 m
            // to 90 m.
            HelpValidRanges.Add(new HelpValidRange
            {
                Item = Resources.ActualLengthCm, From = Common.MinActualLength, To = Common.MaxActualLength
            });
            // The length class is in decimetres, so 6 to 900 dm is 0.6 m to 90 m.
            HelpValidRanges.Add(new HelpValidRange
            {
                Item = Resources.LengthClassDm, From = Common.MinLogLen, To = Common.MaxLogLen
            });
        }
    }
}
