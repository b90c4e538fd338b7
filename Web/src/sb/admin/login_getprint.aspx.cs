/*
 * Renders a printable issue voucher for the id given in the strIouid query string, after the same
 * session and rank checks as the issuing page. The voucher rows bind to DataList1, and the title
 * is built from Session["company"]. The borrower line is first built from the geterid and geter
 * columns. When selectstaff_zhengjian finds exactly one staff row, a fuller line with organisation
 * and phone replaces it. A missing id, a voucher lookup error or an empty result each end in an
 * alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class login_getprint : System.Web.UI.Page
    {
        private GARTATRO.BLL.LS_Staff LSStaffBLL = new GARTATRO.BLL.LS_Staff();
        private SB_Get sb_GetBLL = new SB_Get();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The checks run on every request, since there is no postback branch.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');" + "window.parent.location.href='/navigation/admin/main.aspx'" + "</script>");
                return;
            }
            string strIouid = Request.QueryString["strIouid"];
            if (!string.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = sb_GetBLL.select_Get(strIouid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.ds;
                    DataList1.DataBind();
                    lbTitle.Text = Session["company"].ToString()+ "设备领出凭证";
                    lbGeter.Text = "领用人：" +
                        dsinfo.ds.Tables[0].Rows[0]["geterid"].ToString() + " " +
                        dsinfo.ds.Tables[0].Rows[0]["geter"].ToString();
                    lbIouid.Text = "领出凭证" + dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
                    lbLerderWord.Text="领用人：_________________";
                    // The staff lookup reuses dsinfo, so the voucher fields above must be set
                    // before this call.
                    dsinfo = LSStaffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["geterid"].ToString());
                    // A staff lookup error or a row count other than one is silent and keeps the
                    // basic borrower line.
                    if(dsinfo.strException ==null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            lbGeter.Text = "领用人：" +
                                dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString() + " " +
                                dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString() + "(" +
                                dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString() + ") " +
                                dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }

                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到领用数据。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");

            }
        }
    }
}
