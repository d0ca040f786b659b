// Stand-in for the maker's data model: the samples measured for one asset.
using System;
using System.Collections.Generic;
using Braroro.Elvovia.TC.Libs.Abstractions.Elvovia;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class Measurement
    {
        public string AssociatedAsset { get; set; }

        public DateTime MeasurementTime { get; set; }

        public MeasurementType Type { get; set; }

        public List<Sample> Samples { get; set; }
    }
}
