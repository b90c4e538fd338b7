/*
 * Builds a printable lending voucher for the voucher id passed as strIouid in the query string. On
 * the first load it checks that the signed-in user holds the borrowing permission category. It
 * then binds the voucher's rows to DataList1 and fills the header labels from the first row. When
 * exactly one staff record matches, it swaps the borrower label for fuller staff details.
 * Postbacks skip all of this.
 */
using LS.Common;
using GARTATRO.Model;
using System;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class JHLendPrint : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so the cast below runs only
            // when both session values exist; Session["company"] is read later for the title.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (this.Page.IsPostBack)
            {
                return;
            }
            dsinfo = PermissionBLL.SelectCategories(mg.MgId, "借用");
            if (dsinfo.StrException != null)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                return;
            }
            // An empty permission result is handled like an error: alert, then go back to
            // Desk.aspx.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='Desk.aspx'</script>");
                return;
            }
            string lend = Request.QueryString["strIouid"];
            // Without a voucher id the page renders with empty labels and no rows.
            if (string.IsNullOrWhiteSpace(lend))
            {
                return;
            }
            dsinfo = sb_LendandreturnBLL.SelectLend(lend);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到借用数据。')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            lbTitle.Text = Session["company"].ToString() + "设备借出凭证";
            // Header fields are taken from row 0 only; the DataList shows every row.
            lbLender.Text = "借用人：" + dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
            lbIouid.Text = "借出凭证：" + dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
            lbLerderWord.Text = "借用人：_________________";
            dsinfo = LSStaffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString());
            // The borrower text from the voucher stays unless the staff query succeeds with
            // exactly one row; zero rows, several rows or an exception leave it unchanged.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                lbLender.Text = "借用人：" + dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString() + " " + 
                    dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString() + "(" + 
                    dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString() + ") " + 
                    dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
            }
        }

        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        private readonly GARTATRO.BLL.LSStaff LSStaffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Reused for each query in turn, so after the staff lookup it no longer holds the voucher
        /// rows.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SB.BLL.SBPermission PermissionBLL = new SB.BLL.SBPermission();
        private Mg mg = new GARTATRO.Model.Mg();
    }
}
