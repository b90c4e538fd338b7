/*
 * Admin page that lists staff records in a grid and deletes the rows whose checkboxes are ticked.
 * On first load and on the bulk-delete click, it reads the session object and requires its MgRank
 * to equal a fixed rank string before doing anything else. ViewList binds the grid and the row
 * count. The delete handler removes the checked rows one by one and then rebinds, and the header
 * checkbox copies its state to every row checkbox.
 */
using System;
using System.Web;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.Security;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LStaffDel : System.Web.UI.Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip loading so that the grid rows and checkbox states restored from view
            // state are still there for the click handlers.
            if (Page.IsPostBack) return;
            // Response.Redirect(string) ends the response, so the cast below only runs when the
            // session holds a value.
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            // The comparison is ordinal, so any other rank gets an alert and the grid stays
            // unbound.
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            ViewList();
        }
        private void ViewList()
        {
            // A non-null StrException marks a failed read; the count label and grid are then left
            // as they were.
            dsinfo = staffBLL.GetStaff();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 名人员。";
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The bulk-delete button is shown only when at least one row is bound.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            // The rows come from the previous request's binding, and each checked row's second
            // cell text is the key passed to Del.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    trinfo = staffBLL.Del(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        // The loop stops at the first failure; rows deleted before it stay deleted
                        // and the grid is not rebound.
                        return;
                    }
                }
            }
            // Rebinding after the loop drops the deleted rows and refreshes the count.
            ViewList();
        }
        protected void Button1Click(object sender, EventArgs e)
        {
            Session.Clear();
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='Default.aspx'</script>");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            //列宽平等
            int t = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + t.ToString(mg.Cu()) + "%");
            }
        }
    }
}
