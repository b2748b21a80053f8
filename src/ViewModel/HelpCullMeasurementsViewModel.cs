using System.Collections.ObjectModel;
using Ixrerex.Model;
using Ixrerex.Model.StaticLists;

namespace Ixrerex.ViewModel
{
    /// <summary>
    /// Fetch all the data for the Cull Measurement Help
    /// </summary>
    public class HelpCullMeasurementsViewModel : GalaSoft.MvvmLight.ViewModelBase
    {

        public ObservableCollection<CullMethod> CullMethods { get; set; }

        /// <summary>
        /// The service result is assigned directly with no blank-code filter, unlike the Cull Types
        /// list in HelpViewModel.
        /// </summary>
        public HelpCullMeasurementsViewModel(IDataService dataService)
        {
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
        }
    }
}
