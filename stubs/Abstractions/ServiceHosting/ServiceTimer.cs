// Stand-in for the maker's service timer: a thread-pool timer that keeps the options it runs with.
using System;
using System.Threading;
using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting
{
    public class ServiceTimer : IDisposable
    {
        private readonly Timer timer;

        public ServiceTimer(TimerOptions options, TimerCallback callback)
        {
            this.Options = options;
            this.timer = new Timer(callback);
        }

        public TimerOptions Options { get; }

        /// <summary>
        /// Started apart from the constructor, so the first call finds the timer already assigned.
        /// </summary>
        public void Start()
        {
            this.timer.Change(TimeSpan.Zero, this.Options.Interval);
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }
    }
}
