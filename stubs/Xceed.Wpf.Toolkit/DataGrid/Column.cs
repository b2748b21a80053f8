// Stand-in for the Column of the Xceed WPF toolkit's data grid, written for this project.
namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// A column bound to one property of the row items.
    /// </summary>
    public class Column : ColumnBase
    {
        /// <summary>
        /// The path, from a row item, of the value its cell in this column shows.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The text over the column.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The editor of the column's cells; without one they show their values as plain text.
        /// </summary>
        public CellEditor CellEditor { get; set; }
    }
}
