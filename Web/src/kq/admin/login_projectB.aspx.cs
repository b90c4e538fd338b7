/*
 * Manages a list of custom attendance field names for admins whose rank contains 超级管理员 or 考勤管理员.
 * Add, rename and delete each go first to the KQ_ProjectB business object and then to
 * KQ_Attendancelist with the same name, so both stores stay in step. On first load the page reads
 * the system settings row. When network attendance is on ("T" in netatt), the editing panel is
 * hidden because the items are set automatically; otherwise the fields are refreshed and the grid
 * is bound. Results come back in transitinfo or datasetinfo objects, where a non-null strException
 * is read as failure and shown in a startup alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Web.kq.admin
{
    public partial class login_projectB : System.Web.UI.Page
    {
        KQ.BLL.KQ_ProjectB projectB_BLL = new KQ.BLL.KQ_ProjectB();
        KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();
        /// <summary>
        /// Holds the result of the latest business call: handlers read strException for failure,
        /// rowscount for a duplicate name and rowsnum for rows changed.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below runs only
            // when a session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either rank substring grants access. Otherwise the alert sends the parent frame to
            // the admin main page, and Response.End stops the rest of the page lifecycle.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考勤管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                dsinfo = kqsystemBLL.selectkqinfo();
                if (dsinfo.strException != null)
                {
                    return;
                }
                // With no settings row neither branch runs, so pl keeps its markup visibility and
                // the grid stays unbound.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                    {
                        pl.Visible = false;
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统已经启用网络考勤功能，考勤项目自动设置。')</script>");
                        return;
                    }
                    pl.Visible = true;

                    // Runs before gvlist so the grid lists the fields as they stand after this
                    // refresh; an error here leaves the grid empty.
                    trinfo = projectB_BLL.UpdateProjectB_Field();
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    gvlist();
                }
            }
        }

        protected void btAddProject_Click(object sender, EventArgs e)
        {
            string field = tbAddField.Text.Trim();
            trinfo = projectB_BLL.insField(field);
            // The field is added to the attendance list only after insField has reported no
            // duplicate name.
            if (trinfo.strException == null && trinfo.rowscount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段名重复，请重填。')</script>");
                return;
            }
            // Reached only when insField reported no duplicate, or reported an error. The same
            // name then goes into the attendance list so both stores list it.
            GARTATRO.Model.transitinfo trinfo1 = attendancelistBLL.insproject(field);
            if (trinfo.strException != null || trinfo1.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段名重复，请重填。')</script>");
                return;
            }
            // rowsnum counts the rows insField wrote. Only a positive count clears the box and
            // rebinds the grid, so a zero count leaves the typed name in place.
            if (trinfo.rowsnum > 0)
            {
                lbAddMessage.Text = "字段：" + tbAddField.Text + " 添加成功！";
                tbAddField.Text = "";
                gvlist();
            }
        }

        protected void btEditProject_Click(object sender, EventArgs e)
        {
            lbAddMessage.Text = "";
            // The old name comes from lbEditOldField, filled from column 2 of the row picked in
            // GridView1_SelectedIndexChanging. Both stores are renamed from that name even if the
            // first call fails, and the errors from both calls are joined in one alert.
            trinfo = projectB_BLL.updateField(lbEditOldField.Text.Trim(), tbEditNewField.Text.Trim());
            GARTATRO.Model.transitinfo trinfo1 = attendancelistBLL.updateproject(lbEditOldField.Text.Trim(), tbEditNewField.Text.Trim());
            if (trinfo.strException != null || trinfo1.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + trinfo1.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
            }
            gvlist();
            // Leaves edit mode and brings the add panel back.
            GridView1.EditIndex = -1;
            plAdd.Visible = true;
        }
        #region 全选删除
        /// <summary>
        /// Each row's CheckBox1 is set to the header checkbox's own state, so toggling the header
        /// checks or clears every row on the current grid page.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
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
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Each checked row is removed from ProjectB first and then from the attendance list,
            // using the field name in column 2. The first error stops the loop, so rows handled
            // before it stay deleted and the grid is not rebound.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = projectB_BLL.delField(GridView1.Rows[i].Cells[2].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = attendancelistBLL.delproject(GridView1.Rows[i].Cells[2].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            gvlist();
        }
        #endregion
        #region 绑定字段表数据
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On hover the row's current colour is saved in the script variable c, and
                // mouse-out restores it from there.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void gvlist()
        {
            // Uses a local datasetinfo, so the page-level dsinfo filled in Page_Load is left
            // untouched.
            GARTATRO.Model.datasetinfo dsinfo = projectB_BLL.selectFieldList();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {

            plEdit.Visible = true;
            plAdd.Visible = false;
            // Column 2 holds the field name, the same column the delete loop reads. It becomes the
            // old name used by btEditProject_Click.
            lbEditOldField.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.ToString();
        }
        #endregion
    }
}
