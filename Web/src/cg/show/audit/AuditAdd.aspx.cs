/*
 * Lists the contracts that the signed-in user still has to audit and records an audit result for
 * one of them. Page_Load checks the session user and the "采购" permission, then binds the grid once
 * through GvShow. Selecting a row copies its cells into labels and opens the entry table. The
 * upload, delete and download buttons manage one attachment whose stored name is kept in
 * LinkButton1.Text. BtAddNoticeClick validates the entry, saves it through CGAuditBLL, clears the
 * form and rebinds the grid. Between postbacks the selection lives only in the label texts, so a
 * row must be selected before upload or confirm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using GARTATRO.Model;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Cryptography;

namespace Web.cg.show.audit
{
    public partial class AuditAdd : System.Web.UI.Page
    {
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();//付款
        readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();//项目审核
        readonly CG.BLL.CGContract CGContractBLL = new CG.BLL.CGContract();//合同
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        /// <summary>
        /// Holds the data set and error text returned by the list query; a non-null StrException
        /// means the query failed.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Holds the result of the audit insert, read the same way as dsinfo.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly CgClass CgC = new CgClass();
        readonly string FileType = "audit";
        readonly CG.BLL.CGAudit CGAuditBLL = new CG.BLL.CGAudit();//审计表
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so no code below runs for a
            // visitor without a session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Users without the "采购" category get an alert and are sent to the application page;
            // Response.End stops the rest of the page.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // The grid is bound only on the first request; postbacks rely on view state to rebuild
            // the rows, which keeps the row indexes used in GvShowSelectedIndexChanging valid.
            if (Page.IsPostBack == false)
            {
                GvShow();
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = CGContractBLL.SelectNoAudit(mg.MgId);
            // On failure the message is shown and the grid is left as it was.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvShow.DataSource = dsinfo.Ds;
            gvShow.DataBind();
            // The empty grid is bound before this check, and the alert then moves the browser to
            // the desk page.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有待审计的项目。');window.location.href='/cg/show/Desk.aspx'</script>");
            }
        }
        /// <summary>
        /// 添加事件
        /// </summary>
        protected void GvShowRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the current background in the script variable c so that onmouseout can
                // restore it after the highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #region 修改列宽
        protected void GvShowRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly: 6 cells give 16% each (96% in total) and
            // 3 cells give 33% each.
            int trcount = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + trcount.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        /// <summary>
        /// 点击审计
        /// </summary>
        protected void GvShowSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Makes the rendered page call doSubmit2 once the postback response loads.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Columns 0 to 3 are read as id, title, contract price and state; these label texts
            // carry the selection into later postbacks.
            LbAppIouid.Text = gvShow.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbTitle.Text = gvShow.Rows[e.NewSelectedIndex].Cells[1].Text;
            LbConPrice.Text = gvShow.Rows[e.NewSelectedIndex].Cells[2].Text;
            LbState.Text = gvShow.Rows[e.NewSelectedIndex].Cells[3].Text;
            // The final price comes from PmCheckBLL for the selected id, not from the grid.
            LbFinalprice.Text = PmCheckBLL.GetFinalPrice(LbAppIouid.Text).ToString();
            tablelist.Visible = true;
            TbAuditprice.Enabled = true;
        }
        /// <summary>
        /// 确定审计
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有管理权限。')</script>");
                return;
            }
            // Checks run in a fixed order: the date must be present and parse with mg.Cu(), then
            // the amount must be present and parse.
            if (string.IsNullOrWhiteSpace(TbAuditDate.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计报告日期不能为空。')</script>");
                return;
            }

            DateTime bg;
            try
            {
                bg = Convert.ToDateTime(TbAuditDate.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('审计报告日期格式不正确。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbAuditprice.Text))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审计金额。')</script>");
                return;
            }
            decimal price;
            try
            {
                price = Convert.ToDecimal(TbAuditprice.Text.Trim(), mg.Cu());
                // The audit amount may not be below the payment plan total for this id; for
                // example, a plan total of 10000 with an audit of 9000 is rejected.
                if (price < CgPayPlanBLL.GetSumPrice(LbAppIouid.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('付款计划金额大于审计金额，请先修改付款计划。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结算金额格式不正确。')</script>");
                return;
            }
            string filename;
            // A file still waiting in the upload control is stored now; otherwise the name from an
            // earlier upload is reused, which may be empty.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                filename = CgC.UploadFile(FileUpload1, LbAppIouid.Text, FileType);
            }
            else
            {
                filename = LinkButton1.Text;
            }
            // Saves the audit with the id, title, file name, amount, date, and the user's id and
            // name.
            trinfo = CGAuditBLL.Ins(LbAppIouid.Text, lbTitle.Text, filename, price, bg, mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Clears every entry field and hides the table so that the next selection starts
            // empty; btnclose runs on the client and GvShow reloads the list.
            LbAppIouid.Text = string.Empty;
            lbTitle.Text = string.Empty;
            TbAuditprice.Text = string.Empty;
            TbAuditDate.Text = string.Empty;
            LinkButton1.Text = string.Empty;
            lbFileNameList.Text = string.Empty;
            btDel.Visible = false;
            tablelist.Visible = false;
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GvShow();

        }
        /// <summary>
        /// 上传删除
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            // Removes the stored file named in LinkButton1 for the current id, then clears the
            // link and hides the delete button.
            CgC.DelFile(LbAppIouid.Text, LinkButton1.Text);
            LinkButton1.Text = "";
            btDel.Visible = false;
            lbFileNameList.Text = string.Empty;
        }
        /// <summary>
        /// 上传下载
        /// </summary>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            LinkButton obj;
            obj = (LinkButton)sender;
            if (obj != null)
            {
                // Sends the file whose name is the link's text, stored under the selected id, to
                // the browser.
                CgC.DownFile(LbAppIouid.Text, obj.Text, this.Page);
            }

        }
        /// <summary>
        /// 上传按钮
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // UploadFile returns the stored name; an empty result means nothing was stored, so the
            // delete button stays hidden.
            LinkButton1.Text = CgC.UploadFile(FileUpload1, LbAppIouid.Text, FileType);
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
            {
                btDel.Visible = false;
                lbFileNameList.Text = string.Empty;
            }
            else
            {
                btDel.Visible = true;
            }
        }

    }
}
