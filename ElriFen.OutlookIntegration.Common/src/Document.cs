/*
 * Data object for an uploaded document, holding only an item name and a message ID;
 * DocumentCollection keeps a list of these and serializes it as a whole.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    /// <summary>
    /// Document 类用于描述上传的Document对象
    /// </summary>
    public class Document
    {
        private string itemName;
        private string messageID;

        /// <summary>
        /// 获取或设置模块名称
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        /// <summary>
        /// 获取或设置邮件的ID
        /// </summary>
        public string MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
    }
}
