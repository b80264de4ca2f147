using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("ElriFen.OutlookIntegrationService")]
[assembly: AssemblyProduct("ElriFen Outlook Integration Service")]
[assembly: AssemblyVersion("2.1.510.0")]
[assembly: InternalsVisibleTo("Server.Tests")]
