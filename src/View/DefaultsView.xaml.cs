using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for DefaultsView.xaml
    /// </summary>
    public partial class DefaultsView : Window
    {
        /// <summary>
        /// Code-behind only loads the XAML; DefaultsViewModel opens, saves and closes the window.
        /// </summary>
        public DefaultsView()
        {
            InitializeComponent();
        }
    }
}
