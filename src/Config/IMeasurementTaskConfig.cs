using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    internal interface IMeasurementTaskConfig
    {
        bool Enabled { get; }

        TimerOptions Timer { get; }

        /// <summary>
        /// The tag of every sample's data source.
        /// </summary>
        string VehicleTag { get; }

        string OutcomingQueue { get; }
    }
}
