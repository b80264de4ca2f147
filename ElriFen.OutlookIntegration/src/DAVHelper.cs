namespace ElriFen.OutlookIntegration
{

    using System;
    using System.IO;
    using System.Net;
    using ElriFen.OutlookIntegration.Model;

    /// <summary>
    /// Helper class for Web DAV connection
    /// </summary>
    public static class DAVHelper
    {

        /// <summary>
        /// Get Network Login Credentials.
        /// </summary>
        /// <param name="username">network domain user name</param>
        /// <param name="password">network password</param>
        /// <returns>A credentials object containing Network Login Credentials</returns>
        public static ICredentials GetCredentials(string username, string password)
        {
        	// An empty or null user name means the signed-in Windows user's credentials are used
        	// and the password is ignored.
        	if (!String.IsNullOrEmpty(username))
        	{
            	// An empty password is accepted; only a null password is rejected.
            	if (password == null)
            	{
        			throw new ArgumentNullException(LabelResources.LabelText051());
				}
				//check if the username is in format of (DOMAIN\Username)
				String domain = String.Empty;
				String[] userStrArr = username.Split(new String[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
				if (userStrArr.Length == 2)
				{
					username = userStrArr[1];
					domain = userStrArr[0];
				}
				else if (userStrArr.Length == 1)
				{
					username = userStrArr[0];
				}
				else
				{
					// This branch is reached when the name holds more than one backslash, or when
					// it is made only of backslashes.
					throw new ArgumentException(LabelResources.LabelText053());
				}
				// The two-argument overload is used when no domain was given, so the credential
				// does not carry an empty domain.
				if (String.IsNullOrEmpty(domain))
				{
					return new NetworkCredential(username, password);
				}
				else
				{
					return new NetworkCredential(username, password, domain);
				}
        	}
        	else
        	{
        		return CredentialCache.DefaultCredentials;
			}
        }
       

        /// <summary>
        /// Upload File to the Destination Folder by Web DAV
        /// </summary>
        /// <param name="destUrl">string:Destination folder server relative path </param>
        /// <param name="sourcePath">string: Source file path </param>
        /// <param name="credentials"></param>
        /// <returns>return result:success or error message</returns>
        public static string UploadFile(string destUrl, string sourcePath, ICredentials credentials)
        {
            try
            {
                Uri u = new Uri(destUrl);
                using FileStream fileToUpload = File.OpenRead(sourcePath);
                WebRequest req = System.Net.WebRequest.Create(u);
                req.Method = "PUT";
                // With overwrite set to true, a file already at the destination URL is replaced
                // rather than the request failing.
                req.Headers.Add("overwrite", "true");
                // A timeout of -1 means the request never times out, so large messages are not cut
                // off part-way through.
                req.Timeout = -1;
                // When no credentials are passed, the upload runs as the signed-in Windows user.
                req.Credentials = credentials ?? CredentialCache.DefaultCredentials;

                // The request stream is opened before copying, so the server connection is made
                // before the local file is read.
                System.IO.Stream writeStream = req.GetRequestStream();
                string result = Save(fileToUpload, writeStream);
                if (result == "success")
                {
                    // The request stream has to be closed before GetResponse, because closing it
                    // completes the PUT body.
                    writeStream.Close();
                    using WebResponse resp = req.GetResponse();
                    // A PUT that the server rejects makes GetResponse throw, and the error text is
                    // returned by the catch blocks below.
                    return "success";
                }
                else
                {
                    // Aborted, not closed: closing the request stream would send the partial body.
                    req.Abort();
                    return result;
                }
            }
            catch (System.Net.WebException ex)
            {
                // Callers get the message text, never an exception, so they must compare the
                // result against "success".
                return ex.Message;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Download file by WebDav
        /// </summary>
        /// <param name="sourceUrl">string:Source URL </param>
        /// <param name="destPath">string:Destination file path </param>
        /// <returns>Success or Error Message</returns>
        public static string DownloadFile(string sourceUrl, string destPath)
        {
            try
            {

                Uri u = new Uri(sourceUrl);
                WebRequest req = System.Net.WebRequest.Create(u);
                req.Method = "GET";
                req.Timeout = -1;
                // The download always uses the signed-in Windows user's credentials and does not
                // take a credentials argument.
                req.Credentials = System.Net.CredentialCache.DefaultCredentials;

                using WebResponse read = req.GetResponse();
                using System.IO.Stream readStream = read.GetResponseStream();
                // The destination is used as a file path. Create truncates a longer existing file,
                // so none of its old bytes stay after the new content.
                using System.IO.FileStream fs = new System.IO.FileStream(destPath, System.IO.FileMode.Create);

                string result = Save(readStream, fs);
                fs.Close();
                if (result == "success")
                {
                    readStream.Close();
                    return "success";
                }
                else
                {
                    readStream.Close();
                    return result;
                }
            }
            catch (System.Net.WebException ex)
            {
                return ex.Message;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Save the file
        /// </summary>
        /// <param name="readStream"></param>
        /// <param name="writeStream"></param>
        /// <returns></returns>
        private static string Save(Stream readStream, Stream writeStream)
        {
            try
            {
                // The data is copied in 1 KB chunks until Read returns 0. A 2500-byte file takes
                // three reads of 1024, 1024 and 452 bytes.
                int bufferSize = 1024;
                Byte[] buffer = new Byte[bufferSize];
                int bytesRead = readStream.Read(buffer, 0, buffer.Length);
                while (bytesRead > 0)
                {
                    writeStream.Write(buffer, 0, bytesRead);
                    bytesRead = readStream.Read(buffer, 0, buffer.Length);
                }
                // Save closes the source stream but leaves the destination stream open, so closing
                // it is the caller's job.
                readStream.Close();
                return "success";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Get SharePoint Version: 2007/2010/15
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetSharePointVersion(string url, ICredentials credentials)
        {
            string version = string.Empty;
            try
            {
                Uri u = new Uri(url);
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(u);
                // Redirects are not followed, so the header is read from the first response and
                // not from a login page the server redirects to.
                wr.AllowAutoRedirect = false;
                wr.Credentials = credentials;
                using HttpWebResponse resp = (HttpWebResponse)wr.GetResponse();
                // If the header is missing, ToString throws on null and the method returns an
                // empty string.
                version = resp.Headers["MicrosoftSharePointTeamServices"].ToString();
            }
            catch (Exception)
            {
                //WebException might be thrown if item does not exist
            }

            // An empty string means the version could not be found: the request failed or the
            // header was absent.
            return version;
        }


        /// <summary>
        ///  Check the destination folder first since the parent folder might be deleted due to the folder rename
        /// </summary>
        /// <param name="folderUrl"></param>
        /// <param name="result"></param>
        public static void DoesDestinationExist(string folderUrl, UploadResult result, ICredentials credentials)
        {
            // With no URL or no credentials the check is skipped, and the result is left as it
            // was.
            if (String.IsNullOrEmpty(folderUrl) || credentials is null)
            {
                return;
            }

            try
            {
                Uri u = new Uri(folderUrl);
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(u);
                wr.AllowAutoRedirect = false;
                wr.Credentials = credentials;
                // A successful response means the folder exists, and the result is not changed.
                using var resp = (HttpWebResponse)wr.GetResponse();
            }
            catch (System.Net.WebException webEx)
            {
                // Only a 404 marks the destination as invalid. Timeouts, 401s and other errors
                // leave the result untouched.
                if (webEx.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    HttpStatusCode statusCode = ((HttpWebResponse)webEx.Response).StatusCode;
                    if (statusCode == HttpStatusCode.NotFound)
                    {
                        result.Success = false;
                        result.FailedReason = UploadFailedReason.DestinationInvalid;
                        result.ErrorMessage = webEx.Message;
                    }
                }
            }
            catch
            {
            }
        }

    }
}
