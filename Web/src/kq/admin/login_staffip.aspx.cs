/*
 * Controls whether staff are bound to fixed IP addresses, and edits those bindings, for the same
 * two admin ranks. viewIPset reads the "ip" column of the system settings row, which drives the
 * cbStaffip checkbox and whether the neirong panel is visible. When it is "T", GridView1 lists
 * staff with an IP and GridView2 lists staff without one. Toggling the checkbox writes "T" or "F"
 * through upIP. Deleting or assigning an IP rebinds both grids so each list reflects the change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.kq.admin
{
    public partial class login_staffip : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        KQ.BLL.KQ_Staffip staffipBLL = new KQ.BLL.KQ_Staffip();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // One-argument Redirect ends the response, so the cast below runs only when the
            // session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考勤管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // Sets the checkbox from the stored flag first, because the grid binding below
                // depends on that checkbox.
                viewIPset();

                if (cbStaffip.Checked)
                {
                    viewstaffIPlist();
                    viewNoIP();
                }
            }
        }
        private void viewIPset()
        {
            dsinfo = kqsystemBLL.selectkqinfo();
            if (dsinfo.strException != null)
            {
                // On a read error, or with no settings row, the checkbox and panel keep their
                // markup state.
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["ip"].ToString().Trim() == "T")
                {
                    cbStaffip.Checked = true;
                    neirong.Visible = true;
                }
                else
                {
                    cbStaffip.Checked = false;
                    neirong.Visible = false;
                }
            }
        }
        protected void cbStaffip_CheckedChanged(object sender, EventArgs e)
        {
            string sa = "F";
            if (cbStaffip.Checked)
            {
                sa = "T";
            }
            // The flag is saved before it is re-read, so the checkbox ends up showing what was
            // stored, not only what was clicked.
            trinfo = kqsystemBLL.upIP(sa);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Turning binding on here also binds the two grids from the stored value.
            viewIPset();
            if (cbStaffip.Checked)
            {
                viewstaffIPlist();
                viewNoIP();
            }
        }
        #region 绑定已分配的员工ip
        private void viewstaffIPlist()
        {
            dsinfo = staffipBLL.selectsatffiplist();
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 holds the key passed to delIP. GridView1_RowCreated hides that cell on
            // every row, so it is kept server-side but not rendered.
            trinfo = staffipBLL.delIP(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rowsnum of zero means nothing was deleted, and the grids are left as they were.
            if (trinfo.rowsnum > 0)
            {
                viewstaffIPlist();
                viewNoIP();
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        #endregion
        #region 绑定未分配的员工太
        private void viewNoIP()
        {
            dsinfo = staffipBLL.selectNoIP();
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 0 is the hidden staff id, column 1 the name, and column 2 a template cell
            // holding the tbIP text box typed into in that row.
            string _staff_id = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text;
            string _name = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;

            string _ip = ((TextBox)GridView2.Rows[e.NewSelectedIndex].Cells[2].FindControl("tbIP")).Text.Trim();
            // A blank entry, after Trim, is refused before anything is written.
            if (_ip == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写IP。')</script>");
                return;
            }
            trinfo = staffipBLL.insIP(_staff_id, _name, _ip);
            if (trinfo.strException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks in the message so it
                // cannot end the alert's string literal early.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                viewstaffIPlist();
                viewNoIP();
            }
        }
        #endregion
    }
}
