/*
 * Two admin pages list equipment recorded as lent out and let an administrator take selected items
 * back. The first page searches by person: the typed staff number or name fills a radio list of
 * that person's usage locations, and choosing one loads the lent records for that location into
 * the grid. The second page filters by location, category, device number, device name and state,
 * and fills its drop-downs on the first request. After a query, both pages work the same way: long
 * labels are shortened in each row, a header checkbox sets every row checkbox, a return button
 * sends each checked row's id and then runs the query again, and the print and Excel buttons run
 * the query again instead of reading the grid. Every request first needs a session "mg" object
 * whose rank text holds one of two admin rank names.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Web.sb.admin
{
    /// <summary>
    /// Staff-based search page. Its location queries read rblLocal.SelectedValue, so they depend on
    /// the radio list that btstaff_Click has filled.
    /// </summary>
    public class login_search_keeping : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbMessage;
        protected LinkButton lbStaff;
        protected LinkButton lbLocal;
        protected TextBox tbStaffnumber;
        protected Button btstaff;
        protected RadioButtonList rblLocal;
        protected GridView GridView1;
        protected Button btReturn;
        protected Button btPrintView0;
        protected Button btExcel0;

        SB.BLL.SB_Userlocation userlocationBLL = new SB.BLL.SB_Userlocation();
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        /// <summary>
        /// Starts as an empty object and is replaced from the session in Page_Load and
        /// btReturn_Click.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below runs only when a
            // session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); 

            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The rank text must contain either rank name. Response.End stops the request, so no
            // event handler runs after the alert script.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }

        }
        /// <summary>
        /// Adds row hover colouring and shortens two long text labels. A text longer than 10
        /// characters shows its first 10 characters plus "..." and keeps the full text as a
        /// tooltip, so "ABCDEFGHIJKLMN" becomes "ABCDEFGHIJ...". A text of exactly 10 characters is
        /// shown unchanged.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //当鼠标停留时更改背景色 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // l1 and l3 carry the full bound text and l2 and l4 show it. The null check on l1
                // skips rows without these template labels, and l3 and l4 are read only when l1
                // exists.
                Label l1 = (Label)e.Row.FindControl("configuration_notv");
                Label l2 = (Label)e.Row.FindControl("configuration_v");
                if (l1 != null)
                {
                    if (l1.Text.Length > 10)
                    {
                        l2.ToolTip = l1.Text;
                        l2.Text = l1.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        l2.Text = l1.Text;
                    }
                    Label l3 = (Label)e.Row.FindControl("lendnote_notv");
                    Label l4 = (Label)e.Row.FindControl("lendnote_v");
                    if (l3.Text.Length > 10)
                    {
                        l4.ToolTip = l3.Text;
                        l4.Text = l3.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        l4.Text = l3.Text;
                    }
                }

            }

        }
        protected void btstaff_Click(object sender, EventArgs e)
        {
            // The list is cleared first, so an empty, failed or rejected lookup leaves no
            // locations from an earlier person.
            rblLocal.Items.Clear();
            if (!string.IsNullOrWhiteSpace(tbStaffnumber.Text))
            {

                // Whitespace-only input has already been rejected by IsNullOrWhiteSpace, and the
                // trimmed text is what gets sent.
                dsinfo = userlocationBLL.selectLocation_staff(tbStaffnumber.Text.Trim());

                // A non-null strException marks a failed query, and its message is shown through a
                // startup alert.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        rblLocal.DataSource = dsinfo.ds.Tables[0];
                        // A2 supplies the visible text and A1 the value. A1 is the location key
                        // that gvshow_local later passes to SelectLendSLocal.
                        rblLocal.DataTextField = "A2";
                        rblLocal.DataValueField = "A1";
                        rblLocal.DataBind();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到使用地点')</script>");
                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号或姓名')</script>");
            }
        }
        protected void rblLocal_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow_local();      
        }

        private void gvshow_local()
        {

            // Loads the records at the selected location that have the lent status. Like the other
            // lend queries here, the result passes through OlderInfo.Old before it is used.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendSLocal(rblLocal.SelectedValue, "已借"));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // The grid is bound before the row count is checked, so an empty result still
                // clears rows left from an earlier location.
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                // Return, print and Excel are shown only while the list has rows, which keeps
                // those actions off an empty grid.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbMessage.Text = "";
                    btExcel0.Visible = true;
                    btPrintView0.Visible = true;
                    btReturn.Visible = true;
                }
                else
                {
                    lbMessage.Text = "没有查到数据。";
                    btExcel0.Visible = false;
                    btPrintView0.Visible = false;
                    btReturn.Visible = false;
                }
            }
        }
        /// <summary>
        /// Server.Transfer switches pages on the server, so the browser address does not change.
        /// </summary>
        protected void lbStaff_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_search_keeping.aspx");

        }
        protected void lbLocal_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_search_keeping2.aspx");
        }

        /// <summary>
        /// Sets every data row's checkbox to the header checkbox state. GridView.Rows holds only
        /// the rows currently displayed, so only those rows change.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)this.GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// The session is checked again because this postback can arrive after the session has
        /// expired, and mg.mgname is recorded with each return.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");

            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbbox = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                // The record id is read from the text of the first cell, so column 0 of the grid
                // must be the id field.
                string strid = GridView1.Rows[i].Cells[0].Text;
                if (cbbox.Checked == true)
                {
                    // Each checked row is returned separately with the return type and the admin
                    // name. On the first failure the loop stops: rows already returned stay
                    // returned, later checked rows are left alone, and the grid is not refreshed.
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().ReturnAdmin(strid, "保管收回", mg.mgname));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // Reloading the list after the returns lets the returned items drop out of the lent
            // list.
            gvshow_local();
        }
        protected void btPrintView0_Click(object sender, EventArgs e)
        {
            // The data is queried again for the selected location, so the preview shows current
            // records rather than what the grid shows.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendSLocal(rblLocal.SelectedValue, "已借"));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The id and location-number columns are removed before the DataSet is handed
                    // to the print page through Session["selectsbData"].
                    dsinfo.ds.Tables[0].Columns.Remove("id");
                    dsinfo.ds.Tables[0].Columns.Remove("存放地点编号");
                    Session["selectsbData"] = dsinfo.ds;
                    Response.Redirect("login_sbprint.aspx?PageType=keeping");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
                }
            }
        }
        /// <summary>
        /// Exports the whole query table, including the id and location-number columns. When the
        /// query fails, the handler does nothing and shows no alert.
        /// </summary>
        protected void btExcel0_Click(object sender, EventArgs e)
        {
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendSLocal(rblLocal.SelectedValue, "已借"));
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
    }
    /// <summary>
    /// Filter-based search page. It holds no selection state of its own beyond the filter controls,
    /// which each query reads directly.
    /// </summary>
    public class login_search_keeping2 : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbMessage;
        protected LinkButton lbStaff;
        protected LinkButton lbLocal;
        protected DropDownList ddlLocal;
        protected DropDownList ddlCategories;
        protected DropDownList ddlState;
        protected TextBox tbDevicename;
        protected TextBox tbDevicenumber;
        protected Button tbSub;
        protected GridView GridView1;
        protected Button btReturn;
        protected Button btPrintView;
        protected Button btExcel;

        SB.BLL.SB_Userlocation userlocationBLL = new SB.BLL.SB_Userlocation();
        SB.BLL.SB_System sb_systemBLL = new SB.BLL.SB_System();
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        Web.sbClass sbClass = new Web.sbClass();
        /// <summary>
        /// Holds the latest query result for the current request only, because a page instance does
        /// not outlive its request.
        /// </summary>
        private DataSet ds;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); 
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            // The category and location lists are filled only on the first request, not on
            // postbacks.
            if (!IsPostBack)
            {
                dsinfo = new GARTATRO.Model.datasetinfo();
                // Categories of the given type are bound by text only, so each item's value is the
                // same as its text.
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBSystem().SelectCategoriesType("借用"));
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // Items.Insert with a string creates an item whose text and value are both "所有". A
                // query with no category chosen therefore sends that word as the category.
                ddlCategories.Items.Insert(0, "所有");
                userLocationView();
            }
        }

        private void userLocationView()
        {
            dsinfo = userlocationBLL.selectLocation();
            ddlLocal.DataSource = dsinfo.ds.Tables[0];
            ddlLocal.DataTextField = "A2";
            ddlLocal.DataValueField = "A1";
            ddlLocal.DataBind();
            // The same "所有" entry is placed at the top of the locations, so SelectedValue passes
            // that word on when no location is picked.
            ddlLocal.Items.Insert(0, "所有");
        }
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        private void gvshow()
        {
            // selectDate never returns a DataSet without a first table, so Tables[0] is safe to
            // read here even after a failed query.
            ds = this.selectDate();
            if (ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                btExcel.Visible = true;
                btPrintView.Visible = true;
                btReturn.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btExcel.Visible = false;
                btPrintView.Visible = false;
                btReturn.Visible = false;
            }
            GridView1.DataSource = ds;
            GridView1.DataBind();

        }
        /// <summary>
        /// Replaces the typed device number with GetDeviceNumber's result and writes it back into
        /// the textbox, so the query and the form both use that value. ddlCategories.Text returns
        /// the selected value, which here equals the category text.
        /// </summary>
        protected DataSet selectDate()
        {
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(ddlLocal.SelectedValue, ddlCategories.Text, tbDevicenumber.Text, tbDevicename.Text.Trim(), ddlState.SelectedValue));
            if (dsinfo.strException != null)
            {
                // On failure the message is shown and an empty table is returned to the caller.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                // Adding one empty table makes Tables[0].Rows.Count return 0 for callers instead
                // of failing on a missing table.
                DataSet empty = new DataSet();
                empty.Tables.Add();
                return empty;
            }


            return dsinfo.ds;

        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Unlike the Excel button on the staff page, this export drops the id and
            // location-number columns, and it returns silently when nothing matches.
            ds = this.selectDate();
            if (ds.Tables[0].Rows.Count == 0) { return; }
            ds.Tables[0].Columns.Remove("id");
            ds.Tables[0].Columns.Remove("存放地点编号");

            lspub.DtToExcel(ds.Tables[0], this.Page);

        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {

            // The first call only checks for rows. The second call runs the query again with the
            // same filters and supplies the data that is stored for printing.
            if (this.selectDate().Tables[0].Rows.Count > 0)
            {
                ds = this.selectDate();
                ds.Tables[0].Columns.Remove("id");
                ds.Tables[0].Columns.Remove("存放地点编号");
                Session["selectsbData"] = ds;
                Response.Redirect("login_sbprint.aspx?PageType=keeping");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //当鼠标停留时更改背景色 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label l1 = (Label)e.Row.FindControl("configuration_notv");
                Label l2 = (Label)e.Row.FindControl("configuration_v");
                if (l1 != null)
                {
                    if (l1.Text.Length > 10)
                    {
                        l2.ToolTip = l1.Text;
                        l2.Text = l1.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        l2.Text = l1.Text;
                    }
                    Label l3 = (Label)e.Row.FindControl("lendnote_notv");
                    Label l4 = (Label)e.Row.FindControl("lendnote_v");
                    if (l3.Text.Length > 10)
                    {
                        l4.ToolTip = l3.Text;
                        l4.Text = l3.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        l4.Text = l3.Text;
                    }
                }

            }
        }
        protected void lbStaff_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_search_keeping.aspx");
        }
        protected void lbLocal_Click(object sender, EventArgs e)
        {
            Server.Transfer("login_search_keeping2.aspx");
        }

        /// <summary>
        /// Sets every displayed row's checkbox to match the header checkbox, the same way as on the
        /// staff page.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)this.GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void btReturn_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");

            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Walks the displayed rows and sends a return for each checked one, stopping at the
            // first failure as on the staff page.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cbbox = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                string strid = GridView1.Rows[i].Cells[0].Text;
                if (cbbox.Checked == true)
                {
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().ReturnAdmin(strid, "保管收回", mg.mgname));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            // gvshow runs selectDate again with the current filter values, so the grid shows what
            // is still lent out after the returns.
            gvshow();


        }

    }
}
