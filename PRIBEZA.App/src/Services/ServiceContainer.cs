using System;

namespace PRIBEZA.App.Services
{
    #region Public Classes
    /// <summary>
    /// The App's service container. It hands on to the store shared with Auth and Session, so a
    /// service registered by any part resolves in all of them.
    /// </summary>
    public static class ServiceContainer
    {
        #region Methods
        /// <summary>
        /// Prepares the shared store.
        /// </summary>
        public static void Setup()
        {
            Auth.Services.ServiceContainer.Setup();
        }

        /// <summary>
        /// Registers an implementation that is created anew on each resolve.
        /// </summary>
        public static void Register<TInterface, TImplementation>() where TImplementation : TInterface, new()
        {
            Auth.Services.ServiceContainer.Register<TInterface, TImplementation>();
        }

        /// <summary>
        /// Registers an instance that every resolve returns, replacing any earlier registration.
        /// </summary>
        public static void RegisterSingleton<T>(T instance)
        {
            Auth.Services.ServiceContainer.RegisterSingleton(instance);
        }

        /// <summary>
        /// Registers a factory called on the first resolve; later resolves return the same instance.
        /// </summary>
        public static void RegisterSingleton<T>(Func<T> factory)
        {
            Auth.Services.ServiceContainer.RegisterSingleton(factory);
        }

        /// <summary>
        /// Returns the registered service, or null when nothing is registered for T.
        /// </summary>
        public static T Resolve<T>()
        {
            return Auth.Services.ServiceContainer.Resolve<T>();
        }
        #endregion
    }
    #endregion
}
