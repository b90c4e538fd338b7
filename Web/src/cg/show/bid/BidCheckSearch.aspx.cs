/*
 * Shows the data that SelectBid returns for a chosen year and department in a grid. On first load
 * it redirects to /Default.aspx when there is no session and checks the management role. It then
 * fills the year list and builds the department list from the departments that both role strings
 * grant, and binds the grid. GvShow reads a query-string mode through Checker and binds the
 * result. The query button re-checks the role and repeats GvShow.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using CG.BLL;

namespace Web.cg.show.bid
{
    public class BidCheckSearch : System.Web.UI.Page
    {

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.WebControls.DropDownList ddlYears;
        protected System.Web.UI.WebControls.DropDownList DdlDepartment;
        protected System.Web.UI.WebControls.GridView GridView1;
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass CgC = new CgClass();
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();

        private readonly CGBidlist BidListBLL = new CGBidlist();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Set to 1 once a department row equals "所有". After that SetDepartment adds nothing more,
        /// across both calls, so the list that SetDepAll built stays as it is.
        /// </summary>
        private int nAll;
        private readonly string role = "竞争性采购管理";
        private readonly string role1 = "竞争性采购";

        #region 页面事件

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                CgC.ShowYears(ddlYears);
                // Both role lists feed the same dropdown and repeated names are skipped. Rows A, B
                // for the first role and B, C for the second give A, B, C.
                SetDepartment(PermissionCategoriesBLL.SelectStaff(mg.MgId, role));
                SetDepartment(PermissionCategoriesBLL.SelectStaff(mg.MgId, role1));
                // An empty list means neither role grants any department, so the user gets the
                // same alert and is sent away.
                if (DdlDepartment.Items.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                GvShow();
            }
        }

        /// <summary>
        /// Adds each managedepartment value from the table unless it is already listed. Rows are
        /// read in order, and the first "所有" row ends the adding.
        /// </summary>
        private void SetDepartment(DataTable dt)
        {
            for (int d = 0; d < dt.Rows.Count; d++)
            {
                if (nAll > 0)
                {
                    break;
                }

                if (string.Equals(dt.Rows[d]["managedepartment"].ToString(), "所有", StringComparison.Ordinal))
                {
                    nAll = 1;
                    // Clearing drops the departments added from earlier rows, so only the items
                    // from SetDepAll remain.
                    DdlDepartment.Items.Clear();
                    LsC.SetDepAll(DdlDepartment);
                }
                else
                {
                    if (DdlDepartment.Items.FindByText(dt.Rows[d]["managedepartment"].ToString()) == null)
                    {
                        DdlDepartment.Items.Add(dt.Rows[d]["managedepartment"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Maps query-string t to the third argument of SelectBid. "1" gives the current user's
        /// MgId and "2" an empty string. A missing or other value gives "error", and GvShow then
        /// binds nothing.
        /// </summary>
        private string Checker()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            string check = "error";
            if (!string.IsNullOrWhiteSpace(Request.QueryString["t"]))
            {
                switch (Request.QueryString["t"])
                {
                    case "1":
                        check = mg.MgId;
                        break;
                    case "2":
                        check = "";
                        break;
                }
            }

            return check;
        }

        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GARTATRO.Model.Mg current = Session["mg"] as GARTATRO.Model.Mg;
            if (current == null || !PermissionCategoriesBLL.ExistStaff(current.MgId, role))
            {
                return;
            }

            GvShow();
        }

        #endregion

        #region 方法

        private void GvShow()
        {
            string check = Checker();
            if (!string.Equals(check, "error", StringComparison.Ordinal))
            {
                dsinfo = BidListBLL.SelectBid(ddlYears.SelectedValue, DdlDepartment.SelectedValue, check);
                // A non-null StrException is shown in an alert instead of binding, so the grid
                // keeps what it showed before.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }
        #endregion

        #region 控件事件
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get hover handlers, not header or footer rows. The row's old
            // background colour is saved in c and restored on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // This is integer division, so three cells get 33% each and the total can fall short
            // of 100%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
