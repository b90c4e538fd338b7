/*
 * Searches contracts by the name text, the company text and the chosen year, for users who hold
 * the "合同管理" role. The session and role are checked on every request, postbacks included, and a
 * user without the role gets an alert script and an ended response. The first load fills ddlYears
 * through CgC.ShowYears and runs the search. The query button runs the same search again with the
 * current inputs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.contract {

    /// <summary>
    /// 类说明：合同查询
    /// </summary>
    public partial class ContractCheckSearch2 : Page {

        private readonly CG.BLL.CGPermissioncCategories
            PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories(); //枚举表单权限职能

        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        private Mg mg = new Mg();
        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e) {
            if (Session["mg"] == null) {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Response.End stops the page right after the alert script, so nothing else is
            // rendered for a user without the role.
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "合同管理")) {
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack) {
                CgC.ShowYears(ddlYears);
                GvShow();
            }
        }
        #region 绑定GridView
        private void GvShow() {
            // The text inputs are trimmed before the search, and the selected year is passed as it
            // is.
            dsinfo = ContractBLL.SelectCheck(tbName.Text.Trim(), tbCom.Text.Trim(), ddlYears.SelectedValue);

            if (dsinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The grid is bound before this check, so an empty result still clears the old rows
            // before the alert.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到合同。')</script>");
            }
        }
        #endregion

        #region 用鼠标移动到GridView显示行
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 查询
        protected void BtnQuery2Click(object sender, EventArgs e) {
            GvShow();
        }
        #endregion

        #region 重设GridView样式
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e) {
            e.Row.Style.Add("word-break", "overflow-wrap");
            //使得每一列所占宽度都相同
            int width = 100 / e.Row.Cells.Count;
            // The width is 100 divided by the cell count using integer division, for example 5
            // cells give 20% each and 6 cells give 16%.
            for (int i = 0; i < e.Row.Cells.Count; i++) {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
