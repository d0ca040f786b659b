// Stand-in for the maker's enum; holds the one value this service sends.
namespace Braroro.Elvovia.TC.Libs.Abstractions.Elvovia
{
    public enum SampleType
    {
        Byte
    }
}
