// Stand-in for the VSTO add-in runtime (Microsoft.Office.Tools, Microsoft.Office.Tools.Outlook,
// Microsoft.VisualStudio.Tools.Applications.Runtime): the base an add-in's ThisAddIn derives from, and the calls an
// Office host makes on it. A host creates the add-in, sets Application, asks for the ribbon, then starts it:
//   addIn.Application = application;
//   IRibbonExtensibility ribbon = addIn.RequestRibbonExtensibility();
//   addIn.OnStartup();   ...   addIn.OnShutdown();
using System;
using Microsoft.Office.Core;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>Implemented by the add-in base; keeps the namespace that the add-in imports.</summary>
    public interface IStartup
    {
    }
}

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase : Microsoft.VisualStudio.Tools.Applications.Runtime.IStartup
    {
        public event EventHandler Startup;
        public event EventHandler Shutdown;

        /// <summary>The add-in's ribbon object, asked for once before Startup; none by default.</summary>
        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        public IRibbonExtensibility RequestRibbonExtensibility()
        {
            return CreateRibbonExtensibilityObject();
        }

        /// <summary>Raises Startup.</summary>
        public void OnStartup()
        {
            if (Startup != null)
            {
                Startup(this, EventArgs.Empty);
            }
        }

        /// <summary>Raises Shutdown.</summary>
        public void OnShutdown()
        {
            if (Shutdown != null)
            {
                Shutdown(this, EventArgs.Empty);
            }
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public abstract class OutlookAddInBase : Microsoft.Office.Tools.AddInBase
    {
        /// <summary>The Outlook the add-in runs in, set by the host before anything else.</summary>
        public Microsoft.Office.Interop.Outlook.Application Application { get; set; }
    }
}
