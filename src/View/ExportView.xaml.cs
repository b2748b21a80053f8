using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : Window
    {
        /// <summary>
        /// Code-behind only loads the XAML; no handlers are attached here.
        /// </summary>
        public ExportView()
        {
            InitializeComponent();
        }
    }
}
