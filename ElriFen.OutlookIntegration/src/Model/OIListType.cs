/*
 * Maps a list-type string to a SupportedListType value and sorts those values into groups.
 * GetSupportedType builds a shared lookup from eleven resource strings to integer codes on its
 * first non-null call, then turns the code into an enum member. Null or unknown strings give
 * NotSupportedList. IsListTypeSupported runs a string through that lookup, while IsDocumentLibrary
 * and IsItemBasedList classify a value that has already been resolved.
 */
using System.Collections.Generic;
using System.Text;

namespace ElriFen.OutlookIntegration.Model
{
 public class OIListType
 {
  /// <summary>
  /// Lookup from list-type string to integer code; it stays null until GetSupportedType first gets
  /// a non-null argument, and all callers share it afterwards.
  /// </summary>
  private static Dictionary<string, int> supportedbaseTypes = null;

  // Check whether it is  suppored list type
  public static bool IsListTypeSupported(string listTypeString)
  {
   // A null or unknown string comes back as NotSupportedList, which no case below matches, so the
   // result stays false.
   SupportedListType listType = GetSupportedType(listTypeString);
   bool isSupported = false;

   // The eleven cases are exactly the values GetSupportedType can return besides NotSupportedList,
   // so this is true only for strings found in the lookup.
   switch (listType)
   {
    case SupportedListType.CustomList:
    case SupportedListType.AnnouncementsList:
    case SupportedListType.ContactsList:
    case SupportedListType.TasksList:
    case SupportedListType.GanttTasksList:
    case SupportedListType.AgendaList:
    case SupportedListType.PictureLibrary:
    case SupportedListType.DocumentLibrary:
    case SupportedListType.IssuesTrackingList:
    case SupportedListType.ReportLibrary:
    case SupportedListType.AssetLibrary:
     isSupported = true;
     break;
   }

   return isSupported;
  }

  public static SupportedListType GetSupportedType(string listTypeString)
  {
   if (listTypeString != null)
   {
    // Filled once and reused for the life of the process; Dictionary.Add would throw if two
    // resource strings had the same text.
    if (supportedbaseTypes == null)
    {
     supportedbaseTypes = new Dictionary<string, int>(11);

     supportedbaseTypes.Add(StringResources2.GetString(-565553846), 0);
     supportedbaseTypes.Add(StringResources2.GetString(-565553856), 1);
     supportedbaseTypes.Add(StringResources2.GetString(-565553794), 2);
     supportedbaseTypes.Add(StringResources2.GetString(-565553804), 3);
     supportedbaseTypes.Add(StringResources2.GetString(-565553822), 4);
     supportedbaseTypes.Add(StringResources2.GetString(-565554024), 5);
     supportedbaseTypes.Add(StringResources2.GetString(-565554026), 6);
     supportedbaseTypes.Add(StringResources2.GetString(-565554036), 7);
     supportedbaseTypes.Add(StringResources2.GetString(-565553990), 8);
     supportedbaseTypes.Add(StringResources2.GetString(-565554000), 9);
     supportedbaseTypes.Add(StringResources2.GetString(-565554002), 10);
    }

    int type;

    // The default string comparer is ordinal and case-sensitive, so text that differs only in case
    // resolves to NotSupportedList.
    if (supportedbaseTypes.TryGetValue(listTypeString, out type))
    {
     // The code order differs from the order in IsListTypeSupported: for example, code 1 is
     // DocumentLibrary and code 5 is PictureLibrary.
     switch (type)
     {
      case 0:
       return SupportedListType.CustomList;
      case 1:
       return SupportedListType.DocumentLibrary;
      case 2:
       return SupportedListType.AnnouncementsList;
      case 3:
       return SupportedListType.ContactsList;
      case 4:
       return SupportedListType.TasksList;
      case 5:
       return SupportedListType.PictureLibrary;
      case 6:
       return SupportedListType.GanttTasksList;
      case 7:
       return SupportedListType.AgendaList;
      case 8:
       return SupportedListType.ReportLibrary;
      case 9:
       return SupportedListType.AssetLibrary;
      case 10:
       return SupportedListType.IssuesTrackingList;
     }
    }
   }

   return SupportedListType.NotSupportedList;
  }

  /// <summary>
  /// The four library kinds give true; item-based kinds and NotSupportedList give false.
  /// </summary>
  public static bool IsDocumentLibrary(SupportedListType baseType)
  {
   bool isDocumentLibary = false;

   switch (baseType)
   {
    case SupportedListType.DocumentLibrary:
    case SupportedListType.PictureLibrary:
    case SupportedListType.ReportLibrary:
    case SupportedListType.AssetLibrary:
     isDocumentLibary = true;
     break;
   }

   return isDocumentLibary;
  }

  /// <summary>
  /// These seven kinds are the ones IsDocumentLibrary rejects, so together the two methods split
  /// all eleven supported kinds with no overlap.
  /// </summary>
  internal static bool IsItemBasedList(SupportedListType listType)
  {
   bool isSupported = false;

   switch (listType)
   {
    case SupportedListType.CustomList:
    case SupportedListType.AnnouncementsList:
    case SupportedListType.ContactsList:
    case SupportedListType.TasksList:
    case SupportedListType.GanttTasksList:
    case SupportedListType.AgendaList:
    case SupportedListType.IssuesTrackingList:
     isSupported = true;
     break;
   }

   return isSupported;
  }
 }
}
