// Stand-in for the status-map service: reads the uid from the setting StatusMap:<systemUid>:<id>.
using Microsoft.Extensions.Configuration;

namespace Braroro.Elvovia.TC.Libs.StatusMap
{
    public class ConfigStatusMap : IStatusMap
    {
        private readonly IConfiguration configuration;

        public ConfigStatusMap(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public string GetUid(string id, string systemUid)
        {
            return this.configuration[$"StatusMap:{systemUid}:{id}"];
        }
    }
}
