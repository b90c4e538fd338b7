/*
 * Prints a return receipt: after the same session and rank checks as the return page, it reads the
 * receipt id from the strReceiptid query value, loads the return rows for that receipt and binds
 * them to DataList1. The header labels take the borrower and receipt number from the first row,
 * and the title takes the company name from Session["company"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.Model;
using SB.BLL;
using GARTATRO.BLL;

namespace Web.sb.admin
{
    public partial class login_returnprint : System.Web.UI.Page
    {
        private SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        private datasetinfo dsinfo = new datasetinfo();
        private mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx"); // 返回主页
            }
            mg = (mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            string strreturnreceiptid = Request.QueryString["strReceiptid"];
            // A missing or blank id gets only a generic error alert and no query is run.
            if (!string.IsNullOrWhiteSpace(strreturnreceiptid))
            {

                dsinfo = sb_LendandreturnBLL.select_Return_Receiptid(strreturnreceiptid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Every row has the same receipt id, so the header is filled from the first row
                // only.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.ds;
                    DataList1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + "设备归还凭证";
                    lbLender.Text = "借用人编号：" + dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString() + "  姓名：" + dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                    lbReceiptid.Text = "归还凭证编号：" + dsinfo.ds.Tables[0].Rows[0]["receiptid"].ToString() + "";
                    lbLerderWord.Text = "接收人：_________________";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用数据。')</script>");
                }

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
            }
        }
    }
}
