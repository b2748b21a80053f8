// Stand-in for the ReportViewer control's ReportDataSource (Microsoft.Reporting.WinForms), written for this project
// from the program's own calls. It only holds a data set name and its data.
namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// The data of the report data set named Name.
    /// </summary>
    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }
}
