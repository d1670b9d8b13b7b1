// Stand-in for the Android device (the host's part): MvvmCross's WebBrowser plugin; prints the page the phone's
// browser would open.
using MvvmCross.Plugin.WebBrowser;

namespace Selnoren.Host.Services
{
    public class WebBrowserTask : IMvxWebBrowserTask
    {
        public void ShowWebPage(string url)
        {
            HostDevice.WriteLine($"[browser] {url}");
        }
    }
}
