/*
 * Wraps a late-bound item object and reaches its members only through dynamic call sites, each
 * naming its member via StringResources2.GetString on a constant key. Every site is created on
 * first use and then kept in a static nested cache class, so all handler instances share the same
 * bindings. DisplayName and GetFileName try a chain of property reads, each falling back when the
 * one before fails. SaveAs turns any failure into an UploadFailedException, while DeleteItem and
 * CleanSource swallow every error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;

internal sealed class OutlookItemHandler : IOutlookItemHandler
{
    private const int DisplayNameKey = -565554011;

    private const int FallbackNameKey = -565557038;

    private const int FileNameKey = -565553973;

    private const int SaveMethodKey = -565552857;

    private const int DeleteMethodKey = -565558752;

    /// <summary>
    /// The object is held as given, and every member access on it goes through a dynamic call site.
    /// </summary>
    private object item;

    public OutlookItemHandler(object item)
    {
        this.item = item;
    }

    public string DisplayName
    {
        get
        {
            // If the first read returns whitespace without throwing, the fallback read is not
            // tried, and the check below turns that result into NoSubject.
            string name = null;
            try
            {
                name = ReadProperty(ref DisplayNameCache.ToStringSite, ref DisplayNameCache.GetPropertySite, DisplayNameKey);
            }
            catch
            {
                try
                {
                    name = ReadProperty(ref DisplayNameCache.ToStringFallbackSite, ref DisplayNameCache.GetPropertyFallbackSite, FallbackNameKey);
                }
                catch
                {
                }
            }
            // The Trim check also catches names made only of spaces, for example "  " becomes ""
            // and so yields UploadLogic.NoSubject.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(name.Trim()))
            {
                return UploadLogic.NoSubject;
            }
            return name;
        }
    }

    /// <summary>
    /// Saves in the format asked for; any failure is raised as CannotSaveLocalFile.
    /// </summary>
    public void SaveAs(string path, FileFormat format, bool overwrite)
    {
        try
        {
            // The site takes three arguments: the item bound dynamically, then the path and the
            // save type bound by their compile-time types.
            if (SaveAsCache.SaveSite == null)
            {
                SaveAsCache.SaveSite = CallSite<Action<CallSite, object, string, Microsoft.Office.Interop.Outlook.OlSaveAsType>>.Create(Binder.InvokeMember(
                    CSharpBinderFlags.ResultDiscarded,
                    StringResources2.GetString(SaveMethodKey),
                    null,
                    typeof(OutlookItemHandler),
                    new CSharpArgumentInfo[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null)
                    }));
            }
            // The path and the format are passed; overwrite is not forwarded to the item's method.
            SaveAsCache.SaveSite.Target(SaveAsCache.SaveSite, item, path, ElriFen.OutlookIntegration.OIUtility.GetSaveType(format));
        }
        catch (Exception ex)
        {
            // The wrapper catches everything, including a failure in GetSaveType, so callers only
            // need to handle the CannotSaveLocalFile reason.
            throw new UploadFailedException(LocalizedStrings.GetResourceText13(), ex)
            {
                FailedReason = UploadFailedReason.CannotSaveLocalFile
            };
        }
    }

    public List<FieldValueData> ReadFieldData(MatadataMapping mapping)
    {
        List<FieldValueData> values = new List<FieldValueData>();
        // Only pairs for OutlookItemProperty.Subject produce a value, and each one reads
        // DisplayName again. Other pairs are skipped, so an empty mapping or one without Subject
        // returns an empty list.
        foreach (FieldMappingPair pair in mapping.FieldMapping)
        {
            if (pair.ItemProperty == OutlookItemProperty.Subject)
            {
                values.Add(new FieldValueData
                {
                    SourceValue = DisplayName,
                    SourceItemProperty = pair.ItemProperty,
                    FieldInternalName = pair.InternalName,
                    ValueType = pair.ValueType
                });
            }
        }
        return values;
    }

    public void DeleteItem()
    {
        try
        {
            // Any exception is discarded, so a caller cannot tell whether the item's method
            // actually ran.
            InvokeMethod(ref DeleteItemCache.DeleteSite, DeleteMethodKey);
        }
        catch
        {
        }
    }

    public void CleanSource()
    {
        try
        {
            // This call is bound through its own cache site, separate from DeleteItem's, though
            // both use the same key.
            InvokeMethod(ref CleanSourceCache.CleanSite, DeleteMethodKey);
        }
        catch
        {
        }
    }

    public string GetFileName(FileFormat format)
    {
        string name = null;
        try
        {
            name = ReadProperty(ref GetFileNameCache.ToStringSite, ref GetFileNameCache.GetPropertySite, FileNameKey);
        }
        catch
        {
        }
        try
        {
            // Each later read runs only while name is still null. A first read that returns ""
            // stops the chain, and the empty check below then falls back to DisplayName.
            if (name == null)
            {
                name = ReadProperty(ref GetFileNameCache.ToStringFallbackSite, ref GetFileNameCache.GetPropertyFallbackSite, FallbackNameKey);
            }
        }
        catch
        {
        }
        try
        {
            if (name == null)
            {
                name = ReadProperty(ref GetFileNameCache.ToStringSecondSite, ref GetFileNameCache.GetPropertySecondSite, DisplayNameKey);
            }
        }
        catch
        {
        }
        if (string.IsNullOrEmpty(name))
        {
            return DisplayName;
        }
        return name;
    }

    /// <summary>
    /// The key is used only when a site is first created, and later calls reuse that binding. Each
    /// ref pair must therefore always come with the same key, or it keeps reading the member it was
    /// first bound to.
    /// </summary>
    private string ReadProperty(ref CallSite<Func<CallSite, object, string>> toStringSite, ref CallSite<Func<CallSite, object, object>> getPropertySite, int nameKey)
    {
        if (toStringSite == null)
        {
            toStringSite = CallSite<Func<CallSite, object, string>>.Create(Binder.Convert(CSharpBinderFlags.None, typeof(string), typeof(OutlookItemHandler)));
        }
        if (getPropertySite == null)
        {
            getPropertySite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(
                CSharpBinderFlags.None,
                StringResources2.GetString(nameKey),
                typeof(OutlookItemHandler),
                new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        }
        // The property is read first, and its value is then converted to string. An exception from
        // either step goes to the caller, whose catch blocks drive the fallbacks.
        return toStringSite.Target(toStringSite, getPropertySite.Target(getPropertySite, item));
    }

    private void InvokeMethod(ref CallSite<Action<CallSite, object>> site, int nameKey)
    {
        // The site is created on first use and written back through the ref into the caller's
        // static cache field, so it is built once for all instances.
        if (site == null)
        {
            site = CallSite<Action<CallSite, object>>.Create(Binder.InvokeMember(
                CSharpBinderFlags.ResultDiscarded,
                StringResources2.GetString(nameKey),
                null,
                typeof(OutlookItemHandler),
                new CSharpArgumentInfo[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
        }
        site.Target(site, item);
    }

    private static class DisplayNameCache
    {
        public static CallSite<Func<CallSite, object, string>> ToStringSite;
        public static CallSite<Func<CallSite, object, object>> GetPropertySite;
        public static CallSite<Func<CallSite, object, string>> ToStringFallbackSite;
        public static CallSite<Func<CallSite, object, object>> GetPropertyFallbackSite;
    }

    private static class SaveAsCache
    {
        public static CallSite<Action<CallSite, object, string, Microsoft.Office.Interop.Outlook.OlSaveAsType>> SaveSite;
    }

    private static class DeleteItemCache
    {
        public static CallSite<Action<CallSite, object>> DeleteSite;
    }

    private static class CleanSourceCache
    {
        public static CallSite<Action<CallSite, object>> CleanSite;
    }

    /// <summary>
    /// These are three separate pairs for the three reads in GetFileName, so each pair stays bound
    /// to its own key.
    /// </summary>
    private static class GetFileNameCache
    {
        public static CallSite<Func<CallSite, object, string>> ToStringSite;
        public static CallSite<Func<CallSite, object, object>> GetPropertySite;
        public static CallSite<Func<CallSite, object, string>> ToStringFallbackSite;
        public static CallSite<Func<CallSite, object, object>> GetPropertyFallbackSite;
        public static CallSite<Func<CallSite, object, string>> ToStringSecondSite;
        public static CallSite<Func<CallSite, object, object>> GetPropertySecondSite;
    }
}
