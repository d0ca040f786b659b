using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    internal interface IDiagnosticTaskConfig
    {
        bool Enabled { get; }

        TimerOptions Timer { get; }

        /// <summary>
        /// Part of the status file's path, matched by substring.
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// How many seconds old the status file may be and still count as OK.
        /// </summary>
        int ToleranceCheck { get; }

        string OutcomingQueue { get; }
    }
}
