// Stand-in for the platform library's module registration.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace ServiceRegister
{
    /// <summary>Marks the entry type of a module that a host loads.</summary>
    public interface IModule;

    /// <summary>Registers the class as one singleton for every interface it implements.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SingletonServiceAttribute(bool registerSelf) : Attribute
    {
        public bool RegisterSelf { get; } = registerSelf;
    }

    public static class ModuleServiceCollectionExtensions
    {
        /// <summary>Registers each [SingletonService] class of the module's assembly.</summary>
        public static IServiceCollection AddModule<TModule>(this IServiceCollection services) where TModule : IModule
        {
            foreach (var type in typeof(TModule).Assembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<SingletonServiceAttribute>();
                if (attribute == null || type.IsAbstract)
                {
                    continue;
                }

                services.AddSingleton(type);
                foreach (var contract in type.GetInterfaces())
                {
                    services.AddSingleton(contract, provider => provider.GetRequiredService(type));
                }
            }

            return services;
        }
    }
}
