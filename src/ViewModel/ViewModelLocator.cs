using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;

using CommonServiceLocator;
using Ixrerex.Design;
using Ixrerex.Message;
using Ixrerex.Model;
using Ixrerex.View;

namespace Ixrerex.ViewModel
{
   /// <summary>
   /// Built from XAML as a resource; the static constructor registers each type with SimpleIoc once
   /// per application, before the first view model is resolved.
   /// </summary>
   public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
 
            // In the designer a design-time data service is used, so views can show sample data
            // without the real data source.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                SimpleIoc.Default.Register<IDataService, DesignDataService>();
            }
            else
            {
                SimpleIoc.Default.Register<IDataService, DataService>();
            }

            // Passing true creates these instances at registration, so their Messenger
            // registrations exist before any message is sent; the defaults view model has to
            // listen for its open message before anything else resolves it.
            SimpleIoc.Default.Register<GlobalViewModel>(true);
            SimpleIoc.Default.Register<DefaultsViewModel>(true);
            // The view models below are created lazily, on first access through their properties.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<DataEntryViewModel>();
            SimpleIoc.Default.Register<ExportViewModel>();
            SimpleIoc.Default.Register<HelpViewModel>();
            SimpleIoc.Default.Register<HelpCullMeasurementsViewModel>();
        }

        /// <summary>
        /// Backing property for Main VM
        /// </summary>
        public MainViewModel MainVm => ServiceLocator.Current.GetInstance<MainViewModel>();

        /// <summary>
        /// backing property for Global VM
        /// </summary>
        public GlobalViewModel GlobalVm => ServiceLocator.Current.GetInstance<GlobalViewModel>();

        /// <summary>
        /// backing property for Defaults VM
        /// </summary>
        public DefaultsViewModel DefaultsVm => ServiceLocator.Current.GetInstance<DefaultsViewModel>();

        /// <summary>
        /// backing property for DataEntry VM
        /// </summary>
        public DataEntryViewModel DataEntryVm => ServiceLocator.Current.GetInstance<DataEntryViewModel>();

        /// <summary>
        /// backing property for export VM
        /// </summary>
        public ExportViewModel ExportVm => ServiceLocator.Current.GetInstance<ExportViewModel>();

        /// <summary>
        /// backing property for help VM
        /// </summary>
        public HelpViewModel HelpVm => ServiceLocator.Current.GetInstance<HelpViewModel>();

        /// <summary>
        /// backing property for help cull measurments VM
        /// </summary>
        public HelpCullMeasurementsViewModel HelpCullMeasurementsVm => ServiceLocator.Current.GetInstance<HelpCullMeasurementsViewModel>();

        /// <summary>
        /// The cleanup method.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
