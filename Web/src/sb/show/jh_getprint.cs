/*
 * Builds a printable voucher for the items issued under one voucher ID passed in the query string.
 * On first load it reads the issue records through SB_Get, binds every returned row to the
 * DataList, and fills the header labels from the first row. It then looks up the recipient through
 * LS_Staff to show a fuller description. Any lookup error, empty result or missing ID is reported
 * with a browser alert instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public class jh_getprint : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbTitle;
        protected Label lbGeter;
        protected Label lbIouid;
        protected DataList DataList1;
        protected Label lbLerderWord;

        LS_Staff LSStaffBLL = new LS_Staff();
        SB_Get sb_GetBLL = new SB_Get();
        /// <summary>
        /// Holds whichever result set was fetched last; it is reassigned by each query.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Replaced by the session object on every request before use.
        /// </summary>
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below only runs when the
            // session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                string strIouid = Request.QueryString["strIouid"];
                if (!string.IsNullOrWhiteSpace(strIouid))
                {
                    dsinfo = sb_GetBLL.select_Get(strIouid);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // All rows share one voucher, so row 0 supplies the header fields and the full
                    // table feeds the list.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        DataList1.DataSource = dsinfo.ds;
                        DataList1.DataBind();
                        lbTitle.Text = Session["company"].ToString() + "设备领出凭证";
                        lbGeter.Text = "领用人：" + dsinfo.ds.Tables[0].Rows[0]["geterid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[0]["geter"].ToString();
                        lbIouid.Text = "领出凭证：" + dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
                        lbLerderWord.Text = "领用人：_________________";
                        // Overwrites dsinfo, which is safe only because the list was already bound
                        // to the first result.
                        dsinfo = LSStaffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["geterid"].ToString());
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            lbGeter.Text = "领用人：" + dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString()
                                           + " " + dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()
                                           + "(" + dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString() + ") "
                                           + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到领用数据。')</script>");
                        return;
                    }
                }
                else
                {
                    // Reached when the query string ID is absent, empty or whitespace.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                }
            }
        }
    }
}
