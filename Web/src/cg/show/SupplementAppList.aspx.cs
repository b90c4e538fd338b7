/*
 * Lets a signed-in user with a permission row for the given category build the line items of one
 * application, identified by the Iouid query value. The first load keeps that value in lbIouid,
 * fills the unit list and shows the items. Adding or deleting an item goes through applicationBLL
 * and then reloads the grid. Each reload sums the items into lbCount. Confirming reads lbCount
 * back, requires it to be above zero, updates the application and moves to the processing page
 * with the same Iouid.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class SupplementAppList : System.Web.UI.Page
    {

        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        cg_class cg_class = new cg_class();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// dsinfo and trinfo hold results shared by every method of the page, and each BLL call
        /// overwrites them, so a result must be checked before the next call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        mg mg = new mg();

        string strFileIsSelected = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            //检查登录状况
            if (Session["mg"] == null)
            {
                // Redirect with one argument ends the response, so the cast below only runs when
                // the session holds a value.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];


            //取得权限列表
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // The user is admitted only when the permission query returns at least one row; zero
            // rows gets the same denial as a query error.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // On postbacks the Iouid is not read again; lbIouid keeps it through view state,
                // and every later handler relies on that label.
                if (!Page.IsPostBack)
                {
                    #region
                    if (Request.QueryString["Iouid"] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                        {
                            lbIouid.Text = Request.QueryString["Iouid"];
                        }
                        else
                        {
                            // A present but blank Iouid is treated like a missing one: an alert,
                            // then a client-side redirect, and return skips loading the lists.
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                            return;
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }

                    showunit();
                    showAppList();
                    #endregion
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        //页面错误事件
        protected void Page_Error(object sender, EventArgs e)
        {
            System.Exception exc = Server.GetLastError();
            // Only request validation errors are answered here; ClearError stops the default error
            // page for them, and other exceptions keep propagating.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        //提交申请单
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            #region
            double dNumber = 0;
            double dPrice = 0;
            try {
                // Both values are parsed before anything is inserted, so an entry such as "abc" or
                // an empty box in either field stops the whole add with one alert.
                dNumber = Convert.ToDouble(tbNumber.Text.Trim());
                dPrice = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;       
            }
            //添加子项
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                // ddlUnit has no DataValueField, so its selected value is the unit text itself.
                trinfo = applicationBLL.insapplist(lbIouid.Text, tbProject.Text.Trim(), dNumber, dPrice, ddlUnit.Text, tbUser.Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                //清空子项填写
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";

                // Reloading also recomputes lbCount, which btCheck_Click later uses as the budget.
                showAppList();
            }
            #endregion
        }

        private void showAppList()
        {
            #region
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                double total = 0;

                dsinfo = applicationBLL.selectApplist(lbIouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }

                // Rows with total values 100 and 25.5 give 125.5, shown in lbCount.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    total += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbCount.Text = total.ToString();

                gvList.DataSource = dsinfo.ds;
                gvList.DataBind();
            }
        #endregion
        }
        //确认所有子类申请，并进入下一步
        protected void btCheck_Click(object sender, EventArgs e)
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The budget comes from the label set by the last listing, not from a fresh query.
            double allbudget = Convert.ToDouble(lbCount.Text);

            // An application with no items sums to zero and cannot move on.
            if (allbudget > 0)
            {
                trinfo = applicationBLL.updateapplication(lbIouid.Text, "补录编辑", allbudget);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }


                Response.Redirect("SupplementAppprocessing.aspx?Iouid=" + lbIouid.Text);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        #endregion
        }
        //删除子项
        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            #region
            // The key is read from the first cell, which gvList_RowCreated hides from display
            // while it remains in the row.
            trinfo = applicationBLL.delapplist(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            showAppList();
        #endregion
        }

        //填充单位
        private void showunit()
        {
            #region
            // On a query error the list stays empty and the fallback below supplies a unit.
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                ddlUnit.DataSource = dsinfo.ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();
            }

            // Guarantees at least one unit, so an insert always has a unit value.
            if (ddlUnit.Items.Count == 0)
            {
                ddlUnit.Items.Add("个");
            }
        #endregion
        }
        /// <summary>
        /// Runs for every row, header included, so the whole key column is hidden.
        /// </summary>
        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
}
}
