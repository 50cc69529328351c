/*
 * Extends INotifyPropertyChanged with a trigger whose property name, when omitted, is filled in by
 * the compiler with the calling member's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PRIBEZA.App.Contracts
{
    public interface IPropertyChanged : INotifyPropertyChanged
    {
        void TriggerPropertyChanged([CallerMemberName] string propertyName = null);
    }
}
