/*
 * Opens an email composer for a Xamarin.Essentials EmailMessage and awaits the result.
 */
using System.Net.Mail;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IEmailService
    {
        Task ComposeAsync(EmailMessage message);
    }
}
