/*
 * Creates a notice from a title, target departments, a view option and a body posted in
 * HiddenField1. Both buttons call Add, which validates, builds the department string, inserts
 * through NoticeBLL.InsNotice and returns the new id. BtGoAttClick then goes on to the attachment
 * page with that id, and BtAddNoticeClick returns to the list. On any rejection, InitialContent is
 * set to the posted body.
 */
using System;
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
    /// 管理员_发布公告
    /// </summary>
    public partial class LNoticeAdd : Page
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LsClass LsC = new LsClass();
        private readonly LSNotice NoticeBLL = new LSNotice();
        private Mg mg = new Mg();
        private string strNoticetitle = "";
        private string strDepartment = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The department checkbox count decides the select-all box: hidden for zero
                // departments, hidden with the only department preselected for one, shown for two
                // or more.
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
            }
        }

        protected void BtGoAttClick(object sender, EventArgs e)
        {
            int id = Add();
            if (id > 0)
            {
                // Passes the new id and the HTML-encoded title to the attachment page.
                Response.Redirect("LNoticeAtt.aspx?id=" + id + "&title=" + Server.HtmlEncode(tbNoticetitle.Text.Trim()));
            }
        }

        /// <summary>
        /// 不需要添加附件，直接添加
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            int id = Add();
            if (id > 0)
            {
                Response.Redirect("LNotice.aspx");
            }
        }

        /// <summary>
        /// Returns -1 when validation stops it, the value from InsNotice otherwise; callers
        /// redirect only when the result is positive, and 0 raises a failure alert.
        /// </summary>
        private int Add()
        {
            string httpContent = HiddenField1.Value;
            int returnId = -1;
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // 对字符串进行HTML编码
            strNoticetitle = HttpUtility.HtmlEncode(tbNoticetitle.Text.Trim());
            // The title is trimmed and HTML-encoded before this check, so a title made only of
            // spaces is rejected.
            if (string.IsNullOrWhiteSpace(strNoticetitle))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                InitialContent = HiddenField1.Value;
                return returnId;
            }
            // 判断是否勾选所属机构
            int count = cblAddDepartment.Items.Cast<ListItem>().Count(i => i.Selected);
            if (count == 0)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择查阅所属机构。')</script>");
                InitialContent = HiddenField1.Value;
                return returnId;
            }
            // 全部部门
            if (count == LSPublicBLL.Rows("ls_department"))
            {
                // When the selected count equals the row count of ls_department, the word "所有" is
                // stored instead of a list: 3 of 3 selected gives "所有".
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
                // The trailing full-width comma is removed, so A and C give "A，C". LNoticeEdit
                // splits on the same character.
                strDepartment = strBu.ToString().TrimEnd('，');
            }

            string strHttpContent = HiddenField1.Value;
            // The publisher's MgName and MgId are stored with the notice. LNotice and LNoticeEdit
            // compare MgId to managerid to grant edit and delete.
            returnId = NoticeBLL.InsNotice(strNoticetitle, strHttpContent, strDepartment, mg.MgName, mg.MgId, rblView.Text.ToString());
            if (returnId == 0)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                InitialContent = HiddenField1.Value;
            }
            return returnId;
        }

        /// <summary>
        /// Request validation rejects markup-like posted values, such as the body field. This
        /// writes a message with a back link and clears the error so no error page follows.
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

        public string InitialContent { get; set; }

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
    }
}
