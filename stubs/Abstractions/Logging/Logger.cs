// Stand-in for the maker's logger: writes the level and the text to the console.
using System;

namespace Braroro.Elvovia.TC.Libs.Abstractions.Logging
{
    public static class Logger
    {
        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void Warn(string message)
        {
            Write("WARN", message);
        }

        public static void Warn(Exception exception)
        {
            Write("WARN", exception.ToString());
        }

        private static void Write(string level, string message)
        {
            Console.WriteLine($"{DateTime.Now:O} {level} {message}");
        }
    }
}
