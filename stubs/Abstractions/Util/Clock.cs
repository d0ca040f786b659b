// Stand-in for the maker's clock.
using System;

namespace Braroro.Elvovia.TC.Libs.Abstractions.Util
{
    public static class Clock
    {
        public static DateTime Now => DateTime.UtcNow;
    }
}
