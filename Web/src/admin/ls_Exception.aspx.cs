/*
 * Shows the system exception records only to sessions whose MgRank is the super-administrator
 * string. On the first request Page_Load redirects when the "mg" session value is missing and
 * alerts other ranks. Otherwise it calls ViewList, which loads the records from the LSSystem BLL
 * and binds the first table. The two row handlers style rows as the grid builds and binds them.
 */
using System;
using GARTATRO.Model;

namespace Web.admin
{
    ///<summary>
    ///系统错误。
    ///</summary>
    public partial class LException : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSSystem LsSystemBLL = new GARTATRO.BLL.LSSystem();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Other ranks get an alert, then the script moves window.parent to the admin Main
                // page, so the list is never bound.
                if (mg.MgRank != "超级管理员")
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    return;
                }
                ViewList();
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // Mouseover saves the row's background in the global c so mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Only the second column's text is left-aligned.
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
            }
        }

        private void ViewList()
        {
            dsinfo = LsSystemBLL.SelectException();
            // On a BLL error the message is alerted and the grid stays unbound.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            ///手机分辨率，gridview自动单元格宽度。
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each of n cells gets 100 / n percent rounded down: 4 cells give 25% each, 7 cells
            // give 14%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

    }
}
