/*
 * Shares report HTML as a PDF; the void return gives callers no outcome.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public interface IShareReportService
    {
        void ShareReportAsPDF(string reportHTML);
    }
}
