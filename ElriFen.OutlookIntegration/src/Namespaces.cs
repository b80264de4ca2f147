// Namespaces the add-in's files import but from which nothing is used.
namespace ElriFen.Office.Common { }
namespace ElriFen.OutlookIntegration.Components.Mapping { }
namespace ElriFen.OutlookIntegration.FileConversion { }
