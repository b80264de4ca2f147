/*
 * Plain holder for a content type's name, ID, description and fields; Fields starts as null, so it
 * has to be assigned before use.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIContentType
    {
        private string name;
        private string id;
        private string description;
        private OIFieldCollection fields;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public OIFieldCollection Fields
        {
            get { return fields; }
            set { fields = value; }
        }
    }
}
