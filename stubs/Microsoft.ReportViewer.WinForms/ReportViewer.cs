// Stand-in for the Windows Forms ReportViewer control (Microsoft.Reporting.WinForms), written for this project from
// the program's own calls. It does not lay out or render an RDLC report and raises no SubreportProcessing: it shows
// the rows of the main data source in a plain read-only table.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Shows the rows of the report's main (first) data source in a read-only table, or a message when the program
    /// holds no embedded report of the name in LocalReport.ReportEmbeddedResource.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private readonly Label _message = new Label { Dock = DockStyle.Fill, Visible = false };
        private readonly DataGridView _table = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false
        };

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            Controls.Add(_table);
            Controls.Add(_message);
        }

        public ProcessingMode ProcessingMode { get; set; }
        public LocalReport LocalReport { get; private set; }
        public ZoomMode ZoomMode { get; set; }

        /// <summary>
        /// The stand-in has one display, the table, whatever the mode.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode)
        {
        }

        /// <summary>
        /// One column per public property of the main data source's items, one row per item.
        /// </summary>
        public void RefreshReport()
        {
            var name = LocalReport.ReportEmbeddedResource;
            var isEmbedded = AppDomain.CurrentDomain.GetAssemblies()
                .Any(assembly => !assembly.IsDynamic && assembly.GetManifestResourceNames().Contains(name));
            if (!isEmbedded)
            {
                _message.Text = string.Format("The report definition \"{0}\" is not embedded in the program.", name);
                _message.Visible = true;
                _table.Visible = false;
                return;
            }

            _message.Visible = false;
            _table.Visible = true;
            _table.DataSource = new BindingSource { DataSource = LocalReport.DataSources[0].Value };
        }
    }
}
