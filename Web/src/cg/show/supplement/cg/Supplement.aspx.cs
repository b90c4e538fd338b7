/*
 * Starts a supplementary procurement application. Page_Load turns away users who are not signed in
 * or lack the "采购" permission, and on first load fills the department list from that permission.
 * BtAddListClick checks the title and date, takes a new id from ApplicationBLL.GetCgId, and
 * inserts the application under that id. It then sets the application's state to "补录编辑" and
 * redirects to SupplementAppList.aspx with the id in the query string. The mg field is read again
 * from the session on every handler before it is used.
 */
using CG;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cg
{
    public partial class Supplement : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below only runs when a
            // session user exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                // Response.End stops the page here, so a user without the permission never reaches
                // the list-filling code.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                DdlDepartment.Items.Clear();
                // Each permission row supplies one managed department; a user can hold several
                // rows.
                string[] depA = PermissionCategoriesBLL.SelectStaff(mg.MgId, "采购").AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray();

                if (depA.Length > 0)
                {
                    // A "所有" row stands for every department, so the full list from LsC replaces
                    // the user's own entries.
                    if (depA.Contains("所有"))
                    {
                        LsC.SetDep(DdlDepartment);
                    }
                    else
                    {
                        DdlDepartment.DataSource = depA;
                        DdlDepartment.DataBind();
                    }

                }
                else
                {
                    //该机构不存在管理权限
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    // The alert is only registered as a startup script, so the rest of the page
                    // still renders before the browser redirects.
                    return;
                }
            }
        }

        /// <summary>
        /// Catches request-validation failures, such as markup typed into a text box, and shows a
        /// back link in place of the error page.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            //处理特定类型的异常
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddListClick(object sender, EventArgs e)
        {
            // The session is checked again because a postback can arrive after the session has
            // expired.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //申请人信息
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                //采购时间
                if (string.IsNullOrWhiteSpace(tbAppDate.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写采购日期。')</script>");
                    return;
                }
                try
                {
                    // This parse only validates the date; the same text is converted again at the
                    // insert, with the same culture.
                    Convert.ToDateTime(tbAppDate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购日期格式不正确。')</script>");
                    return;
                }
                string appioid = ApplicationBLL.GetCgId();
                // If GetCgId returns an empty id, the handler ends without inserting anything and
                // shows no message.
                if (!string.IsNullOrWhiteSpace(appioid))
                {
                    trinfo = ApplicationBLL.InsApplication(appioid, mg.MgId, mg.MgName, DdlDepartment.SelectedValue, tbTitle.Text.Trim(), Convert.ToDateTime(tbAppDate.Text.Trim(), mg.Cu()));
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // Runs only after the insert succeeds; if this update fails, the inserted row
                    // stays in its initial state.
                    trinfo = ApplicationBLL.UpdateApplicationIouid(appioid, "补录编辑");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    Response.Redirect("SupplementAppList.aspx?Iouid=" + appioid);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写采购项目名称')</script>");
            }
        }

        /// <summary>
        /// Navigates to the search page for existing supplementary applications.
        /// </summary>
        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }

        /// <summary>
        /// 采购权限
        /// </summary>
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();

        /// <summary>
        /// Supplies new ids, inserts applications and updates their state for BtAddListClick.
        /// </summary>
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// Holds the result of the last business call; StrException is not null when that call
        /// failed.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Fills DdlDepartment with every department when the user's permission covers "所有".
        /// </summary>
        private readonly LsClass LsC = new LsClass();
    }
}
