using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PRIBEZA.App.ViewModels
{
    /// <summary>
    /// A form field of a view model: its value with an error text and valid flag. Validate runs
    /// the rules the owner declared for the field's property name. Changing the value clears the
    /// error and tells the owner "{Name}.Value" changed.
    /// </summary>
    public class ValidatableObject<TOwner, TValue> : INotifyPropertyChanged where TOwner : BaseViewModel<TOwner>
    {
        #region Fields

        private readonly TOwner _owner;
        private readonly string _name;
        private TValue _value;
        private TValue _oldValue;
        private bool _isValid = true;
        private string _errorText = string.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The name must be the owner's property that holds this field, as the rules and change
        /// notifications use it.
        /// </summary>
        public ValidatableObject(TOwner owner, string name, TValue initialValue = default)
        {
            _owner = owner;
            _name = name;
            _value = initialValue;
        }

        #endregion Constructors

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting a different value clears the error and notifies the owner; an equal value is
        /// ignored.
        /// </summary>
        public TValue Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<TValue>.Default.Equals(_value, value))
                {
                    return;
                }

                _value = value;
                OnPropertyChanged();
                IsValid = true;
                ErrorText = string.Empty;
                _owner?.TriggerPropertyChanged($"{_name}.{nameof(Value)}");
            }
        }

        /// <summary>
        /// A snapshot of the value kept by the owner, for example to undo edits.
        /// </summary>
        public TValue OldValue
        {
            get => _oldValue;
            set
            {
                _oldValue = value;
                OnPropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                if (_errorText != value)
                {
                    _errorText = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs the owner's rules for this field. The first failing rule's message becomes the
        /// error text; with none failing the field is valid and the text empty.
        /// </summary>
        public bool Validate()
        {
            var errors = _owner.ValidateProperty(_name);
            IsValid = !errors.Any();
            ErrorText = errors.FirstOrDefault() ?? string.Empty;
            return IsValid;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Methods
    }
}
