// Stand-in for the maker's ElriFen.Common library (not part of this product):
// namespaces the parts import but from which nothing is called. Each holds one internal marker type, because an
// empty namespace is not emitted into the assembly and could not be imported by another one.
namespace ElriFen.Common { internal static class NamespaceMarker { } }
namespace ElriFen.Common.TryCatch { internal static class NamespaceMarker { } }
namespace ElriFen.Common.Log { internal static class NamespaceMarker { } }
namespace ElriFen.Common.Logging { internal static class NamespaceMarker { } }
namespace ElriFen.Common.Localization { internal static class NamespaceMarker { } }
