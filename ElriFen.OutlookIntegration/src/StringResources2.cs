/// <summary>
/// The add-in's hidden strings, looked up by id. They are not decoded: each id gives its own
/// decimal text.
/// </summary>
public static class StringResources2
{
    public static string GetString(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
