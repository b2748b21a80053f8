// Stand-in for the DataGridControl of the Xceed WPF toolkit's data grid, written for this project from the
// program's own calls: a small grid with no sorting, grouping or virtualization.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// Shows its items as rows (DataRow) of cells (Cell), one cell per column, under a row of the
    /// column titles. The current item is Items.CurrentItem and the selection follows it both ways;
    /// the current column is the column of the cell last given the keyboard focus, or the one set.
    /// </summary>
    public class DataGridControl : Selector
    {
        /// <summary>
        /// A read-only grid shows every value as plain text.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly",
            typeof(bool), typeof(DataGridControl), new PropertyMetadata(false, (d, e) => ((DataGridControl)d).Refresh()));

        private readonly Grid _titles = new Grid();
        private ColumnBase _currentColumn;
        private Cell _editingCell;

        public DataGridControl()
        {
            Columns.CollectionChanged += OnColumnsChanged;
            IsSynchronizedWithCurrentItem = true;
            // Tab reaches the cell editors, never the grid itself: a grid with no rows has no cell to hand it on to.
            IsTabStop = false;
            Grid.SetIsSharedSizeScope(this, true);

            // The titles stay in place while the rows scroll up and down; both scroll sideways together.
            var titles = new FrameworkElementFactory(typeof(Decorator), "PART_Titles");
            titles.SetValue(DockPanel.DockProperty, Dock.Top);
            var rows = new FrameworkElementFactory(typeof(ScrollViewer));
            rows.SetValue(FocusableProperty, false);
            rows.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            rows.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(titles);
            panel.AppendChild(rows);
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(FocusableProperty, false);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            scrollViewer.AppendChild(panel);
            Template = new ControlTemplate(typeof(DataGridControl)) { VisualTree = scrollViewer };
        }

        public ObservableCollection<ColumnBase> Columns { get; } = new ObservableCollection<ColumnBase>();

        /// <summary>
        /// When true, a grid given no columns makes one read-only column per property of its first item.
        /// </summary>
        public bool AutoCreateColumns { get; set; } = true;

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        /// <summary>
        /// Setting it while the grid holds the keyboard focus moves the focus to the current column's
        /// cell of the new current row.
        /// </summary>
        public object CurrentItem
        {
            get { return Items.CurrentItem; }
            set
            {
                Items.MoveCurrentTo(value);
                if (IsKeyboardFocusWithin)
                {
                    UpdateLayout();
                    BeginEdit();
                }
            }
        }

        /// <summary>
        /// Setting it while the grid holds the keyboard focus moves the focus to that column's cell of
        /// the current row.
        /// </summary>
        public ColumnBase CurrentColumn
        {
            get { return _currentColumn; }
            set
            {
                _currentColumn = value;
                if (IsKeyboardFocusWithin)
                {
                    BeginEdit();
                }
            }
        }

        /// <summary>
        /// True while the cell last edited holds the keyboard focus or a value not yet in its item.
        /// </summary>
        public bool IsBeingEdited
        {
            get { return _editingCell != null && (_editingCell.IsKeyboardFocusWithin || Cell.PendingEdits(_editingCell).Any()); }
        }

        /// <summary>
        /// Edits the current column (the first editable one when none is current) of the current row.
        /// </summary>
        public void BeginEdit()
        {
            var row = GetContainerFromItem(CurrentItem) as DataRow;
            var column = CurrentColumn ?? Columns.FirstOrDefault(c => !c.ReadOnly);
            if (row != null && column != null)
            {
                row.Cells[column.Index].BeginEdit();
            }
        }

        /// <summary>
        /// Pushes what the cell last edited holds and has not yet pushed to its item.
        /// </summary>
        public void EndEdit()
        {
            if (_editingCell == null)
            {
                return;
            }
            foreach (var edit in Cell.PendingEdits(_editingCell).ToList())
            {
                edit.UpdateSource();
            }
        }

        public void BringItemIntoView(object item)
        {
            UpdateLayout();
            (GetContainerFromItem(item) as FrameworkElement)?.BringIntoView();
        }

        /// <summary>
        /// The item's DataRow, or null while it has none.
        /// </summary>
        public DependencyObject GetContainerFromItem(object item)
        {
            return ItemContainerGenerator.ContainerFromItem(item);
        }

        internal void OnCellFocused(Cell cell)
        {
            _editingCell = cell;
            _currentColumn = cell.Column;
            Items.MoveCurrentTo(cell.DataContext);
        }

        /// <summary>
        /// Rebuilds the column titles and the cells of every row.
        /// </summary>
        internal void Refresh()
        {
            DataRow.SetColumns(_titles, Columns.Count);
            _titles.Children.Clear();
            foreach (Column column in Columns)
            {
                var title = new TextBlock { Text = column.Title, FontWeight = FontWeights.Bold, Margin = new Thickness(3, 1, 3, 1) };
                Grid.SetColumn(title, _titles.Children.Count);
                _titles.Children.Add(title);
            }
            foreach (var item in Items)
            {
                (GetContainerFromItem(item) as DataRow)?.Prepare(this);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((Decorator)GetTemplateChild("PART_Titles")).Child = _titles;
            Refresh();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataRow;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataRow();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((DataRow)element).Prepare(this);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            var first = newValue?.Cast<object>().FirstOrDefault();
            if (AutoCreateColumns && Columns.Count == 0 && first != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(first))
                {
                    Columns.Add(new Column { FieldName = property.Name, Title = property.DisplayName, ReadOnly = true });
                }
            }
        }

        /// <summary>
        /// The grid itself given the keyboard focus hands it on to the current cell's editor.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
            {
                BeginEdit();
            }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in Columns)
            {
                column.DataGridControl = this;
            }
            Refresh();
        }
    }
}
