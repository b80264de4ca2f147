using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedStrings
{
    private static ResourceManager resourceManager;

    private static CultureInfo culture;

    internal LocalizedStrings()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(resourceManager, null))
        {
            ResourceManager manager = new ResourceManager(StringResources2.GetString(-565553926), typeof(LocalizedStrings).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }

    internal static CultureInfo GetCulture()
    {
        return culture;
    }

    internal static void SetCulture(CultureInfo value)
    {
        culture = value;
    }

    internal static string GetResourceText01()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554173), culture);
    }

    internal static string GetResourceText02()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554138), culture);
    }

    internal static string GetResourceText03()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554054), culture);
    }

    internal static string GetResourceText04()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553255), culture);
    }

    internal static string GetResourceText05()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553226), culture);
    }

    internal static string GetResourceText06()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553201), culture);
    }

    internal static string GetResourceText07()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553180), culture);
    }

    internal static string GetResourceText08()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553351), culture);
    }

    internal static string GetResourceText09()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553316), culture);
    }

    internal static string GetResourceText10()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553294), culture);
    }

    internal static string GetResourceText11()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553513), culture);
    }

    internal static string GetResourceText12()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553483), culture);
    }

    internal static string GetResourceText13()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553464), culture);
    }

    internal static string GetResourceText14()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553433), culture);
    }

    internal static string GetResourceText15()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553613), culture);
    }

    internal static string GetResourceText16()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553586), culture);
    }

    internal static string GetResourceText17()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565553554), culture);
    }

    internal static string GetResourceText18()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554814), culture);
    }

    internal static string GetResourceText19()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554772), culture);
    }

    internal static string GetResourceText20()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554745), culture);
    }

    internal static string GetResourceText21()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554913), culture);
    }

    internal static string GetResourceText22()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554901), culture);
    }

    internal static string GetResourceText23()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554862), culture);
    }

    internal static string GetResourceText24()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554848), culture);
    }

    internal static string GetResourceText25()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565555010), culture);
    }

    internal static string GetResourceText26()
    {
        return GetResourceManager().GetString(StringResources2.GetString(-565554994), culture);
    }
}
