/*
 * Edits the notice named by the id query value. The first load fills the department list and needs
 * an id, otherwise it goes back to the list. ViewNotice then fills the form, but only for rank
 * "超级管理员" or the notice's publisher. Both save buttons call Edit, which reads the notice again,
 * repeats the permission check, validates as LNoticeAdd does and saves through NoticeBLL.Up. The
 * department field uses the same format as LNoticeAdd: "所有" or names joined by a full-width comma,
 * and ViewNotice parses it back into checkbox selections. After a successful save, the user goes
 * to the list or to the attachment page.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.admin
{
    /// <summary>
    /// 管理员_修改通知
    /// </summary>
    public partial class LNoticeEdit : Page
    {
        private readonly LSNotice NoticeBLL = new LSNotice();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private string strNoticetitle = "";
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private string strDepartment = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LsC.SetDep(cblAddDepartment);
                if (cblAddDepartment.Items.Count == 0)
                {
                    cbChoose_Department.Visible = false;
                }
                else if (cblAddDepartment.Items.Count == 1)
                {
                    // 只有一个部门，则选择此一个部门
                    cblAddDepartment.Items[0].Selected = true;
                    cbChoose_Department.Visible = false;
                }
                else
                {
                    cbChoose_Department.Visible = true;
                }
                // LbId keeps the id across postbacks, so Edit and BtGoAttClick read it from there.
                LbId.Text = Request.QueryString["id"];
                if (string.IsNullOrWhiteSpace(LbId.Text))
                {
                    Response.Redirect("LNotice.aspx");
                }
                else
                {
                    // 显示相关信息
                    ViewNotice();
                }
            }
        }

        /// <summary>
        /// Returns -1 when rejected and otherwise the SuccessRows count from Up; 0 shows a failure
        /// alert, and callers redirect only on a positive count.
        /// </summary>
        private int Edit()
        {
            int myrows = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // 只允许发布人或管理员修改
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);
            // The rank/publisher check runs when the fresh read succeeds and returns a row. It
            // compares against the stored managerid, not a value kept on the page.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                string strManagerId = dsinfo.Ds.Tables[0].Rows[0]["managerid"].ToString();
                if (!mg.MgRank.Equals("超级管理员") && !strManagerId.Equals(mg.MgId))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有修改权限。')</script>");
                    InitialContent = HiddenField1.Value;
                    // InitialContent was set just before, so the posted body is kept for the
                    // redisplayed form.
                    return myrows;
                }
            }

            // 对字符串进行HTML编码
            strNoticetitle = HttpUtility.HtmlEncode(tbNoticetitle.Text.Trim());
            // The title is trimmed and HTML-encoded before this check, so whitespace-only titles
            // fail.
            if (string.IsNullOrWhiteSpace(strNoticetitle))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                InitialContent = HiddenField1.Value;
                return myrows;
            }
            // 判断是否勾选所属机构
            int count = cblAddDepartment.Items.Cast<ListItem>().Count(i => i.Selected);
            if (count == 0)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择查阅所属机构。')</script>");
                InitialContent = HiddenField1.Value;
                return myrows;
            }
            // 全部部门
            if (count == LSPublicBLL.Rows("ls_department"))
            {
                // Selecting as many departments as ls_department has rows stores "所有".
                strDepartment = "所有";
            }
            else
            {
                StringBuilder strBu = new StringBuilder();
                for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    if (cblAddDepartment.Items[i].Selected)
                    {
                        // 全角逗号
                        strBu.Append(cblAddDepartment.Items[i].Text + "，");
                    }
                }
                // "A，C，" becomes "A，C", the format ViewNotice splits on.
                strDepartment = strBu.ToString().TrimEnd('，');
            }

                   string str = HiddenField1.Value;
              // LbId is converted to an integer for the update, so a non-numeric id throws here.
              trinfo = NoticeBLL.Up(Convert.ToInt32(LbId.Text, mg.Cu()), strNoticetitle, str, strDepartment, mg.MgName, mg.MgId, rblView.Text.ToString());
            // The number of rows the update reports decides between success and the failure alert.
            myrows = trinfo.SuccessRows;
            if (myrows == 0)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return myrows;
        }

        /// <summary>
        /// 不需要重新添加附件，直接添加
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            // Returns to the list only after at least one row was updated.
            int rows = Edit();
            if (rows > 0)
            {
                Response.Redirect("LNotice.aspx");
            }
        }

        /// <summary>
        /// Request validation failures from markup-like posted content get a short message and back
        /// link, and the error is cleared.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// 全部所属部门
        /// </summary>
        protected void CbChooseDepartmentCheckedChanged(object sender, EventArgs e)
        {
            // 选中则全部选中
            if (cbChoose_Department.Checked)
            {
                // Selects every department; unchecking clears them all.
                for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    cblAddDepartment.Items[i].Selected = true;
                }
            }
            else
            {
                //取消则全部取消
                cblAddDepartment.ClearSelection();
            }
        }
        /// <summary>
        /// Fills the form from the stored notice. When the user is neither rank "超级管理员" nor the
        /// publisher, only an alert is emitted and the fields stay empty.
        /// </summary>
        protected void ViewNotice()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = NoticeBLL.SelectNotice(LbId.Text);

            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // 显示公告信息
                    DataTable dt = dsinfo.Ds.Tables[0];
                    if (!mg.MgRank.Equals("超级管理员") && !dt.Rows[0]["managerid"].ToString().Equals(mg.MgId))
                    {
                        ClientScript.RegisterStartupScript(GetType(), "",
                            "<script language=javascript>alert('您没有修改权限。')</script>");
                    }
                    else
                    {
                        // The title was HTML-encoded on save, so it is decoded here; otherwise
                        // saving again would encode it twice.
                        tbNoticetitle.Text = HttpUtility.HtmlDecode(dt.Rows[0]["noticetitle"].ToString());
                        // The body is handed to InitialContent exactly as stored.
                        InitialContent = dt.Rows[0]["noticecontent"].ToString();
                        // 初始化已选部门
                        for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                        {
                            // Clears all selections first, including the single-department
                            // preselection made in Page_Load, so only the stored departments end
                            // up checked.
                            cblAddDepartment.Items[i].Selected = false;
                        }
                        // "所有" means every department, so every checkbox is selected.
                        if (dt.Rows[0]["department"].ToString() == "所有")
                        {
                            for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                            {
                                cblAddDepartment.Items[i].Selected = true;
                            }
                        }
                        else
                        {
                            // "A，C" splits into "A" and "C"; names with no matching checkbox are
                            // skipped.
                            string[] arr = dt.Rows[0]["department"].ToString().Split('，');
                            for (int i = 0; i < arr.Length; i++)
                            {
                                if (cblAddDepartment.Items.FindByText(arr[i]) != null)
                                {
                                    cblAddDepartment.Items[cblAddDepartment.Items.IndexOf(
                                        cblAddDepartment.Items.FindByText(arr[i]))].Selected = true;
                                }
                            }
                        }
                        // The stored view option selects the matching radio item.
                        rblView.Text = dt.Rows[0]["noviceview"].ToString();
                        if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString().Trim()))
                        {
                            // The button caption depends on whether the notice already has
                            // attachments.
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

        public string InitialContent { get; set; }

        /// <summary>
        /// Saves the form first, so edits aren't lost, then opens the attachment page with the
        /// existing id and the HTML-encoded title.
        /// </summary>
        protected void BtGoAttClick(object sender, EventArgs e)
        {
            int rows = Edit();
            if (rows > 0)
            {
                Response.Redirect("LNoticeAtt.aspx?id=" + LbId.Text + "&title=" + Server.HtmlEncode(tbNoticetitle.Text.Trim()));
            }
        }
    }
}
