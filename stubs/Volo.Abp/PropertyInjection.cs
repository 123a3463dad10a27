// Stand-in for the host's container integration (Volo.Abp.Autofac, which no package registry
// serves): property injection for the classes that modules register by convention.
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.DependencyInjection;

using Volo.Abp.DependencyInjection;

namespace Volo.Abp
{
    public static class PropertyInjectionApplicationCreationOptionsExtensions
    {
        /// <summary>
        /// Makes the conventional registration of every module create each class with its
        /// constructor's services and then set its public settable properties that the container
        /// can fill.
        /// </summary>
        public static void UsePropertyInjection(this AbpApplicationCreationOptions options)
        {
            var registrars = options.Services.GetConventionalRegistrars();
            registrars[registrars.FindIndex(registrar => registrar is DefaultConventionalRegistrar)] = new PropertyInjectionConventionalRegistrar();
        }
    }

    public class PropertyInjectionConventionalRegistrar : DefaultConventionalRegistrar
    {
        protected override ServiceDescriptor CreateServiceDescriptor(Type implementationType, object serviceKey, Type exposingServiceType, List<ServiceIdentifier> allExposingServiceTypes, ServiceLifetime lifeTime)
        {
            var descriptor = base.CreateServiceDescriptor(implementationType, serviceKey, exposingServiceType, allExposingServiceTypes, lifeTime);
            if (descriptor.ImplementationType == null)
            {
                return descriptor;
            }
            return ServiceDescriptor.Describe(exposingServiceType, provider => CreateInstance(provider, implementationType), lifeTime);
        }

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
