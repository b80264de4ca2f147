// Stand-in for a SharePoint 2010 server (the program a user starts for the server side): creates the ASP.NET
// application over the web root this program lives in (www/bin/..) and hands it the settings.
using System;
using System.IO;
using System.Web.Hosting;

namespace SharePointHost
{
    public static class Program
    {
        /// <summary>
        /// Settings: --url (content web application, default http://127.0.0.1:8080/) and --admin-url (central
        /// administration, default http://127.0.0.1:8081/); both must be loopback URLs of this machine.
        /// </summary>
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:8080/";
            string adminUrl = "http://127.0.0.1:8081/";
            for (int index = 0; index < args.Length; index += 2)
            {
                if (index + 1 < args.Length && args[index] == "--url")
                {
                    url = args[index + 1];
                }
                else if (index + 1 < args.Length && args[index] == "--admin-url")
                {
                    adminUrl = args[index + 1];
                }
                else
                {
                    Console.Error.WriteLine("Usage: SharePointHost.exe [--url http://127.0.0.1:8080/] [--admin-url http://127.0.0.1:8081/]");
                    return 2;
                }
            }
            string webRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            HostServer server = (HostServer)ApplicationHost.CreateApplicationHost(typeof(HostServer), "/", webRoot);
            server.Start(url, adminUrl, Path.GetFullPath(Path.Combine(webRoot, "..")));
            Console.WriteLine("SharePoint stand-in serving " + url + " (central administration " + adminUrl + ")");
            try
            {
                server.Serve();
            }
            catch (AppDomainUnloadedException)
            {
            }
            // ASP.NET shuts the application down when its bin or web.config changes (a rebuild).
            Console.Error.WriteLine("The web root changed; start the host again.");
            return 1;
        }
    }
}
