/*
 * Extends TitleValueItem with string values by adding a settable Description; the constructor does
 * nothing.
 */
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.AgentDetails
{
    public class ActivityStatementItem : TitleValueItem<string>
    {
        public string Description { get; set; }

        public ActivityStatementItem()
        {

        }
    }
}
