/*
 * Runs SQL text as a series of batches. ReadResourceText loads an embedded resource of the
 * executing assembly as a string, and ProcessResource hands it to ProcessContent. Execute then
 * splits the text on lines holding only "go" in any letter case and sends each non-blank batch, in
 * order, to CommandBarHelper.ExecuteNonQuery.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Act.DataTransfer
{
    /// <summary> Helper class that runs SQL scripts stored as embedded resources</summary>
    public sealed class EmbeddedResourceProcessor
    {
        #region -[private variables]-

        /// <summary>
        /// Multiline makes ^ and $ match at each line, so "go" separates batches only when it
        /// stands alone on its line, with whitespace allowed.
        /// </summary>
        private const string _GoRegexString = @"^\s*(g|G)(o|O)\s*$";
        private const string _NonBlankRegexString = @"\S+";

        private static void Execute(string script)
        {
            string[] scripts;
            // ExplicitCapture keeps the letter groups uncaptured, so Split returns only the batch
            // text and not the matched letters.
            var splitter = new Regex(_GoRegexString, RegexOptions.Multiline | RegexOptions.ExplicitCapture);
            var validator = new Regex(_NonBlankRegexString, RegexOptions.ExplicitCapture);

            scripts = splitter.Split(script);
            foreach (string sqlString in scripts){
                // Skips empty or whitespace-only pieces, such as the text after a trailing go
                // line.
                if (validator.IsMatch(sqlString)){
                    CommandBarHelper.ExecuteNonQuery(sqlString);
                }
            }
        }
        #endregion

        private EmbeddedResourceProcessor()
        {
        }

        public static void ProcessContent(string script)
        {
            Execute(script);
        }

        public static void ProcessResource(string resourceName)
        {
            ProcessContent(ReadResourceText(resourceName));
        }

        #region -[Load static variable from embedded resource]-
        public static string ReadResourceText(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(resourceName);
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
        #endregion
    }
}
