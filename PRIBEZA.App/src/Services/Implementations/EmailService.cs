/*
 * Opens the platform email composer for a message through Xamarin.Essentials Email.
 */
using System.Threading.Tasks;

using Xamarin.Essentials;

using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Services.Implementations
{
    class EmailService : IEmailService
    {
        public Task ComposeAsync(EmailMessage message) => Email.ComposeAsync(message);
    }
}
