/*
 * TinyMessenger message with no payload beyond its sender; publishing it is the whole signal.
 */
using TinyMessenger;
using PRIBEZA.App.Auth;

namespace PRIBEZA.App.Models.Messages
{
    public class UpdateDatabaseRepositoriesMessage : TinyMessageBase
    {
        public UpdateDatabaseRepositoriesMessage(object sender) : base(sender)
        {

        }
    }
}
