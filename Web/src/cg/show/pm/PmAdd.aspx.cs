/*
 * Creates a note for the contract named by the "iouid" query value. Add checks the title, stores
 * the note with the HiddenField1 value as its contents and returns the new id. One button then
 * returns to Pm; the other goes on to PmAtt with that id to add attachments. On failure
 * InitialContent is filled from HiddenField1 so the entered contents are not lost.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.cg.show.pm
{
    public partial class PmAdd : System.Web.UI.Page
    {
        Mg mg = new Mg();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGPmlist pmlistBLL = new CG.BLL.CGPmlist();
        readonly CG.BLL.CGPmDetails PmdetailsBLL = new CG.BLL.CGPmDetails();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(
                       this.GetType(),
                       "",
                       "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>"
                    );
                    return;
                }
                if (Request.QueryString["iouid"] != null)
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    lbConname.Text = pmlistBLL.GetConName(lbConid.Text);
                }
                else
                {
                    // A page opened without a contract id is sent to PmList.
                    Response.Redirect("PmList.aspx");
                }
            }
        }

        public string InitialContent
        {
            get;
            set;
        }

        /// <summary>
        /// Only request-validation errors are handled, by writing a message with a back link and
        /// clearing the error. Other errors are left to the default handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Add() > 0)
            {
                Response.Redirect("pm.aspx?iouid=" + lbConid.Text.Trim());
            }
        }

        int Add()
        {
            // Returns -1 when the title is missing, 0 when Ins fails, and otherwise the new id.
            // Both callers go on only when the result is above 0.
            int ins = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The title is HTML-encoded before the empty check and before it is stored.
            string title = HttpUtility.HtmlEncode(tbTitle.Text.Trim());
            if (string.IsNullOrWhiteSpace(title))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                InitialContent = HiddenField1.Value;
                return ins;
            }
            ins = PmdetailsBLL.Ins(lbConid.Text, title, HiddenField1.Value, mg.MgId, mg.MgName);
            if (ins == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return ins;
        }

        protected void BtGoAttClick(object sender, EventArgs e)
        {
            int ins = Add();
            if (ins > 0)
            {
                // Passes the id returned by Add as "id", so PmAtt attaches its files to the row
                // just created.
                Response.Redirect("PmAtt.aspx?id=" + ins.ToString() + "&title=" + Server.HtmlEncode(tbTitle.Text.Trim()) +
                    "&iouid=" + lbConid.Text.Trim() + "&conname=" + Server.HtmlEncode(lbConname.Text.Trim()));
            }
        }

        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("Pm.aspx?iouid=" + lbConid.Text.Trim());
        }
    }
}
