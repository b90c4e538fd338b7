/*
 * Edits the title and content of one maintenance detail record. First load reads the contract id,
 * contract name and record id from the query string, and View loads the stored title and content.
 * Content comes back in HiddenField1 on submit and is put into InitialContent for display. Edit
 * checks the title, saves through MaintenanceDetailsBLL.Up and returns the affected row count.
 * Both save buttons call it and only redirect when it is positive, either to the details page or
 * on to the attachment page.
 */
using System;
using System.Web;
using System.Web.UI;
using GARTATRO.Model;
using System.Data;

namespace Web.cg.show.maintenance
{
    public partial class MaintenanceDetailsEdit : System.Web.UI.Page
    {
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        private readonly CG.BLL.CGMaintenanceDetails MaintenanceDetailsBLL = new CG.BLL.CGMaintenanceDetails();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (Mg)Session["mg"];
                // A present but blank iouid gets the alert script and still goes through the block
                // below; a missing one also hits the redirect in the else branch.
                if (string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取异常');window.location.href='MaintenanceList.aspx'</script>");
                }
                if (Request.QueryString["iouid"] != null)
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    lbConname.Text = Server.HtmlEncode(Server.HtmlDecode(Request.QueryString["conname"]));
                    LbId.Text = Request.QueryString["id"];
                    // The record id is required because View and Edit both key on it.
                    if (string.IsNullOrWhiteSpace(LbId.Text))
                    {
                        Response.Redirect("MaintenanceList.aspx");
                        return;
                    }
                    View();
                }
                else
                    Response.Redirect("MaintenanceList.aspx");
            }
        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            // Only request-validation errors are handled; ClearError stops them spreading further,
            // and other errors keep the default handling.
            if (Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            int iRows = Edit();
            if (iRows > 0)
            {
                Response.Redirect("MaintenanceDetails.aspx?iouid=" + lbConid.Text.Trim());
            }
        }
        int Edit()
        {
            // -1 means the title check failed, 0 means the update changed no rows, and callers
            // only redirect when the count is above 0.
            int iRows = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The title is stored HTML-encoded and View decodes it when filling the box, so "A&B"
            // is saved as "A&amp;B" and shown again as "A&B".
            string title = HttpUtility.HtmlEncode(tbTitle.Text.Trim());
            if (string.IsNullOrWhiteSpace(title))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                // Puts the posted content back into InitialContent so a rejected submit does not
                // lose the user's edits.
                InitialContent = HiddenField1.Value;
                return iRows;
            }
            // LbId is parsed as an int with mg.Cu(); a non-numeric id makes Convert.ToInt32 throw
            // FormatException.
            trinfo = MaintenanceDetailsBLL.Up(Convert.ToInt32(LbId.Text, mg.Cu()),title, HiddenField1.Value, mg.MgId, mg.MgName);
            iRows = trinfo.SuccessRows;
            if (iRows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return iRows;
        }
        public string InitialContent { get; set; }
        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("MaintenanceDetails.aspx?iouid=" + lbConid.Text.Trim());
        }


        /// <summary>
        /// 提交添加附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtGoAttClick(object sender, EventArgs e)
        {
            if (Edit() > 0)
            {
                // Saves first, then passes the title HTML-encoded and URL-encoded; the attachment
                // page decodes and re-encodes it for display.
                Response.Redirect("MaintenanceDetailsAtt.aspx?id=" + LbId.Text + "&title=" + HttpUtility.UrlEncode(Server.HtmlEncode(tbTitle.Text.Trim())) + "&iouid=" + lbConid.Text.Trim() + "&conname=" + HttpUtility.UrlEncode(lbConname.Text.Trim()));
            }
        }
        /// <summary>
        /// 信息
        /// </summary>
        protected void View()
        {
            DataTable dt = MaintenanceDetailsBLL.SelectId(LbId.Text);
            if (dt.Rows.Count > 0)
            {
                tbTitle.Text = HttpUtility.HtmlDecode(dt.Rows[0]["title"].ToString());
                InitialContent = dt.Rows[0]["contents"].ToString();
                // The button reads as edit or add depending on whether the record already has a
                // non-blank attachment string.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString().Trim()))
                {
                    BtGoAtt.Text = "编辑附件";
                }
                else
                {
                    BtGoAtt.Text = "添加附件";
                }
            }
        }
    }
}
