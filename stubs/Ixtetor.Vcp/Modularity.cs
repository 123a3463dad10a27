// Stand-in for the Vcp application framework: dependency registration and module loading,
// handing on to Microsoft.Extensions.DependencyInjection, .Options and .Logging.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

using Ixtetor.Vcp.DependencyInjection;

namespace Ixtetor.Vcp.DependencyInjection
{
    /// <summary>
    /// Marks a class that a module registers as transient.
    /// </summary>
    public interface ITransientDependency
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DependencyAttribute : Attribute
    {
        /// <summary>
        /// Registers the class only for services that have no registration yet.
        /// </summary>
        public bool TryRegister { get; set; }
    }

    public interface IVcpLazyServiceProvider
    {
        T LazyGetRequiredService<T>();

        T LazyGetService<T>(Func<IServiceProvider, object> factory);
    }

    /// <summary>
    /// Resolves each type once and keeps it.
    /// </summary>
    public class VcpLazyServiceProvider : IVcpLazyServiceProvider
    {
        private readonly IServiceProvider serviceProvider;
        private readonly Dictionary<Type, object> cachedServices = new Dictionary<Type, object>();

        public VcpLazyServiceProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public T LazyGetRequiredService<T>()
        {
            return (T)cachedServices.GetOrAdd(typeof(T), () => serviceProvider.GetRequiredService<T>());
        }

        public T LazyGetService<T>(Func<IServiceProvider, object> factory)
        {
            return (T)cachedServices.GetOrAdd(typeof(T), () => serviceProvider.GetService(typeof(T)) ?? factory(serviceProvider));
        }
    }
}

namespace Ixtetor.Vcp.Modularity
{
    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    public abstract class VcpModule
    {
        internal ServiceConfigurationContext ServiceConfigurationContext { get; set; }

        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }

        protected void Configure<TOptions>(Action<TOptions> configureOptions)
            where TOptions : class
        {
            ServiceConfigurationContext.Services.Configure(configureOptions);
        }
    }

    /// <summary>
    /// The host's part: loads a module into a service collection.
    /// </summary>
    public static class VcpModuleServiceCollectionExtensions
    {
        /// <summary>
        /// Registers each ITransientDependency class of the module's assembly, for itself and its
        /// interfaces, then lets the module configure its services.
        /// </summary>
        public static IServiceCollection AddVcpModule<TModule>(this IServiceCollection services)
            where TModule : VcpModule, new()
        {
            services.AddOptions();
            services.AddLogging();
            services.AddTransient<IVcpLazyServiceProvider, VcpLazyServiceProvider>();
            var implementationTypes = typeof(TModule).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(t));
            foreach (var implementationType in implementationTypes)
            {
                var tryRegister = implementationType.GetCustomAttribute<DependencyAttribute>()?.TryRegister == true;
                foreach (var serviceType in implementationType.GetInterfaces().Prepend(implementationType))
                {
                    var descriptor = ServiceDescriptor.Transient(serviceType, provider => CreateInstance(provider, implementationType));
                    if (tryRegister)
                    {
                        services.TryAdd(descriptor);
                    }
                    else
                    {
                        services.Add(descriptor);
                    }
                }
            }
            var context = new ServiceConfigurationContext(services);
            var module = new TModule { ServiceConfigurationContext = context };
            module.ConfigureServices(context);
            return services;
        }

        /// <summary>
        /// Creates the instance with its constructor's services, then sets each public settable
        /// property that the container can fill.
        /// </summary>
        private static object CreateInstance(IServiceProvider provider, Type implementationType)
        {
            var instance = ActivatorUtilities.CreateInstance(provider, implementationType);
            foreach (var property in implementationType.GetProperties().Where(p => p.CanWrite && p.SetMethod.IsPublic))
            {
                var service = provider.GetService(property.PropertyType);
                if (service != null)
                {
                    property.SetValue(instance, service);
                }
            }
            return instance;
        }
    }
}
