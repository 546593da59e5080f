/*
 * Makes a string usable as a file name by swapping each rejected character for a hyphen.
 */
using System;
using System.IO;

namespace ContributorAdminConsoleConnector.Classes
{
    public class IOHelper
    {
        public static string EscapeInvalidFileNameChars(string fileName)
        {
            foreach (char invalidPathChar in Path.GetInvalidFileNameChars())
            {
                // Each pass works on the previous result, so "a/b/c" ends as "a-b-c".
                fileName = fileName.Replace(invalidPathChar, '-');
            }
            return fileName;
        }
    }
}
