/*
 * Creates a supplementary procurement application for users who hold the 采购 permission. Every
 * request checks the session and permission, and failures write an alert script and end the
 * response, including on postbacks. The first load fills the department list from the permission
 * rows. btAddList_Click validates the title and date, inserts the application and marks the
 * returned id with 补录编辑. It then redirects to SupplementAppList.aspx with that id. The shared
 * dsinfo and trinfo fields are overwritten by each call, so every result is read right after its
 * call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Resources;

namespace Web.cg.show.supplement
{
    public partial class Supplement : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                // Response.End stops page processing, so no controls are filled and no event
                // handlers run.
                Response.End();
            }
            else//如果当前帐号有权限
            {
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }
                else if (!Page.IsPostBack)//如果是第一次打开此页
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Departments are added one row at a time until a row reads 所有. Then the
                        // added items are cleared and the full department list is bound instead.
                        // Example: rows "A" and "所有" first add A, then replace it with every
                        // department.
                        if (String.Equals(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString(), "所有", StringComparison.Ordinal))
                        {
                            this.DdlDepartment.Items.Clear();
                            // dsinfo is overwritten here, which is why the loop breaks immediately
                            // after binding.
                            dsinfo = departBLL.selectdepartment();
                            this.DdlDepartment.DataSource = dsinfo.ds;
                            this.DdlDepartment.DataTextField = "department";
                            this.DdlDepartment.DataBind();
                            break;
                        }
                        else
                        {
                            this.DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }
                }


            }
        }
        #region 异常信息
        //异常信息
        protected void Page_Error(object sender, System.EventArgs e)
        {
            Exception exc = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }

        }
        #endregion

        //创建主单据
        protected void btAddList_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The title is checked first, then the date. Each missing or invalid value alerts and
            // returns without inserting.
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {

                if (string.IsNullOrWhiteSpace(this.tbAppDate.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写采购日期。')</script>");
                    return;
                }
                else
                {
                    try
                    {
                        // This parse only validates the date. It is parsed again for the insert
                        // below.
                        System.Convert.ToDateTime(tbAppDate.Text.Trim(), mg.cu());
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('采购日期格式不正确。')</script>");
                        return;
                    }
                }
                trinfo = applicationBLL.insapplication(mg.mgid, mg.mgname, DdlDepartment.SelectedValue, tbTitle.Text.Trim(), System.Convert.ToDateTime(tbAppDate.Text.Trim(), mg.cu()));
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                else
                {

                    // insapplication returns the new application id in strTable. A blank value
                    // means no id came back, and the user sees a failure alert.
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        string appiouid = trinfo.strTable;
                        // The 补录编辑 update runs only when the insert produced an id. If it fails,
                        // the inserted application remains and the user stays on this page.
                        trinfo = applicationBLL.UpdateApplicationIouid(appiouid, "补录编辑");
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                        else
                        {
                            // Response.Redirect ends the response and passes the new id to the
                            // line-entry page in the Iouid query parameter.
                            Response.Redirect("SupplementAppList.aspx?Iouid=" + appiouid);
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                        return;
                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写采购事由')</script>");
                return;
            }
        }


        //查询已有单据
        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementSearch.aspx");
        }


        #region 公共部分

        /// <summary>
        /// Recreated on every request. mg is replaced from the session before it is used.
        /// </summary>
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        #endregion
    }
}
