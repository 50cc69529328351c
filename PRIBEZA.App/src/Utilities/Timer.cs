namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// A timer that raises Elapsed on a pool thread each interval (in milliseconds) once started.
    /// </summary>
    public class Timer : System.Timers.Timer
    {
        public Timer(double interval) : base(interval)
        {
        }
    }
}
