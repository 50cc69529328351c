namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Publishes a TickSecondMessage about once a second while it runs.
    /// </summary>
    public interface ITickService
    {
    }
}
