/*
 * Chooses the uploader for a list type. Document libraries get a CopyUploader and item-based lists
 * get an ItemUploader, each built from the upload data and linked to the parent logic. Any other
 * type throws UploadFailedException with FailedReason TargetListNotSupport.
 */
using System;
using System.Web;
using ElriFen.OutlookIntegration.Model;
using ElriFen.WS.Wrapper;
namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Creator for source itme uploader 
    /// </summary>
    public class SPUploaderFactory
    {
        /// <summary>
        /// Creates the Specfic SPUploader upload data.
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="uploadData">The upload data.</param>
        /// <returns></returns>
        internal static SPUploaderBase CreateUploader(SupportedListType listType, UploadData uploadData, UploadLogic parentLogic)
        {
            // Document libraries are tested first, so a type that both checks accept gets a
            // CopyUploader.
            if (OIListType.IsDocumentLibrary(listType))
            {
                CopyUploader uploader = new CopyUploader(uploadData);
                // ParentLogic must be set here, because the base class's FindFailReason calls it.
                uploader.ParentLogic = parentLogic;
                return uploader;
            }
            else if (OIListType.IsItemBasedList(listType))
            {
                ItemUploader uploader = new ItemUploader(uploadData);
                uploader.ParentLogic = parentLogic;
                return uploader;
            }
            else
            {
                // The message is built from a localized format string filled with the list type's
                // name.
                string message = string.Format(LocalizedStrings.GetResourceText23(), listType.ToString());
                UploadFailedException exp = new UploadFailedException(message);
                exp.FailedReason = UploadFailedReason.TargetListNotSupport;
                throw exp;
            }
        }
    }
}
