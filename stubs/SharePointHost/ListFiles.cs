// Stand-in for SharePoint 2010's plain HTTP access to webs and list files (what a WebDAV client uses): GET of a web,
// a folder, a file, a list's default view or a list item's attachment, PUT of a file into a list folder; a
// site-definition page put is stored as its customized copy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Microsoft.SharePoint;

namespace SharePointHost
{
    internal static class ListFiles
    {
        public static void Serve(HttpContext context, SPWeb web, string path)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            int slash = path.TrimEnd('/').LastIndexOf('/');
            SPFolder parent = web.GetFolder(slash <= 0 ? "/" : path.Substring(0, slash));
            string name = path.TrimEnd('/').Substring(slash + 1);
            byte[] customized, attachment;
            SPList viewed;
            if (request.HttpMethod == "PUT" && WebState.IsSiteDefinitionPage(web, path))
            {
                // Saving a page of the site definition customizes it for this web.
                WebState.Of(web).Customized[path] = ReadBody(request);
                response.StatusCode = 200;
                return;
            }
            if (request.HttpMethod == "PUT")
            {
                if (!parent.Exists)
                {
                    response.StatusCode = 409;
                    return;
                }
                if (!web.GetList(parent.ServerRelativeUrl).DoesUserHavePermissions(SPBasePermissions.AddListItems))
                {
                    HostModule.Refuse(context, 401);
                    return;
                }
                bool exists = FindFile(parent, name) != null;
                if (exists && string.Equals(request.Headers["Overwrite"], "F", StringComparison.OrdinalIgnoreCase))
                {
                    response.StatusCode = 412;
                    return;
                }
                parent.Files.Add(name, ReadBody(request), true);
                response.StatusCode = exists ? 200 : 201;
                return;
            }
            // Other methods, including WebDAV's PROPFIND, MKCOL, DELETE and MOVE, get 405 in this
            // stub, whereas SharePoint 2010 answers them for WebDAV clients.
            if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
            {
                response.StatusCode = 405;
                return;
            }
            string webPath = web.ServerRelativeUrl.TrimEnd('/');
            SPFolder folder = web.GetFolder(path);
            SPFile file = parent.Exists ? FindFile(parent, name) : null;
            if (WebState.Of(web).Customized.TryGetValue(path, out customized))
            {
                WriteBytes(response, customized);
            }
            else if (string.Equals(path.TrimEnd('/'), webPath, StringComparison.OrdinalIgnoreCase)
                || string.Equals(path, webPath + "/default.aspx", StringComparison.OrdinalIgnoreCase))
            {
                // A web's root URL or its default.aspx gives a bare list of the web's list titles
                // here, not SharePoint's rendered home page.
                WritePage(response, web.Title, web.Lists, null);
            }
            else if (folder.Exists)
            {
                WritePage(response, folder.Name, folder.SubFolders, folder.Files);
            }
            else if (file != null)
            {
                response.ContentType = "application/octet-stream";
                WriteBytes(response, file.OpenBinary());
            }
            else if ((attachment = Attachment(web, path)) != null)
            {
                response.ContentType = "application/octet-stream";
                WriteBytes(response, attachment);
            }
            else if ((viewed = ViewedList(web, path)) != null)
            {
                // A list's default view URL gives a bare HTML table of Title and the view's fields
                // for every item, with no paging, not SharePoint's rendered view page.
                WriteView(response, viewed);
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        /// <summary>The list whose default view page is at path; else null.</summary>
        private static SPList ViewedList(SPWeb web, string path)
        {
            foreach (SPList list in web.Lists)
            {
                if (string.Equals(list.DefaultViewUrl, path, StringComparison.OrdinalIgnoreCase))
                {
                    return list;
                }
            }
            return null;
        }

        /// <summary>Mono's response stream refuses a write of no bytes: an empty file is an empty answer.</summary>
        private static void WriteBytes(HttpResponse response, byte[] content)
        {
            if (content.Length > 0)
            {
                response.BinaryWrite(content);
            }
        }

        /// <summary>A plain table of the list's items: the title and the default view's fields.</summary>
        private static void WriteView(HttpResponse response, SPList list)
        {
            List<SPField> fields = new List<SPField>();
            fields.Add(list.Fields.GetFieldByInternalName("Title"));
            foreach (string name in list.DefaultView.ViewFields)
            {
                fields.Add(list.Fields.GetFieldByInternalName(name));
            }
            StringBuilder page = new StringBuilder("<html><head><title>" + HttpUtility.HtmlEncode(list.Title) + "</title></head><body><table><tr>");
            foreach (SPField field in fields)
            {
                page.Append("<th>" + HttpUtility.HtmlEncode(field.Title) + "</th>");
            }
            foreach (SPListItem item in list.Items)
            {
                page.Append("</tr><tr>");
                foreach (SPField field in fields)
                {
                    page.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(item[field.InternalName])) + "</td>");
                }
            }
            response.ContentType = "text/html";
            response.Write(page.Append("</tr></table></body></html>").ToString());
        }

        /// <summary>The content of a list item's attachment, {list folder}/Attachments/{item id}/{file name}; else null.</summary>
        private static byte[] Attachment(SPWeb web, string path)
        {
            foreach (SPList list in web.Lists)
            {
                string prefix = list.RootFolder.ServerRelativeUrl.TrimEnd('/') + "/Attachments/";
                string[] parts = path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path.Substring(prefix.Length).Split('/') : new string[0];
                int id;
                if (parts.Length == 2 && int.TryParse(parts[0], out id))
                {
                    foreach (SPListItem item in list.Items)
                    {
                        if (item.ID == id)
                        {
                            return item.Attachments.OpenBinary(parts[1]);
                        }
                    }
                }
            }
            return null;
        }

        private static byte[] ReadBody(HttpRequest request)
        {
            byte[] content = new byte[request.InputStream.Length];
            int read = 0;
            while (read < content.Length)
            {
                read += request.InputStream.Read(content, read, content.Length - read);
            }
            return content;
        }

        internal static SPFile FindFile(SPFolder folder, string name)
        {
            foreach (SPFile file in folder.Files)
            {
                if (string.Equals(file.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>A plain page naming the web's lists or the folder's subfolders and files.</summary>
        private static void WritePage(HttpResponse response, string title, System.Collections.IEnumerable entries, SPFileCollection files)
        {
            StringBuilder page = new StringBuilder("<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><ul>");
            foreach (object entry in entries)
            {
                string name = entry is SPList ? ((SPList)entry).Title : ((SPFolder)entry).Name;
                page.Append("<li>" + HttpUtility.HtmlEncode(name) + "</li>");
            }
            if (files != null)
            {
                foreach (SPFile file in files)
                {
                    page.Append("<li>" + HttpUtility.HtmlEncode(file.Name) + "</li>");
                }
            }
            response.ContentType = "text/html";
            response.Write(page.Append("</ul></body></html>").ToString());
        }
    }
}
