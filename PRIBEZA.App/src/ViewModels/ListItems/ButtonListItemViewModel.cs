/*
 * Holds the style, label text and tap callback for one button row in a list.
 */
using System;

namespace PRIBEZA.App.ViewModels.ListItems
{
    public class ButtonListItemViewModel : ListItemViewModel
    {
        public PRIBEZA.App.Common.ButtonStyle ButtonStyle { get; set; }

        public string Text { get; set; }

        public Action Tapped { get; set; }
    }
}
