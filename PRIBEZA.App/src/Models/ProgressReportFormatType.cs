/*
 * Progress report format: Percentage (0) or Text (1).
 */
namespace PRIBEZA.App.Models
{
    public enum ProgressReportFormatType
    {
        Percentage,
        Text
    }
}
