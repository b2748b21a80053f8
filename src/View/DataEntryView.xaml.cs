/*
 * Code-behind for a WPF data-entry view built around an Xceed DataGrid of ScaleLog rows. The
 * constructor hands the grid to the view model from ViewModelLocator, sets the header diameter
 * error flag, and binds the read-only state of two length columns to the view model's
 * TrimAllowance flag. Keyboard handlers replace the grid's own Tab, Return, Up and Down handling:
 * column moves skip read-only columns and wrap around, and row moves change the current item
 * before MoveToNextOrPreviousRow scrolls to the row and opens the target cell for editing. Combo
 * box selection changes end and restart any pending edit through ToggleEdit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Ixrerex.Message;
using Ixrerex.Model;
using Ixrerex.Utils;
using Ixrerex.ViewModel;
using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Converters;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for DataEntryView.xaml
    /// </summary>
    public partial class DataEntryView
    {
        /// <summary>
        /// Lets SelectAll be queued through Dispatcher.BeginInvoke with the TextBox as its
        /// argument.
        /// </summary>
        private delegate void SelectAllDelegate(TextBox tb);

        public DataEntryView()
        {
            InitializeComponent();

            var vm = new ViewModelLocator().DataEntryVm;
            // The view model gets a direct reference to the grid control.
            vm.LogDataGrid = XcdgLogDataGrid;

            // Validate.HeaderTopDiameter returns error text, so a null or empty result means the
            // value is valid and clears the flag.
            if (string.IsNullOrEmpty(Validate.HeaderTopDiameter(vm.HeaderTopDiameter)))
                vm.HeaderTopDiameterError = false;
            else
                vm.HeaderTopDiameterError = true;

            //bindings and converters for trim allowance 
            BindingOperations.SetBinding(ColActLength, ColumnBase.ReadOnlyProperty,
                new Binding
                {
                    Converter = new InverseBooleanConverter(),
                    Source = vm,
                    Path = new PropertyPath("TrimAllowance")
                });
            // ColActLength's binding goes through InverseBooleanConverter, so this column takes
            // the opposite read-only state: when TrimAllowance is true, ColLength is read-only and
            // ColActLength is editable.
            BindingOperations.SetBinding(ColLength, ColumnBase.ReadOnlyProperty,
                new Binding
                {
                    Source = vm,
                    Path = new PropertyPath("TrimAllowance")
                });
        }

        private void GridTextBoxOnGotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            // Select-all is queued on the dispatcher rather than called here, so it runs after the
            // focus change in progress has been processed.
            Dispatcher.BeginInvoke(new SelectAllDelegate(SelectAll), tb);
        }

        private static void SelectAll(TextBox tb)
        {
            tb.SelectAll();
        }

        private void CbxProductCode_OnDropDownClosed(object sender, EventArgs e)
        {
        }

        private void CbxProductCode_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (XcdgLogDataGrid == null)
                return;

            var log = XcdgLogDataGrid.CurrentItem as ScaleLog;
            var combobox = sender as ComboBox;

            // SuppressOverrideMessage is reset only when the chosen value differs from the current
            // row's code under an invariant-culture comparison. For example, a row code of "A" and
            // a selection of "B" resets it, while "A" and "A" leave it as it is.
            if ((log != null) && (combobox != null) && (combobox.SelectedValue != null) &&
                    (string.Compare(log.SelectedLogProductCode, combobox.SelectedValue.ToString(), StringComparison.InvariantCulture) != 0))
            {
                log.SuppressOverrideMessage = false;
            }

            // Runs on every selection change that gets past the null grid check, whether or not
            // the code changed.
            ToggleEdit();
        }

        private void CbxOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Left and Right as handled keeps those keys from being processed any further
            // for the combo box.
            if (e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = true;
            }
        }

        private void CbxDropDownClosed(object sender, EventArgs e)
        {
        }

        private void CbxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ToggleEdit();
        }

        private void ToggleEdit()
        {
            // When an edit is active, EndEdit commits it and any exception is swallowed. The
            // finally block then always reopens editing, so the user stays in edit mode.
            if (XcdgLogDataGrid.IsBeingEdited)
            {
                try
                {
                    XcdgLogDataGrid.EndEdit();
                }
                catch { }
                finally
                {
                    XcdgLogDataGrid.BeginEdit();
                }
            }
        }

        private void GridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Shift+Tab moves backward; plain Tab moves forward, and both are marked handled
                // so the grid's own tab behaviour does not run.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    MoveToPreviousEditableCell();
                }
                else
                {
                    MoveToNextEditableCell();
                }

                e.Handled = true;
            }

            else if (e.Key == Key.Return)
            {
                // Return behaves like Tab, including requesting a new log at the end of the last
                // row.
                MoveToNextEditableCell();
                e.Handled = true;
            }

            else if (e.Key == Key.Down)
            {
                // Down is swallowed on the last row. For example, with 5 items and SelectedIndex
                // 4, 4 + 1 == 5.
                if ((XcdgLogDataGrid.CurrentItem == null) || (XcdgLogDataGrid.SelectedIndex + 1 == XcdgLogDataGrid.Items.Count))
                {
                    e.Handled = true;
                    return;
                }

                // The column index is captured before the current item moves, so the same column
                // is edited in the new row.
                var columnIndex = XcdgLogDataGrid.CurrentColumn.Index;
                if (!XcdgLogDataGrid.Items.MoveCurrentToNext())
                {
                    e.Handled = true;
                    return;
                }

                MoveToNextOrPreviousRow(columnIndex);
                e.Handled = true;
            }

            else if (e.Key == Key.Up)
            {
                // This condition is false only when both drop-downs are open, so Up moves rows in
                // every other case.
                if (!CbxPrimarySpeciesCode.IsDropDownOpen || !CbxPrimaryProductCode.IsDropDownOpen)
                {
                    if ((XcdgLogDataGrid.CurrentItem == null) || (XcdgLogDataGrid.SelectedIndex == 0))
                    {
                        e.Handled = true;
                        return;
                    }

                    var columnIndex = XcdgLogDataGrid.CurrentColumn.Index;
                    if (!XcdgLogDataGrid.Items.MoveCurrentToPrevious())
                    {
                        e.Handled = true;
                        return;
                    }

                    MoveToNextOrPreviousRow(columnIndex);
                    e.Handled = true;
                }
            }
        }

        private void MoveToNextEditableCell()
        {
            var checkAddNewLog = false;
            var currentCell = XcdgLogDataGrid.CurrentColumn.Index;
            var nextCell = currentCell + 1;

            // Going past the last visible column wraps to column 0 and marks that the row should
            // advance as well.
            if (XcdgLogDataGrid.CurrentColumn.IsLastVisible)
            {
                nextCell = 0;
                checkAddNewLog = true;
            }

            //Loop thru cells until find an enabled control
            while (XcdgLogDataGrid.Columns[nextCell].ReadOnly)
            {
                // Read-only columns are skipped with wrap-around. For example, with columns 0 and
                // 1 read-only, a wrap to 0 ends on column 2.
                nextCell++;
                if (nextCell >= XcdgLogDataGrid.Columns.Count) nextCell = 0;
            }

            XcdgLogDataGrid.CurrentColumn = XcdgLogDataGrid.Columns[nextCell];

            if (checkAddNewLog)
            {
                if ((XcdgLogDataGrid.CurrentItem != null) && XcdgLogDataGrid.SelectedIndex + 1 == XcdgLogDataGrid.Items.Count)
                {
                    // On the last row, an "AddNewLog" message goes to the "DestinationDataEntryVm"
                    // token and nothing more happens here.
                    Messenger.Default.Send(new IxrerexMessage("AddNewLog", null), "DestinationDataEntryVm");
                    return;
                }

                // On any other row, the next row becomes current and the chosen column is opened
                // for editing there.
                if (XcdgLogDataGrid.Items.MoveCurrentToNext())
                {
                    MoveToNextOrPreviousRow(nextCell);
                }
            }
        }

        private void MoveToPreviousEditableCell()
        {
            int previousCell;
            var currentCell = XcdgLogDataGrid.CurrentColumn.Index;

            if (XcdgLogDataGrid.CurrentColumn.IsFirstVisible)
            {
                // Going back from the first visible column wraps to the last index, for example 5
                // with 6 columns. A backward move never changes the row.
                previousCell = XcdgLogDataGrid.Columns.Count - 1;
            }
            else
            {
                previousCell = currentCell - 1;
            }

            //Loop thru cells until find an enabled control
            while (XcdgLogDataGrid.Columns[previousCell].ReadOnly)
            {
                previousCell--;
                if (previousCell < 0) previousCell = XcdgLogDataGrid.Columns.Count - 1;
            }
            XcdgLogDataGrid.CurrentColumn = XcdgLogDataGrid.Columns[previousCell];
        }

        private void MoveToNextOrPreviousRow(int columnIndex)
        {
            XcdgLogDataGrid.SelectedItem = XcdgLogDataGrid.CurrentItem;

            // Scrolling is queued at ApplicationIdle on the calling thread's dispatcher, which is
            // the UI thread for these handlers.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new Action(() => XcdgLogDataGrid.BringItemIntoView(XcdgLogDataGrid.CurrentItem)));

            // A background task polls because the row container may not exist until scrolling has
            // realized the row.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(150); //Give some time for scrolling

                var cellController = false;
                while (!cellController)
                {
                    // Each attempt runs synchronously on the grid's UI thread. It returns false
                    // while the row container or cell is missing, so the loop retries every 300 ms
                    // until the cell enters edit mode.
                    cellController = (bool)XcdgLogDataGrid.Dispatcher.Invoke(new Func<bool>(() =>
                    {
                        var dataRow = XcdgLogDataGrid.GetContainerFromItem(XcdgLogDataGrid.CurrentItem as ScaleLog) as DataRow;
                        if (dataRow == null) return false;

                        var cellToEdit = dataRow.Cells[columnIndex];
                        if (cellToEdit == null) return false;

                        cellToEdit.BeginEdit(); //Once cell is in edit mode need a trigger for focus

                        // Inside the Invoke callback this is the UI dispatcher, so focus returns
                        // to the grid at Background priority after editing starts.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() => XcdgLogDataGrid.Focus()));

                        return true;
                    }));

                    Thread.Sleep(300); //Give time to catch up
                }
            });
        }

        private void RowContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // While the grid is enabled, the right-clicked row becomes both the selected item and
            // the current item before its context menu shows.
            if (XcdgLogDataGrid.IsEnabled)
            {
                XcdgLogDataGrid.SelectedItem = (((DataRow)sender).DataContext as ScaleLog);
                XcdgLogDataGrid.CurrentItem = (((DataRow)sender).DataContext as ScaleLog);
            }
        }
    }
}
