namespace PRIBEZA.App.Models.Deductions.Cloud
{
    /// <summary>
    /// The outcome of connecting to the cloud account.
    /// </summary>
    public class CloudConnectionResponseModel : CloudResponseModel
    {
    }
}
