/*
 * Lists the questionnaires of a chosen year and lets an administrator open, bulk-delete or edit
 * them in GridView1. Page_Load first compares a value from OA01BLL with a fixed string and ends
 * the visit on a mismatch. It then applies the session and rank gate before viewYear fills the
 * year list and viewtitle binds the grid. Hidden cell 1 of each row holds the questionnaire id
 * that every row action uses. Editing takes two steps: GridView1_RowEditing switches the row to
 * edit mode and fills its date, hour, minute, range and state controls from the shown values, then
 * GridView1_RowUpdating validates them, synchronises the range records and saves the title.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text;

namespace Web.dc.admin
{
    public partial class login_title : System.Web.UI.Page
    {
        DC.BLL.DCRange rangeBLL = new DC.BLL.DCRange();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        DcClass DcClass1 = new DcClass();
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();
        /// <summary>
        /// Set by GridView1_RowUpdating. They start at the current time, but by the time EditTitle
        /// is called they have been parsed from the row; otherwise the method has already returned.
        /// </summary>
        private DateTime dStart, dEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // On first load only, the value returned by OA01BLL is compared with a fixed
                // string; a mismatch registers an alert and transfers to the quit page.
                if (OA01BLL.OA01yrfjkyrddeyg59().strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer("/share/quit.htm");
                }
            }
            //权限
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs a rank that contains one of the two admin names, whereas the data
            // scoping below requires exact equality with the super-administrator name.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
            {
                // A postback is ended with Response.End so no event handler runs; a first visit
                // only registers the alert and skips loading data.
                if (this.Page.IsPostBack)
                {
                    Response.Clear();
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!this.Page.IsPostBack)
            {
                viewYear();
            }
        }
        void viewYear()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string agentmgid = "";
            // Only a rank exactly equal to the super-administrator name passes an empty string.
            // Any other rank, including one that merely contains that name, passes its own mgid.
            if (!string.Equals(mg.mgrank, "超级管理员"))
            {
                agentmgid = mg.mgid;
            }

            dsinfo = titleBLL.selectTitleyear(agentmgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no years the browser is sent to the creation page instead of the grid being
            // bound.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["year"].ToString() + "年";
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["year"].ToString();
                    ddlYear.Items.Add(li);
                }
                viewtitle();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先添加问卷');window.location.href='login_dccreate.aspx'</script>");
                return;
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous background colour is kept in the page-global script variable
                // c and restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        void viewtitle()
        {
            //权限
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = titleBLL.selectTitle_year(ddlYear.SelectedValue, string.Equals(mg.mgrank, "超级管理员") ? "" : mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Callers change EditIndex before calling this, so rebinding either renders the edit
            // template for that row or returns all rows to display mode.
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            // The bulk-delete button is shown only when there is at least one row.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }

        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Label1's text is sent on as the title, Label4's as the range, Label3 gives the start
            // date and Label5 the state; both texts passed on are URL-encoded.
            Label lbid = (Label)(GridView1.Rows[e.NewSelectedIndex].FindControl("Label1"));
            Label lbUseDate1 = (Label)(GridView1.Rows[e.NewSelectedIndex].FindControl("Label3"));
            Label lbState = (Label)(GridView1.Rows[e.NewSelectedIndex].FindControl("Label5"));
            Label lbRange = (Label)(GridView1.Rows[e.NewSelectedIndex].FindControl("Label4"));

            string eRange = Server.UrlEncode(lbRange.Text);
            string eTitle = Server.UrlEncode(lbid.Text);

            // If Label3 parses to a time before now, the view page opens whatever the state is. A
            // date that cannot be parsed shows an alert and stays on the list.
            if (!string.IsNullOrWhiteSpace(lbUseDate1.Text))
            {
                try
                {
                    if (Convert.ToDateTime(lbUseDate1.Text.Trim(), mg.cu()) < DateTime.Now)
                    {
                        // The dcid comes from hidden cell 1.
                        Response.Redirect("login_project_view.aspx?dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text + "&range=" + eRange + "&title=" + eTitle);
                    }
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('问卷起止日期格式有误。')</script>");
                    return;
                }
            }

            // Otherwise the state text decides: only the closed state goes to login_project.aspx,
            // and every other state goes to login_project_view.aspx. For example, a closed
            // questionnaire that has not started yet opens login_project.aspx.
            if (lbState.Text == "关闭")
            {
                Response.Redirect("login_project.aspx?dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text + "&range=" + eRange + "&title=" + eTitle);
                return;
            }
            else
            {
                Response.Redirect("login_project_view.aspx?dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text + "&range=" + eRange + "&title=" + eTitle);
                return;
            }
        }

        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Each checked row has its directory removed through DelDir and then its title record
            // deleted. The first failure stops the loop with an alert and no rebind, so rows
            // already processed stay deleted.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    DcClass1.DelDir(GridView1.Rows[i].Cells[1].Text.Trim());
                    trinfo = titleBLL.delTitle(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewtitle();
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox copies its state to every row's CheckBox1 on the server.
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

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // EditIndex must be set and the grid rebound before the lookups below, because date1,
            // eddlH1 and the other edit controls exist only in the edit template.
            GridView1.EditIndex = e.NewEditIndex;
            viewtitle();
            TextBox ed1 = (TextBox)GridView1.Rows[e.NewEditIndex].FindControl("date1");

            TextBox ed2 = (TextBox)GridView1.Rows[e.NewEditIndex].FindControl("date2");
            DropDownList H1 = (DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlH1");
            DropDownList H2 = (DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlH2");
            DropDownList M1 = (DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlM1");
            DropDownList M2 = (DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlM2");
            if (!string.IsNullOrWhiteSpace(ed1.Text))
            {
                try
                {

                    // The stored value is split into the hour and minute lists and a date-only
                    // text. For example, a start at 09:30 gives "0930", so H1 gets "09" and M1
                    // gets "30". A failure in parsing or selecting is swallowed and leaves the
                    // remaining controls as bound.
                    string daStar = Convert.ToDateTime(ed1.Text.Trim(), mg.cu()).ToString("HHmm", mg.cu());
                    H1.Text = daStar.Substring(0, 2);
                    M1.Text = daStar.Substring(2, 2);
                    ed1.Text = Convert.ToDateTime(ed1.Text.Trim(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                }
                catch
                { }
            }

            if (!string.IsNullOrWhiteSpace(ed2.Text))
            {
                try
                {

                    string daEnd = Convert.ToDateTime(ed2.Text.Trim(), mg.cu()).ToString("HHmm", mg.cu());
                    H2.Text = daEnd.Substring(0, 2);
                    M2.Text = daEnd.Substring(2, 2);
                    ed2.Text = Convert.ToDateTime(ed2.Text.Trim(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                }
                catch { }
            }

            System.Web.UI.WebControls.ListBox L2 = (System.Web.UI.WebControls.ListBox)GridView1.Rows[e.NewEditIndex].FindControl("lbRange");
            // The two fixed entries are inserted ahead of the departments, giving the
            // public-survey entry index 0 and the all-institutions entry index 1;
            // GridView1_RowUpdating relies on this order. If the lookup fails, neither the
            // departments nor the fixed entries are added.
            dsinfo = departBLL.selectdepartment();
            if (dsinfo.strException == null)
            {
                L2.DataSource = dsinfo.ds;
                L2.DataTextField = "department";
                L2.DataBind();
                L2.Items.Insert(0, "所有机构");
                L2.Items.Insert(0, "公开调查");
            }
            // The current range text is a list joined by '、'. Each part that matches an item's
            // text is preselected, and parts with no match are ignored.
            string[] value = ((Label)GridView1.Rows[e.NewEditIndex].Cells[5].FindControl("eLabel4")).Text.Split('、');
            for (int i = 0; i < value.Length; i++)
            {
                System.Web.UI.WebControls.ListItem t1 = L2.Items.FindByText(value[i]);
                if (t1 != null)
                {
                    L2.Items[L2.Items.IndexOf(t1)].Selected = true;
                }
            }

            //状态
            Label estate = (Label)GridView1.Rows[e.NewEditIndex].FindControl("eLabel5");
            RadioButtonList rblState = (RadioButtonList)GridView1.Rows[e.NewEditIndex].FindControl("erblState");
            // Item 0 is selected only for the open state text; anything else selects item 1.
            if (estate.Text == "开启")
            {
                rblState.Items[0].Selected = true;
            }
            else
            {
                rblState.Items[1].Selected = true;
            }


        }


        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            viewtitle();
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewtitle();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 holds the questionnaire id. It is hidden in every row, and the handlers read
            // it as dcid.
            e.Row.Cells[1].Visible = false;
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            TextBox etitle = (TextBox)GridView1.Rows[e.RowIndex].FindControl("tbTitle");

            TextBox eRemarks = (TextBox)GridView1.Rows[e.RowIndex].FindControl("etbRemarks");

            TextBox ed1 = (TextBox)GridView1.Rows[e.RowIndex].FindControl("date1");

            TextBox ed2 = (TextBox)GridView1.Rows[e.RowIndex].FindControl("date2");
            DropDownList H1 = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlH1");
            DropDownList H2 = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlH2");
            DropDownList M1 = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlM1");
            DropDownList M2 = (DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlM2");
            // Both dates are required and are combined with the hour and minute lists, so a date
            // with "09" and "30" becomes that date at 09:30:00. An end before the start is
            // rejected, but equal bounds are accepted; parse errors show an alert and stop.
            dStart = DateTime.Now;
            dEnd = DateTime.Now;
            if (!string.IsNullOrWhiteSpace(ed1.Text) && !string.IsNullOrWhiteSpace(ed2.Text))
            {
                try
                {
                    dStart = Convert.ToDateTime(ed1.Text.Trim() + " " + H1.SelectedValue + ":" + M1.SelectedValue + ":00", mg.cu());
                    dEnd = Convert.ToDateTime(ed2.Text.Trim() + " " + H2.SelectedValue + ":" + M2.SelectedValue + ":00", mg.cu());
                    if (dEnd < dStart)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入合适的起止日期。')</script>");
                        return;
                    }
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('起止日期格式不正确。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入起止日期。')</script>");
                return;
            }
            //判斷設置調查範圍
            Label lbrange = (Label)GridView1.Rows[e.RowIndex].Cells[5].FindControl("eLabel4");
            ListBox rangelb = (ListBox)GridView1.Rows[e.RowIndex].FindControl("lbRange");
            // SelectedIndex is the lowest selected index. Choosing index 0 or 1 therefore takes
            // that branch even when departments are also selected, and departments are handled
            // only when neither fixed entry is selected.
            if (rangelb.SelectedIndex == -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择调查范围。')</script>");
                return;
            }
            if (rangelb.SelectedIndex == 0)
            {
                // The ranges are replaced only when the current text is not already exactly the
                // public-survey entry: every range of the id is deleted, then that single entry is
                // added.
                if (!string.Equals(lbrange.Text, "公开调查"))
                {
                    trinfo = rangeBLL.delRange(GridView1.Rows[e.RowIndex].Cells[1].Text);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // AddRange's result is passed through OlderInfo.Old, and the returned object's
                    // strException is checked.
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "公开调查"));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            else if (rangelb.SelectedIndex == 1)
            {
                // Same replacement as above, for the all-institutions entry.
                if (!string.Equals(lbrange.Text, "所有机构"))
                {
                    trinfo = rangeBLL.delRange(GridView1.Rows[e.RowIndex].Cells[1].Text);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "所有机构"));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            else{
                //遍历原来的
                string[] value = lbrange.Text.Split('、');
                StringBuilder net1 = new StringBuilder();
                for (int i = 2; i < rangelb.Items.Count; i++)
                {
                    if (rangelb.Items[i].Selected)
                    {
                        if (!value.Contains(rangelb.Items[i].Value))
                        {
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, rangelb.Items[i].Value));
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }
                        }
                        // Every selected department is collected, separated by '|', for the
                        // removal pass below.
                        net1.Append(rangelb.Items[i].Value + "|");
                    }
                }
                string[] net = net1.ToString().Split('|');
                for (int i = 0; i < value.Length; i++)
                {
                    if (!net.Contains(value[i]))
                    {
                        trinfo = rangeBLL.delRange(GridView1.Rows[e.RowIndex].Cells[1].Text, value[i]);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                    }
                }

            }
            //设置状态
            string state = "开启";

            // Only the closed radio value stores the closed state; every other value stores the
            // open state.
            if (((RadioButtonList)GridView1.Rows[e.RowIndex].FindControl("erblState")).SelectedValue == "关闭")
            {
                state = "关闭";
            }

            // The range changes above are already committed before this call, so a failure here
            // leaves them in place. The title is trimmed, and the remarks are stored as entered.
            trinfo = titleBLL.EditTitle(etitle.Text.Trim(), eRemarks.Text, dStart, dEnd, state, GridView1.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Leaving edit mode before rebinding shows the saved row in display mode.
            GridView1.EditIndex = -1;
            viewtitle();
        }
    }
}
