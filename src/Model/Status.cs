namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Model
{
    /// <summary>
    /// A device's diagnostic status; 0 is left for a missing status file, so it never reads as OK.
    /// </summary>
    internal enum Status
    {
        OK = 1,
        Failure = 2
    }
}
