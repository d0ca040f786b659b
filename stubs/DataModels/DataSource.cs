// Stand-in for the maker's data model: where a sample comes from.
using Braroro.Elvovia.TC.Libs.Abstractions.Elvovia;

namespace Braroro.Elvovia.TC.Libs.DataModels
{
    public class DataSource
    {
        public DataSource(DataSourceType type, string tag)
        {
            this.Type = type;
            this.Tag = tag;
        }

        public DataSourceType Type { get; }

        public string Tag { get; }
    }
}
