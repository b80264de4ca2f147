/*
 * Holds one mail recipient's display name, email address and RecipientTypes value; until set, the
 * strings are null and the type has the enum's default value.
 */
using System;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class Recipient
    {
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Email
        {
            get { return email; }
            set { email = value; }
        }

        public RecipientTypes RecipientType
        {
            get { return recipientType; }
            set { recipientType = value; }
        }

        private String name;
        private String email;
        private RecipientTypes recipientType;
    }
}
