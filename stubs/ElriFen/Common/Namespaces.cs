// Stand-in for the maker's ElriFen.Common library (not part of this product):
// namespaces the parts import but from which nothing is called.
namespace ElriFen.Common { }
namespace ElriFen.Common.TryCatch { }
namespace ElriFen.Common.Log { }
namespace ElriFen.Common.Logging { }
namespace ElriFen.Common.Localization { }
