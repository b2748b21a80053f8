// Stand-in for the ReportViewer control's ReportParameter (Microsoft.Reporting.WinForms), written for this project
// from the program's own calls. It only holds a parameter's name and values.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A report parameter and its values.
    /// </summary>
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; private set; }
        public IList<string> Values { get; private set; }
    }
}
