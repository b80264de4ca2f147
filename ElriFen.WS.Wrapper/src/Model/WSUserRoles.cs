using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    /// <summary>
    /// The RolesAndPermissions element of UserGroup GetRolesAndPermissionsForCurrentUser.
    /// </summary>
    [XmlRoot("RolesAndPermissions", Namespace = "http://schemas.microsoft.com/sharepoint/soap/directory/")]
    public class WSUserRoles
    {
        public WSPermissions Permissions { get; set; }
    }

    public class WSPermissions
    {
        /// <summary>
        /// The permission mask as sent (an unsigned 64-bit number).
        /// </summary>
        [XmlAttribute]
        public string Value { get; set; }
    }
}
