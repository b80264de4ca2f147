/*
 * Keeps the destination lists chosen under one web, identified by WebID, and finds or removes them
 * by list ID using case-sensitive ordinal comparison.
 */
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class DestinationListCollection
    {
        private String webId;

        public String WebID
        {
            get { return webId; }
            set { webId = value; }
        }

        List<DestinationList> destinations = new List<DestinationList>();

        public List<DestinationList> Destiantions
        {
            get { return destinations; }
            set { destinations = value; }
        }

        public int Count
        {
            get { return destinations.Count; }
        }

        /// <summary>
        /// Matches on ID only, so a different DestinationList object with the same ID counts as
        /// contained.
        /// </summary>
        public Boolean Contains(DestinationList list)
        {
            Boolean flag = false;
            if (Count > 0)
            {
                foreach (DestinationList l in destinations)
                {
                    if (l.ID == list.ID)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        public Boolean Contains(String listId)
        {
            Boolean flag = false;
            if (Count > 0)
            {
                foreach (DestinationList l in destinations)
                {
                    if (l.ID == listId)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Removes the first list with this ID and returns List.Remove's result, which is false
        /// when no ID matches. The break after the removal stops the foreach from advancing over
        /// the changed list, which would throw.
        /// </summary>
        public Boolean Remove(String listId)
        {
            bool found = false;
            foreach (DestinationList l in destinations)
            {
                if (l.ID == listId)
                {
                    found = destinations.Remove(l);
                    break;
                }
            }
            return found;
        }
    }
}
