// Stand-in for the maker's status-map client.
namespace Braroro.Elvovia.TC.Libs.StatusMap
{
    public interface IStatusMap
    {
        /// <summary>
        /// The uid of a device id within a system, or null when there is none.
        /// </summary>
        string GetUid(string id, string systemUid);
    }
}
