// Stand-in for the maker's service chassis: a generic host with the settings, the broker, the
// status map and the factory's registrations.
using System;
using System.Threading.Tasks;
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Braroro.Elvovia.TC.Libs.MicroserviceChassis
{
    public static class ServiceProgram
    {
        /// <summary>
        /// Runs the service until Ctrl+C or SIGTERM.
        /// </summary>
        public static async Task Main<T>(DependencyFactoryBase<T> factory) where T : DependencyFactoryBase<T>, new()
        {
            using IHost host = CreateHost(factory);
            await host.RunAsync();
        }

        /// <summary>
        /// appsettings.json is read beside the program, so it is found from any working folder;
        /// environment variables and the given command-line style arguments override it.
        /// </summary>
        public static IHost CreateHost<T>(DependencyFactoryBase<T> factory, params string[] args) where T : DependencyFactoryBase<T>, new()
        {
            HostApplicationBuilder builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Services.AddTransient<IMessageBroker, FileMessageBroker>();
            builder.Services.AddSingleton<IStatusMap, ConfigStatusMap>();
            factory.Apply(builder.Services);
            return builder.Build();
        }
    }
}
