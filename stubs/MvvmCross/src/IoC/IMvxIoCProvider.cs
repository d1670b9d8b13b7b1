// Stand-in for MvvmCross (working replacement), written from its callers in this repo: the IoC container's
// interface.
using System;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Only part of the MvvmCross interface is declared here; CallbackWhenRegistered and
    /// CreateChildContainer, for example, are absent.
    /// </summary>
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool TryResolve(Type type, out object resolved);

        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);

        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        TInterface ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TInterface, TToConstruct>() where TInterface : class where TToConstruct : class, TInterface;
        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;
    }
}
