/*
 * Shows the allocation lines of one quota project, named by the iouid query value, and lets the
 * user edit, delete, bulk-delete and print them. On first load Page_Load checks the session and
 * permission, then reads the project header and totals through ShowQutaInfo, which also rebuilds
 * the agency filter through ShowAgency. It then binds the grid with Show and fills the four
 * category lists. Show reads DdlAgency's selection, so ShowQutaInfo has to run before it. A grid
 * row command loads one line into an edit panel whose labels (LbId, LbMoney) BtEditClick and
 * BtDelClick read back later, and Back refreshes totals and grid after a change.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class QuotaContent : System.Web.UI.Page
    {
        /// <summary>
        /// Used only in Page_Load, to fill the four category drop-down lists.
        /// </summary>
        private readonly ZbClass ZbC = new ZbClass();

        /// <summary>
        /// Every quota read and write on this page goes through this object: project header, used
        /// sum, agency list, lines, update and delete.
        /// </summary>
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();

        /// <summary>
        /// Shared result holder that each read overwrites; every caller checks StrException before
        /// touching Ds.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        /// <summary>
        /// Holds the result of the last update or delete; a non-null StrException marks a failure.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        /// <summary>
        /// Reassigned from the session on every request in Page_Load, so the handlers that run
        /// later (BtEditClick, GridView1RowCreated) can use it.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        /// <summary>
        /// Counts zb_quotause rows that reference a line; a nonzero count blocks deletion.
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // This check sits outside the IsPostBack test, so it runs on postbacks too.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Without the named staff permission, the script alerts and sends the browser to the
            // desk page.
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                // Ends the response here so that no project data is loaded or rendered.
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                // With iouid missing or blank nothing is loaded, and the page stays empty.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    // The label keeps the project id across postbacks, and every later read,
                    // update and redirect takes it from LbIouId.Text.
                    LbIouId.Text = Server.HtmlEncode(Request.QueryString["iouid"]);
                    // Must come before Show, because Show reads the agency filter that
                    // ShowQutaInfo rebuilds.
                    ShowQutaInfo();
                    Show();
                    ZbC.ShowDisbursetype(DdlDsburseType);
                    ZbC.ShowEconomicCategory(DdlEconomicCategory);
                    ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
                    ZbC.ShowFundCategory(DdlFundCategory);
                    // Removes the first item each filler put into its list, so the edit panel's
                    // lists start on a later entry.
                    DdlDsburseType.Items.RemoveAt(0);
                    DdlEconomicCategory.Items.RemoveAt(0);
                    DdlFunctionalCategory.Items.RemoveAt(0);
                    DdlFundCategory.Items.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Loads the project header and computes the used and remaining totals, writing the same
        /// values to the summary labels and to the *Edit labels in the edit panel.
        /// </summary>
        private void ShowQutaInfo()
        {
            dsinfo = ZBQuotaBLL.SelectProjectIouId(LbIouId.Text);
            // On a read error only the alert is registered; labels and the agency filter keep
            // their previous content.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first row of the result is used.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                LbYears.Text = dsinfo.Ds.Tables[0].Rows[0]["years"].ToString();
                LbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbSum.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                LbTitleEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbSumEdit.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                // Used is the sum of the project's lines; remaining is project money minus used.
                // For example, money 1000 with QuotaSum 350 gives used 350 and remaining 650.
                decimal d = ZBQuotaBLL.QuotaSum(LbIouId.Text);
                LbUsed.Text = d.ToString();
                LbRemain.Text = (Convert.ToDecimal(LbSum.Text) - d).ToString();
                LbUsedEdit.Text = LbUsed.Text;
                LbRemainEdit.Text = LbRemain.Text;
                // Called on every refresh, so after Back the filter is reset to its first entry.
                ShowAgency();
            }
        }

        /// <summary>
        /// Rebuilds the agency filter from the agencies that have lines in this project, headed by
        /// a catch-all entry.
        /// </summary>
        private void ShowAgency()
        {
            dsinfo = ZBQuotaBLL.SelectDisAgency(LbIouId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            // Add(string) makes this entry's Value the same text, and Show passes that text to
            // ZBQuotaBLL.Select when the entry is selected.
            DdlAgency.Items.Add("所有");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Shown only when some agency has lines; otherwise the catch-all stays as the
                // only, hidden entry, so Show still has a selection.
                DdlAgency.Visible = true;
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Value is the agency code; the text joins code and name with a space, so code
                    // 001 and name A give "001 A".
                    ListItem item = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["agency"].ToString()
                    };
                    DdlAgency.Items.Add(item);
                }
            }
            else
            {
                DdlAgency.Visible = false;
            }
        }

        /// <summary>
        /// Binds the grid to the project's lines filtered by the selected agency value.
        /// </summary>
        private void Show()
        {
            GridView1.DataSource = ZBQuotaBLL.Select(LbIouId.Text, DdlAgency.SelectedItem.Value);
            GridView1.DataBind();
            // The print, height and delete-all controls appear only when at least one row is
            // bound.
            if (GridView1.Rows.Count > 0)
            {
                BtPrint.Visible = true;
                SpHeight.Visible = true;
                BtDelAll.Visible = true;
            }
            else
            {
                BtPrint.Visible = false;
                SpHeight.Visible = false;
                BtDelAll.Visible = false;
            }
        }

        /// <summary>
        /// Rebinds the grid only; the totals are left unchanged.
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            Show();
        }

        /// <summary>
        /// Saves the edit panel to the line in LbId. The new amount may not exceed the remaining
        /// total plus the line's current amount, because that amount is freed by the edit. For
        /// example, remaining 650 and current 200 allow up to 850.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额不能为空。')</script>");
                return;
            }
            decimal d;
            try
            {
                // Parsed with mg.Cu(). Any exception here or in the cap computation lands in the
                // catch and shows the enter-a-number alert.
                d = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                decimal d2 = Convert.ToDecimal(LbRemain.Text) + Convert.ToDecimal(LbMoney.Text);
                if (d > d2)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('分配金额不能超过" + d2.ToString() + "元。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额栏请填入数字。')</script>");
                return;
            }
            // LbId was set by GridView1RowCommand, and the amount is sent as the string from
            // d.ToString().
            trinfo = ZBQuotaBLL.Update(LbId.Text, DdlDsburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, d.ToString(), TbNote.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                // On success Back clears the inputs, refreshes totals and grid, and closes the
                // panel.
                Back();
            }
        }

        /// <summary>
        /// Highlights data rows on hover. The original color is kept in the page-level script
        /// variable c and restored on mouse-out.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell's share comes from integer division, so 7 cells give 100 / 7 = 14, and the
            // row totals 98%.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // The key case differs from the iouid read in Page_Load; ASP.NET query-string lookups
            // ignore case.
            Response.Redirect("QuotaContentAdd.aspx?IouId=" + LbIouId.Text);
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            Back();
        }

        /// <summary>
        /// Shared ending of edit, cancel and single delete. It clears the inputs, reloads totals
        /// and the agency filter, rebinds the grid, and calls the client function btnclose on the
        /// next render.
        /// </summary>
        private void Back()
        {
            TbMoney.Text = string.Empty;
            TbNote.Text = string.Empty;
            ShowQutaInfo();
            Show();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        /// Handles the "xiugai" command. The argument becomes the line id in LbId, which
        /// BtEditClick and BtDelClick later read, and the line is loaded into the edit panel.
        /// </summary>
        protected void GridView1RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e != null && e.CommandName == "xiugai")
            {
                LbId.Text = e.CommandArgument.ToString();
                dsinfo = ZBQuotaBLL.SelectId(LbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Calls the client function doSubmit2 on render.
                    Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    LbAgency.Text = dsinfo.Ds.Tables[0].Rows[0]["agency"].ToString();
                    LbAgencyCode.Text = dsinfo.Ds.Tables[0].Rows[0]["agencycode"].ToString();
                    // Each category list moves to the line's code only when that code is among its
                    // items; otherwise it keeps its previous selection.
                    ListItem listItem = DdlFunctionalCategory.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["functionalcategorycode"].ToString());
                    if (listItem != null)
                    {
                        DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(listItem);
                    }
                    ListItem listItem2 = DdlEconomicCategory.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["economiccategorycode"].ToString());
                    if (listItem2 != null)
                    {
                        DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(listItem2);
                    }
                    ListItem listItem3 = DdlDsburseType.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["disbursetypecode"].ToString());
                    if (listItem3 != null)
                    {
                        DdlDsburseType.SelectedIndex = DdlDsburseType.Items.IndexOf(listItem3);
                    }
                    ListItem listItem4 = DdlFundCategory.Items.FindByValue(dsinfo.Ds.Tables[0].Rows[0]["fundcategorycode"].ToString());
                    if (listItem4 != null)
                    {
                        DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(listItem4);
                    }
                    TbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                    // LbMoney keeps the line's current amount, trimmed, as the addend for the cap
                    // in BtEditClick, separate from the editable TbMoney.
                    LbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString().Trim();
                    TbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["note"].ToString();
                    // The delete button is shown only when no zb_quotause row references this
                    // line.
                    if (LSPublicBLL.Rows("zb_quotause", "quotaid", LbId.Text) > 0)
                    {
                        btDel.Visible = false;
                    }
                    else
                    {
                        btDel.Visible = true;
                    }
                }
            }
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // Usage is counted again at click time. If any row references the line, the delete is
            // refused with an alert and the panel is left as it is.
            if (LSPublicBLL.Rows("zb_quotause", "quotaid", LbId.Text) == 0)
            {
                trinfo = ZBQuotaBLL.Del(LbId.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('指标已经使用，无法删除。')</script>");
                return;
            }
            // Reached only after a successful delete.
            Back();
        }

        /// <summary>
        /// Deletes each checked row that zb_quotause does not reference. Ids of used rows go into
        /// stringBuilder and ids of failed deletes into stringBuilder2, then one combined alert
        /// reports both.
        /// </summary>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // The id is read from the second cell's text, so Cells[1] must hold the line
                    // id.
                    if (LSPublicBLL.Rows("zb_quotause", "quotaid", GridView1.Rows[i].Cells[1].Text) == 0)
                    {
                        trinfo = ZBQuotaBLL.Del(GridView1.Rows[i].Cells[1].Text);
                        if (trinfo.StrException != null)
                        {
                            stringBuilder2.Append(GridView1.Rows[i].Cells[1].Text + "、");
                        }
                    }
                    else
                    {
                        stringBuilder.Append(GridView1.Rows[i].Cells[1].Text + "、");
                    }
                }
            }
            // The refresh waits until after the loop, because the loop indexes GridView1.Rows,
            // which Show rebinds.
            ShowQutaInfo();
            Show();
            string str = string.Empty;
            if (stringBuilder.Length > 0)
            {
                // Ids are joined with "、" and the trailing separator is trimmed, so ids 3 and 5
                // give "3、5".
                str = str + "序号" + stringBuilder.ToString().TrimEnd('、') + "指标已经使用，无法删除。";
            }
            if (stringBuilder2.Length > 0)
            {
                str = str + "序号" + stringBuilder2.ToString().TrimEnd('、') + "指标删除失败，请核查。";
            }
            if (str.Length > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + str + "')</script>");
            }
        }

        protected void BtUpdateClick(object sender, EventArgs e)
        {
            Response.Redirect("QuotaUpdate.aspx?IouId=" + LbIouId.Text);
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("Quota.aspx");
        }

        /// <summary>
        /// Builds a comma list of checked row ids from Cells[1], such as "3,5", and passes it with
        /// the TbHeight value to the print page. With nothing checked it alerts instead.
        /// </summary>
        protected void BtPrintClick(object sender, EventArgs e)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    stringBuilder.Append(GridView1.Rows[i].Cells[1].Text + ",");
                }
            }
            string text = stringBuilder.ToString().TrimEnd(',');
            if (stringBuilder.Length > 0)
            {
                Response.Redirect("/zb/show/quota/QuotaContentPrint.aspx?IdList=" + text + "&Height=" + TbHeight.Text.Trim());
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请勾选指标')</script>");
            }
        }

        /// <summary>
        /// Sets every row checkbox on the currently bound rows to the header checkbox's state.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
                return;
            }
            for (int j = 0; j < GridView1.Rows.Count; j++)
            {
                ((CheckBox)GridView1.Rows[j].FindControl("CheckBox1")).Checked = false;
            }
        }
    }
}
