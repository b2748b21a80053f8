using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for HelpCullMeasurents.xaml
    /// </summary>
    public partial class HelpCullMeasurents : Window
    {
        /// <summary>
        /// Code-behind only loads the XAML; the methods come from HelpCullMeasurementsViewModel.
        /// </summary>
        public HelpCullMeasurents()
        {
            InitializeComponent();
        }
    }
}
