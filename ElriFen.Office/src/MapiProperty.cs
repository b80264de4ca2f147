namespace ElriFen.Office
{
    /// <summary>
    /// The MAPI attachment properties MailItemManager reads; GetDaslPropertyTag gives each one's proptag name.
    /// </summary>
    public enum MapiProperty
    {
        PR_ATTACH_CONTENT_ID,
        PR_ATTACH_MIME_TAG,
        PR_ATTACH_FLAGS,
        PR_ATTACH_CONTENT_LOCATION,
        PR_ATTACHMENT_HIDDEN,
        PR_ATTACHMENT_LINKID,
        PR_ATTACHMENT_FLAGS
    }
}
