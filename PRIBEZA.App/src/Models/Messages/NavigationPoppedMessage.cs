/*
 * TinyMessenger message carrying its sender and the page that was popped; Page is fixed at
 * construction.
 */
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.Models.Messages
{
    public class NavigationPoppedMessage : TinyMessageBase
    {
        public Page Page { get;  }

        public NavigationPoppedMessage(object sender, Page page) : base(sender)
        {
            Page = page;
        }
    }
}
