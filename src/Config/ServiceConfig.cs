/*
 * Public setters let the configuration binder fill these values, while code that receives
 * IServiceConfig sees only the getters.
 */
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    /// <summary>
    /// Bound from the "ServiceConfig" settings section.
    /// </summary>
    internal class ServiceConfig : IServiceConfig
    {
        public string RootPath { get; set; }

        public List<string> IdsToManage { get; set; }

        public string SystemUid { get; set; }

        public string LocalTimeZone { get; set; }
    }
}
