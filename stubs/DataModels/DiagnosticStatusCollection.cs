// Stand-in for the maker's data model: the statuses sent as one message.
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class DiagnosticStatusCollection
    {
        public DiagnosticStatusCollection(List<DiagnosticStatus> diagnosticStatuses)
        {
            this.DiagnosticStatuses = diagnosticStatuses;
        }

        public List<DiagnosticStatus> DiagnosticStatuses { get; }
    }
}
