/*
 * Base for view models: it raises PropertyChanged from a property-access lambda or from the
 * calling member's name, and offers an overridable async initialisation hook that reports true.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.ViewModels
{
    internal class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal void TriggerPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // The cast throws InvalidCastException unless the lambda body is a plain member access
            // such as () => Name.
            var body = (MemberExpression)expression.Body;

            TriggerPropertyChanged(body.Member.Name);
        }

        internal void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual async Task<bool> InitialiseDataAsync() =>
            await Task.Run(
                () =>
                {
                    return true;
                });
    }
}
