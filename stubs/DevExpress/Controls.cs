// Stand-in for the DevExpress web controls (DevExpress.Web.*), which no package registry serves.
// Written from the pages' own calls: only the members they use, rendering plain HTML.
// Callbacks are full postbacks to the control; CustomJSProperties are set on the client object
// window[ClientID] when the page renders, so the page's script reads them after the round trip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; private set; }
    }
    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CustomJSPropertiesEventArgs : EventArgs
    {
        public CustomJSPropertiesEventArgs() { Properties = new Dictionary<string, object>(); }
        public Dictionary<string, object> Properties { get; private set; }
    }
    public delegate void CustomJSPropertiesEventHandler(object sender, CustomJSPropertiesEventArgs e);

    /// <summary>Shared client side of the stand-in controls.</summary>
    public static class ClientObject
    {
        public static string Quote(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value), true);
        }

        // Declares window[id] with PerformCallback(arg), a postback to the control, and the cp… values.
        public static void Register(Control control, IDictionary<string, object> properties)
        {
            var js = new System.Text.StringBuilder();
            js.Append("window[" + Quote(control.ClientID) + "]={PerformCallback:function(a){__doPostBack(" + Quote(control.UniqueID) + ",'CB:'+a);}");
            js.Append(",GetValue:function(){var e=document.getElementById(" + Quote(control.ClientID) + ");return e?e.value:null;}");
            foreach (var p in properties)
                js.Append("," + Quote(p.Key) + ":" + Quote(p.Value));
            js.Append("};");
            control.Page.ClientScript.GetPostBackEventReference(control, "");
            control.Page.ClientScript.RegisterStartupScript(control.GetType(), control.UniqueID, js.ToString(), true);
        }

        public static IEnumerable Select(Control control, string dataSourceID, object dataSource)
        {
            if (!string.IsNullOrEmpty(dataSourceID))
            {
                var source = (IDataSource)(control.NamingContainer.FindControl(dataSourceID) ?? control.Page.FindControl(dataSourceID));
                IEnumerable rows = null;
                source.GetView(string.Empty).Select(DataSourceSelectArguments.Empty, data => rows = data);
                return rows;
            }
            var table = dataSource as DataTable;
            return table != null ? table.DefaultView : dataSource as IEnumerable;
        }
    }
}

namespace DevExpress.Web.ASPxEditors
{
    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text) : this(text, text) { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : List<ListEditItem>
    {
        public ListEditItem Add(string text, object value)
        {
            var item = new ListEditItem(text, value);
            Add(item);
            return item;
        }
    }

    /// <summary>A select whose value posts back through a hidden field, so it arrives even when disabled on the client.</summary>
    public class ASPxComboBox : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        ListEditItemCollection items = new ListEditItemCollection();
        public ASPxComboBox() { ClientEnabled = true; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }
        public string DataSourceID { get; set; }
        public object DataSource { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public bool ClientEnabled { get { return (bool)(ViewState["ce"] ?? true); } set { ViewState["ce"] = value; } }
        public object Value { get { return ViewState["v"]; } set { ViewState["v"] = value; } }
        public event CallbackEventHandlerBase Callback;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        public ListEditItem SelectedItem
        {
            get { return SelectedIndex < 0 ? null : items[SelectedIndex]; }
        }
        public int SelectedIndex
        {
            get { return Value == null ? -1 : items.FindIndex(i => Convert.ToString(i.Value) == Convert.ToString(Value)); }
            set { Value = value >= 0 && value < items.Count ? items[value].Value : null; }
        }
        public string Text
        {
            get { return SelectedItem == null ? "" : SelectedItem.Text; }
            set { var i = items.Find(x => x.Text == value); Value = i == null ? null : i.Value; ViewState["t"] = i == null ? value : null; }
        }

        // Bound from DataSourceID on the first request, as declared; later requests keep the items.
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!Page.IsPostBack && !string.IsNullOrEmpty(DataSourceID)) DataBind();
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            items.Clear();
            var rows = ClientObject.Select(this, DataSourceID, DataSource);
            if (rows == null) return;
            foreach (object row in rows)
            {
                object value = DataBinder.GetPropertyValue(row, ValueField);
                items.Add(Convert.ToString(DataBinder.GetPropertyValue(row, TextField)), value);
            }
            if (ViewState["t"] != null) Text = (string)ViewState["t"];
        }

        protected override object SaveViewState()
        {
            var list = new List<string>();
            foreach (var i in items) { list.Add(i.Text); list.Add(Convert.ToString(i.Value)); }
            return new Pair(base.SaveViewState(), list.ToArray());
        }
        protected override void LoadViewState(object state)
        {
            var pair = (Pair)state;
            base.LoadViewState(pair.First);
            var list = (string[])pair.Second;
            items.Clear();
            for (int i = 0; i < list.Length; i += 2) items.Add(list[i], list[i + 1]);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Convert.ToString(Value)) return false;
            // After a postback, Value here is always the posted string; DevExpress converts it to
            // the editor's ValueType.
            Value = posted == "" ? null : posted;
            return true;
        }
        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("CB:") && Callback != null)
                Callback(this, new CallbackEventArgsBase(eventArgument.Substring(3)));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
            var args = new CustomJSPropertiesEventArgs();
            if (CustomJSProperties != null) CustomJSProperties(this, args);
            ClientObject.Register(this, args.Properties);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string value = Convert.ToString(Value);
            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" />");
            writer.Write("<select id=\"" + ClientID + "_I\"" + (Enabled && ClientEnabled ? "" : " disabled=\"disabled\"")
                + " onchange=\"document.getElementById('" + ClientID + "').value=this.value;\">");
            if (SelectedIndex < 0) writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" selected=\"selected\"></option>");
            foreach (var item in items)
            {
                string v = Convert.ToString(item.Value);
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(v) + "\"" + (v == value && SelectedIndex >= 0 ? " selected=\"selected\"" : "") + ">"
                    + HttpUtility.HtmlEncode(item.Text) + "</option>");
            }
            writer.Write("</select>");
        }
    }

    /// <summary>A text editor whose Value is its text.</summary>
    public class ASPxTextBox : TextBox
    {
        public object Value { get { return Text; } set { Text = Convert.ToString(value); } }
    }

    /// <summary>A date box (input type=date); Value is a DateTime or null.</summary>
    public class ASPxDateEdit : WebControl, IPostBackDataHandler
    {
        public object Value { get { return ViewState["v"]; } set { ViewState["v"] = value; } }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            DateTime date;
            string posted = postCollection[postDataKey];
            if (posted == null) return false;
            Value = DateTime.TryParse(posted, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date) ? (object)date : null;
            return false;
        }
        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Enabled) Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string value = Value is DateTime ? ((DateTime)Value).ToString("yyyy-MM-dd") : "";
            writer.Write("<input type=\"date\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + value + "\"" + (Enabled ? "" : " disabled=\"disabled\"") + " />");
        }
    }
}

namespace DevExpress.Web.Data
{
    public class ASPxDataDeletingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ASPxDataDeletingEventArgs(OrderedDictionary keys) { Keys = keys; }
        public OrderedDictionary Keys { get; private set; }
    }
    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);
}

namespace DevExpress.Web.ASPxPivotGrid
{
    // Imported by ArbGroup; nothing in it is used.
    internal static class NamespaceHolder { }
}

namespace DevExpress.Web.ASPxGridView
{
    using DevExpress.Web.Data;

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; private set; }
    }
    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);

    public class ASPxGridViewClientJSPropertiesEventArgs : CustomJSPropertiesEventArgs { }
    public delegate void ASPxGridViewClientJSPropertiesEventHandler(object sender, ASPxGridViewClientJSPropertiesEventArgs e);

    public class ASPxGridViewSettings
    {
        StateBag state;
        internal ASPxGridViewSettings(StateBag state) { this.state = state; }
        public bool ShowFilterRow { get { return (bool)(state["fr"] ?? false); } set { state["fr"] = value; } }
    }

    /// <summary>A table of the data source's rows, with a filter row, sorting by header and a Delete command per row.</summary>
    public class ASPxGridView : WebControl, IPostBackEventHandler, IPostBackDataHandler
    {
        DataTable data;
        public ASPxGridView() { Settings = new ASPxGridViewSettings(ViewState); }

        public string DataSourceID { get; set; }
        public string KeyFieldName { get; set; }
        public ASPxGridViewSettings Settings { get; private set; }
        public string FilterExpression { get { return (string)ViewState["f"] ?? ""; } set { ViewState["f"] = value; } }
        string SortColumn { get { return (string)ViewState["s"]; } set { ViewState["s"] = value; } }
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxGridViewClientJSPropertiesEventHandler CustomJSProperties;

        public void ClearSort() { SortColumn = null; }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            data = ((DataView)ClientObject.Select(this, DataSourceID, null)).ToTable();
        }

        /// <summary>The rows as shown: filtered and sorted.</summary>
        public DataView GetRows()
        {
            if (data == null) DataBind();
            var view = new DataView(data);
            // FilterExpression is applied with DataView.RowFilter syntax. DevExpress's grid reads
            // FilterExpression in its own criteria language, so an expression set by a page may
            // parse differently, or not at all, in the two.
            view.RowFilter = FilterExpression;
            if (!string.IsNullOrEmpty(SortColumn) && data.Columns.Contains(SortColumn)) view.Sort = "[" + SortColumn + "]";
            return view;
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            if (!Settings.ShowFilterRow || postCollection[UniqueID + "$filter"] == null) return false;
            var parts = new List<string>();
            foreach (string key in postCollection.AllKeys)
            {
                if (key == null || !key.StartsWith(UniqueID + "$f$") || postCollection[key] == "") continue;
                parts.Add("Convert([" + key.Substring(UniqueID.Length + 3).Replace("]", "\\]") + "], 'System.String') LIKE '%"
                    + postCollection[key].Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]") + "%'");
            }
            FilterExpression = string.Join(" AND ", parts.ToArray());
            return false;
        }
        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument.StartsWith("CB:") && CustomCallback != null)
                CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument.Substring(3)));
            else if (eventArgument.StartsWith("SORT:"))
                SortColumn = eventArgument.Substring(5);
            else if (eventArgument.StartsWith("DEL:"))
            {
                var keys = new OrderedDictionary();
                keys[KeyFieldName] = eventArgument.Substring(4);
                // The stub deletes nothing itself and never reads e.Cancel; it only rebinds.
                // DevExpress's grid, after RowDeleting, passes the delete to the data source
                // unless the handler sets e.Cancel.
                if (RowDeleting != null) RowDeleting(this, new ASPxDataDeletingEventArgs(keys));
                DataBind();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
            var args = new ASPxGridViewClientJSPropertiesEventArgs();
            if (CustomJSProperties != null) CustomJSProperties(this, args);
            ClientObject.Register(this, args.Properties);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var view = GetRows();
            var post = "__doPostBack(" + ClientObject.Quote(UniqueID) + ",";
            writer.Write("<table id=\"" + ClientID + "_T\" class=\"grid\" border=\"1\"><tr>");
            foreach (DataColumn c in data.Columns)
                writer.Write("<th><a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(post + ClientObject.Quote("SORT:" + c.ColumnName) + ")") + "\">" + HttpUtility.HtmlEncode(c.ColumnName) + "</a></th>");
            writer.Write("<th></th></tr>");
            if (Settings.ShowFilterRow)
            {
                writer.Write("<tr class=\"filter\">");
                foreach (DataColumn c in data.Columns)
                    writer.Write("<td><input type=\"text\" name=\"" + UniqueID + "$f$" + HttpUtility.HtmlAttributeEncode(c.ColumnName) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(FilterExpression == "" ? "" : Page.Request.Form[UniqueID + "$f$" + c.ColumnName])
                        + "\" onchange=\"" + HttpUtility.HtmlAttributeEncode(post + "'FILTER')") + "\" /></td>");
                writer.Write("<td><input type=\"hidden\" name=\"" + UniqueID + "$filter\" value=\"1\" /></td></tr>");
            }
            foreach (DataRowView row in view)
            {
                writer.Write("<tr>");
                foreach (DataColumn c in data.Columns)
                    writer.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(row[c.ColumnName])) + "</td>");
                writer.Write("<td><a href=\"javascript:" + HttpUtility.HtmlAttributeEncode(post + ClientObject.Quote("DEL:" + Convert.ToString(row[KeyFieldName])) + ")") + "\">Delete</a></td></tr>");
            }
            writer.Write("</table>");
        }
    }
}
