using System.Reflection;
using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        /// <summary>
        /// Shows the product title and the program's version; OK (a cancel button) closes the
        /// dialog.
        /// </summary>
        public AboutView(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            TbkProductTitle.Text = Properties.Resources.IxrerexProductTitle;
            TbkVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
