// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the static entry point
// to the IoC container. MvxIoCProvider.Initialize() sets it.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; internal set; }
    }
}
