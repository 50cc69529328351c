// Stand-in for Xamarin.Essentials.Email: the composed message is written to the outbox folder and
// its file handed to Platform.UriOpened, as a mail app would be opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum EmailBodyFormat
    {
        PlainText = 0,
        Html = 1
    }

    /// <summary>
    /// A message to compose.
    /// </summary>
    public class EmailMessage
    {
        public EmailMessage()
        {
        }

        public EmailMessage(string subject, string body, params string[] to)
        {
            Subject = subject;
            Body = body;
            To = new List<string>(to ?? new string[0]);
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public EmailBodyFormat BodyFormat { get; set; }

        public List<string> To { get; set; } = new List<string>();

        public List<string> Cc { get; set; } = new List<string>();

        public List<string> Bcc { get; set; } = new List<string>();
    }

    /// <summary>
    /// Opens the mail composer.
    /// </summary>
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var path = Path.Combine(Platform.EnsureDirectory("outbox"), DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml");
            File.WriteAllText(path,
                $"To: {string.Join(", ", message.To ?? new List<string>())}\n" +
                $"Cc: {string.Join(", ", message.Cc ?? new List<string>())}\n" +
                $"Bcc: {string.Join(", ", message.Bcc ?? new List<string>())}\n" +
                $"Subject: {message.Subject}\n" +
                $"Content-Type: {(message.BodyFormat == EmailBodyFormat.Html ? "text/html" : "text/plain")}\n\n" +
                message.Body);
            Platform.OpenUri(new Uri(path));
            return Task.CompletedTask;
        }
    }
}
