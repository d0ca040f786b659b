// Stand-in for the maker's data model: the type of a sample's value.
using Braroro.Elvovia.TC.Libs.Abstractions.Elvovia;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class SampleTypeInfo
    {
        public SampleTypeInfo(SampleType type)
        {
            this.Type = type;
        }

        public SampleType Type { get; }
    }
}
