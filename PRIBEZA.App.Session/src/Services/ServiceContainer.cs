using System;

namespace PRIBEZA.App.Session.Services
{
    /// <summary>
    /// Session's view of the one service store, which Auth's ServiceContainer holds.
    /// </summary>
    internal static class ServiceContainer
    {
        #region Methods
        internal static void RegisterSingleton<T>(T instance) => Auth.Services.ServiceContainer.RegisterSingleton<T>(instance);

        internal static void RegisterSingleton<T>(Func<T> factory) => Auth.Services.ServiceContainer.RegisterSingleton<T>(factory);

        /// <summary>
        /// The registered service, or null when nothing is registered for T.
        /// </summary>
        internal static T Resolve<T>() => Auth.Services.ServiceContainer.Resolve<T>();
        #endregion
    }
}
