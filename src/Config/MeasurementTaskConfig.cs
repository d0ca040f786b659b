/*
 * Settings holder for the measurement task. Its public setters let the configuration binder fill
 * it, and IMeasurementTaskConfig exposes the same values read-only.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    /// <summary>
    /// Bound from the "MeasurementTaskConfig" settings section.
    /// </summary>
    internal class MeasurementTaskConfig : IMeasurementTaskConfig
    {
        public bool Enabled { get; set; }

        public TimerOptions Timer { get; set; }

        public string VehicleTag { get; set; }

        public string OutcomingQueue { get; set; }
    }
}
