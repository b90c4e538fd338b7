/*
 * Adds one detail entry to the maintenance record named by iouid. Page_Load shows that record's id
 * and title. Both buttons call Add, which checks the title, inserts through
 * MaintenanceDetailsBLL.Ins with the session user's MgId and MgName, and returns the new id. A
 * positive id sends the user back to the detail list or on to the attachment page.
 */
using System;
using System.Web;
using GARTATRO.Model;
using CG.BLL;


namespace Web.cg.show.maintenance
{
    public partial class MaintenanceDetailsAdd : System.Web.UI.Page
    {
        private Mg mg = new Mg();
        private readonly CGMaintenance MaintenanceBLL = new CGMaintenance();
        private readonly CGMaintenanceDetails MaintenanceDetailsBLL = new CGMaintenanceDetails();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    lbConname.Text = MaintenanceBLL.GetTitle(lbConid.Text);
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取异常');window.location.href='MaintenanceList.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// Only request-validation errors are handled here. A short message with a back link is
        /// written and the error is cleared, so the normal error page is not shown; any other error
        /// passes on.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            // Add returns -1 for a missing title and 0 for a failed insert, and both cases leave
            // the user here with an alert.
            if (Add() > 0)
            {
                Response.Redirect("MaintenanceDetails.aspx?iouid=" + lbConid.Text.Trim());
            }
        }
        public string InitialContent
        {
            get;
            set;
        }

        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("MaintenanceDetails.aspx?iouid=" + lbConid.Text.Trim());
        }


        protected void BtGoAttClick(object sender, EventArgs e)
        {
            var id = Add();
            if (id > 0)
            {
                // The new id is passed so that the attachment page works on the entry just
                // created. The title and the record name are HTML-encoded, then URL-encoded.
                Response.Redirect("MaintenanceDetailsAtt.aspx?id=" + id.ToString() +
                                  "&title=" + HttpUtility.UrlEncode(Server.HtmlEncode(tbTitle.Text.Trim())) +
                                  "&iouid=" + lbConid.Text.Trim() +
                                  "&conname=" + HttpUtility.UrlEncode(Server.HtmlEncode(lbConname.Text.Trim())));
            }
        }


        private int Add()
        {
            var x = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Only the title is HTML-encoded; the body from HiddenField1 is passed to Ins as
            // submitted.
            var title = HttpUtility.HtmlEncode(tbTitle.Text.Trim());
            if (string.IsNullOrWhiteSpace(title))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                // The submitted body is kept in InitialContent whenever the entry is not saved.
                InitialContent = HiddenField1.Value;
                return x;
            }

            x = MaintenanceDetailsBLL.Ins(lbConid.Text, title, HiddenField1.Value, mg.MgId, mg.MgName);
            if (x == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }

            return x;
        }
    }
}
