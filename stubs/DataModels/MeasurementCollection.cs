// Stand-in for the maker's data model: the measurements sent as one message.
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class MeasurementCollection
    {
        public MeasurementCollection(List<Measurement> measurements)
        {
            this.Measurements = measurements;
        }

        public List<Measurement> Measurements { get; }
    }
}
