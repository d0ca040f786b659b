// Stand-in for the maker's dependency-injection library: collects a service's registrations,
// which ServiceProgram applies to the host's service collection.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Braroro.Elvovia.Libs.DependencyInjection
{
    public abstract class DependencyFactoryBase<T> where T : DependencyFactoryBase<T>, new()
    {
        private readonly List<Action<IServiceCollection>> registrations = new List<Action<IServiceCollection>>();

        public static T Instance { get; } = Create();

        protected abstract void OnInitialize();

        /// <summary>
        /// Binds the settings section named after TConfig and registers it as a singleton TInterface.
        /// </summary>
        protected void RegisterConfig<TInterface, TConfig>() where TInterface : class where TConfig : TInterface
        {
            this.registrations.Add(services => services.AddSingleton<TInterface>(provider =>
                provider.GetRequiredService<IConfiguration>().GetSection(typeof(TConfig).Name).Get<TConfig>()));
        }

        protected void RegisterService<TService>() where TService : class, IHostedService
        {
            this.registrations.Add(services => services.AddHostedService<TService>());
        }

        public void Apply(IServiceCollection services)
        {
            foreach (Action<IServiceCollection> registration in this.registrations)
            {
                registration(services);
            }
        }

        private static T Create()
        {
            T factory = new T();
            factory.OnInitialize();
            return factory;
        }
    }
}
