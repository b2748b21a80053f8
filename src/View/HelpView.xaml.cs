using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : Window
    {
        /// <summary>
        /// Code-behind only loads the XAML; the lists come from HelpViewModel.
        /// </summary>
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
