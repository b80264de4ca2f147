/*
 * Pairs eight mail properties (subject, from, to, CC, sent-on, importance, flagged and category)
 * with an internal name and a title each, held as sixteen plain string properties. ToXml and
 * XmlToMetadata convert an instance through XmlSerializerT, and CopyTo copies all sixteen values
 * onto another instance. ContentTypeMetaData owns one of these per content type, and
 * MailMetadata.CopyTo relies on this CopyTo for its deep copy.
 */
using System;

using ElriFen.Common.Xml;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class MetaData {

        #region Fields

        /// <summary>
        /// All sixteen fields start null, and CopyTo copies null values as they are.
        /// </summary>
        private string subjectFieldInternalName;
	    private string fromFieldInternalName;
        private string toFieldInternalName;
        private string ccFieldInternalName;
	    private string sentOnFieldInternalName;
        private string importanceFieldInternalName;
	    private string flaggedFieldInternalName;
        private string categoryFieldInternalName;

        /// <summary>
        /// These title fields mirror the eight internal-name fields above one for one.
        /// </summary>
        private string subjectFieldTitle;
        private string fromFieldTitle;
        private string toFieldTitle;
        private string ccFieldTitle;
        private string sentOnFieldTitle;
        private string importanceFieldTitle;
        private string flaggedFieldTitle;
        private string categoryFieldTitle;

        #endregion
        #region Accessors and Mutators

        public string SubjectFieldInternalName
        {
            get { return subjectFieldInternalName; }
            set { subjectFieldInternalName = value; }
        }

        public string FromFieldInternalName
        {
            get { return fromFieldInternalName; }
            set { fromFieldInternalName = value; }
        }

        public string ToFieldInternalName
        {
            get { return toFieldInternalName; }
            set { toFieldInternalName = value; }
        }

        public string CCFieldInternalName
        {
            get { return ccFieldInternalName; }
            set { ccFieldInternalName = value; }
        }

        public string SentOnFieldInternalName
        {
            get { return sentOnFieldInternalName; }
            set { sentOnFieldInternalName = value; }
        }

        public string ImportanceFieldInternalName
        {
            get { return importanceFieldInternalName; }
            set { importanceFieldInternalName = value; }
        }

        public string FlaggedFieldInternalName
        {
            get { return flaggedFieldInternalName; }
            set { flaggedFieldInternalName = value; }
        }

        public string CategoryFieldInternalName
        {
            get { return categoryFieldInternalName; }
            set { categoryFieldInternalName = value; }
        }

        public string SubjectFieldTitle {
            get { return subjectFieldTitle ; }
            set { subjectFieldTitle = value; }
        }

        public string FromFieldTitle
        {
            get { return fromFieldTitle; }
            set { fromFieldTitle = value; }
        }

        public string ToFieldTitle
        {
            get { return toFieldTitle; }
            set { toFieldTitle = value; }
        }

        public string CCFieldTitle
        {
            get { return ccFieldTitle; }
            set { ccFieldTitle = value; }
        }

        public string SentOnFieldTitle
        {
            get { return sentOnFieldTitle; }
            set { sentOnFieldTitle = value; }
        }

        public string ImportanceFieldTitle
        {
            get { return importanceFieldTitle; }
            set { importanceFieldTitle = value; }
        }

        public string FlaggedFieldTitle
        {
            get { return flaggedFieldTitle; }
            set { flaggedFieldTitle = value; }
        }

        public string CategoryFieldTitle
        {
            get { return categoryFieldTitle; }
            set { categoryFieldTitle = value; }
        }
        #endregion

        public static string ToXml(MetaData metadata)
        {
            string xml = null;

            // Any serialization exception is caught here and the method returns null.
            try
            {
                xml = XmlSerializerT<MetaData>.Serialize(metadata);
            }
            catch (Exception exp)
            {

            }
            return xml;
        }

        public static MetaData XmlToMetadata(string xml)
        {
            MetaData metadata = null;
            // On malformed input or any deserialization exception the method returns null rather
            // than throwing.
            try
            {
                metadata = XmlSerializerT<MetaData>.Deserialize(xml);
            }
            catch (Exception exp)
            {

            }
            return metadata;
        }

        /// <summary>
        /// 将metadata对象的属性赋值到目标对象
        /// </summary>
        /// <param name="dst">目标对象<see cref="MetaData"/></param>
        public void CopyTo(MetaData dst)
        {
            // A null destination throws ArgumentNullException before any field is written.
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            // Internal names are copied first, then titles. Strings are immutable, so sharing the
            // references leaves the two objects independent. A property added to this class must
            // also be added here, or copies will drop it.
            dst.SubjectFieldInternalName = this.SubjectFieldInternalName;
            dst.FromFieldInternalName = this.FromFieldInternalName;
            dst.ToFieldInternalName = this.ToFieldInternalName;
            dst.CCFieldInternalName = this.CCFieldInternalName;
            dst.SentOnFieldInternalName = this.SentOnFieldInternalName;
            dst.ImportanceFieldInternalName = this.ImportanceFieldInternalName;
            dst.FlaggedFieldInternalName = this.FlaggedFieldInternalName;
            dst.CategoryFieldInternalName = this.CategoryFieldInternalName;

            dst.SubjectFieldTitle = this.SubjectFieldTitle;
            dst.FromFieldTitle = this.FromFieldTitle;
            dst.ToFieldTitle = this.ToFieldTitle;
            dst.CCFieldTitle = this.CCFieldTitle;
            dst.SentOnFieldTitle = this.SentOnFieldTitle;
            dst.ImportanceFieldTitle = this.ImportanceFieldTitle;
            dst.FlaggedFieldTitle = this.FlaggedFieldTitle;
            dst.CategoryFieldTitle = this.CategoryFieldTitle;

        }
    }
}
