/*
 * Handles Outlook mobile items through CommonItemHandler and allows only the MSG format. Both
 * saving and naming replace any other format with MSG, so the file name always matches what is
 * written.
 */
using Microsoft.Office.Interop.Outlook;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.BL
{
    public class MobileItemHandler : CommonItemHandler
    {
        private MobileItem currentItem;

        public MobileItemHandler(MobileItem mobileItem)
            : base(mobileItem)
        {
            currentItem = mobileItem;
            interFileType = OlSaveAsType.olMSG;
        }

        public override void SaveAs(string tempFile, FileFormat fileFormat, bool includeAttachment)
        {
            if (IsSupportedFileFormat(fileFormat))
            {
                base.SaveAs(tempFile, fileFormat, includeAttachment);
            }
            else
            {
                // Any format other than MSG is replaced with MSG, so the saved file is always MSG.
                base.SaveAs(tempFile, FileFormat.MSG, includeAttachment);
            }
        }

        public override string GetFileName(FileFormat fileFormat)
        {
            if (IsSupportedFileFormat(fileFormat))
                return base.GetFileName(fileFormat);
            else
                return base.GetFileName(FileFormat.MSG);
        }

        private bool IsSupportedFileFormat(FileFormat format)
        {
            return format == FileFormat.MSG;
        }
    }
}
