/*
 * Lists personnel records for admin users, filtered by staff text and a department drop-down, with
 * a pager when results exceed one page. Page_Load turns away requests without a session login, or
 * whose mgrank holds neither of two role names. On first load it fills the department list, and
 * when the query string carries a positive Page it restores the filters from the URL and calls
 * viewList. The query button takes the filters from the form instead, and viewList fetches the
 * rows, updates the count label and pager, and binds GridView1. Selecting or editing a row
 * redirects with the row's second cell as A1, and idUpdate runs two synchronisation steps in
 * order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using RL.BLL;


namespace Web.rl.admin
{
    public class login_rllist : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Button idUpdate;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox tbNum;
        protected Button btnQuery;
        protected DropDownList ddlDepartment;
        protected TextBox tbStaff;
        protected Button btQuery1;
        protected Label lbRowscountview;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;

        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// These filter and paging values last for one request only, because the page object is
        /// rebuilt each time; they are filled from the query string or the form just before
        /// viewList reads them.
        /// </summary>
        private string strStaff;
        private int Record_Per_Page;
        private int nPage;
        private string strDepartment;
        private string strPageName;


        #region Page_Load(object sender, EventArgs e) 页面载入代码段
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("../../admin/default.aspx");

            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs mgrank to contain either role name; otherwise the script alerts and
            // sends the parent frame to the main navigation page, and Response.End stops further
            // processing.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("档案管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                Response.End();
            }

            lbRowscountview.Text = "";
            // A missing Page parameter converts to 0, so a plain visit shows no list until the
            // query button is used.
            nPage = Convert.ToInt32(Request.QueryString["Page"]);
            if (!this.IsPostBack)
            {
                ddlDepartment.Items.Clear();
                // Only DataTextField is set, so each item's value equals its text; the extra 所有
                // item is appended after the bound items.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";

                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");

                // A positive Page means the request came from a pager link, whose query string
                // also carries Record_Per_Page, staff and dep.
                if (nPage > 0)
                {
                    Record_Per_Page = Convert.ToInt32(Request.QueryString["Record_Per_Page"]);
                    strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);

                    viewList();

                    // The drop-down and text box are set after viewList so the page shows the
                    // filters it was opened with; a department is selected only if it matches an
                    // existing item.
                    if (strDepartment != null)
                    {
                        if (ddlDepartment.Items.FindByText(strDepartment) != null)
                        {
                            ddlDepartment.Text = strDepartment;
                        }
                    }

                    tbStaff.Text = strStaff;
                }
            }
        }
        #endregion

        #region btnQuery_Click(object sender, EventArgs e) 查询按钮
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws on text that is not a number; nPage keeps whatever Page value
            // Page_Load read from the current URL.
            Record_Per_Page = Convert.ToInt32(tbNum.Text.Trim());
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }
        #endregion

        #region GridView1_RowDataBound
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in the script variable c and restored on
                // mouseout; only data rows get this, not the header or footer.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region viewList() 读取列表
        private void viewList()
        {
            dsinfo = rl_listBLL.select_list(Record_Per_Page, nPage, strStaff, strDepartment);

            // On a data-layer error the alert is shown and the grid and pager keep their earlier
            // content.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 行数据。";
            // The pager is built only when the rows exceed one page: 45 rows at 20 per page gives
            // a pager, while 45 rows at 50 per page clears it.
            if (Record_Per_Page < dsinfo.dsrowscount)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);
                // The filters are URL-encoded and the string ends with &, so further parameters
                // can follow them in the pager links.
                string strQuery = "staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";

                GARTATRO.Model.allowpaging astr = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, strQuery);
                allowpage.InnerHtml = astr.strHtml;
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // When nothing matches, the staff box is emptied; on the pager path Page_Load sets it
            // again afterwards from strStaff.
            if (GridView1.Rows.Count == 0)
            {
                tbStaff.Text = "";
            }
        }
        #endregion

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cells[1] is the first visible column because RowCreated hides cell 0; its text
            // becomes the A1 parameter of the view page.
            Response.Redirect("login_rlview.aspx?A1=" + HttpContext.Current.Server.UrlEncode(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text));
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Uses the same A1 lookup as selection, but sends it to the edit page.
            Response.Redirect("login_rledit.aspx?A1=" + Server.UrlEncode(GridView1.Rows[e.NewEditIndex].Cells[1].Text));
        }

        #region idUpdate_Click(object sender, EventArgs e) 同步人员基础信息档案按钮
        protected void idUpdate_Click(object sender, EventArgs e)
        {

            // The second synchronisation runs only when the first returns no exception text; a
            // failure in either step shows its message and stops.
            trinfo = rl_listBLL.updateA1();
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            

            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('同步基本信息成功。')</script>");

            //------同步其他表信息----

            trinfo = rl_otherinfoBLL.updateA1();
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('同步其他信息成功。')</script>");
        }
        #endregion

        #region GridView1_RowCreated
        /// <summary>
        /// Hides column 0 on every row, header included, while keeping it in Cells, so indexes such
        /// as Cells[1] stay fixed.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏列
            e.Row.Cells[0].Visible = false;
        }
        #endregion
    }
}
