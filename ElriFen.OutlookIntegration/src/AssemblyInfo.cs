using System.Runtime.CompilerServices;

// The client tests call the add-in's internal helpers (version detection, settings lookups) as its forms do.
[assembly: InternalsVisibleTo("Client.Tests")]
