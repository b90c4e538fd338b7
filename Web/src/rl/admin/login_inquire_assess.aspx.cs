/*
 * Lists assessment records filtered by staff text, department, year and ddlZaizhi, deletes them
 * one row at a time or by check box, and exports or prints with the same filter. Before each
 * viewList call, the handlers copy the drop-down and text box values into strYears, strStaff and
 * strDepartment, because viewList reads those fields and page fields start empty on every request.
 * btPrintView_Click and btExcel_Click read the controls directly, so they follow the current
 * selections rather than the last query shown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class login_inquire_assess : System.Web.UI.Page
    {
		protected void Page_Load(object sender, EventArgs e)
		{
                //是否登陆
                if (Session["mg"] == null)
                    Response.Redirect("/admin/default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
                {
                    //没有管理权限
                    if (Page.IsPostBack)
                    {
                        // As on the basic query page, a postback by an unauthorised user ends here
                        // with the alert, while a first request registers it and returns with
                        // nothing filled.
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        Response.End();
                    }
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
            if (!Page.IsPostBack)
            {
                viewField_zaizhi();
                ddlAssessyears.Items.Clear();
                // Adds ten years counting down from the current year Y (Y, Y-1 … Y-9), selects Y,
                // and appends 所有 ('all') last.
                int currentyear = System.DateTime.Now.Year;
                for (int i = 0; i < 10; i++)
                {
                    ddlAssessyears.Items.Add((currentyear - i).ToString());
                }
                ddlAssessyears.Text = currentyear.ToString();
                ddlAssessyears.Items.Add("所有");
                ddlDepartment.Items.Clear();
                // Departments come from field name A4; with no DataValueField set, each item's
                // value equals its fielditems text, which ddlDepartment.Text returns to the query.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");
                this.ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                this.ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
            }
		}

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
            
        }

        private void viewField_zaizhi()
        {
            dsinfo = rl_listBLL.select_FieldName("A34", "0");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlZaizhi.DataSource = dsinfo.ds;
            ddlZaizhi.DataTextField = "fielditems";
            ddlZaizhi.DataValueField = "id";
            ddlZaizhi.DataBind();
            ListItem li = new ListItem();
            li.Text = "所有";
            li.Value = "0";
            ddlZaizhi.Items.Add(li);
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                
            }
        }


        //加载列表内容
        private void viewList()
        {
            // strStaff, strDepartment and strYears must be set before this call; ddlZaizhi is read
            // directly, where "0" is the appended 所有 item.
            dsinfo = rl_assessBLL.selectList_tiaojian(strStaff,strDepartment,strYears,ddlZaizhi.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            this.GridView1.DataSource =  dsinfo.ds;
            GridView1.DataBind();
            // The delete button and output panel appear and disappear together, depending only on
            // whether the grid has rows.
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
            // Sends the current control values with view=1, the assessment branch of the print
            // page.
            Response.Redirect("login_inquireprint.aspx?Staff=" + Server.UrlEncode(tbStaff.Text.Trim()) +
                "&Department=" + Server.UrlEncode(ddlDepartment.Text) + "&Years=" + ddlAssessyears.Text + "&zaizhi=" +ddlZaizhi.SelectedValue + "&view=1");
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // An error from the query produces no export and no message.
            dsinfo = rl_assessBLL.selectList_tiaojian(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text,ddlZaizhi.SelectedValue);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header box's state into every bound row's CheckBox1.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < this.GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cells 1 and 4 of the clicked row supply the two values delassess uses to pick the
            // record, so reordering the grid columns changes what is passed.
            trinfo = rl_assessBLL.delassess(GridView1.Rows[e.RowIndex].Cells[1].Text, GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // After a successful delete, the filters are re-read and the grid rebound, so row
            // indexes match the remaining records.
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // Deletes checked rows in order and stops at the first failure; rows already deleted
            // stay deleted, and in that case the grid is not refreshed.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = rl_assessBLL.delassess(GridView1.Rows[i].Cells[1].Text, GridView1.Rows[i].Cells[4].Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            viewList();
        }

		protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
		{
           // Hides the eighth cell of every created row, header included; the cell still exists,
           // so positional Cells indexes elsewhere are unchanged.
           e.Row.Cells[7].Visible = false;
		}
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

        protected void ddlZaizhi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Empties the grid when ddlZaizhi changes, so old results never sit under a new
            // filter.
            GridView1.DataSource = null;
            GridView1.DataBind();
        }

        //全局变量
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        RL.BLL.RL_Assess rl_assessBLL = new RL.BLL.RL_Assess();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        /// <summary>
        /// strStaff and strDepartment stay null until a handler copies values into them.
        /// </summary>
        string strYears = "";
        string strStaff;
        string strDepartment;
    }
}
