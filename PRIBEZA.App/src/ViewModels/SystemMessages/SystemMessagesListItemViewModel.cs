/*
 * Holds the title, description, button label and command for one row of the system message list,
 * each as a property that notifies bound views when changed. Rows are built with object
 * initialisers, so each property set to a non-null value raises one notice, and any text left
 * unset stays null.
 */
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using System.Windows.Input;

namespace PRIBEZA.App.ViewModels.SystemMessages
{
    /// <summary>
    /// One row in the system messages list. A row with no Command or Action shows only its text;
    /// setters raise change notices only when the value differs.
    /// </summary>
    public class SystemMessagesListItemViewModel : BaseViewModel<SystemMessagesListItemViewModel>
    {
        private string _title;
        private string _description;
        private string _action;
        private ICommand _command;

        public string Title 
        { 
            get 
            { 
                return _title; 
            } 
            set
            { 
                // String inequality compares contents, so assigning equal text from a different
                // string instance raises no notice.
                if (_title != value) 
                { 
                    _title = value; 
                    TriggerPropertyChanged(nameof(Title)); 
                } 
            }
        }
        public string Description 
        { 
            get 
            { 
                return _description; 
            } 
            set
            { 
                if (_description != value) 
                { 
                    _description = value; 
                    TriggerPropertyChanged(nameof(Description)); 
                } 
            }
        }
        public string Action 
        { 
            get 
            { 
                return _action; 
            } 
            set
            { 
                if (_action != value) 
                { 
                    _action = value; 
                    TriggerPropertyChanged(nameof(Action)); 
                } 
            }
        }
        public ICommand Command 
        { 
            get 
            { 
                return _command; 
            } 
            set
            { 
                // Commands are compared by reference, so assigning a new Command instance always
                // notifies, even if it does the same work.
                if (_command != value) 
                { 
                    _command = value; 
                    TriggerPropertyChanged(nameof(Command)); 
                } 
            }
        }
    }
}
