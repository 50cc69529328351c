using System;
using System.Collections.Concurrent;

namespace PRIBEZA.App.Auth.Services
{
    #region Public Classes
    /// <summary>
    /// The one service store shared by Auth, Session and the App: their own containers hand on to this one.
    /// Registering a type again replaces the earlier registration; resolving an unregistered type returns null.
    /// </summary>
    public static class ServiceContainer
    {
        #region Fields
        private static readonly ConcurrentDictionary<Type, Func<object>> _registrations = new ConcurrentDictionary<Type, Func<object>>();
        #endregion

        #region Methods
        /// <summary>
        /// Prepares the container. Registrations made earlier are kept, so each part may call it.
        /// </summary>
        public static void Setup()
        {
        }

        /// <summary>
        /// Registers an implementation that is created anew on each resolve.
        /// </summary>
        public static void Register<TInterface, TImplementation>() where TImplementation : TInterface, new()
        {
            _registrations[typeof(TInterface)] = () => new TImplementation();
        }

        /// <summary>
        /// Registers an instance that every resolve returns.
        /// </summary>
        public static void RegisterSingleton<T>(T instance)
        {
            _registrations[typeof(T)] = () => instance;
        }

        /// <summary>
        /// Registers a factory that is called on the first resolve; later resolves return the same instance.
        /// </summary>
        public static void RegisterSingleton<T>(Func<T> factory)
        {
            var instance = new Lazy<T>(factory);
            _registrations[typeof(T)] = () => instance.Value;
        }

        /// <summary>
        /// Returns the registered service, or null (default) when nothing is registered for T.
        /// </summary>
        public static T Resolve<T>()
        {
            return _registrations.TryGetValue(typeof(T), out var factory) ? (T)factory() : default;
        }
        #endregion
    }
    #endregion
}
