// Stands in for the framework's form controls in Ixlelin.Framework.UI, which are not here: each
// control renders as a plain HTML field named by its Name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    public class AComponent
    {
        private string _Name = "";
        private string _Caption = "";
        private string _Text = "";
        private int _Length = 0;
        private int _Height = 0;
        private int _Decimal_Point = 0;
        private string _STATUS_CODE = "";
        private bool _Compulsory = false;
        private int _COLSPAN = 1;
        private int _ROWSPAN = 1;
        private int _Index = 0;
        private bool _NEW_LINE = false;
        private bool _NEW_CELL = false;
        private bool _LINE_REVEAL = false;
        private string _OnBlurEvents = "";

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value ?? ""; }
        }

        public int Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        public int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        public int Decimal_Point
        {
            get { return _Decimal_Point; }
            set { _Decimal_Point = value; }
        }

        /// <summary>
        /// HIDDEN renders the control as a hidden field.
        /// </summary>
        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }

        public bool Compulsory
        {
            get { return _Compulsory; }
            set { _Compulsory = value; }
        }

        public int COLSPAN
        {
            get { return _COLSPAN; }
            set { _COLSPAN = value; }
        }

        public int ROWSPAN
        {
            get { return _ROWSPAN; }
            set { _ROWSPAN = value; }
        }

        /// <summary>
        /// The control's place on the form.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// The control starts a new row of the form.
        /// </summary>
        public bool NEW_LINE
        {
            get { return _NEW_LINE; }
            set { _NEW_LINE = value; }
        }

        public bool NEW_CELL
        {
            get { return _NEW_CELL; }
            set { _NEW_CELL = value; }
        }

        public bool LINE_REVEAL
        {
            get { return _LINE_REVEAL; }
            set { _LINE_REVEAL = value; }
        }

        /// <summary>
        /// Kept, not rendered: the scripts it calls belong to pages that are not here.
        /// </summary>
        public string OnBlurEvents
        {
            get { return _OnBlurEvents; }
            set { _OnBlurEvents = value; }
        }

        internal virtual void RenderField(HtmlTextWriter objTextWriter)
        {
            objTextWriter.Write("<input type=\"{0}\" name=\"{1}\" value=\"{2}\"{3}>", STATUS_CODE == "HIDDEN" ? "hidden" : FieldType, Encode(Name), Encode(Text), Length > 0 ? " size=\"" + Length + "\"" : "");
        }

        internal virtual string FieldType
        {
            get { return "text"; }
        }

        internal static string Encode(string cText)
        {
            return HttpUtility.HtmlAttributeEncode(cText ?? "");
        }
    }

    /// <summary>
    /// Plain stand-in: the browse page it opens belongs to pages that are not here.
    /// </summary>
    public class WebBrowser
    {
        private string _UGET_CODE = "";
        private string _Data_Viewer = "";
        private string _ACTIVE_FIELD = "";

        public string UGET_CODE
        {
            get { return _UGET_CODE; }
            set { _UGET_CODE = value; }
        }

        public string Data_Viewer
        {
            get { return _Data_Viewer; }
            set { _Data_Viewer = value; }
        }

        public string ACTIVE_FIELD
        {
            get { return _ACTIVE_FIELD; }
            set { _ACTIVE_FIELD = value; }
        }
    }

    public class WebTextBox : AComponent
    {
        private WebBrowser _Browser;
        private string _UGET_CODE = "";

        public WebBrowser Browser
        {
            get { return _Browser; }
            set { _Browser = value; }
        }

        public string UGET_CODE
        {
            get { return _UGET_CODE; }
            set { _UGET_CODE = value; }
        }
    }

    public class WebMemoBox : AComponent
    {
        internal override void RenderField(HtmlTextWriter objTextWriter)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                base.RenderField(objTextWriter);
                return;
            }
            objTextWriter.Write("<textarea name=\"{0}\" cols=\"{1}\" rows=\"{2}\">{3}</textarea>", Encode(Name), Length > 0 ? Length : 40, Height > 0 ? Height : 2, HttpUtility.HtmlEncode(Text));
        }
    }

    public class WebDateBox : AComponent
    {
        private string _Title = "";

        /// <summary>
        /// The field's tooltip.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        internal override void RenderField(HtmlTextWriter objTextWriter)
        {
            base.RenderField(objTextWriter);
            if (Title != "") objTextWriter.Write("<small title=\"{0}\">{1}</small>", Encode(Title), HttpUtility.HtmlEncode(Title));
        }

        internal override string FieldType
        {
            get { return "date"; }
        }
    }

    public class WebCheckBox : AComponent
    {
        internal override void RenderField(HtmlTextWriter objTextWriter)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                base.RenderField(objTextWriter);
                return;
            }
            objTextWriter.Write("<input type=\"checkbox\" name=\"{0}\" value=\"Y\"{1}>", Encode(Name), VContexts.IsTrue(Text) ? " checked" : "");
        }
    }

    public class WebFloatBox : AComponent
    {
        internal override string FieldType
        {
            get { return "number\" step=\"any"; }
        }
    }

    public class WebHideBox : AComponent
    {
        internal override string FieldType
        {
            get { return "hidden"; }
        }
    }

    /// <summary>
    /// Text only: its value is shown, never posted.
    /// </summary>
    public class WebCaption : AComponent
    {
        internal override void RenderField(HtmlTextWriter objTextWriter)
        {
            objTextWriter.Write("<span id=\"{0}\">{1}</span>", Encode(Name), HttpUtility.HtmlEncode(Text));
        }
    }

    /// <summary>
    /// The page's form: its controls in Index order, NEW_LINE starting a row, each beside its
    /// caption; then the AuthObject captions.
    /// </summary>
    public class XForm
    {
        private string _UID_CODE = "";
        private string _DbName = "";
        private List<AComponent> _Objects = new List<AComponent>();
        private List<AComponent> _AuthObjects = new List<AComponent>();
        private List<VContexts> _Depends = new List<VContexts>();

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public void AddObject(AComponent objComponent)
        {
            _Objects.Add(objComponent);
        }

        public void AuthObject(AComponent objComponent)
        {
            _AuthObjects.Add(objComponent);
        }

        public void AddXDepend(List<VContexts> depends)
        {
            _Depends.AddRange(depends);
        }

        internal List<AComponent> Objects
        {
            get { return _Objects; }
        }

        internal void Render(HtmlTextWriter objTextWriter)
        {
            RenderTable(objTextWriter, _Objects.OrderBy(o => o.Index).ToList(), "form");
            RenderTable(objTextWriter, _AuthObjects, "auth");
        }

        private static void RenderTable(HtmlTextWriter objTextWriter, List<AComponent> objects, string cClass)
        {
            List<AComponent> shown = objects.FindAll(o => o.STATUS_CODE != "HIDDEN" && !(o is WebHideBox));
            objects.FindAll(o => !shown.Contains(o)).ForEach(o => o.RenderField(objTextWriter));
            objTextWriter.Write("<table class=\"{0}\"><tr>", cClass);
            bool IsFirst = true;
            foreach (AComponent objComponent in shown)
            {
                if (objComponent.NEW_LINE && !IsFirst) objTextWriter.Write("</tr><tr>");
                IsFirst = false;
                objTextWriter.Write("<th>{0}{1}</th><td colspan=\"{2}\" rowspan=\"{3}\">", HttpUtility.HtmlEncode(objComponent.Caption), objComponent.Compulsory ? " *" : "", objComponent.COLSPAN, objComponent.ROWSPAN);
                objComponent.RenderField(objTextWriter);
                objTextWriter.Write("</td>");
            }
            objTextWriter.Write("</tr></table>");
        }
    }
}
