/*
 * Holds one recipient's display name, e-mail address and recipient type as plain settable
 * properties with no checks.
 */
namespace ElriFen.OutlookIntegration.BL
{
    public class Recipient
    {
        public string Name
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public RecipientTypes RecipientType
        {
            get;
            set;
        }
    }
}
