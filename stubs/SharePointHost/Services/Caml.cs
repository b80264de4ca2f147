// Stand-in for SharePoint 2010's CAML query evaluation in the Lists service: Where conditions (And, Or, Eq, Neq,
// Contains, BeginsWith, IsNull, IsNotNull over FieldRef/Value) against an item's values as text, in any case.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.SharePoint.SoapServer
{
    internal static class Caml
    {
        public static bool Matches(XmlElement condition, IDictionary<string, string> values)
        {
            if (condition == null)
            {
                return true;
            }
            if (condition.LocalName == "And" || condition.LocalName == "Or")
            {
                bool and = condition.LocalName == "And";
                foreach (XmlNode child in condition.ChildNodes)
                {
                    if (child is XmlElement && Matches((XmlElement)child, values) != and)
                    {
                        return !and;
                    }
                }
                return and;
            }
            XmlElement fieldRef = condition["FieldRef"];
            XmlElement value = condition["Value"];
            string actual = null;
            if (fieldRef != null)
            {
                values.TryGetValue(fieldRef.GetAttribute("Name"), out actual);
            }
            string expected = value == null ? null : value.InnerText;
            switch (condition.LocalName)
            {
                case "IsNull":
                    return string.IsNullOrEmpty(actual);
                case "IsNotNull":
                    return !string.IsNullOrEmpty(actual);
                case "Eq":
                    return actual != null && string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
                case "Neq":
                    return !string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
                case "Contains":
                    return actual != null && expected != null && actual.IndexOf(expected, StringComparison.OrdinalIgnoreCase) >= 0;
                case "BeginsWith":
                    return actual != null && expected != null && actual.StartsWith(expected, StringComparison.OrdinalIgnoreCase);
                // Other operators, such as Gt, Lt, Geq and Leq, match no item in this stub,
                // whereas SharePoint evaluates them.
                default:
                    return false;
            }
        }
    }
}
