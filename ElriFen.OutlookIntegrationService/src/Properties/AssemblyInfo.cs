using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("ElriFen.OutlookIntegrationService")]
[assembly: AssemblyProduct("ElriFen Outlook Integration Service")]
[assembly: AssemblyVersion("2.1.510.0")]
[assembly: InternalsVisibleTo("Server.Tests")]

// Namespaces that files import but from which nothing is used.
namespace ElriFen.OutlookIntegrationService.Common
{
}

namespace ElriFen.OutlookIntegrationService.Constants
{
}
