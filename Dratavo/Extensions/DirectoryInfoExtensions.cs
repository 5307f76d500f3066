/*
 * Runs one file search per pattern in a semicolon-separated list, such as "*.jpg;*.png", and
 * concatenates the results in pattern order.
 */
namespace Dratavo.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public static class DirectoryInfoExtensions
    {
        public static FileInfo[] GetMatchingFiles(this DirectoryInfo directory, string searchPatterns, SearchOption searchOption)
        {
            string[] tokens = searchPatterns.Split(';');
            List<FileInfo> result = new List<FileInfo>();

            foreach (string currentPattern in tokens)
            {
                // Results are appended without removing duplicates, so a file that matches two
                // patterns appears twice.
                result.AddRange(directory.GetFiles(currentPattern, searchOption));
            }

            return result.ToArray();
        }
    }
}
