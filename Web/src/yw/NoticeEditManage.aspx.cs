/*
 * Edits an existing notice's title, content, target departments and view setting, then either
 * returns to the list or opens the attachment page. First load fills the department checkboxes
 * from the manager's permissions and then loads the notice into the form with ViewNotice. Both
 * buttons go through Edit. Edit rechecks ownership, validates the input, stores departments either
 * as "所有" or as names joined with '，', and returns the affected row count. A button redirects only
 * when that count is positive. On a failed save, InitialContent is reset from HiddenField1 so the
 * edited content is put back into the page.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class NoticeEditManage : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSPermission PermissionBLL = new LSPermission();
        private readonly LSNotice NoticeBLL = new LSNotice();
        /// <summary>
        /// Per-request working state: Edit and ViewNotice overwrite these, so their initial values
        /// matter only until the first call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();


        private string strNoticetitle = "";
        private readonly LSPublic LSPublicBLL = new LSPublic();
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
                #region 权限绑定
                // dep lists the departments this manager may publish to; an entry "所有" loads every
                // department through LsC.SetDep, otherwise only the listed ones are bound, and an
                // empty result sends the user to Desk.aspx.
                var dep = PermissionBLL.GetDepartment(mg.MgId, string.Empty);
                if (dep.Length > 0)
                {
                    if (dep.Contains("所有"))
                    {
                        LsC.SetDep(cblAddDepartment);
                        // Even with the all-departments grant, an empty department list leaves
                        // nothing to select, so the user is sent to Desk.aspx.
                        if (cblAddDepartment.Items.Count == 0)
                        {
                            Response.Redirect("Desk.aspx");
                        }
                    }
                    else
                    {
                        cblAddDepartment.DataSource = dep;
                        cblAddDepartment.DataBind();
                    }
                }
                else
                {
                    Response.Redirect("Desk.aspx");
                }
                #endregion
                LbId.Text = Request.QueryString["id"];
                if (string.IsNullOrWhiteSpace(LbId.Text))
                {
                    Response.Redirect("NoticeManage.aspx");
                }
                ViewNotice();
            }
        }
        private int Edit()
        {
            var myrows = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // 只允许发布人或管理员修改
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // The ownership check is skipped when the query failed or found no row, so the update
            // below still runs in that case.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var strManagerId = dsinfo.Ds.Tables[0].Rows[0]["managerid"].ToString();
                if (!mg.MgRank.Equals("超级管理员") && !strManagerId.Equals(mg.MgId))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有修改权限。')</script>");
                    // Each early return gives -1, and restoring InitialContent from the hidden
                    // field keeps the user's edited body instead of losing it on the re-rendered
                    // page.
                    InitialContent = HiddenField1.Value;
                    return myrows;
                }
            }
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
            // When the checked count equals the row count of ls_department, the notice is stored
            // as "所有". With 5 departments all checked it stores "所有"; with A and B checked it
            // stores "A，B", using a full-width comma that ViewNotice splits on when it reads the
            // notice back.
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
            // The id label is converted to an int, and the title is stored HTML-encoded.
            // SuccessRows becomes the return value, so 0 shows the failure alert and keeps the
            // content.
            trinfo = NoticeBLL.Up(Convert.ToInt32(LbId.Text, mg.Cu()), strNoticetitle, HiddenField1.Value, strDepartment, mg.MgName, mg.MgId, rblView.Text);
            myrows = trinfo.SuccessRows;
            if (myrows == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return myrows;
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            var rows = Edit();
            if (rows > 0)
            {
                Response.Redirect("NoticeManage.aspx");
            }
        }

        /// <summary>
        /// Only request-validation failures, such as markup posted in a field, are answered here
        /// with a message and a back link and then cleared; any other error is left to normal
        /// handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            var fail = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void CbChooseDepartmentCheckedChanged(object sender, EventArgs e)
        {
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

        protected void ViewNotice()
        {
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                var dt = dsinfo.Ds.Tables[0];
                // Edit stores the title HTML-encoded, so it is decoded before it goes back into
                // the textbox.
                tbNoticetitle.Text = HttpUtility.HtmlDecode(dt.Rows[0]["noticetitle"].ToString());
                InitialContent = dt.Rows[0]["noticecontent"].ToString();
                for (var i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    cblAddDepartment.Items[i].Selected = false;
                }
                // All boxes were cleared first, so only what the stored value names ends up
                // checked; stored names with no matching checkbox text are skipped.
                if (dt.Rows[0]["department"].ToString() == "所有")
                {
                    for (var i = 0; i < cblAddDepartment.Items.Count; i++)
                    {
                        cblAddDepartment.Items[i].Selected = true;
                    }
                }
                else
                {
                    var strs = dt.Rows[0]["department"].ToString().Split('，');
                    for (var i = 0; i < strs.Length; i++)
                    {
                        if (cblAddDepartment.Items.FindByText(strs[i]) != null)
                            cblAddDepartment.Items[cblAddDepartment.Items.IndexOf(cblAddDepartment.Items.FindByText(strs[i]))].Selected = true;
                    }
                }
                rblView.Text = dt.Rows[0]["noviceview"].ToString();
                // The button label reflects whether any attachment string is stored for this
                // notice.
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

        /// <summary>
        /// Holds the content to put back into the page: the stored content on first load, or
        /// HiddenField1's value after a failed save.
        /// </summary>
        public string InitialContent { get; set; }

        protected void BtGoAttClick(object sender, EventArgs e)
        {
            var rows = Edit();
            if (rows > 0)
            {
                // Saves before leaving, so the attachment page sees the current title; the title
                // is HTML-encoded then URL-encoded, and NoticeAttManage decodes and re-encodes it
                // for display.
                Response.Redirect("NoticeAttManage.aspx?id=" + LbId.Text + "&title=" + Server.UrlEncode(Server.HtmlEncode(tbNoticetitle.Text.Trim())));
            }
        }
    }
}
