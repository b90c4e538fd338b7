/*
 * Lists work-experience records for a user whose rank passes the check, filtered by staff text,
 * department and status. btnQuery_Click copies the inputs into strStaff and strDepartment, and
 * viewList passes them with the status value to selectList_tiaojian and binds the result to
 * GridView1. Records are removed one at a time through the grid's delete event or in bulk by
 * ticked rows; both call delworkexperience with the text of cells 1 and 4 and then rerun the query
 * from the current inputs. Print and Excel read the controls directly rather than the fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using RL.BLL;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.rl.admin
{
    public partial class login_inquire_workexperience : System.Web.UI.Page
    {
        RL_List rl_listBLL = new RL_List();
        DataSet ds = new DataSet();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        LS_xls xlsBLL = new LS_xls();
        RL_Workexperience workexperienceBLL = new RL_Workexperience();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Not kept between requests, so every path into viewList sets both first.
        /// </summary>
        string strStaff;
        string strDepartment;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // On a postback the script is written and Response.End stops the request; on the first
            // load the script is registered instead so the page renders, alerts and moves the
            // parent window, and return skips loading the lists.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                viewField_zaizhi();

                ddlDepartment.Items.Clear();
                // Department list from field "A4"; with no value field each item's value equals
                // its text, so ddlDepartment.Text yields the department name or the appended "所有"
                // entry.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");//门店
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
            }
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // Staff text is trimmed before filtering.
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void viewList()
        {
            // On error the alert is shown and the grid keeps its previous contents.
            dsinfo = workexperienceBLL.selectList_tiaojian(strStaff, strDepartment, ddlZaizhi.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The output panel (print and export) and the delete button appear only when rows were
            // found.
            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
                btDel.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                btDel.Visible = false;
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Sends the trimmed staff text and department URL-encoded, the status value and view=2
            // to the shared print page.
            Response.Redirect("login_inquireprint.aspx?Staff=" + Server.UrlEncode(tbStaff.Text.Trim()) +
                "&Department=" + Server.UrlEncode(ddlDepartment.Text)+"&zaizhi="+ddlZaizhi.SelectedValue+ "&view=2");
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Reads the controls directly, so it exports what the current inputs select, even if
            // the query was not rerun.
            dsinfo = workexperienceBLL.selectList_tiaojian(tbStaff.Text.Trim(),ddlDepartment.Text,ddlZaizhi.SelectedValue);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        #region 删除
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row checkbox in GridView1.Rows to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked = false;
                }
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The record is named by the rendered text of cells 1 and 4 of the row being deleted.
            trinfo = workexperienceBLL.delworkexperience(GridView1.Rows[e.RowIndex].Cells[1].Text, GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The fields were lost since the last query, so they are refilled from the controls
            // before rebinding.
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Ticked rows are deleted in order; the first failure alerts and returns, leaving
            // earlier deletions done and the grid unrefreshed.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)(GridView1.Rows[i].FindControl("CheckBox1"))).Checked)
                {
                    trinfo = workexperienceBLL.delworkexperience(GridView1.Rows[i].Cells[1].Text, GridView1.Rows[i].Cells[4].Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }
        #endregion
        #region 导航
        /// <summary>
        /// The four navigation handlers redirect to the sibling query pages.
        /// </summary>
        protected void lbtjiben_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_inquire.aspx");
        }
        protected void lbtkaohe_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_inquire_assess.aspx");
        }
        protected void lbtjianli_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_inquire_workexperience.aspx");
        }
        protected void linkother_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_inquire_otherinfo.aspx");
        }
        #endregion
        protected void ddlZaizhi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Empties the grid so shown rows never belong to a different status than the one
            // selected.
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
        /// <summary>
        /// 在职离职
        /// </summary>
        private void viewField_zaizhi()
        {
            // Status options come from field "A34", with "fielditems" as text and "id" as value.
            dsinfo = rl_listBLL.select_FieldName("A34", "0");//员工类型
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlZaizhi.DataSource = dsinfo.ds;
            ddlZaizhi.DataTextField = "fielditems";
            ddlZaizhi.DataValueField = "id";
            ddlZaizhi.DataBind();

            // The extra "0" entry is appended last, so the first loaded status stays the initial
            // selection.
            ListItem item10 = new ListItem();
            item10.Text = "所有";
            item10.Value = "0";
            ddlZaizhi.Items.Add(item10);
        }
    }
}
