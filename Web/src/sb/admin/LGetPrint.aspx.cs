/*
 * Renders a printable issue voucher identified by the strIouid query value, and it requires both
 * Session["mg"] and Session["company"]. It binds the voucher lines to DataList1, builds the title
 * from the company name and fills the recipient line from the voucher's first row. It then looks
 * the recipient up in the staff data. Only when exactly one match comes back without error does it
 * replace that line with the number, name, organisation and phone.
 */
using System;
using System.Web;
using Web.App_Code;
using GARTATRO.Model;
using GARTATRO.BLL;
using SB.BLL;

namespace Web.sb.admin
{
    /// <summary>
    /// 打印界面
    /// </summary>
    public partial class LGetPrint : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff LSStaffBLL = new LSStaff();
        private readonly SBGet sb_GetBLL = new SBGet();
        private DataSetInfo dsinfo = new DataSetInfo();//实例化数据连接类
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);

            // The voucher ID is read on every request, since loading does not depend on
            // IsPostBack.
            var iouid = Request.QueryString["strIouid"];

            if (!string.IsNullOrWhiteSpace(iouid))
            {
                dsinfo = sb_GetBLL.SelectGet(iouid);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.Ds;
                    DataList1.DataBind();

                    // The company name comes from the session value checked above, so the title
                    // names the company the user is signed in under.
                    lbTitle.Text = Session["company"] + "设备领出凭证";
                    lbGeter.Text = "领用人：" + dsinfo.Ds.Tables[0].Rows[0]["geterid"] + " " + dsinfo.Ds.Tables[0].Rows[0]["geter"];
                    lbIouid.Text = "领出凭证" + dsinfo.Ds.Tables[0].Rows[0]["iouid"];
                    lbLerderWord.Text = "领用人：_________________";
                    // dsinfo is reused for the staff lookup, so DataList1 must be bound and every
                    // voucher field read before this reassignment.
                    dsinfo = LSStaffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["geterid"].ToString());
                    if (dsinfo.StrException == null)
                    {
                        // On a lookup error or a match count other than one, the simpler recipient
                        // line set above stays.
                        if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                        {
                            lbGeter.Text = "领用人：" + dsinfo.Ds.Tables[0].Rows[0]["人员编号"] + " " + dsinfo.Ds.Tables[0].Rows[0]["姓名"]
                                + "(" + dsinfo.Ds.Tables[0].Rows[0]["所属机构"] + ") " + dsinfo.Ds.Tables[0].Rows[0]["电话"];
                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到领用数据。')</script>");
                }
            }
            else
            {
                // A missing or blank voucher ID shows a generic alert and leaves the voucher
                // empty.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
            }
        }
    }
}
