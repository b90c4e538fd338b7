/*
 * A Web Forms page that lets a signed-in user query stored devices by category, name, state and a
 * checkbox flag, lists the results in a grid, and shows one device's details when a row is
 * clicked. Page_Load requires a session entry and a non-empty category permission set, fills the
 * category list on first load, and clears the cached result. Gvshow stores the query's table in
 * Session["dt1"]. The in-result search, Excel export and print view all read that table, and the
 * search also overwrites it. A row click posts back as a grid selection, which looks up that
 * device and fills the detail labels and thumbnail.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public class JHSearchStorage : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected DropDownList ddlCategories;
        protected TextBox tbDevicename;
        protected RadioButtonList rdlState;
        protected CheckBox cb0;
        protected Button tbSub;
        protected Label lbMessage;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Label lbDevicenumber;
        protected Label lbDevicename;
        protected ImageButton imgBt;
        protected Label lbCategories;
        protected Label lbSn;
        protected Label lbInitialinventory;
        protected Label lbUnit;
        protected Label lbState;
        protected Label lbType;
        protected Label lbLocation;
        protected Label lbConfiguration;
        protected Literal Literal1;

        private readonly SBStorage storageBLL = new SBStorage();
        /// <summary>
        /// Reused as the result holder by every query on the page.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();

        private readonly SBPermission PermissionBLL = new SBPermission();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirects before mg is read, and the return skips the rest of the load.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            dsinfo = PermissionBLL.SelectCategories(mg.MgId);
            // Runs on every request, postbacks included; a failed query or an empty permission set
            // ends the response after the alert.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script>alert('您没有借用管理权限。')</script>");
                Response.End();
            }
            if (!IsPostBack)
            {
                // On first load the permission query runs again and its rows supply the dropdown's
                // text and value fields.
                dsinfo = PermissionBLL.SelectCategories(mg.MgId);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }
                else if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    ddlCategories.DataSource = dsinfo.Ds;
                    ddlCategories.DataTextField = "categoriesname";
                    ddlCategories.DataValueField = "categories";
                    ddlCategories.DataBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }

                // Drops any table cached earlier in the session, so export, print and search
                // cannot reuse it before a new query runs.
                Session.Remove("dt1");
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The LinkButton in cell 1 shows the device number, and its text is used as the lookup
            // key.
            var devicenumber = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[1].FindControl("LinkButton1");
            dsinfo = storageBLL.SelectStorageDevicenumber(devicenumber.Text);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a client-side call to doSubmit2 in the response, only when a matching row
                // was found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

                DataTable dt = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                // The initial-inventory label shows the actualinventory column.
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dt.Rows[0]["location"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();

                // The trimmed picture file name is kept in AlternateText because ImgBtClick later
                // reads it to build the large-image address.
                string imgurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    // Thumbnails come from the "sb\s\" folder under the mapped file root, and the
                    // full path is URL-encoded into the image handler's query string.
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
            }
        }
        private void Gvshow()
        {
            // The flag passed to SelectStorage is simply the checkbox state.
            bool b = false;
            if (cb0.Checked)
            {
                b = true;
            }
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim(), rdlState.SelectedValue, b);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Caches the unfiltered result table, which the other handlers read and the search
            // filters.
            Session["dt1"] = dsinfo.Ds.Tables[0];

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Reading the bound row count decides between showing the search box and showing the
            // empty-result message.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table is currently cached, so after an in-result search it exports
            // the filtered rows.
            LsC.DtToExcel((DataTable)Session["dt1"], this.Page);
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Passes the cached table to the print page under a second session key, with PageType
            // telling it which layout to use.
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("JHPrint.aspx?PageType=storage");
            return;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column for every row, headers included.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width over all cells, the hidden one included; for
            // example, 7 cells give 14% each, a total of 98%.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // Uses the file name stored during selection, but under the "sb\l\" folder, and opens
            // the image page in a new window.
            string strurl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strurl + "','_blank')</script>");
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            Gvshow();
        }

        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Each search filters the table left by the previous search, not the original query
            // result; only a new query restores the full set.
            Session["dt1"] = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());

            GridView1.DataSource = Session["dt1"];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Hover stores the row's current background in the client variable c, so the
                // mouse-out handler can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // A click anywhere in the row posts "Select$index" back to the grid (the row's
                // grandparent), which raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }
    }
}
