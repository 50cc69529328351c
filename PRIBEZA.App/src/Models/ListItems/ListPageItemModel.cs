/*
 * View model for one entry on a list page: a primary and a secondary text/icon item with tap
 * commands, filter tags, and flags for authentication, internet need and an external-link label.
 * Only IsAvailable raises a change notification through BaseModel, so bound views follow it when
 * it flips; changes to the other properties are not announced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Models.ListItems
{
    public class ListPageItemModel : BaseModel
    {
        bool _isAvailable = true;

        public ListPageItemModel()
        {
        }

        public TextIconItem Primary { get; set; }

        public TextIconItem Secondary { get; set; }

        public List<String> FilterTags { get; set; }

        public bool ShowExternalLinkLabel { get; set; }

        public bool AuthenticateRequired { get; set; }

        public bool InternetRequired { get; set; }

        public bool IsAvailable
        {
            get => _isAvailable;
            // Starts true; the notification fires only on a real change, so setting the same value
            // twice raises nothing.
            set
            {
                if (_isAvailable != value)
                {
                    _isAvailable = value;
                    TriggerPropertyChanged(nameof(IsAvailable));
                }
            }
        }

        /// <summary>
        /// Text, optional description, icon file name and a command to run on tap; Id is Guid.Empty
        /// until assigned.
        /// </summary>
        public class TextIconItem
        {
            public Guid Id { get; set; }

            public string DescriptionText { get; set; }

            public string Text { get; set; }

            public string IconFileName { get; set; }

            public ICommand TapCommand { get; set; }
        }
    }
}
