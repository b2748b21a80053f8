// Stand-in for the ReportViewer control's LocalReport (Microsoft.Reporting.WinForms), written for this project from
// the program's own calls. It keeps what it is given; it loads no RDLC and never raises SubreportProcessing.
using System;
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// The report's display name, data sources, parameters and embedded report definition name.
    /// </summary>
    public class LocalReport
    {
        private readonly Dictionary<string, ReportParameter> _parameters = new Dictionary<string, ReportParameter>();

        public LocalReport()
        {
            DataSources = new List<ReportDataSource>();
        }

#pragma warning disable 67 // never raised: the stand-in lays out no report, so it meets no subreport
        public event EventHandler<SubreportProcessingEventArgs> SubreportProcessing;
#pragma warning restore 67

        public string DisplayName { get; set; }
        public IList<ReportDataSource> DataSources { get; private set; }
        public string ReportEmbeddedResource { get; set; }

        /// <summary>
        /// Keeps each parameter under its name, in place of one of that name given before.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters)
                _parameters[parameter.Name] = parameter;
        }
    }
}
