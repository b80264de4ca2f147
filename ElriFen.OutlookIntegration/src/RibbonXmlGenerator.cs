namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// Parts of the dynamic menus' XML: the menu element, the button attributes and the callbacks
    /// the buttons call on the Ribbon.
    /// </summary>
    public static class RibbonXmlGenerator
    {
        public const string OPEN_TAB = "<menu xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">";
        public const string CLOSE_TAB = "</menu>";
        public const string MENUID = "menuId";
        public const string BUTTON = "button";
        public const string ID = "id";
        public const string LABEL = "label";
        public const string ONACTION = "onAction";
        public const string TAG = "tag";
        public const string COPYACTION = "copyButton_Click";
        public const string MOVEACTION = "moveButton_Click";
        public const string ATTACHMENTACTION = "attachmentButton_Click";
        /// <summary>
        /// Sync uploads the selected items now and keeps them, as copy does.
        /// </summary>
        public const string SYNCANDCOPYACTION = COPYACTION;
    }
}
