/*
 * Shows a local RDLC report in a WPF window, fed either by one LoadSummary or by a list of them.
 * The constructor switches the viewer to local processing and hooks its Load and subreport events.
 * On the first Load, the main dataset is bound through a BindingSource, the embedded report
 * definition and the SourceFileName parameter are set, and the report is rendered. Each subreport
 * then asks LocalReportSubreportProcessing for its data, which is picked by report path and by
 * IsSingleLoadReport. The public properties are read only in that Load handler, so they must be
 * set before the viewer loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Ixrerex.Model.Summary;
using Microsoft.Reporting.WinForms;

namespace Ixrerex.View
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : Window, IDisposable
    {
        /// <summary>
        /// Guards setup so it runs once even if the viewer's Load event fires again.
        /// </summary>
        private bool _isReportViewerLoaded;
        private BindingSource _loadSummaryBindingSource;
        private IContainer _components;
        public LoadSummary LoadSummary { get; set; }
        public List<LoadSummary> LoadSummaries { get; set; }
        public string ReportFileName { get; set; }
        public string SourceFileName { get; set; }
        public string RdlcFile { get; set; }
        public string ReportDatasetName { get; set; }

        /// <summary>
        /// If false then load different LoadSummary inside SubReport, viewer is loaded before it sees SubReport,
        /// loading all the LoadSummaries for all loads
        /// </summary>
        public bool IsSingleLoadReport
        {
            get { return _isSingleLoadReport; }
            set { _isSingleLoadReport = value; }
        }

        /// <summary>
        /// Defaults to single-load mode unless the caller turns it off.
        /// </summary>
        private bool _isSingleLoadReport = true;

        public ReportView()
        {
            InitializeComponent();
            ReportViewer.ProcessingMode = ProcessingMode.Local;
            ReportViewer.Load += ReportViewerOnLoad;
            ReportViewer.LocalReport.SubreportProcessing += LocalReportSubreportProcessing;
        }

        private void LocalReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // A subreport with no path gets no data source.
            if (string.IsNullOrEmpty(e.ReportPath))
                return;

            // Filled only in single-load mode; in multi-load mode SubRptLogsGrps and SubRptGrps
            // are given a data source whose value is null.
            List<GroupSummary> groupSummaries = null;
            if (IsSingleLoadReport)
                groupSummaries = LoadSummary.GroupSummaries;

            switch (e.ReportPath)
            {
                case "SubRptLogsGrps":
                    {
                        e.DataSources.Add(new ReportDataSource("SubRptLogsGrpsDataSet", groupSummaries));
                        break;
                    }
                case "SubRptLogs":
                    {
                        // Reads LoadSummary in both modes, so this subreport needs LoadSummary set
                        // even when LoadSummaries drives the main report.
                        var reportLogs = LoadSummary.ReportLogs;
                        e.DataSources.Add(new ReportDataSource("SubRptLogDataSet", reportLogs));
                        break;
                    }
                case "SubRptLoadGrps":
                    {
                        if (IsSingleLoadReport)
                        {
                            e.DataSources.Add(new ReportDataSource("SubRptLoadGrpDataSet", groupSummaries));
                        }
                        else
                        {
                            // The first value of the first subreport parameter is the load number;
                            // a value of "3" selects the first entry with LoadNo 3, and if none
                            // matches no data source is added.
                            int loadNo = int.Parse(e.Parameters[0].Values[0]);
                            foreach (var loadSummary in LoadSummaries)
                            {
                                if (loadSummary.LoadNo == loadNo)
                                {
                                    groupSummaries = loadSummary.GroupSummaries;
                                    e.DataSources.Add(new ReportDataSource("SubRptLoadGrpDataSet", groupSummaries));
                                    break;
                                }
                            }
                        }
                        break;
                    }
                case "SubRptGrps":
                    {
                        e.DataSources.Add(new ReportDataSource("SubRptGrpsDataSet", groupSummaries));
                        break;
                    }
            }
        }

        private void ReportViewerOnLoad(object sender, EventArgs eventArgs)
        {
            if (!_isReportViewerLoaded)
            {
                if (!string.IsNullOrEmpty(ReportFileName))
                {
                    ReportViewer.LocalReport.DisplayName = ReportFileName;
                }

                // Opens in print layout rather than the normal interactive view.
                ReportViewer.SetDisplayMode(DisplayMode.PrintLayout);
                ReportViewer.ZoomMode = ZoomMode.Percent;

                // The container owns the binding source and is disposed with it.
                _components = new System.ComponentModel.Container();
                ReportDataSource reportDataSource = new ReportDataSource();
                _loadSummaryBindingSource = new BindingSource(_components);

                ((ISupportInitialize)(_loadSummaryBindingSource)).BeginInit();

                // This name must match the dataset name defined in the RDLC file, or the main
                // report finds no data.
                reportDataSource.Name = ReportDatasetName;
                reportDataSource.Value = _loadSummaryBindingSource;

                ReportViewer.LocalReport.DataSources.Add(reportDataSource);
                ReportViewer.LocalReport.ReportEmbeddedResource = RdlcFile;

                ((ISupportInitialize)(_loadSummaryBindingSource)).EndInit();

                // The DataSource is assigned after EndInit: a single LoadSummary in single-load
                // mode, otherwise the whole list.
                if (IsSingleLoadReport)
                {
                    _loadSummaryBindingSource.DataSource = LoadSummary;
                }
                else
                {
                    _loadSummaryBindingSource.DataSource = LoadSummaries;
                }

                // A null or empty SourceFileName becomes an empty string, so the parameter always
                // has a value.
                var sourceFileName = string.IsNullOrEmpty(SourceFileName) ? string.Empty : SourceFileName;
                ReportParameter sourceFileNameParameter = new ReportParameter("SourceFileName", sourceFileName);
                ReportViewer.LocalReport.SetParameters(new ReportParameter[] { sourceFileNameParameter });

                // Rendering triggers the subreport processing events, which read the same
                // properties.
                ReportViewer.RefreshReport();

                // Set only after setup completes, so the next Load event skips all of it.
                _isReportViewerLoaded = true;
            }
        }

        /// <summary>
        /// With disposing false nothing is released, since both fields are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_loadSummaryBindingSource != null)
                    _loadSummaryBindingSource.Dispose();
                if (_components != null)
                    _components.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because Dispose has already released everything.
            GC.SuppressFinalize(this);
        }
    }
}
