/*
 * Shows a help window that lists keyboard shortcuts in four grids: File menu, Tools menu, Help
 * menu and log entry. The constructor builds one list of description and shortcut pairs per grid,
 * with all text taken from localized resources, and binds each list as that grid's items source.
 */
using Ixrerex.Model;
using Ixrerex.Properties;
using System.Collections.Generic;
using System.Windows;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for HelpKeyBoardShortCut.xaml
    /// </summary>
    public partial class HelpKeyBoardShortCut : Window
    {
        public HelpKeyBoardShortCut()
        {
            // This must run first, because it creates GridFileMenu and the other named grids;
            // setting ItemsSource before it would dereference null fields.
            InitializeComponent();
            // List order is row order in the grid; both columns come from resources, so they
            // follow the resource culture.
            List<KeyboardShortcut> dataItems = new List<KeyboardShortcut>();
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_CreateANewLoad, ShortCut = Properties.Resources.HotKey_Ctrl_N });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_OpenAnExistingLoad, ShortCut = Properties.Resources.HotKey_Ctrl_O });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_ImportALegacyLoadFile, ShortCut = Properties.Resources.HotKey_Ctrl_I });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_SaveCurrentLoad, ShortCut = Properties.Resources.HotKey_Ctrl_S });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_SaveCurrentLoadAs, ShortCut = Properties.Resources.HotKey_Ctrl_Alt_S });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_CloseCurrentLoad, ShortCut = Properties.Resources.HotKey_Ctrl_W });
            GridFileMenu.ItemsSource = dataItems;

            // A new list is made rather than clearing the old one, because GridFileMenu still
            // holds a reference to the previous list as its items source, and clearing it would
            // change the File grid's data too.
            dataItems = new List<KeyboardShortcut>();
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_ExportTransferFile, ShortCut = Properties.Resources.HotKey_Ctrl_E });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_OpenPreference, ShortCut = Properties.Resources.HotKey_Ctrl_P });
            GridToolsMenu.ItemsSource = dataItems;

            dataItems = new List<KeyboardShortcut>();
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_KeyboardShortcuts, ShortCut = Properties.Resources.HotKey_Ctrl_K });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_ValuesCodesRanges, ShortCut = Properties.Resources.HotKey_Ctrl_R });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.Menu_CullMethodsMeasurements, ShortCut = Properties.Resources.HotKey_Ctrl_M });
            GridHelpMenu.ItemsSource = dataItems;

            dataItems = new List<KeyboardShortcut>();
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.HelpItem_LogData_AddNewLog, ShortCut = Properties.Resources.HotKey_Ctrl_L });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.HelpItem_LogData_GotoLog, ShortCut = Properties.Resources.HotKey_Ctrl_G });
            // This grid mixes Ctrl hotkeys with the context menu's Delete and Insert keys, which
            // come from separate ContextHotKey resources.
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.ContextMenu_DeleteCurrentLog, ShortCut = Properties.Resources.ContextHotKey_Delete });
            dataItems.Add(new KeyboardShortcut { Description = Properties.Resources.ContextMenu_InsertAfterCurrentLog, ShortCut = Properties.Resources.ContextHotKey_Insert });
            // The lists are plain List<T>, which raises no change notifications, so adding items
            // after binding would not update the grids.
            GridLogEntry.ItemsSource = dataItems;
        }
    }
}
