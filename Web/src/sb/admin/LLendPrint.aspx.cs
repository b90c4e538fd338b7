/*
 * Renders a printable lend voucher for the borrowing record named by the strIouid query string.
 * The rows are bound to DataList1, the title and the borrower and voucher labels come from the
 * first row, and a staff lookup then fills in the borrower line in more detail.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public partial class LLendPrint : System.Web.UI.Page
    {
        SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.BLL.LSStaff LSStaffBLL = new GARTATRO.BLL.LSStaff();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The title uses the Session "company" value, so it must be present as well as "mg".
            if (Session["mg"] == null || Session["company"] == null) Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            var strIouid = Request.QueryString["strIouid"];
            if (!string.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = sb_LendandreturnBLL.SelectLend(strIouid);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('{dsinfo.StrException}')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.Ds;
                    DataList1.DataBind();
                    lbTitle.Text = Session["company"] + "设备借出凭证";
                    // The first row supplies the borrower and voucher shown for the whole voucher.
                    lbLender.Text = "借用人：" + dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString() + "  " + dsinfo.Ds.Tables[0].Rows[0]["借用人"].ToString();
                    lbIouid.Text = "借出凭证：" + dsinfo.Ds.Tables[0].Rows[0]["借用凭证"].ToString();
                    lbLerderWord.Text = "借用人：_________________";
                    // dsinfo is reused, so after this line it holds the staff lookup rather than
                    // the lend rows.
                    dsinfo = LSStaffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["借用人编号"].ToString());
                    // Only an exact single match replaces the borrower line with the ID, name,
                    // organisation and phone; otherwise the line built from the lend record stays.
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count == 1)
                        lbLender.Text = "借用人：" + dsinfo.Ds.Tables[0].Rows[0]["人员编号"] + " " + dsinfo.Ds.Tables[0].Rows[0]["姓名"] + "(" + dsinfo.Ds.Tables[0].Rows[0]["所属机构"] + ") " + dsinfo.Ds.Tables[0].Rows[0]["电话"];
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('没查到借用数据。')</script>");
                }
            }
            else
            {
                // A missing strIouid shows a generic error alert and nothing is bound.
                Page.ClientScript.RegisterStartupScript(GetType(), "", $"<script>alert('系统出现异常2，请联系管理员处理。')</script>");
            }
        }
    }
}
