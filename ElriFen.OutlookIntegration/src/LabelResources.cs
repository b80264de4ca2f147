/*
 * Supplies the add-in's label texts through parameterless static methods, one per number, each
 * returning a string literal equal to its own method name. Nothing is stored or looked up, so
 * there is no call order to keep, no culture to set and no failure path: every call returns the
 * same non-empty text on any thread. Unlike SolutionResources, which reads through a
 * ResourceManager, these texts do not change with the UI culture.
 */
namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// The add-in's label texts, looked up by number. The texts are hidden and not decoded: each
    /// accessor returns its own name.
    /// </summary>
    public static class LabelResources
    {
        /// <summary>
        /// The text is the method name character for character, with the number zero-padded to
        /// three digits: LabelText001() returns "LabelText001". Keep the name and the literal in
        /// step when adding or renaming an accessor, or a label shows a name that no method has.
        /// </summary>
        public static string LabelText001()
        {
            // Identical string literals are interned, so repeated calls return the same string
            // instance and allocate nothing.
            return "LabelText001";
        }

        public static string LabelText002()
        {
            return "LabelText002";
        }

        public static string LabelText003()
        {
            return "LabelText003";
        }

        public static string LabelText004()
        {
            return "LabelText004";
        }

        public static string LabelText005()
        {
            return "LabelText005";
        }

        /// <summary>
        /// Each accessor is a method rather than a constant, so callers read the text at run time,
        /// and changing a return value here takes effect without changing any caller.
        /// </summary>
        public static string LabelText006()
        {
            return "LabelText006";
        }

        public static string LabelText007()
        {
            return "LabelText007";
        }

        public static string LabelText008()
        {
            return "LabelText008";
        }

        public static string LabelText009()
        {
            return "LabelText009";
        }

        /// <summary>
        /// Two-digit numbers are padded the same way: accessor 10 is LabelText010 and returns
        /// "LabelText010", so the names sort in number order under an ordinal comparison.
        /// </summary>
        public static string LabelText010()
        {
            return "LabelText010";
        }

        public static string LabelText011()
        {
            return "LabelText011";
        }

        public static string LabelText012()
        {
            return "LabelText012";
        }

        public static string LabelText013()
        {
            return "LabelText013";
        }

        public static string LabelText014()
        {
            return "LabelText014";
        }

        public static string LabelText015()
        {
            return "LabelText015";
        }

        public static string LabelText016()
        {
            return "LabelText016";
        }

        public static string LabelText017()
        {
            return "LabelText017";
        }

        public static string LabelText018()
        {
            return "LabelText018";
        }

        public static string LabelText019()
        {
            return "LabelText019";
        }

        public static string LabelText020()
        {
            return "LabelText020";
        }

        /// <summary>
        /// The returned text depends on no argument or state, so a caller may keep it or call again
        /// and get the same result.
        /// </summary>
        public static string LabelText021()
        {
            return "LabelText021";
        }

        public static string LabelText022()
        {
            return "LabelText022";
        }

        public static string LabelText023()
        {
            return "LabelText023";
        }

        public static string LabelText024()
        {
            return "LabelText024";
        }

        public static string LabelText025()
        {
            return "LabelText025";
        }

        public static string LabelText026()
        {
            return "LabelText026";
        }

        public static string LabelText027()
        {
            return "LabelText027";
        }

        public static string LabelText028()
        {
            return "LabelText028";
        }

        public static string LabelText029()
        {
            return "LabelText029";
        }

        public static string LabelText030()
        {
            return "LabelText030";
        }

        public static string LabelText032()
        {
            return "LabelText032";
        }

        public static string LabelText033()
        {
            return "LabelText033";
        }

        public static string LabelText034()
        {
            return "LabelText034";
        }

        public static string LabelText035()
        {
            return "LabelText035";
        }

        public static string LabelText036()
        {
            return "LabelText036";
        }

        public static string LabelText037()
        {
            return "LabelText037";
        }

        public static string LabelText038()
        {
            return "LabelText038";
        }

        public static string LabelText039()
        {
            return "LabelText039";
        }

        public static string LabelText040()
        {
            return "LabelText040";
        }

        public static string LabelText041()
        {
            return "LabelText041";
        }

        public static string LabelText042()
        {
            return "LabelText042";
        }

        public static string LabelText043()
        {
            return "LabelText043";
        }

        public static string LabelText044()
        {
            return "LabelText044";
        }

        public static string LabelText045()
        {
            return "LabelText045";
        }

        public static string LabelText046()
        {
            return "LabelText046";
        }

        public static string LabelText047()
        {
            return "LabelText047";
        }

        /// <summary>
        /// The result is never null or empty, so callers that format or join a label need no null
        /// check: string.Format("{0}:", LabelText050()) gives "LabelText050:".
        /// </summary>
        public static string LabelText050()
        {
            return "LabelText050";
        }

        public static string LabelText051()
        {
            return "LabelText051";
        }

        public static string LabelText052()
        {
            return "LabelText052";
        }

        public static string LabelText053()
        {
            return "LabelText053";
        }

        public static string LabelText054()
        {
            return "LabelText054";
        }

        public static string LabelText055()
        {
            return "LabelText055";
        }

        public static string LabelText056()
        {
            return "LabelText056";
        }

        public static string LabelText057()
        {
            return "LabelText057";
        }

        public static string LabelText058()
        {
            return "LabelText058";
        }

        public static string LabelText059()
        {
            return "LabelText059";
        }

        /// <summary>
        /// Because the text equals the name, a label shown on screen names the accessor that
        /// produced it: a form showing "LabelText060" got it from LabelText060().
        /// </summary>
        public static string LabelText060()
        {
            return "LabelText060";
        }

        public static string LabelText061()
        {
            return "LabelText061";
        }

        public static string LabelText062()
        {
            return "LabelText062";
        }

        public static string LabelText063()
        {
            return "LabelText063";
        }

        public static string LabelText064()
        {
            return "LabelText064";
        }

        public static string LabelText065()
        {
            return "LabelText065";
        }

        public static string LabelText067()
        {
            return "LabelText067";
        }

        public static string LabelText068()
        {
            return "LabelText068";
        }

        public static string LabelText069()
        {
            return "LabelText069";
        }

        public static string LabelText070()
        {
            return "LabelText070";
        }

        public static string LabelText071()
        {
            return "LabelText071";
        }

        public static string LabelText072()
        {
            return "LabelText072";
        }

        public static string LabelText073()
        {
            return "LabelText073";
        }

        public static string LabelText074()
        {
            return "LabelText074";
        }

        public static string LabelText075()
        {
            return "LabelText075";
        }

        public static string LabelText076()
        {
            return "LabelText076";
        }

        public static string LabelText077()
        {
            return "LabelText077";
        }

        /// <summary>
        /// Numbers keep three digits past 99 as well: LabelText106() returns "LabelText106", twelve
        /// characters like every other text here.
        /// </summary>
        public static string LabelText095()
        {
            return "LabelText095";
        }

        public static string LabelText096()
        {
            return "LabelText096";
        }

        public static string LabelText106()
        {
            return "LabelText106";
        }

        public static string LabelText107()
        {
            return "LabelText107";
        }

        /// <summary>
        /// A new label follows the same form: a public static method named LabelText plus the
        /// three-digit number, returning that same name.
        /// </summary>
        public static string LabelText108()
        {
            return "LabelText108";
        }
    }
}
