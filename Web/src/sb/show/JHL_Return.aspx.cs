/*
 * Drives an equipment-return screen: a scanned number is first tried as a staff number, otherwise
 * it is normalized as a device number and matched to the people who borrowed it, and one unit of
 * that lender's first eligible open loan is pre-returned. rblStaff is the shared state: its first
 * item is the lender that every query and return here reads, so it must hold an item before
 * ProReturn, GvBind or GvLend run. GridView1 lists that lender's pending ("待还") returns, which can
 * be edited, deleted or committed together by BtReturnClick to produce a receipt. GridView2 lists
 * open loans ("已借"), which can be returned one row at a time or by checkbox.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;

using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.show
{
    public partial class JHReturn : System.Web.UI.Page
    {
        private SbClass sbC = new SbClass();

        private LSStaff StaffBLL = new LSStaff();
        private SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();

        /// <summary>
        /// Shared result holders that each query overwrites, so after a helper such as GvBind runs,
        /// dsinfo holds that helper's result rather than the caller's.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private SBPermission PermissionBLL = new SBPermission();

        /// <summary>
        /// Replaced from Session["mg"] at the start of most handlers; its MgName is passed as the
        /// operator to PreReturn and UpdateReturn.
        /// </summary>
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The first load binds the category list, and postbacks only repeat the permission
            // check.
            if (!IsPostBack)
            {
                //验证权限
                if (this.Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                //验证权限
                dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
                // A failed permission query and an empty category result both end the response
                // with an alert and a redirect to Desk.aspx.
                if (dsinfo.StrException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    Response.End();
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    cblCategories.DataSource = dsinfo.Ds;
                    cblCategories.DataTextField = "categoriesname";
                    cblCategories.DataValueField = "categories";
                    cblCategories.DataBind();
                    // Every permitted category starts checked.
                    for (int i = 0; i < cblCategories.Items.Count; i++)
                    {
                        cblCategories.Items[i].Selected = true;
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    Response.End();
                    return;
                }

                Page.SetFocus(tbNumber);
            }
            else
            {
                //验证权限
                if (this.Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];

                dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
                // Postbacks check again, so losing the permission mid-session stops further
                // actions.
                if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                    Response.End();
                }
            }
        }

        protected void BtSelectClick(object sender, EventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];


            // Exactly one item means a lender is already fixed, so the input is taken as a device
            // to return for that lender; zero or several items mean the input has to be resolved
            // first.
            if (rblStaff.Items.Count != 1)
            {
                //是否输入员工编号
                string StaffName = StaffBLL.GetStaffName(tbNumber.Text.Trim());
                // A non-empty name means the input is a staff number: that person becomes the only
                // lender item and both grids load, but nothing is returned.
                if (StaffName != string.Empty)
                {
                    //显示员工信息
                    rblStaff.Items.Clear();
                    ListItem pItem1 = new ListItem()
                    {
                        Value = tbNumber.Text.Trim(),
                        Text = tbNumber.Text.Trim() + " " + StaffName
                    };
                    rblStaff.Items.Add(pItem1);
                    rblStaff.Items[0].Selected = true;

                    //显示待归还数据
                    GvBind();

                    //显示借出数据
                    GvLend();

                    return;
                }

                #region 查寻出借人
                //查寻出借人
                //构建设备编号(多库整合时，可能要加上分公司前缀区分，根据前缀过滤。如S，T)
                tbNumber.Text = sbC.GetDeviceNumber(tbNumber.Text);

                // Lists the distinct lenders holding this device. Rows with lenderid "system" are
                // skipped below, so rows {system, A01} leave only A01 and trigger an automatic
                // return.
                dsinfo = sb_LendandreturnBLL.SelectLendDevicenumberDistinctLender(tbNumber.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }


                // With no rows, rblStaff keeps its items and nothing is returned.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    //添加出借人信息
                    rblStaff.Items.Clear();
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        //排除系统自动归还数据
                        if (string.Equals(dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString(), "system", StringComparison.Ordinal) != true)
                        {
                            ListItem li = new ListItem()
                            {
                                Value = dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString(),
                                Text = dsinfo.Ds.Tables[0].Rows[i]["lenderid"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["lender"].ToString()
                            };
                            rblStaff.Items.Add(li);
                        }
                    }

                    //只有一个出借人
                    if (rblStaff.Items.Count == 1)
                    {
                        // A single lender needs no choice: it is selected, ProReturn runs at once,
                        // and the input is cleared for the next scan.
                        rblStaff.Items[0].Selected = true;

                        //归还
                        ProReturn(tbNumber.Text.Trim());

                        //显示借出数据
                        GvLend();
                        tbNumber.Text = "";
                        Page.SetFocus(tbNumber);

                        return;
                    }
                    //有多个出借人
                    if (rblStaff.Items.Count > 1)
                    {
                        // With several lenders, the normalized device number waits in
                        // LbDeviceNumber until the user picks one, and
                        // RblStaffSelectedIndexChanged then returns it.
                        LbDeviceNumber.Text = tbNumber.Text; //用于归还
                        //无须提示代码
                    }
                }

                #endregion
            }
            else
            {
                //已确定借用人，直接归还
                ProReturn(tbNumber.Text.Trim());

                GvLend();
                tbNumber.Text = "";
                Page.SetFocus(tbNumber);
            }

        }

        /// <summary>
        /// Returns one unit of DeviceNumber for rblStaff.Items[0]. Open loan rows are tried in
        /// query order, rows whose lendnote is "送检借出" are skipped, and the loop stops at the first
        /// PreReturn that changes a row. For rows {送检借出, X, Y}, X is tried first, and Y is tried
        /// only if X reports 0 rows. A query error or an empty result leaves the grids untouched.
        /// </summary>
        private void ProReturn(string DeviceNumber)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            //查询借出信息
            dsinfo = sb_LendandreturnBLL.SelectLend(rblStaff.Items[0].Value, DeviceNumber, "已借");
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        if(string.Equals(dsinfo.Ds.Tables[0].Rows[i]["lendnote"].ToString(), "送检借出", StringComparison.Ordinal) == false)
                        { 
                        trinfo = sb_LendandreturnBLL.PreReturn(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString(), "", mg.MgName, Decimal.One);
                        if (trinfo.SuccessRows > 0) break;  //只归还最先借出数据
                        }
                    }

                    GvBind();
                }
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Editing and cancelling only change EditIndex, so GvBind has to follow for the row to
            // re-render in the new mode.
            GridView1.EditIndex = e.NewEditIndex;
            GvBind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            GvBind();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            decimal Real_number = 0;
            try
            {
                // Cell 7 holds the edited quantity TextBox at Controls[1], parsed with mg.Cu(). A
                // non-numeric value raises an alert and leaves the row in edit mode.
                Real_number = Convert.ToDecimal(((TextBox)GridView1.Rows[e.RowIndex].Cells[7].Controls[1]).Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }


            string devicenumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            string note_n = ((TextBox)GridView1.Rows[e.RowIndex].Cells[8].Controls[1]).Text.Trim();
            // Cell 0 is the id column hidden in GridView1RowCreated, and cell 8 holds the edited
            // note.
            sb_LendandreturnBLL.UpdateReturn(GridView1.Rows[e.RowIndex].Cells[0].Text, Real_number, note_n, mg.MgName);

            GridView1.EditIndex = -1;
            GvBind();
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 11, also hidden in GridView1RowCreated, carries the key DelReturnA deletes by.
            // On an error the grid is not rebound.
            trinfo = sb_LendandreturnBLL.DelReturnA(GridView1.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            GvBind();
        }

        /// <summary>
        /// Loads the receipt just created into the preview: Literal1 emits a call to the page
        /// script doSubmit2, DataList1 lists the receipt lines, and the first row supplies the
        /// lender and the receipt id. lbReceiptid keeps that id for BtnPrintClick. An empty result
        /// is reported as an unsuccessful return.
        /// </summary>
        private void ViewIouid(string strIouid)
        {
            dsinfo = sb_LendandreturnBLL.SelectReceiptId(strIouid);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }


            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();

                lbLender.Text = "借用人编号：" + dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString() + "  姓名：" + dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
                lbReceiptid.Text = dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString(); //用于回显打印代码
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('归还不成功。')</script>");
            }
        }

        protected void BtReturnClick(object sender, EventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            // This overload takes only the lender and operator, so it acts on the selected lender
            // as a whole rather than on one grid row. A non-blank Iouid in the result is the
            // receipt id that ViewIouid shows.
            trinfo = sb_LendandreturnBLL.UpdateReturn(rblStaff.Items[0].Value, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有全部归还成功，请查询核对归还表及借出表。')</script>");
                return;
            }

            if (!string.IsNullOrWhiteSpace(trinfo.Iouid))
            {
                ViewIouid(trinfo.Iouid);  //回显打印数据
            }
            return;
        }

        private void GvBind()
        {
            // Binds the "待还" rows of rblStaff.Items[0] and shows Panel1 only when at least one row
            // exists. On a query error the alert is registered and the grid keeps its previous
            // data.
            dsinfo = sb_LendandreturnBLL.SelectReturn(rblStaff.Items[0].Value, "待还");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }

        private void GvLend()
        {
            // Binds the lender's "已借" loans. While any remain, GvBind refreshes the pending list
            // too. When none remain the screen resets: rblStaff is emptied so the next scan goes
            // through the lookup in BtSelectClick again. Code that needs rblStaff.Items[0]
            // therefore has to run before GvLend.
            dsinfo = sb_LendandreturnBLL.SelectLend(rblStaff.Items[0].Value, "已借");
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds.Tables[0];
            GridView2.DataBind();

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                GvBind();
            }
            else
            {
                Panel2.Visible = false;
                tbNumber.Text = "";
                rblStaff.Items.Clear();
                Page.SetFocus(tbNumber);
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's original background is saved in the page-global script variable c on
                // mouseover and restored from it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label Configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label Configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (Configuration_notv != null)
                {
                    // Texts longer than 10 characters are cut to their first 10 plus "...", with
                    // the full text as a tooltip; a 14-character value shows 10 characters and
                    // "...". The *_notv labels keep the full values, and the lendnote pair is
                    // handled only when configuration_notv exists.
                    if (Configuration_notv.Text.Length > 10)
                    {
                        Configuration_v.ToolTip = Configuration_notv.Text;
                        Configuration_v.Text = Configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        Configuration_v.Text = Configuration_notv.Text;
                    }

                    //归还说明
                    Label Notev = (Label)e.Row.FindControl("lendnote_notv");
                    Label Notev2 = (Label)e.Row.FindControl("lendnote_v");
                    if (Notev.Text.Length > 10)
                    {
                        Notev2.ToolTip = Notev.Text;
                        Notev2.Text = Notev.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        Notev2.Text = Notev.Text;
                    }
                }
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox CheckBox2 copies its state onto every row's CheckBox1, which
            // BtReturnAllClick reads.
            CheckBox ckb = (CheckBox)this.GridView2.HeaderRow.FindControl("CheckBox2");
            if (ckb.Checked == true)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    CheckBox ckb2 = (CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1");
                    ckb2.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    CheckBox ckb2 = (CheckBox)this.GridView2.Rows[i].FindControl("CheckBox1");
                    ckb2.Checked = false;
                }
            }
        }

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            #region 单行还机方式1(直接处理)
            // Returns the whole lent quantity of one row: the quantity comes from lendnumber_v and
            // the loan id from hidden cell 1. Rows missing either label or having a blank quantity
            // are skipped. Only GridView1 is rebound, so GridView2 still shows the row until
            // GvLend runs again.
            Label configurationNotV = (Label)GridView2.Rows[e.NewSelectedIndex].FindControl("configuration_notv");//工出处理
            Label lendnumberNotV = (Label)GridView2.Rows[e.NewSelectedIndex].FindControl("lendnumber_v");

            //归还，送检借出不允许单行归还（数量不能直接设置）
            if (configurationNotV != null && lendnumberNotV != null)
            {
                if (string.Equals(configurationNotV.Text, "送检借出", StringComparison.Ordinal) == false)
                {
                    if (!String.IsNullOrWhiteSpace(lendnumberNotV.Text))
                    {
                        trinfo = sb_LendandreturnBLL.PreReturn(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text, "", mg.MgName, Convert.ToDecimal(lendnumberNotV.Text.Trim()));
                        GvBind();
                    }
                }
            }
            #endregion

        }

        protected void BtReturnAllClick(object sender, EventArgs e)
        {
            //验证权限
            if (this.Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            #region 批量归还
            // Applies the single-row rule to each checked row, then rebinds the pending list once
            // after the loop.
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    Label Configuration_notv = (Label)GridView2.Rows[i].FindControl("configuration_notv");//工出处理
                    Label lendNumberNotV = (Label)GridView2.Rows[i].FindControl("lendnumber_v");

                    //归还
                    if (Configuration_notv != null && lendNumberNotV != null)
                    {
                        if (string.Equals(Configuration_notv.Text, "送检借出", StringComparison.Ordinal) != true)
                        {
                            if (!String.IsNullOrWhiteSpace(lendNumberNotV.Text))
                            {
                                trinfo = sb_LendandreturnBLL.PreReturn(GridView2.Rows[i].Cells[1].Text, "", mg.MgName, Convert.ToDecimal(lendNumberNotV.Text.Trim()));
                            }
                        }
                    }
                }
            }
            #endregion

            GvBind();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 carries the loan id that the return handlers read, so it is hidden rather
            // than removed.
            e.Row.Cells[1].Visible = false;

            //每次都要加这行，保证自动换行功能
            e.Row.Style.Add("word-break", "overflow-wrap");

            //gridView一行中有几个单元格就除以多少
            var count = e.Row.Cells.Count;
            // This is integer division, and the hidden cell is counted: 9 cells give 100/9 = 11%
            // each, 99% in all.
            var width = 100 / count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Uses the same hover highlight and 10-character truncation as
                // GridView1RowDataBound, applied to open-loan rows.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                Label Configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label Configuration_v = (Label)e.Row.FindControl("configuration_v");
                if (Configuration_notv != null)
                {
                    if (Configuration_notv.Text.Length > 10)
                    {
                        Configuration_v.ToolTip = Configuration_notv.Text;
                        Configuration_v.Text = Configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        Configuration_v.Text = Configuration_notv.Text;
                    }

                    //备注
                    Label noteV = (Label)e.Row.FindControl("lendnote_notv");
                    Label noteV2 = (Label)e.Row.FindControl("lendnote_v");
                    if (noteV.Text.Length > 10)
                    {
                        noteV2.ToolTip = noteV.Text;
                        noteV2.Text = noteV.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        noteV2.Text = noteV.Text;
                    }
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cells 0 and 11 hold the ids used by RowUpdating and RowDeleting.
            e.Row.Cells[0].Visible = false;//id列
            e.Row.Cells[11].Visible = false;

            //每次都要加这行，保证自动换行功能
            e.Row.Style.Add("word-break", "overflow-wrap");

            //gridView一行中有几个单元格就除以多少
            var count = e.Row.Cells.Count;
            // For 13 cells, 100/13 gives 7% each.
            var width = 100 / count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblStaffSelectedIndexChanged(object sender, EventArgs e)
        {
            //出借人信息只显示选中的
            ListItem li = rblStaff.SelectedItem;
            // Narrows rblStaff to the chosen lender so that Items[0], which ProReturn, GvBind and
            // GvLend read, becomes that lender.
            rblStaff.Items.Clear();
            rblStaff.Items.Add(li);
            rblStaff.Items[0].Selected = true;

            // Returns the device number that BtSelectClick saved when several lenders matched.
            ProReturn(LbDeviceNumber.Text);

            GvLend();

            tbNumber.Text = "";
            Page.SetFocus(tbNumber);
        }

        protected void BtCClick(object sender, EventArgs e)
        {

            // GvBind runs before GvLend because GvLend may empty rblStaff; Literal1 then emits the
            // page script btnclose.
            GvBind();
            GvLend();

            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        protected void BtnPrintClick(object sender, EventArgs e)
        {
            // lbReceiptid is filled by ViewIouid, and the print page reloads the receipt from this
            // id.
            Response.Redirect("JHReturnPrint.aspx?strReceiptid=" + lbReceiptid.Text);
        }
    }
}
