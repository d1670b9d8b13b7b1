// Stand-in for MvvmCross's Email plugin, written from its callers in this repo: the interface only; the host
// registers an implementation.
namespace MvvmCross.Plugin.Email
{
    public interface IMvxComposeEmailTask
    {
        void ComposeEmail(string to, string cc, string subject, string body);
    }
}
