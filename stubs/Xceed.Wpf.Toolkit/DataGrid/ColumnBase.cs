// Stand-in for the ColumnBase of the Xceed WPF toolkit's data grid, written for this project.
using System.Windows;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// A column's place among the grid's columns and whether its cells may be edited.
    /// </summary>
    public abstract class ColumnBase : DependencyObject
    {
        /// <summary>
        /// A read-only column shows its values as plain text; changing it rebuilds the grid's cells.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly",
            typeof(bool), typeof(ColumnBase), new PropertyMetadata(false, OnReadOnlyChanged));

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        /// <summary>
        /// The column's position in DataGridControl.Columns, -1 while it is in no grid.
        /// </summary>
        public int Index
        {
            get { return DataGridControl == null ? -1 : DataGridControl.Columns.IndexOf(this); }
        }

        public bool IsFirstVisible
        {
            get { return Index == 0; }
        }

        public bool IsLastVisible
        {
            get { return DataGridControl != null && Index == DataGridControl.Columns.Count - 1; }
        }

        internal DataGridControl DataGridControl { get; set; }

        private static void OnReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColumnBase)d).DataGridControl?.Refresh();
        }
    }
}
