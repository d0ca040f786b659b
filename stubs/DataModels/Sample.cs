// Stand-in for the maker's data model: one measured value.
using System;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class Sample
    {
        public int Accuracy { get; set; }

        public DataSource Origin { get; set; }

        public SampleTypeInfo Type { get; set; }

        public TimeSpan Period { get; set; }

        public object Value { get; set; }

        public DateTime SampleTime { get; set; }
    }
}
