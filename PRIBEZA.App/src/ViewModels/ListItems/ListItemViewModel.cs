/*
 * Is the base class for list rows, giving them change notification and a ModelData slot for the
 * row's source object. Errors thrown by handlers are logged and do not reach the setter.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.ListItems
{
    public class ListItemViewModel : INotifyPropertyChanged
    {
        public object ModelData { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void TriggerPropertyChanged<T>(Expression<Func<T>> expression)
        {
            // The cast needs a body that accesses a member, such as () => Name, which raises
            // "Name". Any other expression throws InvalidCastException.
            var lambda = (MemberExpression) expression.Body;
            TriggerPropertyChanged(lambda.Member.Name);
        }

        protected void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                // An exception thrown by any subscriber is logged and swallowed here.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }
    }
}
