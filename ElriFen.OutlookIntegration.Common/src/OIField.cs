/*
 * Describes a field by type, title and internal name. The type value lives in a public field that
 * the Type property also reads and writes, so both routes see the same value.
 */
using System;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIField {
        public string type;

        private string title;

        private string internalName;

        public  string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string InternalName
        {
            get { return internalName; }
            set { internalName = value; }
        }

    }
}
