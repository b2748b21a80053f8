/*
 * Builds the window's XAML-defined content, then calls ViewModelLocator.Cleanup when the window
 * starts closing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ixrerex
{
    using ViewModel;
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
		public MainWindow()
        {
            InitializeComponent();

            Closing += (s, e) => ViewModelLocator.Cleanup();
        }
    }
}
