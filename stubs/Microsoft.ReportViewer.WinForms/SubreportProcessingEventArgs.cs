// Stand-in for the ReportViewer control's SubreportProcessingEventArgs (Microsoft.Reporting.WinForms), written for
// this project from the program's own calls. The stand-in renders no subreport, so it never raises the event that
// carries these.
using System;
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A subreport's name and parameters, and the data sources its handler adds.
    /// </summary>
    public class SubreportProcessingEventArgs : EventArgs
    {
        public SubreportProcessingEventArgs(string reportPath, IList<ReportParameter> parameters)
        {
            ReportPath = reportPath;
            Parameters = parameters;
            DataSources = new List<ReportDataSource>();
        }

        public string ReportPath { get; private set; }
        public IList<ReportDataSource> DataSources { get; private set; }
        public IList<ReportParameter> Parameters { get; private set; }
    }
}
