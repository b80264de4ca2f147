// Stand-in for the maker's ElriFen.ClientObjectModel.Wrapper library (not part of this product): the list
// wrapper the add-in asks whether a list has content types enabled. It reads the list's Flags from the Lists
// service's GetList answer (SharePoint's list flag 0x00400000: content types enabled).
using System;
using System.Globalization;
using System.Net;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;

namespace ElriFen.ClientObjectModel.Wrapper
{
    public class ClientListsWrapper
    {
        private const long ContentTypesEnabledFlag = 0x00400000;

        private string url;

        private ICredentials credentials;

        public ClientListsWrapper(string url, ICredentials credentials)
        {
            this.url = url;
            this.credentials = credentials;
        }

        /// <summary>
        /// Whether the list has content types enabled; null when that cannot be determined.
        /// </summary>
        public bool? IsContentEnabled(string listId)
        {
            try
            {
                WSList list = new ListsWrapper(credentials, url).GetList(listId);
                long flags;
                if (list == null || !long.TryParse(list.Flags, NumberStyles.Integer, CultureInfo.InvariantCulture, out flags))
                {
                    return null;
                }
                return (flags & ContentTypesEnabledFlag) != 0;
            }
            catch (WSException)
            {
                return null;
            }
        }
    }
}
