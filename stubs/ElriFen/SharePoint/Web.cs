// Stand-in for the maker's ElriFen.Web library (not part of this product): guarded page steps and script URLs.
using System;
using System.Diagnostics;
using System.Reflection;

namespace ElriFen.Web
{
    public static class TryCatch2
    {
        /// <summary>
        /// Runs the step; an exception is traced and the page goes on. A redirect's ThreadAbortException is
        /// not reset, so it still ends the request.
        /// </summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Trace.TraceError(exception.ToString());
            }
        }
    }

    public static class UrlUtility
    {
        /// <summary>The URL with the assembly version as a cache-busting query value.</summary>
        public static string MakeSuffixedJavascriptUrl(string url, Assembly assembly)
        {
            return url + (url.Contains("?") ? "&" : "?") + "v=" + assembly.GetName().Version;
        }
    }
}
