/*
 * Runs an external host under mono on two free loopback ports, collects everything it writes to
 * stdout and stderr, and polls it until an authenticated GET succeeds. Tests talk to it through
 * Get, Download, Put and Soap. AddList and CreateWeb use Soap to create lists and subwebs.
 * HostCollection shares one instance across every class marked [Collection("Host")], so whatever a
 * test creates in the host remains for later tests in the run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Xunit;

namespace ElriFen.Tests.Host
{
    /// <summary>
    /// Starts the built SharePoint stand-in host on free loopback ports, waits until it answers, stops it at the end.
    /// The first sign-in (the fixture's own, as Admin) makes Admin farm and site administrator; Stranger signs in
    /// but is no member of any site.
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// Used three ways: in the SOAPAction header, as the default namespace of the request body,
        /// and as the "sp" prefix when the result is picked out.
        /// </summary>
        public const string SoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";

        private readonly Process process;
        /// <summary>
        /// Appended to from the process's event threads and read by Output, so every access takes a
        /// lock on it.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();

        public HostFixture()
        {
            // Binding to port 0 lets the system pick free ports. Both listeners stay open together
            // so the two ports differ, and they are stopped before the host starts so it can bind
            // them.
            TcpListener first = new TcpListener(IPAddress.Loopback, 0), second = new TcpListener(IPAddress.Loopback, 0);
            first.Start();
            second.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)first.LocalEndpoint).Port + "/";
            AdminUrl = "http://127.0.0.1:" + ((IPEndPoint)second.LocalEndpoint).Port + "/";
            first.Stop();
            second.Stop();
            Admin = new NetworkCredential("admin", "secret");
            Stranger = new NetworkCredential("stranger", "secret");

            // With the test output in tests/Host.Tests/bin/Debug/net48, the parent gives the
            // configuration "Debug", and five parents up gives the folder that holds "tests" and
            // "stubs".
            DirectoryInfo outputFolder = new FileInfo(typeof(HostFixture).Assembly.Location).Directory;
            string configuration = outputFolder.Parent.Name;
            string root = outputFolder.Parent.Parent.Parent.Parent.Parent.FullName;
            string program = Path.Combine(root, "stubs", "SharePointHost", "bin", configuration, "net48", "www", "bin", "SharePointHost.exe");
            // The program path is quoted so a root folder with spaces still forms one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" --url " + Url + " --admin-url " + AdminUrl);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(start);
            // Both streams go into one buffer, so Output interleaves them in arrival order.
            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) { lock (output) { output.AppendLine(e.Data); } };
            process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { lock (output) { output.AppendLine(e.Data); } };
            // Reading starts only after the handlers are attached so no early line is lost.
            // Draining both pipes also keeps the host from blocking on a full one.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Tries up to 121 times with 500 ms between tries, about 60 seconds in all. It stops
            // early if the process has already exited.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    // The first sign-in is Admin's, which the class summary relies on to make
                    // Admin the administrator. The response is closed so the connection is not
                    // held.
                    Get(Url, Admin).Close();
                    break;
                }
                catch (WebException)
                {
                    if (attempt == 120 || process.HasExited)
                    {
                        // The collected console output is included so a failed start can be
                        // diagnosed from the test log.
                        throw new InvalidOperationException("The host did not answer at " + Url + ":\n" + Output);
                    }
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>The content web application, ending with "/".</summary>
        public string Url { get; private set; }

        /// <summary>Central administration, ending with "/".</summary>
        public string AdminUrl { get; private set; }

        public NetworkCredential Admin { get; private set; }

        public NetworkCredential Stranger { get; private set; }

        /// <summary>What the host wrote to its console so far.</summary>
        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>
        /// With redirects off, a 3xx comes back as the response itself. An error status throws
        /// WebException, which the start-up loop treats as not ready yet.
        /// </summary>
        public static HttpWebResponse Get(string url, ICredentials credentials)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = credentials;
            request.AllowAutoRedirect = false;
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>The body of a GET as Admin.</summary>
        public byte[] Download(string url)
        {
            using (HttpWebResponse response = Get(url, Admin))
            using (MemoryStream content = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(content);
                return content.ToArray();
            }
        }

        /// <summary>A PUT of the content as Admin.</summary>
        public void Put(string url, byte[] content)
        {
            // Sends the bytes as the request body and closes the response only to release the
            // connection, so the status is not inspected unless it throws.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "PUT";
            request.Credentials = Admin;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(content, 0, content.Length);
            }
            request.GetResponse().Close();
        }

        /// <summary>Sends one SOAP 1.1 call as Admin and gives the element inside {operation}Result.</summary>
        public XmlElement Soap(string webUrl, string service, string operation, string parameters)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(webUrl.TrimEnd('/') + "/_vti_bin/" + service + ".asmx");
            request.Method = "POST";
            request.Credentials = Admin;
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"" + SoapNamespace + operation + "\"";
            // The parameters are inserted as given, so they must already be well-formed XML. Their
            // elements inherit the SOAP namespace declared on the operation element.
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + operation + " xmlns=\"" + SoapNamespace + "\">" + parameters + "</" + operation + "></soap:Body></soap:Envelope>");
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            XmlDocument answer = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            {
                answer.Load(response.GetResponseStream());
            }
            XmlNamespaceManager namespaces = new XmlNamespaceManager(answer.NameTable);
            namespaces.AddNamespace("sp", SoapNamespace);
            // Takes the first element child of {operation}Result anywhere in the answer, or null
            // if the answer has none.
            return (XmlElement)answer.SelectSingleNode("//sp:" + operation + "Result/*", namespaces);
        }

        /// <summary>Creates a list in the web (Lists.AddList) and gives its id.</summary>
        public string AddList(string webUrl, string title, int template)
        {
            // The title goes into the XML unescaped, and the new list's id is read from the ID
            // attribute of the returned element.
            return Soap(webUrl, "Lists", "AddList", "<listName>" + title + "</listName><description /><templateID>" + template + "</templateID>").GetAttribute("ID");
        }

        /// <summary>Creates a team-site subweb of the web (Sites.CreateWeb) and gives its URL.</summary>
        public string CreateWeb(string webUrl, string url, string title)
        {
            // Uses the STS#0 template and gives back the Url attribute of the element returned by
            // CreateWeb.
            return Soap(webUrl, "Sites", "CreateWeb", "<url>" + url + "</url><title>" + title + "</title><description /><templateName>STS#0</templateName>").GetAttribute("Url");
        }

        public void Dispose()
        {
            // Kills the host only if it is still running, then waits so it has ended before the
            // run continues.
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }

    /// <summary>Every test class of the host shares one running host.</summary>
    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
