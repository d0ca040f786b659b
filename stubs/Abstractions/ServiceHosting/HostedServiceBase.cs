// Stand-in for the maker's hosted-service base: a background service driven by a timer.
using System.Threading;
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Libs.Abstractions.Config;
using Microsoft.Extensions.Hosting;

namespace Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting
{
    public abstract class HostedServiceBase : BackgroundService
    {
        protected ServiceTimer timer;

        /// <summary>
        /// Calls OnTimerElapsed at once and then every options.Interval, until the host stops.
        /// </summary>
        protected void StartTimer(TimerOptions options)
        {
            this.timer = new ServiceTimer(options, this.OnTimerElapsed);
            this.timer.Start();
        }

        protected abstract void OnTimerElapsed(object state);

        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            this.timer?.Dispose();
            await base.StopAsync(cancellationToken);
        }
    }
}
