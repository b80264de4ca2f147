/*
 * Holds four shared, static string-to-integer lookup tables; none is initialized here, so each
 * starts null.
 */
using System.Collections.Generic;

internal sealed class ListTypeCache
{
    internal static Dictionary<string, int> KeyTableBe;
    internal static Dictionary<string, int> KeyTableB;
    internal static Dictionary<string, int> KeyTableE;
    internal static Dictionary<string, int> KeyTableF;
}
