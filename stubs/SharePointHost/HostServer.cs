// Stand-in for a SharePoint 2010 server: the farm (central administration and one content web application with a
// root site collection), the product's feature installed from its feature folder and activated, and an HttpListener
// that hands each request to ASP.NET through a small HttpWorkerRequest, one request at a time (the object-model
// stand-in keeps its data in plain memory).
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Xml;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace SharePointHost
{
    public class HostServer : MarshalByRefObject
    {
        /// <summary>The owner a site collection is created with before anybody signs in.</summary>
        internal const string SystemLogin = "SHAREPOINT\\system";

        private HttpListener listener;

        /// <summary>Set when ASP.NET shuts the application down (a rebuild changed its bin or web.config).</summary>
        private readonly ManualResetEvent stopped = new ManualResetEvent(false);

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Builds the farm, installs and activates the features found under TEMPLATE/FEATURES, starts listening.</summary>
        public void Start(string url, string adminUrl, string sharePointRoot)
        {
            SPFarm farm = SPFarm.Create();
            farm.AddWebApplication(adminUrl, true).Sites.Add("/", SystemLogin, string.Empty).RootWeb.Title = "Central Administration";
            SPSite site = farm.AddWebApplication(url, false).Sites.Add("/", SystemLogin, string.Empty);
            site.RootWeb.Title = "Team Site";
            site.RootWeb.Lists.Add("Shared Documents", string.Empty, SPListTemplateType.DocumentLibrary);
            site.GetCatalog(SPListTemplateType.ListTemplateCatalog);
            site.GetCatalog(SPListTemplateType.WebPartCatalog);
            foreach (string folder in Directory.GetDirectories(Path.Combine(sharePointRoot, Path.Combine("TEMPLATE", "FEATURES"))))
            {
                site.Features.Add(InstallFeature(farm, folder, Path.Combine(sharePointRoot, "Resources")));
            }

            listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Prefixes.Add(adminUrl.TrimEnd('/') + "/");
            listener.Start();
            AppDomain.CurrentDomain.DomainUnload += delegate { Stop(); };
        }

        /// <summary>Serves requests until ASP.NET shuts the application down.</summary>
        public void Serve()
        {
            while (!stopped.WaitOne(0))
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (stopped.WaitOne(0))
                {
                    return;
                }
                ListenerWorkerRequest request = new ListenerWorkerRequest(context);
                try
                {
                    HttpRuntime.ProcessRequest(request);
                    WaitHandle.WaitAny(new WaitHandle[] { request.Ended, stopped });
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.Abort();
                }
            }
        }

        /// <summary>Stops listening so that Serve returns; ASP.NET unloads the application when a rebuild changes its bin or web.config.</summary>
        private void Stop()
        {
            stopped.Set();
            listener.Close();
        }

        /// <summary>Installs the feature of a feature folder as its feature.xml declares it; returns its id.</summary>
        private static Guid InstallFeature(SPFarm farm, string folder, string resourcesFolder)
        {
            XmlDocument manifest = new XmlDocument();
            manifest.Load(Path.Combine(folder, "feature.xml"));
            XmlElement feature = manifest.DocumentElement;
            SPFeatureDefinition definition = new SPFeatureDefinition(new Guid(feature.GetAttribute("Id")),
                ResolveResource(feature.GetAttribute("Title"), resourcesFolder), ResolveResource(feature.GetAttribute("Description"), resourcesFolder),
                folder, feature.GetAttribute("ReceiverAssembly"), feature.GetAttribute("ReceiverClass"));
            foreach (XmlElement property in feature.GetElementsByTagName("Property"))
            {
                definition.Properties.Add(new SPFeatureProperty(property.GetAttribute("Key"), property.GetAttribute("Value")));
            }
            farm.FeatureDefinitions.Add(definition);
            return definition.Id;
        }

        /// <summary>Resolves "$Resources:file,key;" from {SharePointRoot}/Resources/file.resx; other text stays.</summary>
        private static string ResolveResource(string text, string resourcesFolder)
        {
            if (!text.StartsWith("$Resources:", StringComparison.Ordinal))
            {
                return text;
            }
            string[] parts = text.Substring("$Resources:".Length).TrimEnd(';').Split(',');
            XmlDocument resources = new XmlDocument();
            resources.Load(Path.Combine(resourcesFolder, parts[0] + ".resx"));
            XmlNode value = resources.SelectSingleNode("/root/data[@name='" + parts[1] + "']/value");
            return value == null ? text : value.InnerText;
        }
    }

    /// <summary>One HttpListener request as ASP.NET sees it.</summary>
    internal class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext context;

        public ListenerWorkerRequest(HttpListenerContext context)
        {
            this.context = context;
            Ended = new ManualResetEvent(false);
        }

        /// <summary>Set when ASP.NET has finished the request.</summary>
        public ManualResetEvent Ended { get; private set; }

        public override string GetUriPath()
        {
            return Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
        }

        public override string GetQueryString()
        {
            string query = context.Request.Url.Query;
            return query.Length > 0 ? query.Substring(1) : string.Empty;
        }

        public override string GetRawUrl()
        {
            return context.Request.RawUrl;
        }

        public override string GetHttpVerbName()
        {
            return context.Request.HttpMethod;
        }

        public override string GetHttpVersion()
        {
            return "HTTP/" + context.Request.ProtocolVersion;
        }

        public override string GetRemoteAddress()
        {
            return context.Request.RemoteEndPoint.Address.ToString();
        }

        public override int GetRemotePort()
        {
            return context.Request.RemoteEndPoint.Port;
        }

        public override string GetLocalAddress()
        {
            return context.Request.LocalEndPoint.Address.ToString();
        }

        public override int GetLocalPort()
        {
            return context.Request.LocalEndPoint.Port;
        }

        public override string GetServerName()
        {
            return context.Request.Url.Host;
        }

        public override string GetAppPath()
        {
            return HttpRuntime.AppDomainAppVirtualPath;
        }

        public override string GetAppPathTranslated()
        {
            return HttpRuntime.AppDomainAppPath;
        }

        public override string GetFilePath()
        {
            return GetUriPath();
        }

        public override string GetFilePathTranslated()
        {
            return MapPath(GetFilePath());
        }

        /// <summary>
        /// Path info is always empty here, so ASP.NET treats the whole URL path as the file path;
        /// under IIS, ASP.NET splits trailing path info such as /page.aspx/extra off the file path.
        /// </summary>
        public override string GetPathInfo()
        {
            return string.Empty;
        }

        /// <summary>Mono's ASP.NET asks the worker request to map virtual paths.</summary>
        public override string MapPath(string virtualPath)
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, virtualPath.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            string[][] headers = new string[context.Request.Headers.Count][];
            for (int index = 0; index < headers.Length; index++)
            {
                headers[index] = new string[] { context.Request.Headers.GetKey(index), context.Request.Headers[index] };
            }
            return headers;
        }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return context.Request.InputStream.Read(buffer, 0, size);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        /// <summary>HttpListener frames the body itself.</summary>
        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name != "Content-Length" && name != "Transfer-Encoding")
            {
                context.Response.AddHeader(name, value);
            }
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            context.Response.OutputStream.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[length];
                int read = file.Read(buffer, 0, buffer.Length);
                context.Response.OutputStream.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // Sending a response from a file handle throws in this stub, whereas IIS's worker
            // request writes that file's bytes to the response.
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush)
        {
            context.Response.OutputStream.Flush();
        }

        public override void EndOfRequest()
        {
            try
            {
                context.Response.OutputStream.Close();
            }
            finally
            {
                Ended.Set();
            }
        }
    }
}
