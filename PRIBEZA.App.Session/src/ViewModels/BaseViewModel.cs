/*
 * Raises PropertyChanged for view models, naming the property by the calling member or by a lambda
 * such as () => Title.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PRIBEZA.App.Session.ViewModels
{
    internal class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal void TriggerPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // The cast throws if the lambda body is not a member access, such as () => a + b.
            var e = (MemberExpression)expression.Body;
            TriggerPropertyChanged(e.Member.Name);
        }

        /// <summary>
        /// Called without an argument from a property setter, the compiler supplies that property's
        /// name.
        /// </summary>
        internal void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
