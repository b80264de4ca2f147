// Stand-in for the SharePoint web controls the application pages use (Microsoft.SharePoint.WebControls).
// InputFormSection and InputFormControl are the bases of the InputFormSection.ascx/InputFormControl.ascx control
// templates; their templates are instantiated as soon as they are set, so controls inside bind to page fields.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint.WebControls
{
    public class EncodedLiteral : Literal
    {
        public EncodedLiteral()
        {
            Mode = LiteralMode.Encode;
        }
    }

    /// <summary>The form digest: a hidden __REQUESTDIGEST field that SPUtility.ValidateFormDigest checks on postback.</summary>
    public class FormDigest : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            // The value depends only on the user name and a per-process key, so it never expires,
            // unlike SharePoint's digest, which carries a timestamp and times out.
            writer.Write("<input type=\"hidden\" name=\"__REQUESTDIGEST\" value=\"" + Utilities.SPUtility.GetFormDigest(Context) + "\" />");
        }
    }

    public class InputFormTextBox : TextBox
    {
    }

    /// <summary>A required-field validator with SharePoint's message for an empty field.</summary>
    public class InputFormRequiredFieldValidator : RequiredFieldValidator
    {
        public InputFormRequiredFieldValidator()
        {
            ErrorMessage = "You must specify a value for this required field.";
        }
    }

    /// <summary>A drop-down of the farm's site collections; CurrentId is the chosen site's id ("" for none).</summary>
    public class SiteAdministrationSelector : WebControl, INamingContainer
    {
        private DropDownList siteList;
        private string noSelectionText = string.Empty;

        public string NoSelectionText
        {
            get { return noSelectionText; }
            set
            {
                noSelectionText = value;
                if (siteList != null)
                {
                    siteList.Items[0].Text = value;
                }
            }
        }

        public string CurrentId
        {
            get
            {
                EnsureChildControls();
                return siteList.SelectedValue;
            }
            set
            {
                EnsureChildControls();
                siteList.ClearSelection();
                ListItem item = siteList.Items.FindByValue(value);
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }

        protected override void CreateChildControls()
        {
            siteList = new DropDownList();
            siteList.ID = "SiteList";
            siteList.Items.Add(new ListItem(noSelectionText, string.Empty));
            foreach (SPWebService service in new SPWebServiceCollection(SPFarm.Local))
            {
                foreach (SPWebApplication application in service.WebApplications)
                {
                    foreach (SPSite site in application.Sites)
                    {
                        siteList.Items.Add(new ListItem(site.Url, site.ID.ToString()));
                    }
                }
            }
            Controls.Add(siteList);
        }
    }

    /// <summary>A titled section of an input form: a description and the section's input controls.</summary>
    public class InputFormSection : UserControl
    {
        private readonly PlaceHolder description = new PlaceHolder();
        private readonly PlaceHolder inputFormControls = new PlaceHolder();
        private ITemplate descriptionTemplate;
        private ITemplate inputFormControlsTemplate;

        public InputFormSection()
        {
            Controls.Add(description);
            Controls.Add(inputFormControls);
        }

        public string Title { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Template_Description
        {
            get { return descriptionTemplate; }
            set
            {
                descriptionTemplate = value;
                value.InstantiateIn(description);
            }
        }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Template_InputFormControls
        {
            get { return inputFormControlsTemplate; }
            set
            {
                inputFormControlsTemplate = value;
                value.InstantiateIn(inputFormControls);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.H3);
            writer.WriteEncodedText(Title ?? string.Empty);
            writer.RenderEndTag();
            base.Render(writer);
        }
    }

    /// <summary>One labelled input of an input form section.</summary>
    public class InputFormControl : UserControl
    {
        private readonly PlaceHolder control = new PlaceHolder();
        private ITemplate controlTemplate;

        public InputFormControl()
        {
            Controls.Add(control);
        }

        public string LabelText { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Template_Control
        {
            get { return controlTemplate; }
            set
            {
                controlTemplate = value;
                value.InstantiateIn(control);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderBeginTag(HtmlTextWriterTag.Label);
            writer.WriteEncodedText(LabelText ?? string.Empty);
            writer.RenderEndTag();
            base.Render(writer);
            writer.RenderEndTag();
        }
    }
}
