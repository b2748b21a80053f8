/*
 * Dialog window whose OK handler closes it with a true result only after a non-blank log id is
 * entered.
 */
using System;
using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for DeleteLogView.xaml
    /// </summary>
    public partial class DeleteLogView : Window
    {
        public DeleteLogView()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Whitespace-only text counts as empty, so the dialog stays open.
            if (TbxLogId.Text.Trim().Length == 0) return;
            DialogResult = true;
        }
    }
}
