using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Config
{
    /// <summary>
    /// Settings shared by both tasks: where the device folders lie and which of them are managed.
    /// </summary>
    internal interface IServiceConfig
    {
        string RootPath { get; }

        List<string> IdsToManage { get; }

        string SystemUid { get; }

        string LocalTimeZone { get; }
    }
}
