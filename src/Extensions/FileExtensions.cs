/*
 * String extension helpers over System.IO that the tasks use to walk the configured root folder
 * and list the files in each device folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Extensions
{
    internal static class FileExtensions
    {
        public static List<string> GetDirectories(this string path)
        {
            // The search is recursive, so folders nested at any depth are returned, not just the
            // immediate children.
            return Directory.GetDirectories(path, "*", SearchOption.AllDirectories).ToList();
        }

        public static string GetDirectoryName(this string path)
        {
            // Returns the last path segment, which for a folder is its own name: a path ending in
            // \A12 gives "A12", used as the device id.
            return Path.GetFileName(path);
        }
        
        public static List<string> GetFiles(this string path, string searchPattern = null)
        {
            // A null or empty pattern lists every file; only the folder itself is searched, not
            // its subfolders.
            if (!string.IsNullOrEmpty(searchPattern))
            {
                return Directory.GetFiles(path, searchPattern).ToList();
            }
            return Directory.GetFiles(path).ToList();
        }

        
        
        
    }
}
