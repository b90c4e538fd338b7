/*
 * Builds a printable equipment-lending voucher for the loan named by the strIouid query string.
 * After the login and rank checks it binds the loan rows to DataList1 and fills the header labels
 * from the first row. It then looks up the lender in staff data to enrich the lender line.
 * Problems appear as alert scripts rather than exceptions.
 */
using System;
using System.Web.UI;

namespace Web.sb.admin
{
    public partial class login_lendprint : Page
    {
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        /// <summary>
        /// Holds the loan query result first, then is overwritten by the staff lookup once the loan
        /// rows are bound.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff LSStaffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only managers whose mgrank contains either admin rank string continue; others get an
            // alert, their parent frame is sent to the admin main page, and nothing is loaded.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            string striouid = Request.QueryString["strIouid"];
            // A missing or blank strIouid skips all loading and shows a generic error alert.
            if (!string.IsNullOrWhiteSpace(striouid))
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(striouid));
                // A data-layer error is alerted, and the method returns before ds is read.
                if (dsinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.ds;
                    DataList1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + "设备借出凭证";
                    // Header values come from the first row only; this lender text is a fallback
                    // that the staff lookup may replace.
                    lbLender.Text = "借用人：" + dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString() + "  " + dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                    lbIouid.Text = "借出凭证：" + dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
                    lbLerderWord.Text = "借用人：_________________";
                    dsinfo = LSStaffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString());
                    if (dsinfo.strException == null)
                    {
                        // Only an exact single staff match rewrites the line with number, name,
                        // unit and phone; no match, several matches or a lookup error keep the
                        // fallback.
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            lbLender.Text = "借用人：" + dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString()+" "+ dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()+"("+dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString()+") "+ dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用数据。')</script>");
                }
            }
            else { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>"); }
        }
    }
}
