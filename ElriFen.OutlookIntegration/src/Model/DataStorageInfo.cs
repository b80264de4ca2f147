using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Model
{
	/// <summary>
	/// Data storage info
	/// </summary>
	public class DataStorageInfo
	{
		/// <summary>
		/// User name
		/// </summary>
		public string username
		{
			// The lower-case property names become the serialized names, so renaming them changes
			// the stored data.
			get { return _username; }
			set { _username = value; }
		}
        private string _username;

		/// <summary>
		/// Password
		/// </summary>
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
        /// <summary>
        /// The password is held in plain text in this object.
        /// </summary>
        private string _password;
		/// <summary>
        /// Site web Url
		/// </summary>
		public string webUrl
		{
			get { return _webUrl; }
            set { _webUrl = value; }
		}

        private string _webUrl;
	}
}
