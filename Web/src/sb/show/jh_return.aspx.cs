/*
 * Runs the return desk for lent equipment. An operator types a staff identifier or a device number
 * into tbStaff, and the page works out the borrower. It then lists that person's outstanding loans
 * in GridView2 and the items already staged for return in GridView1. Items are staged one at a
 * time through addproreturn, and staged rows can be edited or deleted. btReturn commits them all
 * and redirects to a print page with the receipt id. Across postbacks, lbStaffnumber holds the
 * identified borrower, and the category list bound on first load filters every grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using SB.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    public partial class jh_return : System.Web.UI.Page
    {
        /// <summary>
        /// Used only by getLender to find staff whose records match the typed text.
        /// </summary>
        LS_Staff staffBLL = new LS_Staff();
        /// <summary>
        /// Single business object for both the lend and the return tables; every read and write in
        /// the page goes through it.
        /// </summary>
        SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();

        /// <summary>
        /// Shared result holder that each query reassigns, so its contents are read right after the
        /// call and overwritten by the next query.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result of write operations; the page reads strException, rowsnum and strTable from it.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        SB_Permission PermissionBLL = new SB_Permission();
        /// <summary>
        /// Replaced from Session["mg"] at the top of each handler that needs the operator name or
        /// culture.
        /// </summary>
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect(string) ends the response, so the cast on the next line never runs with a
            // missing session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The permission check runs on every request, including postbacks, so an operator
            // without borrowing categories is stopped before any event handler runs.
            dsinfo = PermissionBLL.selectCategories(mg.mgid, "借用");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count <= 0)
            {
                Response.Write("<script>alert('您没有借用管理权限。')</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                #region

                // On first load the same query is repeated to bind the category list. Later
                // filtering asks only whether an item with a given text exists in the list, not
                // whether it is checked.
                dsinfo = PermissionBLL.selectCategories(mg.mgid,"借用");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }
                else if (dsinfo.ds.Tables[0].Rows.Count <= 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }
                else
                {
                    cblCategories.DataSource = dsinfo.ds;
                    cblCategories.DataTextField = "categories";
                    cblCategories.DataBind();
                    for (int cl = 0; cl < cblCategories.Items.Count; cl++)
                    {
                        this.cblCategories.Items[cl].Selected = true;
                    }
                }
                #endregion
                // Puts the cursor in tbStaff so the next entry can be typed without clicking.
                this.Page.SetFocus(this.tbStaff);
            }
        }
        /// <summary>
        /// Has two modes. While no borrower is known, the input is treated as a person and then as
        /// a device, only to identify the borrower. Once lbStaffnumber is set, the input is a
        /// device number, and it is staged for return against that borrower with state "已借".
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)//查
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                getLender(tbStaff.Text.Trim());
                // A staff lookup that found no one or several people leaves lbStaffnumber empty,
                // so the text is retried as a device number.
                if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
                {
                    sbClass sb = new sbClass();
                    // The input is rewritten by sbClass.GetDeviceNumber before the device lookup,
                    // and the rewritten text is what gets searched.
                    tbStaff.Text = sb.GetDeviceNumber(tbStaff.Text);
                    getLender_device(tbStaff.Text.Trim());
                }
                // The input is cleared whichever lookup succeeded, so the next entry starts empty.
                tbStaff.Text = "";
                this.Page.SetFocus(this.tbStaff);
                return;
            }
            addproreturn(lbStaffnumber.Text, tbStaff.Text.Trim(), "已借");
            #endregion
        }
        /// <summary>
        /// Clears the borrower labels first, so a failed lookup leaves no borrower behind. Exactly
        /// one matching row sets the borrower and binds both grids. Several rows ask for the staff
        /// number instead. Zero rows returns silently, which lets btSelect fall back to the device
        /// lookup.
        /// </summary>
        private void getLender(string strStaff)//获取借用人
        {
            #region
            lbStaffnumber.Text = "";
            lbStaffnumber0.Text = "";
            lbStaffname.Text = "";
            if (string.IsNullOrWhiteSpace(strStaff))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员信息')</script>");
                return;
            }
            dsinfo = staffBLL.selectstaff_notname(strStaff);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // For example, a name shared by two employees returns 2 rows and falls to the next
            // branch, while a unique staff number returns 1 row and sets the borrower.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaffnumber0.Text = "借用人：";
                lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                gvbind();
                gvlend();
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                return;
            }
            #endregion
        }
        /// <summary>
        /// Finds open lends for a device number and takes their borrower. It proceeds only when the
        /// first row's category appears in the permitted list, and only when every row has the same
        /// lenderid as row 0.
        /// </summary>
        private void getLender_device(string strDevicenumber)//设备编号获取借用人
        {
            #region
            lbStaffnumber.Text = "";
            lbStaffnumber0.Text = "";
            lbStaffname.Text = "";

            dsinfo = sb_LendandreturnBLL.select_Lend_Devicenumber(strDevicenumber);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0 && cblCategories.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString().Trim()) != null)
            {
                // Starts at 1 because row 0 is the reference. With lenderids 5, 5, 7, the check at
                // d = 2 finds 7 ≠ 5 and asks for a staff number instead of picking a borrower.
                for (int d = 1; d < dsinfo.ds.Tables[0].Rows.Count; d++)
                {
                    if (dsinfo.ds.Tables[0].Rows[d]["lenderid"].ToString() != dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString())
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                        return;
                    }
                }
                lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaffnumber0.Text = "借用人：";
                lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                gvbind();
                gvlend();
                return;
            }
            #endregion
        }
        /// <summary>
        /// Stages one device for return. A return row is created only if select_Lend finds a record
        /// for this staff member and device in the given state. Otherwise nothing is staged and the
        /// input is simply cleared.
        /// </summary>
        private void addproreturn(string strStaffid, string StrDevicenumber, string strState)//转入归还表
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = sb_LendandreturnBLL.select_Lend(strStaffid, StrDevicenumber, strState);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Each call stages a quantity of 1 with an empty note, recorded under the current
                // operator's name. The quantity can be changed afterwards through row editing in
                // GridView1.
                trinfo = sb_LendandreturnBLL.preReturn(strStaffid, StrDevicenumber, 1, "", mg.mgname);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Only GridView1 is rebound here. GridView2 keeps showing the lend list it had.
                gvbind();
            }
            tbStaff.Text = "";
            this.Page.SetFocus(this.tbStaff);
            #endregion
        }
        /// <summary>
        /// Setting EditIndex takes effect only on rebinding, which is why gvbind follows. The
        /// cancel handler below uses -1 to leave edit mode the same way.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            this.GridView1.EditIndex = e.NewEditIndex;
            gvbind();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.GridView1.EditIndex = -1;
            gvbind();
        }
        /// <summary>
        /// Saves an edited staged row. It reads by fixed cell positions: 7 holds the quantity box,
        /// 8 the note box, 1 the device number and 0 the lend id. These positions must match the
        /// grid's column layout.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            int numreturn;
            try
            {
                // Parsed with the operator's culture from mg.cu(). Any parse failure, including an
                // empty box, shows the alert and leaves the row in edit mode.
                numreturn = System.Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }
            string strdevicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string strnote = ((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim();
            int nLendid = System.Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.cu());
            sb_LendandreturnBLL.update_Return(nLendid, numreturn, strnote, mg.mgname);
            // Returning to -1 before rebinding takes the grid out of edit mode.
            this.GridView1.EditIndex = -1;
            gvbind();
            #endregion
        }
        /// <summary>
        /// Deletes a staged row using the key in hidden cell 11. A success alert appears only when
        /// at least one row was removed, and the grid is rebound either way.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            #region
            trinfo = sb_LendandreturnBLL.dell_ReturnA(GridView1.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (trinfo.rowsnum > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
                }
            }
            gvbind();
            #endregion
        }
        /// <summary>
        /// Commits every staged return of the current borrower.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)//归还
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Every category text is sent, checked or not, matching the existence test used when
            // filtering the grids.
            string[] strcategories = new string[cblCategories.Items.Count];
            for (int a = 0; a < cblCategories.Items.Count; a++)
            {
                strcategories[a] = this.cblCategories.Items[a].Text;
            }

            // An exception text means some items may not have been returned, so the alert asks the
            // operator to compare the return and lend tables.
            trinfo = sb_LendandreturnBLL.update_Return_t(lbStaffnumber.Text.Trim(), mg.mgname, strcategories);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还成功。')</script>");
            }
            // strTable carries the receipt id. Any non-empty id redirects to the print page, even
            // after a partial failure, and the redirect replaces this page so the alert registered
            // above is not rendered.
            string Receiptid = trinfo.strTable;
            if (!string.IsNullOrWhiteSpace(Receiptid))
            {
                Response.Redirect("jh_returnprint.aspx?strReceiptid=" + Receiptid);
            }
            #endregion
        }
        /// <summary>
        /// Loads the current borrower's rows in state "待还" and keeps only those whose category is
        /// in the permitted list. For example, 4 pending rows with one category absent from the
        /// list bind 3 rows. Panel1 shows only when at least one row remains.
        /// </summary>
        private void gvbind()
        {
            #region
            dsinfo = sb_LendandreturnBLL.select_Return_t(lbStaffnumber.Text.Trim(), "待还");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataSet ds = dsinfo.ds;
            // Clone copies the columns but no rows, so filtered rows are added to an empty table
            // with the same schema.
            DataTable dt = ds.Tables[0].Clone();
            for (int a = 0; a < ds.Tables[0].Rows.Count; a++)
            {
                if (cblCategories.Items.FindByText(ds.Tables[0].Rows[a]["categories"].ToString().Trim()) != null)
                {
                    DataRow dr = dt.NewRow();
                    for (int b = 0; b < ds.Tables[0].Columns.Count; b++)
                    {
                        // Values are copied as strings, so DBNull becomes an empty string in the
                        // bound table.
                        dr[b] = ds.Tables[0].Rows[a][b].ToString();
                    }
                    dt.Rows.Add(dr);
                }
            }
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (dt.Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
            #endregion
        }
        /// <summary>
        /// Lists the borrower's lends in state "已借", filtered by category as in gvbind, for the
        /// return-selection grid.
        /// </summary>
        private void gvlend()
        {
            #region
            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text.Trim(), "已借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataSet ds = dsinfo.ds;
            DataTable dt = ds.Tables[0].Clone();
            for (int a = 0; a < ds.Tables[0].Rows.Count; a++)
            {
                if (cblCategories.Items.FindByText(ds.Tables[0].Rows[a]["categories"].ToString().Trim()) != null)
                {
                    DataRow dr = dt.NewRow();
                    for (int b = 0; b < ds.Tables[0].Columns.Count; b++)
                    {
                        dr[b] = ds.Tables[0].Rows[a][b].ToString();
                    }
                    dt.Rows.Add(dr);
                }
            }
            GridView2.DataSource = dt;
            GridView2.DataBind();
            if (dt.Rows.Count > 0)
            {
                this.Panel2.Visible = true;
            }
            else
            {
                this.Panel2.Visible = false;
                // The name is read for the alert before the labels are cleared. Clearing
                // lbStaffnumber returns the page to lookup mode, so the next btSelect searches for
                // a person again.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('员工" + lbStaffname.Text.Trim() + "没有借用记录。')</script>");
                tbStaff.Text = "";
                lbStaffname.Text = "";
                lbStaffnumber.Text = "";
                lbStaffnumber0.Text = "";
                this.Page.SetFocus(this.tbStaff);
            }
            #endregion
        }
        /// <summary>
        /// Adds a hover highlight and shortens long texts. onmouseover saves the row's colour in
        /// the script variable c, and onmouseout restores it. Configuration text and lend note are
        /// cut to 10 characters plus "..." with the full text as tooltip; a 14-character note shows
        /// its first 10 characters.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {

                    if (configuration_notv.Text.Length > 10)
                    {

                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                }
                Label lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                Label lendnote_v = (Label)e.Row.FindControl("lendnote_v");
                if (configuration_notv != null)
                {
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the header checkbox state to the checkbox in every data row of GridView2.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            #region 
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox2")).Checked == true)
            {
                for (int a = 0; a < GridView2.Rows.Count; a++)
                {
                    ((CheckBox)GridView2.Rows[a].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int a = 0; a < GridView2.Rows.Count; a++)
                {
                    ((CheckBox)GridView2.Rows[a].FindControl("CheckBox1")).Checked = false;
                }
            }
            #endregion
        }
        /// <summary>
        /// Stages the single selected lend. Cell 2 holds the device number in GridView2's layout.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)//单个归还
        {
            #region
            addproreturn(lbStaffnumber.Text, GridView2.Rows[e.NewSelectedIndex].Cells[2].Text, "已借");
            #endregion
        }
        /// <summary>
        /// Stages every checked lend row one by one. Each addproreturn call rebinds GridView1
        /// itself, and the final gvbind refreshes it once more after the loop.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            #region 
            for (int row = 0; row < GridView2.Rows.Count; row++)
            {
                if (((CheckBox)GridView2.Rows[row].FindControl("CheckBox1")).Checked == true)
                {
                    addproreturn(lbStaffnumber.Text, GridView2.Rows[row].Cells[2].Text, "已借");
                }
            }
            gvbind();
            #endregion
        }
        /// <summary>
        /// RowCreated fires for header, data and footer rows alike, so column 1 is hidden in all of
        /// them and the header stays aligned.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            #region
            e.Row.Cells[1].Visible = false;
            #endregion
        }
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (configuration_notv != null)
                {

                    if (configuration_notv.Text.Length > 10)
                    {

                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                }
                Label lendnote_notv = (Label)e.Row.FindControl("lendnote_notv");
                Label lendnote_v = (Label)e.Row.FindControl("lendnote_v");
                if (configuration_notv != null)
                {
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            #region
            // Hides the lend id and delete key columns. RowUpdating reads cell 0 and RowDeleting
            // reads cell 11, so these positions must stay in step with them.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[11].Visible = false;
            #endregion
        }
    }
}
