/*
 * Lets a user whose session rank contains either administrator label build a record query.
 * Equality conditions from ddlList/ddlField and range conditions from tbValue1/tbValue2 pile up in
 * lbFieldView, where each item's value is a ready SQL fragment, while CheckBoxList1 picks the
 * columns. btnQuery_Click joins the fragments and writes the condition text and column list into
 * lbTiaojian and lbXiangmu. viewList, btExcel_Click and btPrintView_Click read those labels back,
 * because the page's fields are rebuilt on every request.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class login_inquire : System.Web.UI.Page
    {
		protected void Page_Load(object sender, EventArgs e)
		{
            //是否登陆
            if (Session["mg"] == null)
                Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains is a substring test, so a rank text that holds 超级管理员 (super administrator)
            // or 人力资源管理员 (HR administrator) anywhere in it passes.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
            {
                //没有管理权限
                if (Page.IsPostBack)
                {
                    // On a postback the script is written straight into the response and
                    // Response.End stops the request, so no button or list handler runs for an
                    // unauthorised user.
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On the first request the same script is registered and the method returns, which
                // leaves every list unfilled.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                lbFieldView.Items.Clear();
                viewField();
                viewField_zaizhi();
            }
		}

        /// <summary>
        /// Refills ddlField with the values stored for the column selected in ddlList, showing
        /// fielditems and keeping id as each item's value; on an error the alert is registered and
        /// ddlField keeps its old items.
        /// </summary>
        private void viewField()
        {
            string strList = ddlList.SelectedValue;
            dsinfo = rl_listBLL.select_FieldName(strList, "0");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlField.DataSource = dsinfo.ds;
            ddlField.DataTextField = "fielditems";
            ddlField.DataValueField = "id";
            ddlField.DataBind();
        }

        /// <summary>
        /// Fills ddlZaizhi from field name A34, then appends 所有 ('all') with value "0", which
        /// btnQuery_Click treats as no filter.
        /// </summary>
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

        protected void ddlList_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewField();
        }

        protected void btAddField_Click(object sender, EventArgs e)
        {
            // The count is tested before adding, so at 10 entries one more is accepted and the
            // list tops out at 11.
            if (lbFieldView.Items.Count > 10)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询条件不可大于10项。')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(ddlField.SelectedValue))
            {
                // The text shows 'column = value', while the value is the fragment joined later,
                // e.g. [X]='5' for ddlList value X and picked id 5.
                ListItem li = new ListItem(ddlList.SelectedItem.Text + " = " + ddlField.SelectedItem.Text, "[" + ddlList.SelectedItem.Value + "]='" + ddlField.SelectedItem.Value + "'");
                lbFieldView.Items.Add(li);
            }
        }

        protected void btAddField1_Click(object sender, EventArgs e)
        {
            // Each box adds its own condition and a blank box is skipped, so a range may be open
            // on either side.
            if (!string.IsNullOrWhiteSpace(tbValue1.Text))
            {
                if (lbFieldView.Items.Count > 10)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询条件太多了。')</script>");
                    return;
                }
                // Trims the text and doubles each single quote, the SQL escape for a quote inside
                // a literal, giving for example [X]>='100'.
                ListItem li = new ListItem(ddlList1.SelectedItem.Text + " ≥ " + tbValue1.Text.Trim(), "[" + ddlList1.SelectedItem.Value + "]>='" + tbValue1.Text.Trim().Replace("'", "''") + "'");
                lbFieldView.Items.Add(li);
            }
            if (!string.IsNullOrWhiteSpace(tbValue2.Text))
            {
                if (lbFieldView.Items.Count > 10)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询条件太多了。')</script>");
                    return;
                }
                ListItem li = new ListItem(ddlList1.SelectedItem.Text + " ≤ " + tbValue2.Text.Trim(), "[" + ddlList1.SelectedItem.Value + "]<='" + tbValue2.Text.Trim().Replace("'", "''") + "'");
                lbFieldView.Items.Add(li);
            }
        }

        protected void btClear_Click(object sender, EventArgs e)
        {
            lbFieldView.Items.Clear();
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected)
                {
                    // Checking A and B yields ",A,B", and checking none yields an empty string.
                    sb.Append("," + CheckBoxList1.Items[i].Value);
                }
            }
            strXiangmu = sb.ToString();
            sb.Clear();
            for (int i = 0; i < lbFieldView.Items.Count; i++)
            {
                sb.Append(" AND " + lbFieldView.Items[i].Value);
            }
            if (!string.Equals(ddlZaizhi.SelectedValue, "0"))
                sb.Append(" AND A34='" + ddlZaizhi.SelectedValue+"'");
            // Any condition adds at least five characters, so a length over 4 means conditions
            // exist. Substring(4) drops " AND" but keeps the space, turning " AND [X]='5'" into "
            // [X]='5'". An empty builder becomes "1=1", which is true for every row.
            if (sb.Length > 4)
            {
                strTiaojian = sb.ToString().Substring(4, sb.Length - 4);
            }
            else
            {
                strTiaojian = sb.ToString() + "1=1";
            }
            
            lbTiaojian.Text = strTiaojian;
            lbXiangmu.Text = strXiangmu;
            viewList();

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get the hover effect: the old background is kept in the script
            // variable c and restored on mouse-out.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //加载列表内容
        private void viewList()
        {
            // Reads the labels, so it repeats the last btnQuery_Click query; on an error the grid
            // and row count keep their previous contents.
            dsinfo = rl_listBLL.selectList_tiaojian(lbTiaojian.Text, lbXiangmu.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
            }
        }

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // view=0 makes the print page run the same rl_listBLL query from these two texts.
            Response.Redirect("login_inquireprint.aspx?Tiaojian=" + Server.UrlEncode(lbTiaojian.Text) + "&Xiangmu=" + Server.UrlEncode(lbXiangmu.Text) + "&view=0");
        }

        

        protected void btExcel_Click(object sender, EventArgs e)
        {
            // An error from the query produces no export and no message.
            dsinfo = rl_listBLL.selectList_tiaojian(lbTiaojian.Text, lbXiangmu.Text);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }

		protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
		{
		}
        protected void lbtjiben_Click(object sender, EventArgs e)
        {
            // Loading the page fresh clears the conditions, because lbFieldView is emptied on a
            // first load.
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
        protected void lbTiaojian0_Click(object sender, EventArgs e)
        {
            tableTiaojian.Visible = false;
            lbtTiaojian.Text = "显示查询条件";
        }
        protected void lbtTiaojian_Click(object sender, EventArgs e)
        {
            tableTiaojian.Visible = true;
            lbtTiaojian.Text = "设置查询条件";

        }
        protected void lbtXiangmu_Click(object sender, EventArgs e)
        {
            tableXiangmu.Visible = true;
            lbtXiangmu.Text = "选择查询项目";
        }

        protected void lbTiaojian1_Click(object sender, EventArgs e)
        {
            tableXiangmu.Visible = false;
            lbtXiangmu.Text = "显示查询项目";
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            lbFieldView.Items.Remove(lbFieldView.SelectedItem);
        }

        protected void ddlZaizhi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Empties the grid when ddlZaizhi changes; the labels still hold the last query until
            // Query is pressed again.
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
        //全局变量
        DataSet ds = new DataSet();
        /// <summary>
        /// A result holder shared by every loader; each call overwrites it, so read it right after
        /// the call that filled it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        string strXiangmu = "";
        string strTiaojian = "";
    }
}
