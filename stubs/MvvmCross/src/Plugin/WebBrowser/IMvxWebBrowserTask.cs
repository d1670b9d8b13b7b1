// Stand-in for MvvmCross's WebBrowser plugin, written from its callers in this repo: the interface only; the host
// registers an implementation.
namespace MvvmCross.Plugin.WebBrowser
{
    public interface IMvxWebBrowserTask
    {
        void ShowWebPage(string url);
    }
}
