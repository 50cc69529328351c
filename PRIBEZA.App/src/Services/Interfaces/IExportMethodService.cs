/*
 * Executes an export request given as a string and returns a string result.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public interface IExportMethodService
    {
        string Execute(string request);
    }
}
