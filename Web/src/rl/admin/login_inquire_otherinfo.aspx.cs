/*
 * Lets a user whose rank passes the check build an ad hoc query over rl_otherinfo: output columns
 * are ticked in CheckBoxList1, up to ten "column = value" conditions are collected in lbFieldView,
 * and ddlZaizhi adds a status filter. btnQuery_Click turns the ticks and conditions into two SQL
 * text fragments in strXiangmu and strTiaojian, and viewList hands both, with the status value, to
 * selectList_tiaojian and binds the result to GridView1. The fragments are also copied into
 * lbTiaojian and lbXiangmu, which keep them across postbacks, so print and Excel export rerun the
 * last query from those labels.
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
using System.Xml.Linq;
using RL.BLL;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Text;

namespace Web.rl.admin
{
    public partial class login_inquire_otherinfo : System.Web.UI.Page
    {
        RL_List rl_listBLL = new RL_List();
        DataSet ds = new DataSet();
        /// <summary>
        /// Shared by every read on the page; each caller checks strException before touching ds.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        RL_Otherinfo rl_otherinfoBLL = new RL_Otherinfo();
        RL_ProjectB projectB = new RL_ProjectB();
        LS_xls xlsBLL = new LS_xls();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Column fragment such as ",rl_otherinfo.A1,rl_otherinfo.A2"; set only in btnQuery_Click
        /// and not kept between requests.
        /// </summary>
        string strXiangmu = "";
        /// <summary>
        /// Condition fragment passed as the filter; "1=1" when no condition was added.
        /// </summary>
        string strTiaojian = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the request here, so the cast below only runs when the
            // session holds a value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // mgrank must contain at least one of the two rank strings; otherwise a script alerts
            // and moves the parent window to the main page, and Response.End stops all further
            // processing.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            // The lists are bound only on the first load; on a postback view state keeps them, and
            // rebinding would drop the added conditions and the ticked columns.
            if (!Page.IsPostBack)
            {
                viewField_zaizhi();

                lbFieldView.Items.Clear();
                // One field table feeds both the condition picker and the output checkboxes, with
                // "project" as display text and "columnname" as value.
                dsinfo = projectB.selectFieldList();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlList.DataSource = dsinfo.ds.Tables[0];
                ddlList.DataTextField = "project";
                ddlList.DataValueField = "columnname";
                ddlList.DataBind();
                // With no fields there is no column to filter on, so adding conditions is
                // disabled.
                if (ddlList.Items.Count < 1)
                {
                    btAddField.Enabled = false;
                }

                CheckBoxList1.DataSource = dsinfo.ds.Tables[0];
                CheckBoxList1.DataTextField = "project";
                CheckBoxList1.DataValueField = "columnname";
                CheckBoxList1.DataBind();
            }
        }
        protected void btAddField_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TextBox1.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入项目对应的值。')</script>");
                return;
            }
            // Caps the condition list at ten entries.
            if (lbFieldView.Items.Count >= 10)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询条件不可大于10项。')</script>");
                return;
            }

            // The display text is "project = value"; the stored value is the SQL text, e.g. column
            // A1 and value O'Neil give "[A1]='O''Neil'", quotes doubled so the value stays one
            // string literal.
            ListItem item11 = new ListItem(ddlList.SelectedItem.Text + " = " +
                TextBox1.Text, "[" + ddlList.SelectedItem.Value + "]='" + TextBox1.Text.Replace("'", "''") + "'");
            lbFieldView.Items.Add(item11);

            TextBox1.Text = "";
        }
        protected void btClear_Click(object sender, EventArgs e)
        {
            lbFieldView.Items.Clear();
        }
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Each ticked column adds ",rl_otherinfo.<column>", so the result always starts with a
            // comma or is empty.
            for (int i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected)
                {
                    sb.Append(",rl_otherinfo." + CheckBoxList1.Items[i].Value);
                }
            }
            this.strXiangmu = sb.ToString();

            sb.Clear();
            // Two conditions give "AND rl_otherinfo.[A1]='x'AND rl_otherinfo.[A2]='y'", with no
            // space before the second AND.
            for (int i = 0; i < lbFieldView.Items.Count; i++)
            {
                sb.Append("AND rl_otherinfo." + lbFieldView.Items[i].Value);
            }
            // Any added condition makes the text longer than 4; Substring(3) drops the leading
            // "AND". With no conditions the builder is empty and "1=1" matches every row.
            if (sb.Length > 4)
            {
                strTiaojian = sb.ToString().Substring(3, sb.Length - 3);
            }
            else
            {
                strTiaojian = sb.ToString() + "1=1";
            }

            // viewList reads both fields, so they must be set before this call.
            viewList();
            // The labels keep the fragments in view state for the print and Excel handlers.
            lbTiaojian.Text = strTiaojian;
            lbXiangmu.Text = this.strXiangmu;
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's colour in the page-level script variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void viewList()
        {
            // On error the alert is shown and the grid and buttons keep their previous state.
            dsinfo = rl_otherinfoBLL.selectList_tiaojian(strTiaojian, strXiangmu,ddlZaizhi.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Print and export are offered only when the query returned rows.
            if (GridView1.Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Passes the saved fragments URL-encoded, plus the status value and view=3, to the
            // shared print page.
            Response.Redirect("login_inquireprint.aspx?Tiaojian=" + Server.UrlEncode(lbTiaojian.Text) +
                "&Xiangmu=" + Server.UrlEncode(lbXiangmu.Text) +"&zaizhi="+ddlZaizhi.SelectedValue+ "&view=3");
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Reruns the query from the labels, because the fields are empty on this postback; on
            // error nothing is written.
            dsinfo = rl_otherinfoBLL.selectList_tiaojian(lbTiaojian.Text, lbXiangmu.Text,ddlZaizhi.SelectedValue);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column in header and data rows alike.
            e.Row.Cells[0].Visible = false;
        }

        #region 导航
        /// <summary>
        /// The four navigation handlers switch between the sibling query pages; linkother reloads
        /// this page without its postback state.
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

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Removes the condition currently selected in the list.
            lbFieldView.Items.Remove(lbFieldView.SelectedItem);
        }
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
            // Status options come from field "A34", with "fielditems" as text and "id" as the
            // value sent to the query.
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
