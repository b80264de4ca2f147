/*
 * Orders DestinationList items in ascending order by Title, using culture-sensitive string
 * CompareTo; Compare is implemented explicitly, so it is reached only through the
 * IComparer<DestinationList> interface.
 */
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class DestinationListComparer : IComparer<DestinationList>
    {
        #region IComparer<DestinationList> Members

        int IComparer<DestinationList>.Compare(DestinationList x, DestinationList y)
        {
            return x.Title.CompareTo(y.Title);
        }

        #endregion
    }
}
