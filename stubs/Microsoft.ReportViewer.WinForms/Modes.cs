// Stand-in for the ReportViewer control's ProcessingMode, DisplayMode and ZoomMode (Microsoft.Reporting.WinForms),
// written for this project from the program's own calls: only the values it uses. The stand-in's table looks the
// same in every mode.
namespace Microsoft.Reporting.WinForms
{
    public enum ProcessingMode
    {
        Local
    }

    public enum DisplayMode
    {
        PrintLayout
    }

    public enum ZoomMode
    {
        Percent
    }
}
