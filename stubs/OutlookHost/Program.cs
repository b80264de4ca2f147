// Stand-in for Outlook's part in the add-in's life (Outlook cannot run here): it loads the add-in as VSTO does
// (create ThisAddIn, hand it the Application, ask for the ribbon object, Startup), then shows one window with
// the ribbon the add-in describes and the mailbox. Usage: OutlookHost.exe <folder of .eml files> [Outlook version]
using System;
using System.Windows.Forms;
using ElriFen.OutlookIntegration;
using Microsoft.Office.Core;

namespace OutlookHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: OutlookHost.exe <folder of .eml files> [Outlook version, default 14.0.0.0; 12.0.0.0 = Outlook 2007]");
                return 2;
            }
            Application.EnableVisualStyles();
            Microsoft.Office.Interop.Outlook.Application outlook = new Microsoft.Office.Interop.Outlook.Application(args[0]);
            if (args.Length > 1)
            {
                outlook.Version = args[1];
            }
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = outlook;
            IRibbonExtensibility ribbon = addIn.RequestRibbonExtensibility();
            addIn.OnStartup();
            Application.Run(new HostWindow(outlook, ribbon));
            addIn.OnShutdown();
            // Outlook ends its process with the add-in's threads in it.
            Environment.Exit(0);
            return 0;
        }
    }
}
