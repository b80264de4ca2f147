using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.WS.Wrapper.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Maps the Outlook item properties to the fields of one content type of the mapped list.
    /// The content types and fields are read through the Lists service in the background;
    /// OnMetadataLoading and OnMetadataLoadCompleted bracket each read.
    /// </summary>
    public partial class MetadataMappingControl : UserControl
    {
        #region Fields

        public SiteSettings currentConnectionSettings;

        public MappingFolderSettings folderSettings;

        private static readonly OutlookItemProperty[] itemProperties = (OutlookItemProperty[])Enum.GetValues(typeof(OutlookItemProperty));

        private BackgroundWorker metadataLoader;

        private List<WSContentType> contentTypes = new List<WSContentType>();

        private bool contentTypeEnabled = true;

        /// <summary>
        /// The content type shown, with its fields; null until a read has succeeded.
        /// </summary>
        private WSContentType currentContentType;

        /// <summary>
        /// Set while a read that also fetches the content types runs.
        /// </summary>
        private bool loadContentTypes;

        /// <summary>
        /// Set while the content type list is filled, so that filling it starts no read.
        /// </summary>
        private bool fillingContentTypes;

        #endregion

        public MetadataMappingControl()
        {
            InitializeComponent();
        }

        public event OnMetadataLoading OnMetadataLoading;

        public event OnMetadataLoadCompleted OnMetadataLoadCompleted;

        #region Public methods

        /// <summary>
        /// Reads the list's content types and the fields of the mapped one (the first, when the
        /// mapping names none or one the list lacks), then shows the mapping.
        /// </summary>
        public void LoadContentTypes()
        {
            if (currentConnectionSettings == null || folderSettings == null || metadataLoader.IsBusy)
            {
                return;
            }
            currentContentType = null;
            loadContentTypes = true;
            string contentTypeId = folderSettings.MailMatadataMapping == null ? null : folderSettings.MailMatadataMapping.ContentTypeID;
            StartLoading(contentTypeId);
        }

        /// <summary>
        /// Null while nothing has been read, so that the mapping kept so far stays.
        /// </summary>
        public MatadataMapping CollectMatadataMapping()
        {
            if (currentContentType == null)
            {
                return null;
            }
            MatadataMapping mapping = new MatadataMapping();
            mapping.ContentTypeID = currentContentType.ID;
            mapping.ContentTypeName = currentContentType.Name;
            // The list's default content type comes first.
            mapping.IsDefaultContentType = contentTypes.Count > 0 && contentTypes[0].ID == currentContentType.ID;
            for (int i = 0; i < itemProperties.Length; i++)
            {
                FieldItem item = fieldBoxes[i].SelectedItem as FieldItem;
                if (item != null && item.Field != null)
                {
                    FieldMappingPair pair = new FieldMappingPair();
                    pair.ItemProperty = itemProperties[i];
                    pair.InternalName = item.Field.Name;
                    pair.DisplayName = item.Field.DisplayName;
                    pair.ValueType = ConvertFieldType(item.Field.Type);
                    mapping.FieldMapping.Add(pair);
                }
            }
            return mapping;
        }

        #endregion

        #region Loading

        private void StartLoading(string contentTypeId)
        {
            this.Enabled = false;
            labelStatus.Text = string.Empty;
            if (OnMetadataLoading != null)
            {
                OnMetadataLoading();
            }
            metadataLoader.RunWorkerAsync(contentTypeId);
        }

        private void metadataLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            ListHelper helper = new ListHelper();
            string contentTypeId = e.Argument as string;
            if (loadContentTypes)
            {
                contentTypes = helper.GetListContentTypes(currentConnectionSettings, folderSettings.ListId).ContentTypes;
                contentTypeEnabled = helper.IsContentTypeEnabled(currentConnectionSettings, folderSettings);
                if (!contentTypes.Exists(t => t.ID == contentTypeId))
                {
                    contentTypeId = contentTypes.Count > 0 ? contentTypes[0].ID : null;
                }
            }
            e.Result = contentTypeId == null ? null : helper.GetListContentType(currentConnectionSettings, folderSettings.ListId, contentTypeId);
        }

        private void metadataLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                labelStatus.Text = e.Error.Message;
            }
            else
            {
                currentContentType = e.Result as WSContentType;
                if (loadContentTypes)
                {
                    FillContentTypes();
                }
                FillFields();
            }
            loadContentTypes = false;
            this.Enabled = true;
            if (OnMetadataLoadCompleted != null)
            {
                OnMetadataLoadCompleted();
            }
        }

        private void comboBoxContentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            WSContentType selected = comboBoxContentType.SelectedItem as WSContentType;
            if (!fillingContentTypes && selected != null && !metadataLoader.IsBusy)
            {
                StartLoading(selected.ID);
            }
        }

        private void FillContentTypes()
        {
            fillingContentTypes = true;
            comboBoxContentType.Items.Clear();
            foreach (WSContentType contentType in contentTypes)
            {
                comboBoxContentType.Items.Add(contentType);
                if (currentContentType != null && contentType.ID == currentContentType.ID)
                {
                    comboBoxContentType.SelectedItem = contentType;
                }
            }
            // Without content types enabled the list has its default one only.
            comboBoxContentType.Enabled = contentTypeEnabled;
            fillingContentTypes = false;
        }

        /// <summary>
        /// Offers each property the fields its value suits and selects the mapped one, if the
        /// mapping is of the content type shown.
        /// </summary>
        private void FillFields()
        {
            MatadataMapping mapping = folderSettings.MailMatadataMapping;
            bool sameContentType = mapping != null && currentContentType != null && mapping.ContentTypeID == currentContentType.ID;
            for (int i = 0; i < itemProperties.Length; i++)
            {
                ComboBox box = fieldBoxes[i];
                box.Items.Clear();
                box.Items.Add(new FieldItem(null));
                box.SelectedIndex = 0;
                if (currentContentType == null)
                {
                    continue;
                }
                string mappedName = sameContentType ? mapping.GetMappingFieldInternalName(itemProperties[i]) : string.Empty;
                foreach (WSField field in currentContentType.Fields)
                {
                    if (IsFieldSuitable(itemProperties[i], field.Type))
                    {
                        int index = box.Items.Add(new FieldItem(field));
                        if (field.Name == mappedName)
                        {
                            box.SelectedIndex = index;
                        }
                    }
                }
            }
        }

        #endregion

        #region Field types

        /// <summary>
        /// Text fields take any property; dates only the sent time; choices the importance, flag
        /// and categories, which the uploaders write as choices.
        /// </summary>
        private static bool IsFieldSuitable(OutlookItemProperty property, WSType? type)
        {
            switch (type)
            {
                case WSType.Text:
                case WSType.Note:
                    return true;
                case WSType.DateTime:
                    return property == OutlookItemProperty.SentOn;
                case WSType.Choice:
                case WSType.MultiChoice:
                    return property == OutlookItemProperty.Importance || property == OutlookItemProperty.Flag || property == OutlookItemProperty.Category;
                default:
                    return false;
            }
        }

        /// <summary>
        /// As the settings upgrade types a mapping: a multi-choice field is a choice, which the
        /// uploaders turn into multi-choice values for the list's multi-choice fields.
        /// </summary>
        private static FieldValueType ConvertFieldType(WSType? type)
        {
            switch (type)
            {
                case WSType.Text:
                    return FieldValueType.Text;
                case WSType.Note:
                    return FieldValueType.Note;
                case WSType.DateTime:
                    return FieldValueType.DateTime;
                case WSType.Choice:
                case WSType.MultiChoice:
                    return FieldValueType.Choice;
                case WSType.Bool:
                    return FieldValueType.YesNo;
                default:
                    return FieldValueType.Others;
            }
        }

        /// <summary>
        /// An entry of a field list; the entry without a field leaves the property unmapped.
        /// </summary>
        private class FieldItem
        {
            public FieldItem(WSField field)
            {
                Field = field;
            }

            public WSField Field { get; private set; }

            public override string ToString()
            {
                return Field == null ? string.Empty : Field.DisplayName;
            }
        }

        #endregion
    }
}
