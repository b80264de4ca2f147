using System.Xml;

namespace ElriFen.WS.Wrapper.Model
{
    public static class Global
    {
        /// <summary>
        /// Whether a Webs result reports success: a Success element, or a result none of whose
        /// ErrorCode elements holds anything but 0x00000000. A null result is a failure.
        /// </summary>
        public static bool NodeBoolResult(XmlNode resultNode)
        {
            if (resultNode == null)
                return false;
            if (resultNode.LocalName == "Success")
                return true;
            foreach (XmlNode errorCode in resultNode.SelectNodes("descendant-or-self::*[local-name()='ErrorCode']"))
            {
                if (errorCode.InnerText.Trim() != "0x00000000")
                    return false;
            }
            return true;
        }
    }
}
