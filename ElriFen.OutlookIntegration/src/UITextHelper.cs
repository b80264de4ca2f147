/*
 * Shortens caption text to fit a pixel width measured in a lazily created 8-point font, adding an
 * ellipsis when it trims. The width limit is the measured width of a fixed reference phrase,
 * computed once and cached.
 */
using System.Drawing;
using System.Windows.Forms;


namespace ElriFen.OutlookIntegration
{
    public class UITextHelper
    {
        private static Font defaultFont;
        public static Font DefaultFont
        {
            get
            {
                if (defaultFont == null)
                {
                    defaultFont = new Font("Microsoft Sans Serif", 8f);
                }
                return defaultFont;
            }
        }
        private static int maxCaptionWidth = 0;
        public static int MaxCaptionWidth
        {
            get
            {
                // Zero means not yet measured; the first access stores the real width.
                if (maxCaptionWidth == 0)
                {
                    maxCaptionWidth = TextRenderer.MeasureText("Recently Open / Save As", DefaultFont).Width;
                }
                return maxCaptionWidth;
            }
        }
        public static string FormatCaption(string sourceCaption)
        {
            string result = sourceCaption ?? string.Empty;
            Size proposedSize = TextRenderer.MeasureText(result, DefaultFont);
            if (proposedSize.Width > MaxCaptionWidth)
            {
                // Drops one character per pass and remeasures, stopping at one character even if
                // that is still too wide.
                while (proposedSize.Width > MaxCaptionWidth && result.Length > 1)
                {
                    result = result.Remove(result.Length - 1);
                    proposedSize = TextRenderer.MeasureText(result, DefaultFont);
                }
                // The ellipsis is added after trimming, so the result can exceed the limit by the
                // ellipsis width.
                result += "...";
            }
            return result;
        }
    }
}
