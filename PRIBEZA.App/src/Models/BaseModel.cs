using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A model that tells bindings when its properties change.
    /// </summary>
    public abstract class BaseModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property, by default the calling one.
        /// </summary>
        public void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
