/*
 * Records a loss against equipment that a staff member has borrowed. The operator first looks up
 * and confirms an applicant, then searches that person's borrowed items, clicks a grid row to load
 * its remaining quantity into the loss form, and submits it through lossBLL.InsLoss. Labels such
 * as lbStaffnumber, lbNumber and lbId carry the chosen applicant and item between postbacks, so
 * the steps must run in that order. Choosing the first option in rblApp switches to the
 * stocked-equipment loss page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Web.sb.admin
{
    public partial class LLoss2 : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly SB.BLL.SBSystem sbsystemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBLoss lossBLL = new SB.BLL.SBLoss();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Holds a placeholder until Page_Load and BtTijiaoClick replace it with the session user,
        /// whose culture mg.Cu() supplies for number parsing and formatting.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SbClass sbClass = new SbClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the request, so the cast below only runs
            // when a session user exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);//权限
            if (!Page.IsPostBack)
            {
                // Every rank other than the exact top-admin string gets a disabled final-approval
                // checkbox.
                if (!string.Equals(mg.MgRank, "超级管理员"))
                {
                    chbfinal.Enabled = false;
                }
                dsinfo = sbsystemBLL.SelectLosscause();//报损原因
                ddlLosscause.DataSource = dsinfo.Ds.Tables[0];
                // No DataValueField is set, so each item's value equals its cause text, and
                // ddlLosscause.Text later passes that text to InsLoss.
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
            }
        }
        protected void BtSerchDeviceNumberClick(object sender, EventArgs e)//查询设备
        {
            GvShow();
        }
        private void GvShow()//查询借用物品
        {
            // Resetting before each search means a selection from an earlier search can never be
            // submitted against new results.
            ResetDevice();
            // The normalised number replaces the typed text even when the applicant check below
            // stops the search.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            // An applicant must be confirmed first, because borrowed items are looked up per staff
            // number.
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先确定申请人。')</script>");
                return;
            }
            // Matches borrowed records by both device number and the confirmed staff number, so
            // only that applicant's items can be listed.
            dsinfo = sb_LendandreturnBLL.SelectLendLoss(tbDevicenumber.Text.Trim(), lbStaffnumber.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Rows.Count counts only data rows, so an empty result shows the not-found message
            // instead of an empty grid.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
            }
            else
            {
                lbMessage.Text = "没查到借用设备。";
            }
        }
        protected void BtTijiaoClick(object sender, EventArgs e)//提交
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            decimal lossnumber;
            // Zero is the default, so an empty quantity box submits a loss of 0.
            lossnumber = 0;
            if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
            {
                try
                {
                    lossnumber = Convert.ToDecimal(tbLossnumber.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量格式不正确')</script>");
                    return;
                }
            }
            // lbDevicenumber and lbNumber are filled together by row selection, so a non-empty
            // device number means a cap exists. For example, 2 available with 3 entered is
            // rejected.
            if (!string.IsNullOrWhiteSpace(lbDevicenumber.Text) && lossnumber > Convert.ToDecimal(lbNumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量不能大于" + HttpUtility.JavaScriptStringEncode(lbNumber.Text + lbUnit1.Text) + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(lbDevicenumber.Text))
            {
                // Borrowed losses record the applicant's number and label text. Unlike the stock
                // page, there is no re-check that the available quantity is still above zero.
                trinfo = lossBLL.InsLoss(lbDevicenumber.Text, lbDevicename.Text, lbCategories.Text, lbType.Text, lbConfiguration.Text, lbUnit.Text, lossnumber, ddlLosscause.Text, tbLossnote.Text.Trim(), rblApp.SelectedValue, lbStaffnumber.Text, lbStaff.Text, mg.MgName, ddlManagerdecided.Text, tbManagernote.Text, lbId.Text, chbfinal.Checked);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }
                // With zero affected rows no message appears and the form keeps its values.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损操作成功。')</script>");
                    // After a successful insert, the list is searched again, which also resets and
                    // closes the form.
                    GvShow();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询设备。')</script>");
                return;
            }
        }
        /// <summary>
        /// Clears the selected item and the loss form but not the search box or the confirmed
        /// applicant, so further searches stay tied to the same person.
        /// </summary>
        private void ResetDevice()
        {
            // The quantity box goes back to a default of 1, not blank.
            tbLossnumber.Text = "1";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbNumber.Text = "";
            lbUnit.Text = "";
            lbUnit1.Text = "";
            lbConfiguration.Text = "";
            tbLossnote.Text = "";
            // Setting Text selects the list item whose value is this string.
            ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = "";
            chbfinal.Checked = false;
            lbId.Text = "";
            // Writes the close script into Literal1, replacing any doSubmit2 call from an earlier
            // selection.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        /// Switching the radio list to the stock option leaves this page.
        /// </summary>
        protected void RblAppSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the stocked-equipment loss page.
            if (rblApp.SelectedIndex == 0)
            {
                Response.Redirect("LLoss1.aspx");
            }
        }
        #region 人员
        /// <summary>
        /// Looks up the name for the typed staff number and shows the confirm button only when a
        /// name comes back.
        /// </summary>
        protected void SearchStaffClick(object sender, EventArgs e)//查询申请人
        {
            // An empty name means the staff number was not found. The applicant is then cleared
            // and cannot be confirmed.
            lbStaff.Text = staffBLL.GetStaffName(tbStaffnumber.Text.Trim());
            if (!string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                // The label gets display text around the name, while lbStaffnumber keeps the bare
                // number that later searches and InsLoss use.
                lbStaff.Text = "申请人：" + lbStaff.Text + " 编号：";
                lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                btStaffname.Visible = true;
            }
            else
            {
                lbStaff.Text = "";
                lbStaffnumber.Text = "";
                btStaffname.Visible = false;
            }
        }
        /// <summary>
        /// Confirming locks the applicant by hiding the staff search and reveals the device search.
        /// </summary>
        protected void BtStaffNameClick(object sender, EventArgs e)
        {
            tbStaffnumber.Visible = false;
            serchStaff.Visible = false;
            btStaffname.Visible = false;
            divDevicenumber.Visible = true;
        }
        #endregion
        #region GridViewLendDevice
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the lend record id that GridView1SelectedIndexChanging reads, so it is
            // hidden from view but kept in the row.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width is recomputed for every row, header included. With 8 cells each gets 12%.
            int celwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + celwidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current colour in a global script variable so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Clicking anywhere on a row posts back a Select command for that row, which
                // triggers the SelectedIndexChanging handler.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }
        /// <summary>
        /// Runs before the selection takes effect, so the values are read from the row being
        /// selected, not the previous one.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The loss allowed on a borrowed item is cells 6 − 7 − earlier borrow-losses for this
            // id. For example, 5 − 2 − 1 = 2. The cell positions must match the column order of
            // the grid.
            decimal lendinventory = Convert.ToDecimal(GridView1.Rows[e.NewSelectedIndex].Cells[6].Text, mg.Cu()) - Convert.ToDecimal(GridView1.Rows[e.NewSelectedIndex].Cells[7].Text, mg.Cu()) - lossBLL.SelectLossNumber("借用报损", GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            // Only a positive remainder opens the form. Anything at or below zero leaves the
            // earlier form values in place.
            if (lendinventory > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                // Formats with the session culture, the same one used to parse the cells above.
                lbNumber.Text = lendinventory.ToString(mg.Cu());
                lbDevicenumber.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
                lbCategories.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
                lbDevicename.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
                lbType.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
                lbUnit.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
                lbUnit1.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
                // Keeps the lend record id, which InsLoss receives and which the next selection
                // uses to total earlier borrow-losses.
                lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
                Page.SetFocus(btTijiao);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可报损的设备。')</script>");
            }
        }
        #endregion
    }
}
