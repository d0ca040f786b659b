// Stand-in for the maker's timer settings.
using System;

namespace Braroro.Elvovia.TC.Libs.Abstractions.Config
{
    public class TimerOptions
    {
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Gives the start of the interval that ends at now; false when the interval is not positive.
        /// </summary>
        public bool TryGetExpiration(DateTime now, out DateTime expiration)
        {
            expiration = now - this.Interval;
            return this.Interval > TimeSpan.Zero;
        }
    }
}
