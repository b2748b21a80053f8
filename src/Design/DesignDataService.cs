using System;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Ixrerex.Model;
using Ixrerex.Model.StaticLists;

namespace Ixrerex.Design
{
    public class DesignDataService : IDataService  
    {
        public void GetSpeciesCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            // Use this to create design time data

            var speciesCodes = new ObservableCollection<SpCdPrCode> { };
          
            // The callback runs synchronously with a null exception, matching how the runtime
            // service reports success.
            callback(speciesCodes, null);
        }

        public void GetConditionCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            // Use this to create design time data

            var conditionCodes = new ObservableCollection<SpCdPrCode> { };
            callback(conditionCodes, null);
        }

        public void GetProductCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            // Use this to create design time data

            var productCodes = new ObservableCollection<SpCdPrCode>
                                   {
                                   };
            callback(productCodes, null);
        }

        /// <summary>
        /// Returns no cull types at all, not even the blank first entry the runtime list starts
        /// with.
        /// </summary>
        public void GetCullTypesAndAllowableMethods(Action<ObservableCollection<CullType>, Exception> callback)
        {
            // Use this to create design time data

            var cullTypes = new ObservableCollection<CullType>
                                {
                                };
            callback(cullTypes, null);
        }

        public void GetCullMethods(Action<ObservableCollection<CullMethod>, Exception> callback)
        {
            // Use this to create design time data

            var cullMethods = new ObservableCollection<CullMethod> { };
            callback(cullMethods, null);
        }
        public void GetFlagCodes(Action<ObservableCollection<FlagCode>, Exception> callback)
        {
            // Use this to create design time data

            var flagCodes = new ObservableCollection<FlagCode> 
            { };
            callback(flagCodes, null);
        }

        /// <summary>
        /// Never shows a dialog; callers must treat null as "nothing picked", the same result the
        /// runtime service gives on cancel.
        /// </summary>
        public OpenFileDialog SelectFiles(string initialDir = null, string filter = null, bool multiselect = false, string title = null)
        {
            // Null here means cancel, so design-time flows that open files simply stop.
            return null;
        }
    }
}
