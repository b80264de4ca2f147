/*
 * Pairs a FileFormat with a description, which ToString returns so list controls display the
 * description.
 */
namespace ElriFen.OutlookIntegration.UI
{
    using ElriFen.OutlookIntegration.Model;

    public class FileFormatItem
    {
        public FileFormat MailFormat;
        public string Description;

        public override string ToString()
        {
            return this.Description;
        }
    }
}
