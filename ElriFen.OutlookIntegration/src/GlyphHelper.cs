namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// Middle parts of the ribbon images' resource names ("{ResourcePrefix}.{glyph}.png").
    /// </summary>
    public static class GlyphHelper
    {
        public const string AboutGlyph = "About";
        public const string LicenseGlyph = "License";
        public const string AttachmentGlyph = "Attachment";
        public const string CopyGlyph = "Copy";
        public const string GearGlyph = "Gear";
        public const string RefreshGlyph = "Refresh";
        public const string SyncGlyph = "Sync";
    }
}
