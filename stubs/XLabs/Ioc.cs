// Stand-in for XLabs.Ioc as the head's Initializer.InitDevice uses it: Resolver.IsSet,
// Resolver.SetResolver (once only), SimpleContainer.Register<T>(Func<IResolver, T>) and
// GetResolver; plus Resolve<T> so a registered service can be had back.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public interface IDependencyContainer
    {
        IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class;
        IResolver GetResolver();
    }

    public class SimpleContainer : IDependencyContainer, IResolver
    {
        readonly Dictionary<Type, Func<IResolver, object>> services = new Dictionary<Type, Func<IResolver, object>>();

        public IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class { services[typeof(T)] = func; return this; }
        public IResolver GetResolver() => this;
        public T Resolve<T>() where T : class => services.TryGetValue(typeof(T), out var f) ? (T)f(this) : null;
    }

    public static class Resolver
    {
        static IResolver current;
        public static bool IsSet => current != null;

        public static void SetResolver(IResolver resolver)
        {
            if (current != null) throw new InvalidOperationException("The resolver has already been set.");
            current = resolver;
        }

        public static T Resolve<T>() where T : class =>
            (current ?? throw new InvalidOperationException("The resolver has not been set.")).Resolve<T>();
    }
}
