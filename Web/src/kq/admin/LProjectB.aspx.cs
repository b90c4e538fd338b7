/*
 * Maintains the list of attendance project fields, keeping two stores in step: every add, rename
 * or delete goes to KQProjectB and, with the same field name, to KQAttendanceList. On the first
 * request the page reads the system settings. When network attendance is on (netatt "T"), the
 * editing panel is hidden and an alert says projects are set automatically; otherwise
 * UpdateProjectBField runs and GvList binds the field grid. Renaming takes two steps: selecting a
 * grid row copies its name into lbEditOldField and shows plEdit, then BtEditProjectClick renames
 * from that label to the new text. Bulk delete works on ticked check boxes, with a header box to
 * tick or clear all.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public class LProjectB : Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly KQ.BLL.KQProjectB projectB_BLL = new KQ.BLL.KQProjectB();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly KQ.BLL.KQSystem kqsystemBLL = new KQ.BLL.KQSystem();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly KQ.BLL.KQAttendanceList attendancelistBLL = new KQ.BLL.KQAttendanceList();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Panel pl;
        protected System.Web.UI.WebControls.Panel plAdd;
        protected System.Web.UI.WebControls.TextBox tbAddField;
        protected System.Web.UI.WebControls.Button btAddProject;
        protected System.Web.UI.WebControls.Label lbAddMessage;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator8;
        protected System.Web.UI.WebControls.Panel plEdit;
        protected System.Web.UI.WebControls.Label lbEditFieldid;
        protected System.Web.UI.WebControls.Label lbEditOldField;
        protected System.Web.UI.WebControls.TextBox tbEditNewField;
        protected System.Web.UI.WebControls.Button btEditField;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Button btDelAll;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                dsinfo = kqsystemBLL.SelectKqInfo();
                // A settings read error returns silently, leaving pl at its markup visibility and
                // the grid unbound.
                if (dsinfo.StrException != null)
                {
                    return;
                }
                // With no settings row neither branch runs, and nothing is bound.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // netatt is trimmed before comparing, so a padded value such as "T " still
                    // counts as on.
                    if (dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                    {
                        pl.Visible = false;
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统已经启用网络考勤功能，考勤项目自动设置。')</script>");
                    }
                    else
                    {
                        pl.Visible = true;
                        // The field list is refreshed through UpdateProjectBField before the first
                        // bind. If that fails, the alert is shown and the grid stays empty.
                        trinfo = projectB_BLL.UpdateProjectBField();
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                            return;
                        }
                        GvList();
                    }
                }
            }
        }

        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            string strAddField = tbAddField.Text.Trim();
            // Both inserts are issued before either result is checked, and any error texts are
            // joined into one alert.
            trinfo = projectB_BLL.InsField(strAddField);
            GARTATRO.Model.TransitInfo trinfo2 = attendancelistBLL.InsProject(strAddField);
            if (trinfo.StrException != null || trinfo2.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException + trinfo2.StrException) + "')</script>");
                return;
            }
            // A positive RowsCount from InsField is read as the name already existing; this is
            // checked before SuccessRows.
            if (trinfo.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段名重复，请重填。')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // The success message uses the untrimmed box text, then the box is cleared for the
                // next entry.
                lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
                tbAddField.Text = "";
                GvList();
            }
        }

        protected void BtEditProjectClick(object sender, EventArgs e)
        {
            lbAddMessage.Text = "";
            // The old name comes from lbEditOldField, filled by GridView1SelectedIndexChanging.
            // Both stores are renamed from that name to the trimmed new text.
            trinfo = projectB_BLL.UpdateField(lbEditOldField.Text.Trim(), tbEditNewField.Text.Trim());
            GARTATRO.Model.TransitInfo trinfo2 = attendancelistBLL.UpdateProject(lbEditOldField.Text.Trim(), tbEditNewField.Text.Trim());
            if (trinfo.StrException != null || trinfo2.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException + trinfo2.StrException) + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
            }
            // The grid is rebound whether or not any row changed, and the add panel comes back
            // into view; plEdit's visibility is left as it was.
            GvList();
            GridView1.EditIndex = -1;
            plAdd.Visible = true;
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover, client script saves the row's current background in a global variable
                // c, and it restores that colour on mouse out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void GvList()
        {
            // This local dsinfo shadows the field of the same name, so the settings data read in
            // Page_Load is not overwritten.
            GARTATRO.Model.DataSetInfo dsinfo = projectB_BLL.SelectFieldList();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Each row's CheckBox1 is set to match the header CheckBox2 state; with no data rows
            // the loops do nothing.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Each ticked row's field name from cell 2 is deleted from KQProjectB first, then from
            // KQAttendanceList.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = projectB_BLL.DelField(GridView1.Rows[i].Cells[2].Text.Trim());
                    // On the first error the loop stops: rows already processed stay deleted and
                    // GvList is skipped, so the grid keeps the rows it showed before the click.
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                    trinfo = attendancelistBLL.DelProject(GridView1.Rows[i].Cells[2].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            GvList();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            plEdit.Visible = true;
            plAdd.Visible = false;
            // Cell 2 holds the field name, the same column BtDelAllClick reads.
            lbEditOldField.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer split of the width: 5 cells give 20% each, while 3 cells give 33% each with
            // 1% left over.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
