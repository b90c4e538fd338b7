/*
 * Shows, for the departments the signed-in manager may see, the applications with payments due up
 * to a chosen cutoff, with Excel export and a text filter. Page_Load checks the session user and
 * department permissions and fills the department list on first load. GvShow runs the query,
 * renames columns to display headers and caches the table in Session["dt1"]. The export and search
 * handlers work on that cached table. Selecting a grid row loads that application's payment plan
 * and its recorded payments into two more grids.
 */
using System;
using System.Data;
using System.Linq;

namespace Web.cg.show.pay
{
    public partial class PaySearch : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        readonly CG.BLL.CgPayPlan CgPayPlanBLL = new CG.BLL.CgPayPlan();
        readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly CG.BLL.CGPay payBLL = new CG.BLL.CGPay();
        /// <summary>
        /// Default cutoff, kept when the date filter text matches none of the cases in GvShow.
        /// </summary>
        DateTime planpaydate = Convert.ToDateTime("9999-12-01");
        #region 页面载入
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no manager object in the session, the user is sent back to the start page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //判断权限
            dsinfo = permissioncategoriesBLL.SelectPermissionDep(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            else
            {
                // Collects the "managedepartment" column of every returned row. An empty result
                // means no query rights, handled in the else branch below.
                string[] managedepStrings = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray();
                if (managedepStrings.Length != 0)
                {
                    if (!IsPostBack)
                    {
                        // The "所有" entry grants every department, so the full list from SetDepAll
                        // is used instead of only the listed names.
                        if (managedepStrings.Contains("所有"))
                        {
                            LsC.SetDepAll(DdlDepartment);
                        }
                        else
                        {
                            DdlDepartment.DataSource = managedepStrings;
                            DdlDepartment.DataBind();
                        }
                        // Drops any table cached by an earlier visit, so export and filter cannot
                        // use stale rows before a new query.
                        Session.Remove("dt1");
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }   
            }
        }
        #endregion
        private void GvShow()
        {
            // Turns the range choice into a cutoff date counted from now. AddMonths clamps to the
            // month's end, so the one-month choice on January 31 gives February 28 or 29.
            switch (ddlDate.Text)
            {
                case "一个月内":
                    planpaydate = DateTime.Now.AddMonths(1);
                    break;
                case "三个月内":
                    planpaydate = DateTime.Now.AddMonths(3);
                    break;
                case "半年内":
                    planpaydate = DateTime.Now.AddMonths(6);
                    break;
                case "一年内":
                    planpaydate = DateTime.Now.AddMonths(12);
                    break;
                case "所有":
                    planpaydate = Convert.ToDateTime("9999-12-01", mg.Cu());
                    break;
            }
            // The heading shows the cutoff formatted with the manager's culture from mg.Cu().
            lbbiaoti.Text = "截止" + planpaydate.ToString("yyyy年MM月dd日", mg.Cu()) + "应付款项目清单";
            // Department, cutoff, trimmed application and supplier text, fund type and category
            // all go to the data layer as filters.
            DataTable dt = applicationBLL.SelectApplicationPay(DdlDepartment.SelectedItem.Value, planpaydate,
                                                                   tbApp.Text.Trim(), tbCompany.Text.Trim(),
                                                                   ddlFunds.SelectedItem.Value,DdlType.SelectedItem.Value);
            // Headers are renamed only when rows exist. The same renamed table is cached, so the
            // Excel export uses these headers too.
            if (dt.Rows.Count > 0)
            {
                //改表头
                dt.Columns["department"].ColumnName = "机构名称";
                dt.Columns["appiouid"].ColumnName = "申请编号";
                dt.Columns["title"].ColumnName = "项目名称";
                dt.Columns["type"].ColumnName = "类别";
                dt.Columns["funds"].ColumnName = "支付类别";
                dt.Columns["company"].ColumnName = "供应商";
                dt.Columns["contract"].ColumnName = "是否签订合同";
                dt.Columns["checkstate"].ColumnName = "是否验收";
                dt.Columns["audit"].ColumnName = "是否审计";
                dt.Columns["contractprice"].ColumnName = "合同金额";
                dt.Columns["checkdate"].ColumnName = "验收日期";
                dt.Columns["finalprice"].ColumnName = "结算金额";
                dt.Columns["auditprice"].ColumnName = "审计金额";
                dt.Columns["planDate"].ColumnName = "应付日期";
                dt.Columns["plansum"].ColumnName = "应付金额";
                dt.Columns["payed"].ColumnName = "已付金额";
                dt.Columns["nopay"].ColumnName = "待付金额";
                dt.Columns["appprice"].ColumnName = "申请金额";
                BtExcel.Visible = true;
                // The filter box is only useful with more than one row, so a single result hides
                // it.
                if (dt.Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
            // The cached table is the source for BtExcelClick and BtSearchClick, which run on
            // later postbacks.
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            pnApp.Visible = true;
        }

        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }
        #region 选择获取高亮显示
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标停留时更改背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标移开时还原背景色 
            }
        }
        #endregion
        #region 防止非法字符 跳转到出错页面显示错误
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            // Only request validation errors are handled here. Clearing the error stops further
            // error handling, while any other exception is left untouched.
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        #endregion
        #region 把表转成EXCEL
        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }
        #endregion
        #region GridView属性随宽度变化
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");   //超出部分换行
            int cellCount = e.Row.Cells.Count;
            int perWidth ;
            // Integer division, so seven cells get 14% each and fill 98% of the row.
            perWidth = 100 / cellCount;   //计算出一列所占的宽度百分比
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + perWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");   //超出部分换行
            int cellCount = e.Row.Cells.Count;
            int perWidth;
            perWidth = 100 / cellCount;   //计算出一列所占的宽度百分比
            // The last cell is skipped here and keeps its default width.
            for (int i = 0; i < e.Row.Cells.Count - 1; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + perWidth.ToString(mg.Cu()) + "%");
            }
        }
        #endregion GridView属性随宽度变化
        #region 查看归集计划
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Emits a call to the client-side doSubmit2 function, which runs when the page reloads
            // after this postback.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            //显示计划对应的项目
            lbTiTle.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbConId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            //显示计划
            ShowPayPlan(lbConId.Text);
            //显示已付列表
            GvShowPay(lbConId.Text);
        }
        private void ShowPayPlan(string strAppId)
        {
            gvPayPlan.DataSource = CgPayPlanBLL.SelectPayPlan(strAppId);
            gvPayPlan.DataBind();
            // Rows.Count is read after DataBind, so it counts the plan rows just bound. An empty
            // plan hides its section.
            if (gvPayPlan.Rows.Count == 0)
            {
                divPlan.Visible = false;
            }
            else
            {
                divPlan.Visible = true;
            }
        }
        private void GvShowPay(string strAppId)
        {
            GridView2.DataSource = payBLL.SelectPay(strAppId);
            GridView2.DataBind();
        }
        #endregion
        #region 查询处理结果
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the cached table by the trimmed search text. The result replaces the cache,
            // so later searches narrow it further and the export contains only the filtered rows.
            DataTable newdt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = newdt;
            GridView1.DataSource = newdt;
            GridView1.DataBind();
            // The export button and filter box are shown again only when the filtered grid still
            // has rows.
            if (GridView1.Rows.Count > 0)
            {
                BtExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }
        }
        #endregion
    }
}
