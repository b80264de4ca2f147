/*
 * Contract for wrapping one Outlook item: display name, saving to a file in a given format,
 * reading field values through a metadata mapping, deletion, source cleanup and output file
 * naming.
 */
namespace ElriFen.OutlookIntegration.BL
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Outlook;
    using ElriFen.OutlookIntegration.Common;
    using ElriFen.OutlookIntegration.Model;

    public interface IOutlookItemHandler
    {
        string DisplayName { get; }

        void SaveAs(string tempFile, FileFormat fileFormat, bool includeAttachment);
        
        List<FieldValueData> ReadFieldData(MatadataMapping fieldSettings);

        void DeleteItem();
        void CleanSource();

        string GetFileName(FileFormat fileFormat);
    }
}
