/*
 * Shows one supplementary application, chosen by the Iouid query value, with its header fields,
 * attachments and item total, and records the purchasing method picked for it. Page_Load applies
 * the same session and permission gate as the item-list page, stores Iouid in lbAppiouid and calls
 * showList. showList fills the labels and then calls showAppList for the items. btTijiao_Click
 * saves the choice through UpdateApplicationIouid and redirects to the contract or bid page
 * depending on the option picked.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show.supplement
{
    public partial class SupplementAppProcessing : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();

        cg_class cgClass = new cg_class();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            // mg must be set here before showList runs, because showAppList parses and formats
            // totals with mg.cu().
            mg = (GARTATRO.Model.mg)Session["mg"];
           
            // Runs on every request. An error or an empty result ends the response with an alert
            // that moves to the application page.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {

                    // A missing or blank Iouid registers an alert back to Supplement.aspx, and
                    // showList is skipped.
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            lbAppiouid.Text = Request.QueryString["Iouid"];
                        }
                        else
                        {
                            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }


                    showList();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
       
        }

        private void showList()
        {
           
            // Header fields come from the first row only. With no rows, the labels, attachments,
            // items and rblBid are left as they were.
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();

                #region 附件显示

                // Cleared first so that a repeated call does not append duplicates.
                BulletedList1.Items.Clear();

                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column is split on '|', the separator the item-list page uses
                    // when joining kept files, so "a.pdf|b.doc" gives two entries. An empty or
                    // whitespace value hides the heading label instead.
                    string[] ss = (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()).Trim().Split('|');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        BulletedList1.Items.Add(ss[i]);
                    }

                }
                else
                {
                    lbFujian.Visible = false;
                }
                #endregion

                #region 补录物品

                showAppList();
                #endregion
                // A null value clears any selection, so btTijiao_Click refuses to submit until a
                // method is picked.
                rblBid.SelectedValue = null;//先默认为空
            }

        
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            // mg.mgid from the session user is sent with the update below.
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (rblBid.SelectedItem == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先确定采购方式。')</script>");
                return;
            }



            // rblFunds.SelectedValue is passed as is; a list control returns an empty string when
            // nothing is selected.
            trinfo = applicationBLL.UpdateApplicationIouid(lbAppiouid.Text, "补录编辑", "是", rblBid.SelectedValue, "是",mg.mgid,rblFunds.SelectedValue);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;

            }
            // The first option leads to SupplementContract.aspx and every other option to
            // SupplementBid.aspx, so reordering rblBid's items changes the routing.
            if (rblBid.SelectedIndex == 0)
            {
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);
            }
            else
            {
                Response.Redirect("SupplementBid.aspx?Iouid=" + lbAppiouid.Text);
            }

        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the clicked attachment by its listed name from the folder GetCgPath
            // returns for this Iouid.
            lspub.DownFile(cgClass.GetCgPath(lbAppiouid.Text),BulletedList1.Items[e.Index].Text, this.Page);
        }
        /// <summary>
        /// 验证html字符
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // Only request-validation failures are caught: a message with a back link is written
            // and the error is cleared. Other errors propagate.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        //显示补录物品
        private void showAppList()
        {
            double total = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            // Same sum as on the item-list page: totals of 10 and 2.5 put 12.5 in lbBudget, and no
            // rows put 0.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                total = total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString(), mg.cu());

            }

            lbBudget.Text = total.ToString(mg.cu());

            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();
        }
    }
}
