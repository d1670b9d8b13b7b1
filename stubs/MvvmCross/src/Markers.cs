// Stand-in for MvvmCross (working replacement), written from its callers in this repo. 005 imports these
// namespaces but uses nothing from them; C# has no empty namespace, so each holds one internal marker.
namespace MvvmCross.Views
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace MvvmCross.Logging
{
    internal sealed class NamespaceMarker
    {
    }
}

namespace MvvmCross.Binding.Attributes
{
    internal sealed class NamespaceMarker
    {
    }
}
