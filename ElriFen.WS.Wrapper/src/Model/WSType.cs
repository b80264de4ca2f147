namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// Field types the wrappers tell apart; any other SharePoint type is NotSupported.
    /// </summary>
    public enum WSType
    {
        Text,
        DateTime,
        Note,
        Integer,
        URL,
        Choice,
        MultiChoice,
        /// <summary>SharePoint's Boolean (Yes/No) type.</summary>
        Bool,
        NotSupported,
        /// <summary>Another name for MultiChoice.</summary>
        ChoiceMulti = MultiChoice
    }
}
