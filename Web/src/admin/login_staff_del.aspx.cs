/*
 * Lists staff records in a grid and deletes the rows whose checkboxes are ticked, for a session
 * user whose rank equals one fixed value. Page_Load requires a session entry and binds the grid
 * only on the first request. On postbacks the grid keeps its rows from view state, which
 * btDelAll_Click reads before calling viewList again to rebind. A header checkbox sets every row
 * checkbox, and Button1 clears the session and sends the top window back to default.aspx.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.UI.WebControls;


namespace Web.admin
{
    public partial class login_staff_del : System.Web.UI.Page
    {
        LS_Staff staffBLL = new LS_Staff();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("default.aspx");
            // Replaces the object created at field initialisation with the session's object, whose
            // mgrank both handlers check.
            mg = (mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                if (mg.mgrank != "超级管理员")
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                    // Returning here leaves the grid unbound, so it shows no rows.
                    return;
                }
                viewList();
            }
        }
        private void viewList()
        {
            dsinfo = staffBLL.selectstaff();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu()) + " 名人员。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The delete button is hidden when the query returns no rows.
            if (GridView1.Rows.Count > 0) btDelAll.Visible = true; else btDelAll.Visible = false;
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            { for (int i = 0; i < GridView1.Rows.Count; i++)((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true; }
            else
            { for (int i = 0; i < GridView1.Rows.Count; i++)((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false; }
        }
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            if (mg.mgrank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            // Rows are deleted one at a time. On the first failure the loop stops, earlier
            // deletions stay done, and the grid is not rebound.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // The id passed is the trimmed text of the row's second cell.
                    trinfo = staffBLL.delstaff_id(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewList();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='default.aspx'</script>");
        }
    }
}
