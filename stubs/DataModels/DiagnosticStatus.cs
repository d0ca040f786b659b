// Stand-in for the maker's data model: one device's diagnostic status.
using System;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class DiagnosticStatus
    {
        public string AssociatedAsset { get; set; }

        public int Status { get; set; }

        public DateTime StatusTime { get; set; }

        public DateTime LastUpdateTime { get; set; }
    }
}
