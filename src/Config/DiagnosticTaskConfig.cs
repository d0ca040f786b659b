/*
 * Settings holder for the diagnostic task. Its public setters let the configuration binder fill
 * each property, and consumers read the same values through the get-only IDiagnosticTaskConfig.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    /// <summary>
    /// Bound from the "DiagnosticTaskConfig" settings section.
    /// </summary>
    internal class DiagnosticTaskConfig : IDiagnosticTaskConfig
    {
        public bool Enabled { get; set; }

        public TimerOptions Timer { get; set; }

        public string FileName { get; set; }

        public int ToleranceCheck { get; set; }

        public string OutcomingQueue { get; set; }
    }
}
