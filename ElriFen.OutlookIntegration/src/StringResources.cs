/*
 * Supplies command texts and button images through parameterless static methods. Each text
 * accessor returns a string literal equal to its own method name, such as "StringResource079" from
 * StringResource079(), and each image accessor builds a new 16 by 16 Bitmap on every call. Nothing
 * is stored, so calls need no order and give the same result each time.
 */
using System.Drawing;

namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// The add-in's command texts and button images, looked up by number. The texts are hidden and
    /// not decoded: each text accessor returns its own name. The images (1 edit, 2 add, 3 hover
    /// background, 4 pressed background, 5 remove) are blank placeholders.
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// The number in both the name and the text has three digits, zero-padded, so
        /// StringResource079 sorts before StringResource080 under an ordinal comparison.
        /// </summary>
        public static string StringResource079()
        {
            return "StringResource079";
        }

        public static string StringResource080()
        {
            return "StringResource080";
        }

        public static string StringResource085()
        {
            return "StringResource085";
        }

        public static string StringResource092()
        {
            return "StringResource092";
        }

        public static string StringResource102()
        {
            return "StringResource102";
        }

        public static string StringResource103()
        {
            return "StringResource103";
        }

        public static string StringResource104()
        {
            return "StringResource104";
        }

        /// <summary>
        /// Text accessors return non-empty literals, never null, so callers can use the result
        /// directly.
        /// </summary>
        public static string StringResource109()
        {
            return "StringResource109";
        }

        public static string StringResource110()
        {
            return "StringResource110";
        }

        public static string StringResource111()
        {
            return "StringResource111";
        }

        public static string StringResource112()
        {
            return "StringResource112";
        }

        public static string StringResource113()
        {
            return "StringResource113";
        }

        public static string StringResource114()
        {
            return "StringResource114";
        }

        public static string StringResource115()
        {
            return "StringResource115";
        }

        public static string StringResource116()
        {
            return "StringResource116";
        }

        public static string StringResource117()
        {
            return "StringResource117";
        }

        public static string StringResource118()
        {
            return "StringResource118";
        }

        public static string StringResource119()
        {
            return "StringResource119";
        }

        /// <summary>
        /// A new Bitmap is made on each call, so the caller owns it and disposes it; two calls
        /// never share an instance, and disposing one image leaves the others usable.
        /// </summary>
        public static Image StringImage1()
        {
            return new Bitmap(16, 16);
        }

        public static Image StringImage2()
        {
            return new Bitmap(16, 16);
        }

        public static Image StringImage3()
        {
            return new Bitmap(16, 16);
        }

        public static Image StringImage4()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// All five images have the same 16 by 16 size, so any of them can stand in for another on
        /// a button without resizing.
        /// </summary>
        public static Image StringImage5()
        {
            return new Bitmap(16, 16);
        }
    }
}
