// Stand-in for MvvmCross (working replacement), written from its callers in this repo: a small IoC container.
// Singletons (given, lazy or built at once), types built on every resolve, and constructor injection: the public
// constructor with the most parameters that can all be resolved is used. Initialize() makes a fresh container and
// puts it in Mvx.IoCProvider (each call replaces the previous one).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Exceptions;

namespace MvvmCross.IoC
{
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public MvxIoCProvider()
        {
            RegisterSingleton<IMvxIoCProvider>(this);
        }

        public static IMvxIoCProvider Initialize()
        {
            // Each call here builds a new container and replaces Mvx.IoCProvider, so earlier
            // registrations are lost. MvvmCross instead returns the existing instance when one is
            // already set.
            var provider = new MvxIoCProvider();
            Mvx.IoCProvider = provider;
            return provider;
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _resolvers.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryResolve(type, out var resolved))
            {
                throw new MvxException($"Failed to resolve type {type.FullName}");
            }
            return resolved;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = (T)value;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_lock)
            {
                _resolvers.TryGetValue(type, out resolver);
            }
            resolved = resolver?.Invoke();
            return resolver != null;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                {
                    var arguments = parameters
                        .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                        .ToArray();
                    return constructor.Invoke(arguments);
                }
            }
            throw new MvxException($"Failed to construct {type.FullName}: no public constructor whose parameters can all be resolved");
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            Register(typeof(TInterface), () => theObject);
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
        {
            Register(typeof(TInterface), Lazy(() => theConstructor()));
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            Register(typeof(TInterface), Lazy(() => IoCConstruct(typeof(TType))));
        }

        public TInterface ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            var instance = (TInterface)IoCConstruct(typeof(TType));
            RegisterSingleton(instance);
            return instance;
        }

        public void RegisterType<TInterface, TToConstruct>() where TInterface : class where TToConstruct : class, TInterface
        {
            Register(typeof(TInterface), () => IoCConstruct(typeof(TToConstruct)));
        }

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            Register(typeof(TInterface), () => constructor());
        }

        private void Register(Type type, Func<object> resolver)
        {
            lock (_lock)
            {
                _resolvers[type] = resolver;
            }
        }

        // Built once, on the first resolve; a failed build is tried again on the next resolve.
        private Func<object> Lazy(Func<object> build)
        {
            object instance = null;
            var gate = new object();
            return () =>
            {
                lock (gate)
                {
                    // A singleton whose build resolves itself recurses here without end, because
                    // the lock is reentrant on the same thread. MvvmCross by default detects such
                    // circular references and throws.
                    return instance ??= build();
                }
            };
        }
    }
}
