/*
 * Removes from a string every character the platform rejects in file names or paths, by putting
 * both sets, escaped, into one regex character class and deleting each match.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace Galsarel.General.Classes {
	public static class StringUtils {
		public static String RemoveInvalidFileNameCharacters(String input) {
			var invalidCharacters = new String(Path.GetInvalidFileNameChars()) + new String(Path.GetInvalidPathChars());
			var reg = new Regex(String.Format("[{0}]", Regex.Escape(invalidCharacters)));
			return reg.Replace(input, "");

		}
	}
}
