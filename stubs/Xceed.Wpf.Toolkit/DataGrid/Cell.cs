// Stand-in for the Cell of the Xceed WPF toolkit's data grid, written for this project.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// One column's value of a row item. Content is bound to the item's FieldName, two-way where the
    /// cell is editable, and shown through the column's CellEditor.EditTemplate; a cell of a read-only
    /// column or grid, or of a column without an editor, shows it as plain text.
    /// </summary>
    public class Cell : ContentControl
    {
        /// <summary>
        /// Set by every cell on itself and inherited by its editor, which binds to (Cell.ParentCell).Content.
        /// </summary>
        public static readonly DependencyProperty ParentCellProperty = DependencyProperty.RegisterAttached("ParentCell",
            typeof(Cell), typeof(Cell), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly DataGridControl _dataGridControl;

        internal Cell(DataGridControl dataGridControl, Column column)
        {
            _dataGridControl = dataGridControl;
            Column = column;
            Focusable = false;
            Margin = new Thickness(3, 1, 3, 1);
            SetParentCell(this, this);

            var editable = !dataGridControl.ReadOnly && !column.ReadOnly && column.CellEditor != null &&
                           column.CellEditor.EditTemplate != null;
            ContentTemplate = editable ? column.CellEditor.EditTemplate : null;
            SetBinding(ContentProperty, new Binding(column.FieldName) { Mode = editable ? BindingMode.TwoWay : BindingMode.OneWay, ValidatesOnDataErrors = true });
        }

        internal Column Column { get; }

        public static Cell GetParentCell(DependencyObject element)
        {
            return (Cell)element.GetValue(ParentCellProperty);
        }

        public static void SetParentCell(DependencyObject element, Cell value)
        {
            element.SetValue(ParentCellProperty, value);
        }

        /// <summary>
        /// Gives the keyboard focus to the cell's editor, unless it holds it already, which makes the cell
        /// the grid's current one. A cell shown as plain text has no editor and is left as it is.
        /// </summary>
        public void BeginEdit()
        {
            if (!IsKeyboardFocusWithin)
            {
                FirstFocusable(this)?.Focus();
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            _dataGridControl.OnCellFocused(this);
        }

        /// <summary>
        /// The bindings in this cell, its editor included, holding a value not yet pushed to their source
        /// (a TextBox pushes its Text only when it loses focus).
        /// </summary>
        internal static IEnumerable<BindingExpressionBase> PendingEdits(DependencyObject element)
        {
            var edits = element.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Select(field => field.GetValue(null)).OfType<DependencyProperty>()
                .Select(property => BindingOperations.GetBindingExpressionBase(element, property))
                .Where(binding => binding != null && binding.IsDirty);
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                edits = edits.Concat(PendingEdits(VisualTreeHelper.GetChild(element, i)));
            }
            return edits;
        }

        private static UIElement FirstFocusable(DependencyObject element)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var focusable = child as UIElement;
                if (focusable == null || !focusable.Focusable)
                {
                    focusable = FirstFocusable(child);
                }
                if (focusable != null)
                {
                    return focusable;
                }
            }
            return null;
        }
    }
}
