/*
 * Lets an administrator register equipment returns for one borrower at a time. Text typed in
 * tbNumber is first tried as a staff number or ID card, and if that fails it is treated as a
 * device number whose current borrowers fill rblStaff. Once rblStaff holds exactly one item, that
 * item's value is the borrower that gvbind, gvlend, addproreturn and btReturn_Click all read from
 * Items[0]. Each device added goes through preReturn_Admin into a pending list with status "待还"
 * (pending return), shown in GridView1 where rows can be edited or deleted. Borrowed items with
 * status "已借" (borrowed) appear in GridView2, and btReturn_Click commits all pending rows and
 * redirects to the receipt page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.AccessControl;

using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class login_return : System.Web.UI.Page
    {
        /// <summary>
        /// Used only to look up whether the typed text is a staff number or ID card.
        /// </summary>
        LS_Staff staffBLL = new LS_Staff();
        private SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        private mg mg = new mg();
        /// <summary>
        /// Holds the latest query result; every BLL call, including those inside gvbind and gvlend,
        /// overwrites it, so any rows needed must be read before calling those helpers.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Holds the latest update result; btReturn_Click reads strTable from it as the receipt id.
        /// </summary>
        private transitinfo trinfo = new transitinfo();


        /// <summary>
        /// The session and rank checks run on the first request and again on every postback, before
        /// any event handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect ends the response here, so the cast below only runs when a
                    // session object exists.
                    Response.Redirect("/admin/default.aspx"); // 返回主页
                }
                mg = (mg)Session["mg"];
                // Contains is a substring test, so any rank text that includes "超级管理员" (super
                // administrator) or "设备管理员" (equipment administrator) passes.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    // On the first request the alert is registered as a startup script, so it runs
                    // once the page loads and then sends the parent frame to the admin main page;
                    // the return skips setting focus.
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                this.Page.SetFocus(tbNumber);
            }
            else
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx"); // 返回主页
                }
                mg = (mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
                {
                    // On a postback the script is written directly and Response.End stops the
                    // request, so the event handler that triggered the postback never runs.
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
            }
        }
        /// <summary>
        /// Starts a lookup or adds a device to the pending list, depending on whether a single
        /// borrower is already chosen.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];

            // Exactly one item means the borrower is fixed and tbNumber holds a device number;
            // zero or several items means the input still has to be identified.
            if (rblStaff.Items.Count != 1)//如果没有选择员工，直接输的设备编号
            {
                //判断是否是员工编号还是身份证，如果是员工编号或身份证则操作
                dsinfo = staffBLL.selectstaff_zhengjian(tbNumber.Text.Trim());
                // A non-null strException marks a failed query; it is shown as an alert and
                // nothing else changes.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // A staff or ID match makes that person the only, selected entry and loads both
                // grids; gvlend also clears rblStaff again if this person has nothing borrowed.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)//操作归还
                {
                    rblStaff.Items.Clear();
                    ListItem li = new ListItem();
                    li.Value = tbNumber.Text.Trim();
                    li.Text = tbNumber.Text.Trim() + " " + dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    rblStaff.Items.Add(li);
                    rblStaff.Items[0].Selected = true;
                    gvbind();
                    gvlend();
                }
                else
                {
                    //如果不是员工编号或身份证，则认为是设备编号
                    Web.sbClass sbClassBLL = new Web.sbClass();
                    // The normalised device number is written back into tbNumber, so the later
                    // queries and messages use it.
                    tbNumber.Text = sbClassBLL.GetDeviceNumber(tbNumber.Text);
                    // Returns one row per distinct borrower currently holding this device.
                    dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDevicenumberDistinctLender(tbNumber.Text));
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        rblStaff.Items.Clear();
                        // Each borrower becomes an item with lenderid as its value and "lenderid
                        // name" as its text.
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            ListItem li = new ListItem();
                            li.Value = dsinfo.ds.Tables[0].Rows[i]["lenderid"].ToString();
                            li.Text = dsinfo.ds.Tables[0].Rows[i]["lenderid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["lender"].ToString();
                            rblStaff.Items.Add(li);
                        }
                        // A return is started at once only when one borrower holds the device;
                        // with several, the admin picks one and rblStaff_SelectedIndexChanged
                        // continues with the same device number.
                        if (rblStaff.Items.Count == 1)
                        {
                            rblStaff.Items[0].Selected = true;
                            // Reloads the borrowed record for the device so it can be passed to
                            // preReturn_Admin.
                            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendDevice(tbNumber.Text.Trim(), "已借"));
                            if (dsinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            // Only the first row's lendnote is checked; a device marked "送检借出"
                            // (lent out for inspection) is refused here and must go through the
                            // inspection return.
                            if (dsinfo.ds.Tables[0].Rows[0]["lendnote"].ToString() == "送检借出")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "设备为送检借出，请办理设备检测归还手续。')</script>");
                                return;
                            }
                            // Passes the borrowed rows, an empty note and the administrator's
                            // name; rowsnum below 1 is taken to mean nothing was added.
                            trinfo = sb_LendandreturnBLL.preReturn_Admin(dsinfo.ds, "", mg.mgname);
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }
                            if (trinfo.rowsnum < 1)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "已经达到借用数量。')</script>");
                                tbNumber.Text = "";
                                this.Page.SetFocus(tbNumber);
                                return;
                            }
                            gvbind();
                            gvlend();
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "设备相关借用信息。')</script>");
                    }

                }
                // With several borrowers the device number is kept in the box so the borrower
                // selection can reuse it; for example, a device held by 2 borrowers leaves 2 items
                // and the number stays in tbNumber.
                if (rblStaff.Items.Count <= 1)
                {
                    tbNumber.Text = "";
                }
                this.Page.SetFocus(tbNumber);
            }
            else//如果选了人，只输入了设备编号
            {
                //检测设备是否存在
                dsinfo = sb_LendandreturnBLL.select_Lend(rblStaff.Items[0].Value, tbNumber.Text.Trim(), "已借");
                // This query matches only a device that is lent to the selected borrower and still
                // has status "已借"; zero rows means the number is not among that borrower's loans.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Same inspection-loan refusal as in the device branch, again checking only
                    // the first row.
                    if (dsinfo.ds.Tables[0].Rows[0]["lendnote"].ToString() == "送检借出")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "设备为送检借出，请办理设备检测归还手续。')</script>");
                        return;
                    }
                    trinfo = sb_LendandreturnBLL.preReturn_Admin(dsinfo.ds, "", mg.mgname);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum < 1)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "设备已经达到借用数量。')</script>");
                        tbNumber.Text = "";
                        this.Page.SetFocus(tbNumber);
                        return;
                    }
                    // Only the pending list is refreshed; GridView2 keeps its rows.
                    gvbind();
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有" + HttpUtility.JavaScriptStringEncode(tbNumber.Text.Trim()) + "设备，请核查设备编号再进行操作。')</script>");
                }
                // The box is cleared after every outcome that reaches this point, ready for the
                // next scan.
                tbNumber.Text = "";
                this.Page.SetFocus(tbNumber);
            }
        }
        /// <summary>
        /// Adds one device, named by the caller, to the selected borrower's pending list using the
        /// same checks as the selected-borrower branch of btSelect_Click; it is used by the
        /// GridView2 row select, the checked-rows button and the borrower selection, and it clears
        /// tbNumber on each call.
        /// </summary>
        private void addproreturn(string strNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];
            //检测设备是否存在
            dsinfo=sb_LendandreturnBLL.select_Lend(rblStaff.Items[0].Value, strNumber, "已借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["lendnote"].ToString() == "送检借出")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(strNumber) + "设备为送检借出，请办理设备检测归还手续。')</script>");
                    return;
                }
                trinfo = sb_LendandreturnBLL.preReturn_Admin(dsinfo.ds, "", mg.mgname);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (trinfo.rowsnum < 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(strNumber) + "已经达到借用数量。')</script>");
                    tbNumber.Text = "";
                    this.Page.SetFocus(tbNumber);
                    return;
                }
                // On the failure paths above the pending grid is not rebound.
                gvbind();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有" + HttpUtility.JavaScriptStringEncode(strNumber) + "设备，请核查设备编号再进行操作。')</script>");
            }
            tbNumber.Text = "";
            this.Page.SetFocus(tbNumber);
        }
        /// <summary>
        /// The grid keeps no data of its own, so entering edit mode rebinds it from the database.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GridView1.EditIndex = e.NewEditIndex;
            gvbind();
            
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // An index of -1 leaves edit mode.
            GridView1.EditIndex = -1;
            gvbind();
           
        }

        /// <summary>
        /// Saves the edited quantity and note of one pending row, then leaves edit mode and
        /// rebinds.
        /// </summary>
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];
            int strreturnnum = 0;
            try
            {
                // Reads the TextBox inside column 7 of the edited row; non-numeric text raises,
                // which is caught below and leaves the row in edit mode.
                strreturnnum = Convert.ToInt32(((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }

            string strnumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string strreturnnote = ((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim();
            // Column 0, hidden by GridView1_RowCreated, carries the id of the pending row being
            // updated.
            int strreturnAid = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text, mg.cu());
            sb_LendandreturnBLL.update_Return(strreturnAid, strreturnnum, strreturnnote, mg.mgname);
            GridView1.EditIndex = -1;
            gvbind();

        }

        /// <summary>
        /// Column 11, also hidden by GridView1_RowCreated, carries the key passed to DelReturnA;
        /// the success alert appears only when at least one row was removed, and the grid is
        /// rebound either way.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelReturnA(GridView1.Rows[e.RowIndex].Cells[11].Text));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
           
            gvbind();
        }
        /// <summary>
        /// Commits every pending row of the borrower in rblStaff.Items[0] as returned.
        /// </summary>
        protected void btReturn_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];
            string lenderid = rblStaff.Items[0].Value;
            trinfo = sb_LendandreturnBLL.update_Return(lenderid, mg.mgname);
            if (trinfo.strException != null)
            {
                // A non-null strException means not every row was returned; execution still goes
                // on to read the receipt id.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
            }
            else {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还成功。')</script>");
            }

            // A non-empty strTable is the receipt id passed to login_returnprint.aspx as
            // strReceiptid; the redirect ends the response, so the print page is shown instead of
            // the alert registered above.
            string strreceiptid = trinfo.strTable;
            if(strreceiptid!="")
            {
                Response.Redirect("login_returnprint.aspx?strReceiptid=" + strreceiptid+"");
            }
        }
        /// <summary>
        /// Loads the borrower's pending rows into GridView1 and shows Panel1 only when at least one
        /// row exists.
        /// </summary>
        private void gvbind()
        {
            dsinfo = sb_LendandreturnBLL.select_Return(rblStaff.Items[0].Value, "待还");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }
        /// <summary>
        /// Loads the borrower's borrowed rows into GridView2 and, when there are any, also rebinds
        /// the pending grid.
        /// </summary>
        private void gvlend()
        {
            dsinfo = sb_LendandreturnBLL.select_Lend(rblStaff.Items[0].Value, "已借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds.Tables[0];
            GridView2.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                gvbind();
            }
            else
            {
                // With no borrowed rows the page returns to its start state: both rblStaff and
                // tbNumber are cleared, so the next search takes the identification branch of
                // btSelect_Click.
                Panel2.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('员工" + HttpUtility.JavaScriptStringEncode(rblStaff.Items[0].Value) + "没有借用记录。')</script>");
                tbNumber.Text = "";
                rblStaff.Items.Clear();
                this.Page.SetFocus(tbNumber);
            }
        }
        /// <summary>
        /// Adds a hover highlight that keeps the previous colour in a page-wide script variable c,
        /// and shortens the configuration and note columns.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label confignotv = (Label)e.Row.FindControl("configuration_notv");
                Label configv = (Label)e.Row.FindControl("configuration_v");
                if (confignotv != null)
                {

                    // A hidden label holds the full text and the visible label shows at most 10
                    // characters; for example, a 14-character value is shown as its first 10
                    // characters plus "..." with the full text as tooltip.
                    if (confignotv.Text.Length > 10)
                    {
                        configv.ToolTip = confignotv.Text;
                        configv.Text = confignotv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configv.Text = confignotv.Text;
                    }
                    // The note labels are looked up without a null check and are only reached when
                    // the configuration label exists.
                    Label lendnotetv = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnotev = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnotetv.Text.Length > 10)
                    {
                        lendnotev.ToolTip = lendnotetv.Text;
                        lendnotev.Text = lendnotetv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnotev.Text = lendnotetv.Text;
                    }
                }
            }
        }

        /// <summary>
        /// The header checkbox CheckBox2 sets every row's CheckBox1 to its own state.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked = false;
                }

            }
        }

        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 2 of the selected row holds the device number passed to addproreturn.
            addproreturn(GridView2.Rows[e.NewSelectedIndex].Cells[2].Text);
        }

        /// <summary>
        /// Adds every checked row to the pending list one by one, then rebinds the pending grid
        /// once more; every alert here shares the empty key, so only the first one registered in a
        /// request is emitted.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    addproreturn(GridView2.Rows[i].Cells[2].Text);
                }
            }
            gvbind();

        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 1 in every row, the header included.
            e.Row.Cells[1].Visible = false;
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label confignotv = (Label)e.Row.FindControl("configuration_notv");
                Label configv = (Label)e.Row.FindControl("configuration_v");
                if (confignotv != null)
                {

                    if (confignotv.Text.Length > 10)
                    {
                        configv.ToolTip = confignotv.Text;
                        configv.Text = confignotv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configv.Text = confignotv.Text;
                    }
                    Label lendnotetv = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnotev = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnotetv.Text.Length > 10)
                    {
                        lendnotev.ToolTip = lendnotetv.Text;
                        lendnotev.Text = lendnotetv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnotev.Text = lendnotetv.Text;
                    }
                }
            }
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Columns 0 and 11 stay in the grid but are not shown; RowUpdating and RowDeleting
            // read their ids from them.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[11].Visible = false;
        }

        /// <summary>
        /// Keeps only the chosen borrower so it becomes Items[0], then adds the device number still
        /// held in tbNumber and refreshes both grids.
        /// </summary>
        protected void rblStaff_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListItem li = rblStaff.SelectedItem;
            rblStaff.Items.Clear();
            rblStaff.Items.Add(li);
            rblStaff.Items[0].Selected = true;
            addproreturn(tbNumber.Text.Trim());
            gvbind();
            gvlend();
            tbNumber.Text = "";
            this.Page.SetFocus(tbNumber);
        }
    }
}
