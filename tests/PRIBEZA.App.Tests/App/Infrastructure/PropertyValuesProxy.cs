using System.Collections.Generic;
using System.Reflection;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// Stands in for a read-only service interface: each property getter answers the value set
    /// for that property's name, or the type's default.
    /// </summary>
    public class PropertyValuesProxy : DispatchProxy
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Creates a T whose properties answer the given values.
        /// </summary>
        public static T Create<T>(Dictionary<string, object> values)
        {
            var service = Create<T, PropertyValuesProxy>();
            foreach (var value in values)
            {
                ((PropertyValuesProxy)(object)service).Values[value.Key] = value.Value;
            }

            return service;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var name = targetMethod.Name.StartsWith("get_") ? targetMethod.Name.Substring(4) : targetMethod.Name;
            if (Values.TryGetValue(name, out var value))
            {
                return value;
            }

            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void)
                ? System.Activator.CreateInstance(targetMethod.ReturnType)
                : null;
        }
    }
}
