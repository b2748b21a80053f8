// Stand-in for the CellEditor of the Xceed WPF toolkit's data grid, written for this project.
using System.Windows;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// The editor a column's cells show. Inside EditTemplate an editor reaches its cell's value through
    /// the inherited attached property Cell.ParentCell: {Binding Path=(xcdg:Cell.ParentCell).Content,
    /// RelativeSource={RelativeSource Self}, Mode=TwoWay}. The template's DataContext is that value.
    /// </summary>
    public class CellEditor
    {
        public DataTemplate EditTemplate { get; set; }
    }
}
