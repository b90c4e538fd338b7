/*
 * Maintains the permission list of one business role, chosen by the role query code and mapped to
 * a display name shown in lbRole. Only a super administrator, or a manager whose rank array from
 * LSManager contains that name followed by the administrator suffix, may open the page. HasRight
 * repeats that check before each add or delete. The grid lists permissions for the role and the
 * selected department, and each successful change or department switch reloads it through ShowGgv.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.admin
{
    /// <summary>
    /// 权限维护
    /// </summary>
    public partial class LPermissions : Page
    {
        private readonly LSManager ManagerBLL = new LSManager();
        private readonly LSPermission lsPermissionBLL = new LSPermission();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Without a role code nothing is checked or bound; an unknown code leaves lbRole
            // unchanged.
            if (Request.QueryString["role"] != null)
            {
                switch (Request.QueryString["role"])
                {
                    case "gz":
                        lbRole.Text = "工资";
                        break;
                    case "sb":
                        lbRole.Text = "设备";
                        break;
                    case "wx":
                        lbRole.Text = "维修";
                        break;
                    case "kq":
                        lbRole.Text = "考勤";
                        break;
                    case "rl":
                        lbRole.Text = "人力资源";
                        break;
                    case "kh":
                        lbRole.Text = "考核";
                        break;
                    case "dc":
                        lbRole.Text = "问卷";
                        break;
                    case "sy":
                        lbRole.Text = "教务";
                        break;
                    case "cg":
                        lbRole.Text = "采购";
                        break;
                    case "zb":
                        lbRole.Text = "资金指标";
                        break;
                    case "ys":
                        lbRole.Text = "文印";
                        break;
                    case "cms":
                        lbRole.Text = "CMS";
                        break;
                }

                // Response.End stops the request here, so arr is non-null by the time of the
                // Contains check.
                string[] arr = ManagerBLL.SelectRankArr(mg.MgLogin);
                if (!mg.MgRank.Equals("超级管理员"))
                {
                    if (arr == null)
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                        Response.End();
                    }
                    if (!arr.Contains(lbRole.Text + "管理员"))
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                        Response.End();
                    }
                }
                // Departments are filled only on the first load, so a postback keeps the user's
                // selected department for ShowGgv.
                if (!Page.IsPostBack)
                {
                    // 绑定部门
                    LsC.SetDepAll(ddlDepartment);
                    ShowGgv();
                }
            }
        }
        private void ShowGgv()
        {
            // Binding is skipped when no role was resolved, which leaves the grid empty.
            if (!string.IsNullOrWhiteSpace(lbRole.Text))
            {
                gv.DataSource = lsPermissionBLL.SelectPermission(lbRole.Text, ddlDepartment.Text);
                gv.DataBind();
            }
        }
        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!HasRight()) return;
            // The row's first, hidden cell carries the key passed to Del; the grid is reloaded
            // only when a row was actually removed.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else if (trinfo.SuccessRows > 0)
            {
                ShowGgv();
            }
        }
        #region 设定GridView的Style和表格宽度
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden in header and data rows alike, keeping the key column out of view.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The integer division counts the hidden cell too, e.g. 4 cells give 25% each and 3
            // cells give 33% each.
            int ColsWidth = 100 / e.Row.Cells.Count;
            // 设定表格宽度
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + ColsWidth.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
        private bool HasRight()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
                return false;
            }
            mg = (Mg)Session["mg"];
            // Unlike Page_Load, a failed check here registers the alert script and returns false,
            // so the calling handler exits without ending the response.
            if (!mg.MgRank.Equals("超级管理员"))
            {
                string[] rankArr = ManagerBLL.SelectRankArr(mg.MgLogin);
                if (rankArr == null || !rankArr.Contains(lbRole.Text + "管理员"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    return false;
                }
            }
            return true;
        }
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (!HasRight()) return;
            if (!string.IsNullOrWhiteSpace(lbRole.Text))
            {
                // An empty staff number only raises an alert; otherwise the trimmed number is
                // inserted for the current role and department.
                if (string.IsNullOrWhiteSpace(tbAdd.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号')</script>");
                }
                else
                {
                    trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), lbRole.Text, ddlDepartment.Text);
                    if (trinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                    else
                    {
                        // After a successful insert the grid is reloaded, the box is cleared and
                        // focus returns to it for the next entry.
                        ShowGgv();
                        tbAdd.Text = "";
                        Page.SetFocus(tbAdd);
                    }
                }
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the department reloads the grid for the same role.
            ShowGgv();
        }
    }
}
