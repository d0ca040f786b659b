/*
 * Registers the adapter's three configuration bindings and its two timer-driven hosted tasks with
 * the shared dependency container. Program passes the singleton Instance of this factory to the
 * service host at startup.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Config;
using Braroro.Elvovia.TC.Omnia.InstationAdapter.Tasks;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter
{
    internal class DependencyFactory : DependencyFactoryBase<DependencyFactory>
    {
        /// <inheritdoc />
        protected override void OnInitialize()
        {
            this.RegisterConfig<IDiagnosticTaskConfig, DiagnosticTaskConfig>();
            this.RegisterConfig<IMeasurementTaskConfig, MeasurementTaskConfig>();
            this.RegisterConfig<IServiceConfig, ServiceConfig>();
            this.RegisterService<DiagnosticTask>();
            this.RegisterService<MeasurementTask>();
        }
    }
}
