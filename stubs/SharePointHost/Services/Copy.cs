// Stand-in for SharePoint 2010's Copy web service (_vti_bin/Copy.asmx): CopyIntoItems stores the stream as a file of
// the list folder each destination URL names and sets the given field values by internal name.
using System;
using System.Web.Services;
using System.Xml.Serialization;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "CopySoap", Namespace = SoapNamespace)]
    public class Copy : SoapService
    {
        /// <summary>
        /// SourceUrl is ignored in this stub, whereas SharePoint records it on each new item as the
        /// copy's source.
        /// </summary>
        [WebMethod]
        public uint CopyIntoItems(string SourceUrl, [XmlArrayItem(IsNullable = false)] string[] DestinationUrls,
            [XmlArrayItem(IsNullable = false)] FieldInformation[] Fields, byte[] Stream, [XmlArrayItem(IsNullable = false)] out CopyResult[] Results)
        {
            Results = new CopyResult[DestinationUrls == null ? 0 : DestinationUrls.Length];
            for (int index = 0; index < Results.Length; index++)
            {
                Results[index] = CopyInto(DestinationUrls[index], Fields, Stream ?? new byte[0]);
            }
            return 0;
        }

        private CopyResult CopyInto(string destinationUrl, FieldInformation[] fields, byte[] stream)
        {
            CopyResult result = new CopyResult();
            result.DestinationUrl = destinationUrl;
            result.ErrorCode = "Success";
            try
            {
                Uri url = new Uri(destinationUrl);
                if (!string.Equals(url.GetLeftPart(UriPartial.Authority), new Uri(Web.Url).GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase))
                {
                    return Failed(result, "InvalidUrl", "The Copy web service method must be called on the same domain that contains the destination url.");
                }
                string path = ServerRelative(destinationUrl);
                SPWeb web = WebOf(path);
                SPFolder folder = web.GetFolder(path.Substring(0, path.LastIndexOf('/')));
                if (!folder.Exists)
                {
                    return Failed(result, "DestinationInvalid", "The destination folder does not exist.");
                }
                SPList list = web.GetList(folder.ServerRelativeUrl);
                if (!list.DoesUserHavePermissions(SPBasePermissions.AddListItems | SPBasePermissions.EditListItems))
                {
                    return Failed(result, "Unknown", "Access denied. You do not have permission to perform this action or access this resource.");
                }
                SPFile existing = FindFile(path);
                if (existing != null && existing.CheckedOutBy != null && existing.CheckedOutBy.LoginName != web.CurrentUser.LoginName)
                {
                    return Failed(result, "DestinationCheckedOut", "The file is checked out by " + existing.CheckedOutBy.Name + ".");
                }
                SPListItem item = folder.Files.Add(path.Substring(path.LastIndexOf('/') + 1), stream, true).Item;
                foreach (FieldInformation field in fields ?? new FieldInformation[0])
                {
                    if (!string.IsNullOrEmpty(field.InternalName) && field.Value != null && item.Fields.ContainsField(field.InternalName))
                    {
                        SetValue(list, item, field.InternalName, field.Value);
                    }
                }
                item.Update();
            }
            catch (Exception ex)
            {
                return Failed(result, "Unknown", ex.Message);
            }
            return result;
        }

        private static CopyResult Failed(CopyResult result, string errorCode, string message)
        {
            result.ErrorCode = errorCode;
            result.ErrorMessage = message;
            return result;
        }
    }

    [XmlType(Namespace = SoapService.SoapNamespace)]
    public class FieldInformation
    {
        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string InternalName { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>ErrorCode: Success, DestinationInvalid, DestinationMWS, SourceInvalid, DestinationCheckedOut, InvalidUrl, Unknown.</summary>
    [XmlType(Namespace = SoapService.SoapNamespace)]
    public class CopyResult
    {
        [XmlAttribute]
        public string ErrorCode { get; set; }

        [XmlAttribute]
        public string ErrorMessage { get; set; }

        [XmlAttribute]
        public string DestinationUrl { get; set; }
    }
}
