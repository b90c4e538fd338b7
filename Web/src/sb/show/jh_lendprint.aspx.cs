/*
 * Renders a printable equipment lending voucher for the loan id given in the "strIouid" query
 * string. Page_Load needs a session "mg" user and checks that the permission lookup returns at
 * least one category row for that user. It then loads the loan rows through SelectLend, wrapped by
 * OlderInfo.Old, and binds them to DataList1. The header labels come from the first loan row and
 * Session["company"]. The lender line is then filled in with staff details when that lookup
 * returns exactly one row. Permission and loan lookup failures, and empty results, show
 * client-side alert scripts.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.BLL;

namespace Web.sb.show
{
    public partial class jh_lendprint : System.Web.UI.Page
    {
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        LS_Staff LSStaffBLL = new LS_Staff();
        /// <summary>
        /// Holds the most recent result set; Page_Load reuses it in turn for the permission, loan
        /// and staff lookups.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        SB.BLL.SB_Permission PermissionBLL = new SB.BLL.SB_Permission();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast of Session["mg"] below
                // is not reached without a logged-in user.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Data is loaded only on the first request; postbacks keep the labels and list through
            // view state.
            if (!this.Page.IsPostBack)
            {
                dsinfo = PermissionBLL.selectCategories(mg.mgid);
                if (dsinfo.strException != null)//出现异常
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                }
                else
                {
                    // At least one permitted category row is what grants access; zero rows gets
                    // the same no-permission alert as an exception.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string strIouid = Request.QueryString["strIouid"];
                        if (!string.IsNullOrWhiteSpace(strIouid))
                        {
                            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(strIouid));
                            if (dsinfo.strException != null)//出现异常
                            {
                                // The exception text is JavaScript-encoded so quotes or line
                                // breaks in it cannot break out of the alert string literal.
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                            }
                            else
                            {
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    DataList1.DataSource = dsinfo.ds;
                                    DataList1.DataBind();
                                    lbTitle.Text = Session["company"].ToString() + "设备借出凭证";
                                    lbLender.Text = "借用人：" + dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                                    lbIouid.Text = "借出凭证：" + dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
                                    lbLerderWord.Text = "借用人：_________________";
                                    // The lenderid argument is read from the loan row before
                                    // dsinfo is replaced, and DataList1 is already bound, so the
                                    // loan data is no longer needed here.
                                    dsinfo = LSStaffBLL.selectstaff_zhengjian(dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString());
                                    if (dsinfo.strException == null)
                                    {
                                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                                        {
                                            // This runs only for exactly one staff match. With no
                                            // match, several matches or an error, the lender text
                                            // set from the loan row stays as it is.
                                            lbLender.Text = "借用人：" + dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString() + " " + dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString() + "(" + dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString() + ") " + dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用数据。')</script>");
                                }
                            }
                        }
                        else
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有借用管理权限。')</script>");
                    }

                }
            }
        }
    }
}
