// Stand-in for the DataRow of the Xceed WPF toolkit's data grid, written for this project.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The container of one item of a DataGridControl: one Cell per column, side by side. Its
    /// DataContext is the item; it is shaded while the item is selected.
    /// </summary>
    public class DataRow : Grid
    {
        public DataRow()
        {
            Background = Brushes.Transparent;
        }

        /// <summary>
        /// The row's cells, in the order of the grid's columns.
        /// </summary>
        public IList<Cell> Cells { get; } = new List<Cell>();

        /// <summary>
        /// Gives a grid (a row, or the grid's title row) one column per grid column; the widths are shared
        /// by every row under the same DataGridControl.
        /// </summary>
        internal static void SetColumns(Grid grid, int count)
        {
            grid.ColumnDefinitions.Clear();
            for (var i = 0; i < count; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Column" + i });
            }
        }

        /// <summary>
        /// Builds the row's cells from the grid's columns.
        /// </summary>
        internal void Prepare(DataGridControl dataGridControl)
        {
            Children.Clear();
            Cells.Clear();
            SetColumns(this, dataGridControl.Columns.Count);
            foreach (Column column in dataGridControl.Columns)
            {
                var cell = new Cell(dataGridControl, column);
                SetColumn(cell, Cells.Count);
                Cells.Add(cell);
                Children.Add(cell);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == Selector.IsSelectedProperty)
            {
                Background = (bool)e.NewValue ? SystemColors.InactiveSelectionHighlightBrush : Brushes.Transparent;
            }
        }
    }
}
