// Stand-in for Xamarin.Essentials (plain device stand-in): prints the mail the phone's mail app would open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var to = message?.To == null ? string.Empty : string.Join(",", message.To);
            Console.Out.WriteLine($"[email] to={to} subject={message?.Subject} body={message?.Body}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }
}
