/*
 * Lists the titles of the chosen year and lets a manager open, edit or bulk-delete them. Page_Load
 * checks the session and permissions and on the first request calls ViewYear, which fills ddlYear
 * and hands off to ViewTitle; ViewTitle binds GridView1 and is re-run after every edit, cancel,
 * delete and year change. Editing sets EditIndex and rebinds before it touches the edit-template
 * controls. Updating validates the dates, reconciles the stored range rows through rangeBLL with
 * 公开调查, 所有机构 and the departments each handled on their own, and then saves the title fields with
 * EditTitle.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using DC.BLL;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.dc.admin
{

    public partial class New_LTitle : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DCRange rangeBLL = new DCRange();
        readonly LSDepartment departBLL = new LSDepartment();
        readonly DcClass DcClass1 = new DcClass();
        readonly DCTitle titleBLL = new DCTitle();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced by the session value in Page_Load; mg.Cu() gives the culture for every date
        /// parse and number format here.
        /// </summary>
        Mg mg = new Mg();

        /// <summary>
        /// Only GridView1RowUpdating sets these; each request gets a new page instance, so they
        /// hold nothing between requests.
        /// </summary>
        DateTime dStart = new DateTime();
        DateTime dEnd = new DateTime();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (((Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((Mg)Session["mg"]);

            // Runs on every request, postbacks included, with the module name 问卷 and the manager's
            // login and rank.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            // ViewYear appends to ddlYear without clearing it, so it runs only on the first
            // request.
            if (Page.IsPostBack == false)
            {
                ViewYear();
            }
        }

        private void ViewYear()
        {
            if (((Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((Mg)Session["mg"]);

            // The parameterless overload takes no manager id, so the year list is not narrowed by
            // the current manager; ViewTitle applies the manager filter to the titles.
            dsinfo = titleBLL.SelectTitleYear();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            // With no year rows the page alerts and sends the browser to LDcCreate.aspx, and
            // ViewTitle is not reached.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem LitItem = new System.Web.UI.WebControls.ListItem
                    {
                        Text = dsinfo.Ds.Tables[0].Rows[i]["year"] + "年",
                        Value = dsinfo.Ds.Tables[0].Rows[i]["year"].ToString()
                    };
                    ddlYear.Items.Add(LitItem);
                }

                // No year has been picked yet, so the DropDownList reports its first item as
                // selected and ViewTitle binds that year.
                ViewTitle();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先添加问卷');window.location.href='LDcCreate.aspx'</script>");
            }
        }
        /// <summary>
        /// 行事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The previous background is kept in the page-wide script variable c and restored
                // on mouseout; header and footer rows get no handlers.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 问卷列表
        /// </summary>
        private void ViewTitle()
        {
            if (((Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((Mg)Session["mg"]);

            // SelectTitleYear(year, manager) is filtered by the selected year and, except for the
            // rank 超级管理员 (empty manager id), by the current manager id.
            string strMgId = "";
            if (!mg.MgRank.Equals("超级管理员", StringComparison.Ordinal))
            {
                strMgId = mg.MgId;
            }
            dsinfo = titleBLL.SelectTitleYear(ddlYear.SelectedValue, strMgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

            // btDelAll is shown only when the selected year has rows to delete.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
        }

        /// <summary>
        /// 进入问卷添加管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The four labels are found by id in the chosen row and serve below as title, start,
            // state and range.
            System.Web.UI.WebControls.Label LbTitle = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label1");
            System.Web.UI.WebControls.Label LbStart = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label3");
            System.Web.UI.WebControls.Label LbState = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label5");
            System.Web.UI.WebControls.Label LbRange = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label4");
            // A start that parses and is earlier than DateTime.Now always leads to
            // New_LProjectView.aspx; an unparseable start alerts and stops; an empty start goes
            // straight to the state test. Range and title are URL-encoded for the query string,
            // the id from Cells[1] is not.
            if (!string.IsNullOrWhiteSpace(LbStart.Text))
            {
                try
                {
                    if (Convert.ToDateTime(LbStart.Text.Trim(), mg.Cu()) < DateTime.Now)
                    {
                        Response.Redirect("New_LProjectView.aspx?" +
                                          "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                          "&range=" + Server.UrlEncode(LbRange.Text) +
                                          "&title=" + Server.UrlEncode(LbTitle.Text));
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷起止日期格式有误。')</script>");
                    return;
                }
            }
            // For a title not yet started or with no start, 关闭 opens New_LProject.aspx and any
            // other state text opens New_LProjectView.aspx.
            if (LbState.Text == "关闭")
            {
                Response.Redirect("New_LProject.aspx?" +
                                  "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                  "&range=" + Server.UrlEncode(LbRange.Text) +
                                  "&title=" + Server.UrlEncode(LbTitle.Text));
            }
            else
            {
                Response.Redirect("New_LProjectView.aspx?" +
                                  "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                  "&range=" + Server.UrlEncode(LbRange.Text) +
                                  "&title=" + Server.UrlEncode(LbTitle.Text));
            }
        }

        /// <summary>
        /// 删除选定问卷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Checked rows are handled top to bottom; the first DelTitle error alerts and returns,
            // so earlier rows stay deleted, later ones are kept, and the grid is not rebound.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cbox = (System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1");

                if (cbox.Checked)
                {
                    // DelDir runs first for the same id and its result is not checked.
                    DcClass1.DelDir(GridView1.Rows[i].Cells[1].Text.Trim());

                    trinfo = titleBLL.DelTitle(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }

            ViewTitle();
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state into CheckBox1 of every data row currently bound.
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

        protected void GridView1RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // The edit template controls found below exist only after this rebind with EditIndex
            // set.
            GridView1.EditIndex = e.NewEditIndex;
            ViewTitle();
            System.Web.UI.WebControls.TextBox eDate1 = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.NewEditIndex].FindControl("date1");
            System.Web.UI.WebControls.TextBox eDate2 = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.NewEditIndex].FindControl("date2");


            System.Web.UI.WebControls.DropDownList eH1 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlH1");
            System.Web.UI.WebControls.DropDownList eH2 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlH2");
            System.Web.UI.WebControls.DropDownList eM1 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlM1");
            System.Web.UI.WebControls.DropDownList eM2 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.NewEditIndex].FindControl("eddlM2");



            if (!string.IsNullOrWhiteSpace(eDate1.Text))
            {
                try
                {
                    // A stored start at 09:45 becomes 0945, so eddlH1 gets 09 and eddlM1 gets 45,
                    // and date1 is cut to yyyy-MM-dd. Setting Text throws when the list has no
                    // item with that value, and the empty catch then leaves the remaining steps
                    // undone.
                    string date1 = Convert.ToDateTime(eDate1.Text.Trim(), mg.Cu()).ToString("HHmm", mg.Cu());
                    eH1.Text = date1.Substring(0, 2);
                    eM1.Text = date1.Substring(2, 2);
                    eDate1.Text = Convert.ToDateTime(eDate1.Text.Trim(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
                }
                catch { }
            }

            if (!string.IsNullOrWhiteSpace(eDate2.Text))
            {
                try
                {
                    // The end goes through the same split into eddlH2, eddlM2 and date2.
                    string date2 = Convert.ToDateTime(eDate2.Text.Trim(), mg.Cu()).ToString("HHmm", mg.Cu());
                    eH2.Text = date2.Substring(0, 2);
                    eM2.Text = date2.Substring(2, 2);
                    eDate2.Text = Convert.ToDateTime(eDate2.Text.Trim(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
                }
                catch { }
            }




            System.Web.UI.WebControls.ListBox lbRange = (System.Web.UI.WebControls.ListBox)GridView1.Rows[e.NewEditIndex].FindControl("lbRange");

            // Without a DataValueField each department item's value equals its text, which is what
            // GridView1RowUpdating compares with the stored names.
            lbRange.DataSource = departBLL.SelectDepartment();
            lbRange.DataTextField = "department";
            lbRange.DataBind();

            // After both inserts 公开调查 sits at index 0 and 所有机构 at 1, with departments from index
            // 2; GridView1RowUpdating tests these positions directly.
            lbRange.Items.Insert(0, "所有机构");
            lbRange.Items.Insert(0, "公开调查");

            // The stored range string is split on 、 and each part with a matching item text is
            // preselected; parts with no matching item are skipped.
            string[] rangeStr = ((System.Web.UI.WebControls.Label)GridView1.Rows[e.NewEditIndex].Cells[5].FindControl("eLabel4")).Text.Split('、');//(、)
            for (int i = 0; i < rangeStr.Length; i++)
            {
                System.Web.UI.WebControls.ListItem liApp2 = lbRange.Items.FindByText(rangeStr[i]);
                if (liApp2 != null)
                {
                    lbRange.Items[lbRange.Items.IndexOf(liApp2)].Selected = true;
                }
            }

            System.Web.UI.WebControls.Label eLbState = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewEditIndex].FindControl("eLabel5");
            System.Web.UI.WebControls.RadioButtonList erblState = (System.Web.UI.WebControls.RadioButtonList)GridView1.Rows[e.NewEditIndex].FindControl("erblState");
            // Label text 开启 selects item 0; anything else selects item 1.
            if (eLbState.Text == "开启")
            {
                erblState.Items[0].Selected = true;
            }
            else
            {
                erblState.Items[1].Selected = true;
            }

        }

        protected void GridView1RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            // EditIndex -1 leaves edit mode and the rebind shows the row read-only again.
            GridView1.EditIndex = -1;
            ViewTitle();
        }

        protected void DdlYearSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTitle();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 1 carries the title id; it is hidden, and the select, delete and update
            // handlers read Cells[1].Text.
            e.Row.Cells[1].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division that counts the hidden cell too: with 6 cells each gets 16%.
            int widthBl = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widthBl.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            System.Web.UI.WebControls.TextBox eTbTitle = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("tbTitle");
            System.Web.UI.WebControls.TextBox eTbRemarks = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("etbRemarks");

            System.Web.UI.WebControls.TextBox eDate1 = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("date1");
            System.Web.UI.WebControls.TextBox eDate2 = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("date2");


            System.Web.UI.WebControls.DropDownList eH1 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlH1");
            System.Web.UI.WebControls.DropDownList eH2 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlH2");
            System.Web.UI.WebControls.DropDownList eM1 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlM1");
            System.Web.UI.WebControls.DropDownList eM2 = (System.Web.UI.WebControls.DropDownList)GridView1.Rows[e.RowIndex].FindControl("eddlM2");

            // Both start at the current time and are replaced only when both date boxes are filled
            // and parse; every failure path alerts and returns before anything is written.
            dStart = DateTime.Now;
            dEnd = DateTime.Now;

            if (!string.IsNullOrWhiteSpace(eDate1.Text) && !string.IsNullOrWhiteSpace(eDate2.Text))
            {
                try
                {
                    // Each value is the date text plus the chosen hour and minute, so hour 17 and
                    // minute 00 give that date at 17:00:00. An end equal to the start is accepted;
                    // only an earlier end is rejected.
                    dStart = Convert.ToDateTime(eDate1.Text.Trim()+" "+eH1.SelectedValue+":"+eM1.SelectedValue+":00", mg.Cu());
                    dEnd = Convert.ToDateTime(eDate2.Text.Trim()+" "+eH2.SelectedValue+":"+eM2.SelectedValue+":00", mg.Cu());
                    if (dEnd < dStart)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入合适的起止日期。')</script>");
                        return;
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起止日期格式不正确。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入起止日期。')</script>");
                return;
            }

            System.Web.UI.WebControls.Label LbRange = (System.Web.UI.WebControls.Label)GridView1.Rows[e.RowIndex].Cells[5].FindControl("eLabel4");
            System.Web.UI.WebControls.ListBox lbRange = (System.Web.UI.WebControls.ListBox)GridView1.Rows[e.RowIndex].FindControl("lbRange");

            // -1 means nothing is selected in the list at all, fixed entries and departments
            // alike.
            if (lbRange.SelectedIndex == -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择调查范围。')</script>");
                return;
            }

            // aat records that 公开调查 is selected, so the deletion loop below keeps that stored
            // entry.
            bool aat = false;
            // Item 0 is tested through its own Selected flag, so 公开调查 can be saved together with
            // 所有机构 and departments.
            if (lbRange.Items[0].Selected == true)
            {
                aat = true;
                // When the stored range already equals this value nothing is written; otherwise
                // any stored row of this value is cleared and the single value is added.
                if (!LbRange.Text.Equals("公开调查", StringComparison.Ordinal))
                {
                    // With stored 公开调查、A the label does not equal 公开调查, so the 公开调查 row is removed
                    // and then added again.
                    trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "公开调查");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }

                    trinfo = rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "公开调查");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            // jgall plays the same role for 所有机构 at index 1, tested on its own.
            bool jgall = false;
            if (lbRange.Items[1].Selected == true)
            {
                jgall = true;
                if (!LbRange.Text.Equals("所有机构", StringComparison.Ordinal))
                {
                    trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "所有机构");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }

                    trinfo = rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, "所有机构");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }

                // The department part runs whatever the fixed entries were; departS1 is the stored
                // list split on 、.
                string[] departS1 = LbRange.Text.Split('、');//(、);
                var departStr = new StringBuilder();
                for (int i = 2; i < lbRange.Items.Count; i++)
                {
                    if (lbRange.Items[i].Selected)
                    {
                        //如果元数据里面没有，则在表中添加这个机构
                        if (!departS1.Contains(lbRange.Items[i].Value))
                        {
                            trinfo = rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, lbRange.Items[i].Value);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                                return;
                            }
                        }
                        // Every selected department, new or already stored, goes into departStr so
                        // the next loop keeps it.
                        departStr.Append(lbRange.Items[i].Value + "|");
                    }
                }

                // With stored 公开调查、A and 公开调查 plus B selected, B was added above; here 公开调查 is
                // kept because aat is true and A is deleted. A stored 公开调查 or 所有机构 whose flag is
                // false is deleted like a department. The trailing | gives an empty entry that
                // matches an empty stored label.
                string[] departS2 = departStr.ToString().Split('|');
                for (int i = 0; i < departS1.Length; i++)
                {
                if (!departS2.Contains(departS1[i]) && !(string.Equals(departS1[i], "公开调查") && aat == true) && !(string.Equals(departS1[i], "所有机构") && jgall == true))
                {
                    trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text, departS1[i]);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }


            // Only 关闭 is saved as 关闭; any other selection is saved as 开启.
            string sbl = "开启";
            if (((System.Web.UI.WebControls.RadioButtonList)GridView1.Rows[e.RowIndex].FindControl("erblState")).SelectedValue == "关闭")
            {
                sbl = "关闭";
            }
            // Runs after all range writes, so a failure here leaves the updated range with the old
            // title fields; the title is trimmed and the remarks are saved as typed.
            trinfo = titleBLL.EditTitle(eTbTitle.Text.Trim(), eTbRemarks.Text, dStart, dEnd, sbl, GridView1.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            // Leaves edit mode and rebinds so the saved values appear in the read-only row.
            GridView1.EditIndex = -1;
            ViewTitle();
        }
    }
}
