/*
 * Sets up shared state once, in the static constructor: a public ManageDefaults built from a
 * folder and file name, plus MVVM Light's dispatcher helper.
 */
using System.Windows;
using GalaSoft.MvvmLight.Threading;

namespace Ixrerex
{
    using Utils;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private const string CompanyFolder = "SELNEMEX";
        private const string DefaultFileName = "defaultSettings.xml";
        public static ManageDefaults ManageDefaults;
        static App()
        {
            ManageDefaults = new ManageDefaults(CompanyFolder, DefaultFileName);
            // This captures the calling thread's dispatcher, so it must run on the UI thread.
            DispatcherHelper.Initialize();
        }

        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            
        }
    }
}
