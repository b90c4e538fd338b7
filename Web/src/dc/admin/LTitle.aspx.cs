/*
 * Lists the titles of one year for the signed-in manager and lets them be opened, edited or
 * deleted in bulk. Page_Load, after the session and permission checks, compares a value from
 * OA01BLL with a fixed string before the first load; ViewYear then fills ddlYear and calls
 * ViewTitle, which binds GridView1 and is called again after every edit, cancel, delete or year
 * change. Row editing depends on ViewTitle rebinding with EditIndex set, so the edit-template
 * controls exist before they are filled. Updating writes range changes through rangeBLL first and
 * the title fields through EditTitle last.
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

    public partial class LTitle : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DCRange rangeBLL = new DCRange();
        readonly LSDepartment departBLL = new LSDepartment();
        readonly DcClass DcClass1 = new DcClass();
        readonly DCTitle titleBLL = new DCTitle();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced by the session value in Page_Load; mg.Cu() gives the culture used by every date
        /// parse and number format on this page.
        /// </summary>
        Mg mg = new Mg();
        readonly LSOA01 OA01BLL = new LSOA01();

        /// <summary>
        /// Set only in GridView1RowUpdating; a new page instance serves each request, so these
        /// fields carry nothing between requests.
        /// </summary>
        DateTime dStart = new DateTime();
        DateTime dEnd = new DateTime();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (((GARTATRO.Model.Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((GARTATRO.Model.Mg)Session["mg"]);

            // Runs on every request, postbacks included, with the module name 问卷 and the manager's
            // login and rank.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            if (Page.IsPostBack == false)
            {
                #region 正版查询
                string join1 = "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre";
                // StaffNumA from OA01BLL must equal join1; on a mismatch an alert is registered
                // and Server.Transfer moves to /share/quit.htm, which ends the request, so
                // ViewYear does not run.
                if (OA01BLL.OA01yrfjkyrddeyg59().StaffNumA != join1)
                {
                    //验证错误，跳转
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer(@"/share/quit.htm");
                }
                #endregion

                // Only on the first request, since ViewYear appends years to ddlYear without
                // clearing it.
                ViewYear();
            }
        }

        private void ViewYear()
        {
            if (((GARTATRO.Model.Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((GARTATRO.Model.Mg)Session["mg"]);

            // The manager id is chosen the same way as in ViewTitle, so the years offered and the
            // titles listed under them come from the same filter.
            string strMgId = "";
            if (!mg.MgRank.Equals("超级管理员", StringComparison.Ordinal))
            {
                strMgId = mg.MgId;
            }

            dsinfo = titleBLL.SelectTitleYear(strMgId);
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
                // The row's previous background is kept in the page-wide script variable c and put
                // back on mouseout; only data rows get these handlers, not the header or footer.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 问卷列表
        /// </summary>
        private void ViewTitle()
        {
            if (((GARTATRO.Model.Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((GARTATRO.Model.Mg)Session["mg"]);

            // As with the year list, only the rank 超级管理员 passes an empty manager id; any other
            // rank filters the list by its own id.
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

            // The bulk delete button is shown only when the bound year has at least one row.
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
            // The four labels are looked up by id in the chosen row and are used below as title,
            // start, state and range.
            System.Web.UI.WebControls.Label LbTitle = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label1");
            System.Web.UI.WebControls.Label LbStart = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label3");
            System.Web.UI.WebControls.Label LbState = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label5");
            System.Web.UI.WebControls.Label LbRange = (System.Web.UI.WebControls.Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label4");

            // Range and title are URL-encoded because they go into the query string; the id from
            // the hidden Cells[1] is appended as rendered.
            var queryRange = Server.UrlEncode(LbRange.Text);
            var queryTitle = Server.UrlEncode(LbTitle.Text);

            // A start that parses and lies before DateTime.Now sends the user to LProjectView.aspx
            // whatever the state; a start that fails to parse gives an alert and no navigation. An
            // empty start skips this test.
            if (!string.IsNullOrWhiteSpace(LbStart.Text))
            {
                try
                {
                    if (Convert.ToDateTime(LbStart.Text.Trim(), mg.Cu()) < DateTime.Now)
                    {
                        Response.Redirect("LProjectView.aspx?" +
                                          "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                          "&range=" + queryRange +
                                          "&title=" + queryTitle);
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('问卷起止日期格式有误。')</script>");
                    return;
                }
            }

            // For a title that has not started, or has no start, the state label decides: 关闭 opens
            // LProject.aspx, any other text opens LProjectView.aspx.
            if (LbState.Text == "关闭")
            {
                Response.Redirect("LProject.aspx?" +
                                  "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                  "&range=" + queryRange +
                                  "&title=" + queryTitle);
            }
            else
            {
                Response.Redirect("LProjectView.aspx?" +
                                  "dcid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text +
                                  "&range=" + queryRange +
                                  "&title=" + queryTitle);
            }
        }

        /// <summary>
        /// 删除选定问卷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Rows are handled in order and the loop stops at the first DelTitle error, so titles
            // in earlier checked rows stay deleted and later ones are untouched.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                System.Web.UI.WebControls.CheckBox cbox = (System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1");

                if (cbox.Checked)
                {
                    // DelDir is called before DelTitle for the same id, and its result is not
                    // checked.
                    DcClass1.DelDir(GridView1.Rows[i].Cells[1].Text.Trim());

                    trinfo = titleBLL.DelTitle(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }

            // Rebinding drops the deleted rows and resets btDelAll visibility.
            ViewTitle();
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox state is copied to CheckBox1 in every data row of the current
            // grid.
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
            // Rebinding with EditIndex set renders this row with its edit template, so date1,
            // eddlH1 and the other controls below exist only after ViewTitle returns.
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
                    // The stored start is split for the dropdowns: a time of 14:05 formats as
                    // 1405, giving hour 14 and minute 05, and the box keeps only the yyyy-MM-dd
                    // date. Setting a DropDownList's Text selects the item with that value and
                    // throws when none matches, so the lists need two-digit values; any exception
                    // is swallowed and leaves the box as it was.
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
                    // The end value goes through the same split into eddlH2, eddlM2 and date2.
                    string date2 = Convert.ToDateTime(eDate2.Text.Trim(), mg.Cu()).ToString("HHmm", mg.Cu());
                    eH2.Text = date2.Substring(0, 2);
                    eM2.Text = date2.Substring(2, 2);
                    eDate2.Text = Convert.ToDateTime(eDate2.Text.Trim(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu());
                }
                catch { }
            }




            System.Web.UI.WebControls.ListBox lbRange = (System.Web.UI.WebControls.ListBox)GridView1.Rows[e.NewEditIndex].FindControl("lbRange");

            // Only DataTextField is set, so each department item's value equals its text;
            // GridView1RowUpdating compares these values with the stored names.
            lbRange.DataSource = departBLL.SelectDepartment();
            lbRange.DataTextField = "department";
            lbRange.DataBind();

            // Inserting 所有机构 and then 公开调查 at 0 leaves 公开调查 at index 0, 所有机构 at 1 and departments
            // from 2; GridView1RowUpdating depends on these positions.
            lbRange.Items.Insert(0, "所有机构");
            lbRange.Items.Insert(0, "公开调查");

            // The stored range is one string joined with 、; each part that matches an item's text
            // is preselected, e.g. A、B selects A and B, and parts with no matching item are
            // ignored.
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
            // Item 0 of erblState stands for 开启; any other label text selects item 1.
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
            // An EditIndex of -1 leaves edit mode, and the rebind restores the read-only
            // templates.
            GridView1.EditIndex = -1;
            ViewTitle();
        }

        protected void DdlYearSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTitle();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 1 holds the title id; it is hidden from view, and the select, delete and update
            // handlers read it from Cells[1].Text.
            e.Row.Cells[1].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: with 7 cells each gets
            // 14%.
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

            // Both values start at the current time and are replaced only when both date boxes are
            // filled and parse; otherwise the handler alerts and returns before any write.
            dStart = DateTime.Now;
            dEnd = DateTime.Now;

            if (!string.IsNullOrWhiteSpace(eDate1.Text) && !string.IsNullOrWhiteSpace(eDate2.Text))
            {
                try
                {
                    // The date box text is joined with the selected hour and minute, so hour 08
                    // and minute 30 give that date at 08:30:00. An end equal to the start passes;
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

            // SelectedIndex is the lowest selected index, or -1 when nothing is selected. Given
            // the order set in RowEditing, 0 means 公开调查 was picked, 1 means 所有机构 was picked
            // without 公开调查, and anything higher means only departments.
            if (lbRange.SelectedIndex == -1)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择调查范围。')</script>");
                return;
            }

            // 公开调查 wins over any other selection. When the stored label already reads 公开调查 nothing
            // is written; otherwise the one-argument DelRange runs for the id and then the single
            // value is added.
            if (lbRange.SelectedIndex == 0)
            {
                if (!LbRange.Text.Equals("公开调查", StringComparison.Ordinal))
                {
                    trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text);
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
            else if (lbRange.SelectedIndex == 1)
            {
                // Same steps for 所有机构, reached only when 公开调查 is not selected.
                if (!LbRange.Text.Equals("所有机构", StringComparison.Ordinal))
                {
                    trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text);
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
            else
            {
                // departS1 is the stored list; selected departments missing from it are added one
                // by one, and every selected value is collected into departStr, each followed by
                // |.
                string[] departS1 = LbRange.Text.Split('、');//(、);
                var departStr = new StringBuilder();
                for (int i = 2; i < lbRange.Items.Count; i++)
                {
                    if (lbRange.Items[i].Selected)
                    {
                        if (!departS1.Contains(lbRange.Items[i].Value))
                        {
                            trinfo = rangeBLL.AddRange(GridView1.Rows[e.RowIndex].Cells[1].Text, lbRange.Items[i].Value);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                                return;
                            }
                        }
                        departStr.Append(lbRange.Items[i].Value + "|");
                    }
                }

                // Stored names not among the selected ones are deleted by value. With stored A、B
                // and B, C selected, C is added above and A is deleted here; a stored 公开调查 or 所有机构
                // is deleted the same way. The trailing | leaves an empty entry, which matches an
                // empty stored label, so nothing is deleted for it.
                string[] departS2 = departStr.ToString().Split('|');
                for (int i = 0; i < departS1.Length; i++)
                {
                    if (!departS2.Contains(departS1[i]))
                    {
                        trinfo = rangeBLL.DelRange(GridView1.Rows[e.RowIndex].Cells[1].Text, departS1[i]);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                            return;
                        }
                    }
                }
            }

            // Any selection other than 关闭 is saved as 开启.
            string sbl = "开启";
            if (((System.Web.UI.WebControls.RadioButtonList)GridView1.Rows[e.RowIndex].FindControl("erblState")).SelectedValue == "关闭")
            {
                sbl = "关闭";
            }
            // Range rows are already written when this runs, so a failure here leaves the new
            // range beside the old title fields. The title is trimmed; the remarks are saved as
            // typed.
            trinfo = titleBLL.EditTitle(eTbTitle.Text.Trim(), eTbRemarks.Text, dStart, dEnd, sbl, GridView1.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            // Leaves edit mode and rebinds so the saved values show in the read-only row.
            GridView1.EditIndex = -1;
            ViewTitle();
        }
    }
}
