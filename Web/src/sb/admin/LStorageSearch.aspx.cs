/*
 * Lets a logged-in administrator query stored devices by category, name, state and a difference
 * flag. It can show one device's details with its picture, filter the result, export it, hand it
 * to a print page and open a bar-code or label print window for checked rows. The query result
 * lives in Session["dt1"], the same key the edit-record search page uses: first load clears it,
 * GvShow fills it, and the search, export and print handlers read it. Selecting a row loads that
 * device's details into labels and into a picture button whose alternate text carries the file
 * name to the full-size view.
 */
using System;
using System.Data;
using System.Text;

namespace Web.sb.admin
{
    public partial class LStorageSearch : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();

        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass();

        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // Categories carry their number as value; the catch-all entry inserted at index 0
                // has its text as value.
                dsinfo = sb_systemBLL.SelectCategories();
                ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataValueField = "number";
                ddlCategories.DataBind();
                ddlCategories.Items.Insert(0, "所有");

                ViewCode();
                // Dropping any table left under the shared key stops export and search from
                // working on another page's data before the first query.
                Session.Remove("dt1");
            }
        }

        private void ViewCode()
        {
            //条码
            dsinfo = lscodeBLL.SelectCode();
            // On a load error the code-type list is left empty, with no alert.
            if (dsinfo.StrException == null)
            {
                ddlCodeMod.DataSource = dsinfo.Ds.Tables[0];
                // With only the value field set, each item's text shows the same code type, and
                // BtCodeClick switches on it.
                ddlCodeMod.DataValueField = "codetype";
                ddlCodeMod.DataBind();
            }
        }

        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 2 holds LinkButton1, whose text is the device number used as the lookup key;
            // BtCodeClick reads the same control.
            var lbNum = (System.Web.UI.WebControls.LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[2].FindControl("LinkButton1");
            dsinfo = storageBLL.SelectStorageDevicenumber(lbNum.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // An unknown number leaves the details as they were and emits no script.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                return;
            }
            // Emits a call to the page's doSubmit2 script on the next render.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            var dt = dsinfo.Ds.Tables[0];
            // Each value is HTML-encoded before it goes into its label.
            lbDevicenumber.Text = Server.HtmlEncode(dt.Rows[0]["devicenumber"].ToString());
            lbDevicename.Text = Server.HtmlEncode(dt.Rows[0]["devicename"].ToString());
            lbConfiguration.Text = Server.HtmlEncode(dt.Rows[0]["configuration"].ToString());
            lbCategories.Text = Server.HtmlEncode(dt.Rows[0]["categories"].ToString());
            lbSn.Text = Server.HtmlEncode(dt.Rows[0]["sn"].ToString());
            lbType.Text = Server.HtmlEncode(dt.Rows[0]["type"].ToString());
            lbUnit.Text = Server.HtmlEncode(dt.Rows[0]["unit"].ToString());
            // The inventory label shows the actualinventory column.
            lbInitialinventory.Text = Server.HtmlEncode(dt.Rows[0]["actualinventory"].ToString());
            lbLocation.Text = Server.HtmlEncode(dt.Rows[0]["locationname"].ToString());
            lbState.Text = Server.HtmlEncode(dt.Rows[0]["state"].ToString());

            string picurl = dt.Rows[0]["picurl"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(picurl))
            {
                imgBt.Visible = true;
                // The thumbnail comes from the sb\s\ folder under the mapped file root;
                // AlternateText keeps the bare file name across postbacks so that ImgBtClick can
                // build the large-image path under sb\l\.
                imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + picurl);
                imgBt.AlternateText = picurl;
            }
            else
            {
                // Without a picture the button is hidden and its alternate text becomes the
                // trimmed, blank value.
                imgBt.Visible = false;
                imgBt.ImageUrl = "";
                imgBt.AlternateText = picurl;
            }
        }

        private void GvShow()
        {
            var diff = false;
            if (cb0.Checked)
            {
                diff = true;
            }

            // The category value is either a category number or the catch-all text, and diff
            // mirrors cb0.
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim(), rdlState.SelectedValue, diff);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // The full result is stored for search, export and the print page.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                divPrint.Visible = true;//条码库设置
                btPrintView.Visible = true;//打印设置
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                // With an empty result a message is shown and the print, export and search panels
                // are hidden.
                lbMessage.Text = "没有查到数据。";
                divPrint.Visible = false;//条码库设置
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((System.Data.DataTable)Session["dt1"], Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // The print page gets the current table, filtered if a search ran, under its own
            // session key.
            Session["selectsbData"] = (System.Data.DataTable)Session["dt1"];
            Response.Redirect("LPrint.aspx?PageType=storage");
        }


        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 1 is hidden in every row type, header included, so the columns stay aligned;
            // the width below still counts it, so 8 cells give 12% each.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var w = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }


        protected void ImgBtClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string url = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            // Response.Write puts the script ahead of the page markup; it opens the large image in
            // a new window.
            Response.Write("<script>window.open('" + url + "','_blank')</script>");
        }


        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header box sets every row box on the current grid rows to its own state.
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void BtCodeClick(object sender, EventArgs e)
        {
            var sbSql = new StringBuilder();
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    var lbNum = (System.Web.UI.WebControls.LinkButton)GridView1.Rows[i].Cells[2].FindControl("LinkButton1");
                    // Each checked device number is followed by '^': rows A and B give "A^B^",
                    // which is trimmed below to "A^B".
                    sbSql.Append(lbNum.Text + "^");
                }
            }

            // With no checked rows an alert is shown and no print window opens.
            if (sbSql.ToString().Length == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择设备。')</script>");
                return;
            }

            // The joined list is kept in the session; only mod travels in the URL.
            Session["arrcode"] = sbSql.ToString().TrimEnd('^');

            // Any unmatched type keeps the default "1", the same as the first case.
            var mod = "1";
            switch (ddlCodeMod.Text)
            {
                case "条形码":
                    mod = "1";
                    break;
                case "二维码":
                    mod = "2";
                    break;
                case "信息标签":
                    // For labels, mod carries an absolute URL: the site root + the mobile device page.
                    mod = Context.Request.Url.GetLeftPart(UriPartial.Authority) + "/m/sb/2d/Default.aspx?did=3";
                    break;
            }
            //条码打印
            Response.Write("<script language='javascript'>window.open('/share/ImgCode2DAllPrint.aspx?mod=" + mod + "');</script>");
        }


        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the stored table and writes it back, so repeated searches narrow the result
            // until GvShow runs a new query.
            Session["dt1"] = pubBLL.DtSearch((System.Data.DataTable)Session["dt1"], tbSearch.Text.Trim());
            GridView1.DataSource = Session["dt1"];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                divPrint.Visible = true;//条码库设置
                btPrintView.Visible = true;//打印设置
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divPrint.Visible = false;//条码库设置
                btPrintView.Visible = false;
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }


    }
}
