// Stand-in for SharePoint 2010's Imaging web service (_vti_bin/Imaging.asmx): Upload stores a file in a folder of
// a picture (or any document) library.
using System.Web.Services;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = ImagingNamespace)]
    [WebServiceBinding(Name = "ImagingSoap", Namespace = ImagingNamespace)]
    public class Imaging : SoapService
    {
        public const string ImagingNamespace = SoapNamespace + "ois/";

        protected override string Namespace
        {
            get { return ImagingNamespace; }
        }

        /// <summary>strFolder is the folder path below the library's root ("" for the root).</summary>
        [WebMethod]
        public XmlNode Upload(string strListName, string strFolder, byte[] bytes, string fileName, bool fOverWriteIfExist)
        {
            SPList list = FindList(strListName);
            Demand(list, SPBasePermissions.AddListItems);
            SPFolder folder = string.IsNullOrEmpty(strFolder) ? list.RootFolder : Web.GetFolder(list.RootFolder.ServerRelativeUrl + "/" + strFolder.Trim('/'));
            if (!folder.Exists)
            {
                throw Fault("The folder " + strFolder + " does not exist.", null);
            }
            SPFile file;
            try
            {
                file = folder.Files.Add(fileName, bytes ?? new byte[0], fOverWriteIfExist);
            }
            catch (SPException ex)
            {
                throw Fault(ex.Message, NameInUseCode);
            }
            return Element("Upload", "Name", file.Name, "Url", Web.Url + "/" + file.Url);
        }
    }
}
