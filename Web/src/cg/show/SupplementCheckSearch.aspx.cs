/*
 * Shows, for a user holding the "财务" permission, a year-filtered list returned by
 * CgSupplementCheckBLL.SelectListChecker for the role string "审核人员". Page_Load checks the session
 * and the permission, then on first load fills the year dropdown before gvshow, because gvshow
 * reads its selected value. Changing the year rebinds the grid. Selecting a row opens
 * SupplementCheckView.aspx with the key from column 1.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show 
{
    public class SupplementCheckSearch : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        CG_System cgsystemBLL = new CG_System();
        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        protected System.Web.UI.WebControls.DropDownList ddlYears;
        protected System.Web.UI.WebControls.GridView GridView1;


        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            // A query error alerts, redirects the browser to application.aspx and ends the
            // response; an empty result is handled the same way below.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();

            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    showyears();
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        /// <summary>
        /// A row with years value Y becomes an item with text Y followed by "年" and value Y. If the
        /// query fails or returns nothing, the current year is the only item, so SelectedValue is
        /// never empty.
        /// </summary>
        private void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem list = new ListItem();
                    list.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                    list.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();

                    ddlYears.Items.Add(list);
                }
            }
            if (ddlYears.Items.Count == 0)
            {
                ListItem list = new ListItem();
                list.Text = DateTime.Now.Year.ToString()+ "年";
                list.Value = DateTime.Now.Year.ToString();

                ddlYears.Items.Add(list);
            }
        }

        /// <summary>
        /// The session is rechecked here because this also runs on postbacks from the year
        /// dropdown. The user id, the role string and the selected year go to SelectListChecker,
        /// and its result passes through OlderInfo.Old before binding.
        /// </summary>
        private void gvshow()
        {
            if (Session["mg"] == null) Response.Redirect("/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectListChecker(mg.mgid, "审核人员", ddlYears.SelectedValue));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 1, not column 0, carries the key in this grid.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }

        protected void ddlYears_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            gvshow();
        }
    }
}
