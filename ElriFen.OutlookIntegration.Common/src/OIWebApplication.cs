/*
 * Groups the OISite objects of one web application under its Name and ID; Sites starts as an empty
 * list, so sites can be added without setting it first.
 */
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIWebApplication
    {
        #region Property

        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private String id;

        public String ID
        {
            get { return id; }
            set { id = value; }
        }

        List<OISite> sites = new List<OISite>();

        public List<OISite> Sites
        {
            get { return sites; }
            set { sites = value; }
        }

        #endregion
    }
}
