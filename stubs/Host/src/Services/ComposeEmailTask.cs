// Stand-in for the Android device (the host's part): MvvmCross's Email plugin; prints the mail the phone's mail app
// would open.
using MvvmCross.Plugin.Email;

namespace Selnoren.Host.Services
{
    public class ComposeEmailTask : IMvxComposeEmailTask
    {
        public void ComposeEmail(string to, string cc, string subject, string body)
        {
            var copy = string.IsNullOrEmpty(cc) ? string.Empty : $" cc {cc}";
            HostDevice.WriteLine($"[email] to {to}{copy}: {HostDevice.OneLine(subject)} / {HostDevice.OneLine(body)}");
        }
    }
}
