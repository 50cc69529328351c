namespace PRIBEZA.App.Managers.Deductions.Upload
{
    /// <summary>
    /// The summary reports of the uploads to the tax return.
    /// </summary>
    public class SaveReportManager
    {
        static SaveReportManager _instance;

        public static SaveReportManager Instance => _instance ??= new SaveReportManager();
    }
}
