namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Checks a SharePoint permission mask (SPBasePermissions) for what the add-in needs: open the
    /// site, view, add and edit list items.
    /// </summary>
    public class UserPermmisionChecker
    {
        private const long ViewListItems = 0x1;
        private const long AddListItems = 0x2;
        private const long EditListItems = 0x4;
        private const long Open = 0x10000;

        private const long MinPermissions = ViewListItems | AddListItems | EditListItems | Open;

        public bool DoesUserHasMinPermissions(long permissions)
        {
            return (permissions & MinPermissions) == MinPermissions;
        }
    }
}
