/*
 * Recipient fields of a message, numbered from 1, so 0 matches no member.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    [Serializable]
    public enum RecipientTypes
    {
        To = 1,
        CC = 2,
        BCC = 3
    }
}
