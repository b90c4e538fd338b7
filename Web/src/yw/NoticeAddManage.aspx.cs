/*
 * Creates a notice. On the first load, the department checkbox list is filled from the user's
 * permissions. Both submit buttons call Add(), which validates the title and the department
 * choice, builds the department string and inserts the notice. A positive result then redirects
 * either to the attachment page with the new id or back to the notice list. On a validation or
 * insert failure, an alert is registered and the posted body in HiddenField1 is copied to
 * InitialContent for the markup.
 */
using GARTATRO.Model;
using System;
using GARTATRO.BLL;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class NoticeAddManage : Page
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();
        private readonly LSPermission PermissionBLL = new LSPermission();
        private readonly LSNotice NoticeBLL = new LSNotice();
        private Mg mg = new Mg();
        private string strNoticetitle = "";
        private string strDepartment = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // An entry of "所有" loads every department through SetDep. An empty permission
                // list, or an empty full list, sends the user to Desk.aspx.
                var departments = PermissionBLL.GetDepartment(mg.MgId, string.Empty);
                if (departments.Length > 0)
                {
                    if (departments.Contains("所有"))
                    {
                        LsC.SetDep(cblAddDepartment);
                        if (cblAddDepartment.Items.Count == 0)
                        {
                            Response.Redirect("Desk.aspx");
                        }
                    }
                    else
                    {
                        cblAddDepartment.DataSource = departments;
                        cblAddDepartment.DataBind();
                    }
                }
                else
                {
                    Response.Redirect("Desk.aspx");
                }
            }
        }

        protected void BtGoAttClick(object sender, EventArgs e)
        {
            var id = Add();
            // Add returns -1 when validation fails, and otherwise whatever InsNotice returns; only
            // a positive value is treated as the new notice id.
            if (id > 0)
            {
                // The title is HTML-encoded and then URL-encoded so it survives the query string.
                Response.Redirect("NoticeAttManage.aspx?id=" + id + "&title=" + Server.UrlEncode(Server.HtmlEncode(tbNoticetitle.Text.Trim())));
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            var id = Add();
            if (id > 0)
            {
                Response.Redirect("NoticeManage.aspx");
            }
        }

        private int Add()
        {
            var myrows = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The title is trimmed and encoded before the empty check, so a whitespace-only title
            // is rejected.
            strNoticetitle = HttpUtility.HtmlEncode(tbNoticetitle.Text.Trim());
            if (string.IsNullOrWhiteSpace(strNoticetitle))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                InitialContent = HiddenField1.Value;
                return myrows;
            }
            var sum = cblAddDepartment.Items.Cast<ListItem>().Count(i => i.Selected);

            if (sum == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择查阅所属机构。')</script>");
                InitialContent = HiddenField1.Value;
                return myrows;
            }
            // When every department is ticked, for example 5 of 5, the "所有" marker is stored.
            // Otherwise, ticking 2 of 5 stores "A，B", joined by full-width commas with the
            // trailing comma trimmed.
            if (sum == LSPublicBLL.Rows("ls_department"))
            {
                strDepartment = "所有";
            }
            else
            {
                var stb = new StringBuilder();
                for (var i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    if (cblAddDepartment.Items[i].Selected)
                    {
                        stb.Append(cblAddDepartment.Items[i].Text + "，");
                    }
                }
                strDepartment = stb.ToString().TrimEnd('，');
            }
            // HiddenField1 carries the notice body, and rblView.Text passes the selected radio
            // value.
            myrows = NoticeBLL.InsNotice(strNoticetitle, HiddenField1.Value, strDepartment, mg.MgName, mg.MgId, rblView.Text);
            // A zero result counts as a failed insert, so the alert is shown and the body is kept.
            if (myrows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return myrows;
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            var fail = Server.GetLastError();
            // A request-validation failure, such as markup in a posted field, is answered with a
            // message and a back link. The error is then cleared so it goes no further.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        public string InitialContent { get; set; }

        protected void CbChooseDepartmentCheckedChanged(object sender, EventArgs e)
        {
            // The cbChoose_Department checkbox ticks or clears every department at once.
            if (cbChoose_Department.Checked)
            {
                for (var i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    cblAddDepartment.Items[i].Selected = true;
                }
            }
            else
            {
                cblAddDepartment.ClearSelection();
            }
        }
    }
}
