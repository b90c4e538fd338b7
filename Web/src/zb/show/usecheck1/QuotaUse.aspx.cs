/*
 * Records money used against a quota project for an agency the signed-in staff member may review,
 * and shows the uses entered today. On every request Page_Load repeats the rights check. Only the
 * first load fills the year list, the agency list, today's usage grid, the project list and the
 * remaining amount. Each project item's Value packs three parts separated by "|". Remain and
 * BtAddClick split that Value, and Remain writes LbRemain, which BtAddClick later uses as the
 * upper limit for a new amount. Adding or deleting a use refreshes the grid, the project list and
 * the remaining figures, in that order.
 */
using System;
using GARTATRO.Model;

// ReSharper disable RedundantBaseQualifier
// ReSharper disable once CheckNamespace
// ReSharper disable SwitchStatementMissingSomeCases

namespace Web.zb.show.usecheck1
{
    public partial class QuotaUse : System.Web.UI.Page
    {
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// Sum of cell 3 over the bound data rows, written to the grid footer. It starts at zero on
        /// each request.
        /// </summary>
        private decimal DSum;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            if (Session["mg"] != null) mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", mg.MgId);
            // A failed query or an empty agency list ends the request with an alert and a redirect
            // to the desk page. This happens on postbacks too, because the check comes before the
            // IsPostBack return.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
            }
            if (Page.IsPostBack) return;

            // Only warns: an alert is shown when ZBQuotaBLL.Exist reports items with status "不通过"
            // for this staff member, and loading continues.
            if (ZBQuotaBLL.Exist(mg.MgId, "不通过"))
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您有复审未通过的资金指标事项，请及时处理。')</script>");

            ShowAgency(mg.MgId);
            DdlYears.Items.Add(DateTime.Now.Year.ToString());
            // In January the previous year is inserted at index 0 and the current year, now at
            // index 1, stays selected. The year picker is shown only in that month.
            if (DateTime.Now.Month == 1)
            {
                DdlYears.Items.Insert(0, DateTime.Now.AddYears(-1).Year.ToString());
                DdlYears.Items[1].Selected = true;
                DivYears.Visible = true;
            }
            else
            {
                DivYears.Visible = false;
            }

            if (DdlAgency.Items.Count > 0)
            {
                ShowUsedToday();
                ShowQuotaProject(DdlYears.SelectedItem.Value,DdlAgency.SelectedItem.Value);
                if (DdlQuotaProject.Items.Count > 0) Remain();
            }
            else
            {
                // Reached when ShowAgency's own query fails or returns no agencies, so the list
                // stays empty.
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
            }
        }

        private void ShowUsedToday()
        {
            dsinfo = ZBQuotaBLL.SelectTodayQuotaUse(DdlAgency.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                DivTitle.Visible = true;
            }
            else
            {
                DivTitle.Visible = false;
            }
        }


        private void ShowAgency(string StaffId)
        {
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", StaffId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                var li = new System.Web.UI.WebControls.ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"] + " " + dsinfo.Ds.Tables[0].Rows[i]["name"]
                };
                DdlAgency.Items.Add(li);
            }
        }

        /// <summary>
        /// Fills the project list for a year and an agency. Its Value is "years|iouid|id", and the
        /// Text joins iouid, title and note. Items are replaced only when at least one row comes
        /// back. With none, Panel1 is hidden and LbMessage is shown.
        /// </summary>
        private void ShowQuotaProject(string Years, string Agency)
        {
            dsinfo = ZBQuotaBLL.SelectQuotaProject(Years, Agency);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DdlQuotaProject.Items.Clear();
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    var li = new System.Web.UI.WebControls.ListItem
                    {
                        Text = dsinfo.Ds.Tables[0].Rows[i]["iouid"] + " " + dsinfo.Ds.Tables[0].Rows[i]["title"] + " " + dsinfo.Ds.Tables[0].Rows[i]["note"],
                        Value = dsinfo.Ds.Tables[0].Rows[i]["years"] + "|" + dsinfo.Ds.Tables[0].Rows[i]["iouid"] + "|" + dsinfo.Ds.Tables[0].Rows[i]["id"]
                    };
                    DdlQuotaProject.Items.Add(li);
                }
                Panel1.Visible = true;
                LbMessage.Visible = false;
            }
            else
            {
                Panel1.Visible = false;
                LbMessage.Visible = true;
            }
        }

        /// <summary>
        /// Shows the total, used and remaining amounts for the selected project id, which is the
        /// third part of the Value. For example, Money 1000 and QuotaUseSum 250 give a remaining
        /// amount of 750. A Value that does not split into exactly three parts shows an alert and
        /// leaves the labels unchanged.
        /// </summary>
        private void Remain()
        {
            var str = DdlQuotaProject.SelectedItem.Value.Split('|');
            if (str.Length != 3)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('数据读取错误。')</script>");
                return;
            }
            var sum = ZBQuotaBLL.Money(str[2]);
            var used = ZBQuotaBLL.QuotaUseSum(str[2]);
            var logo = sum - used;
            LbSum.Text = sum.ToString();
            LbUsed.Text = used.ToString();
            LbRemain.Text = logo.ToString();
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            if (Session["mg"] != null) mg = (GARTATRO.Model.Mg)Session["mg"];

            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('金额不能为空。')</script>");
                return;
            }
            decimal mon;
            try
            {
                mon = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                // The remaining amount comes from LbRemain as set by the last Remain call. With
                // 750 remaining, 800 is rejected and 750 is accepted. If either value fails to
                // parse, the catch below shows the "enter a number" alert.
                if (mon > Convert.ToDecimal(LbRemain.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('分配金额不能超过" + LbRemain.Text + "元。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('金额栏请填入数字。')</script>");
                return;
            }

            var str = DdlQuotaProject.SelectedItem.Value.Split('|');
            if (str.Length != 3)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('数据读取错误。')</script>");
                return;
            }

            // str[0] (years) must parse as an integer. str[1] and str[2] are the iouid and the id,
            // and the staff member's id and name are stored with the use.
            trinfo = ZBQuotaBLL.InsQuotaUse(DdlAgency.SelectedItem.Value, Convert.ToInt32(str[0]), 
                str[1], str[2], mon, TbNote.Text.Trim(), mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
            else
            {
                Remain();
                // When the remaining text becomes exactly "0", the project list is reloaded.
                // Remain then runs for whichever item is selected after the reload.
                if (LbRemain.Text.Trim() == "0")
                {
                    ShowQuotaProject(DdlYears.SelectedItem.Value,DdlAgency.SelectedItem.Value);
                    if (DdlQuotaProject.Items.Count > 0) Remain();
                }
                
                ShowUsedToday();
                TbMoney.Text = string.Empty;
                TbNote.Text = string.Empty;
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                var lb = (System.Web.UI.WebControls.LinkButton) e.Row.FindControl("LbDel");
                // Rows whose status cell reads "复审通过" lose their delete link.
                // GridView1_RowDeleting repeats this check, because hiding the link alone does not
                // block a delete request.
                if (string.Equals(e.Row.Cells[5].Text, "复审通过",System.StringComparison.Ordinal))
                {
                    lb.Visible = false;
                }
                else
                {
                    lb.Visible = true;
                }
                
                DSum = DSum + Convert.ToDecimal(e.Row.Cells[3].Text);
            }
            else
            {
                if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Footer)
                {
                    e.Row.Cells[1].Text = "小计";
                    e.Row.Cells[3].Text = DSum.ToString();
                }
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            e.Row.Cells[0].Visible = false;

            // Integer division over every cell, including hidden cell 0. For example, 6 cells give
            // 16% each.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            ShowUsedToday();
            ShowQuotaProject(DdlYears.SelectedItem.Value,DdlAgency.SelectedItem.Value);
            if (DdlQuotaProject.Items.Count > 0) Remain();
        }


        protected void DdlQuotaProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            Remain();
        }

        protected void GridView1_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Cancels the delete for an out-of-range row index or an approved row. Otherwise it
            // deletes the use by the id in cell 0 and then refreshes today's grid, the project
            // list and the remaining amount, in that order.
            if (e.RowIndex < 0 || e.RowIndex >= GridView1.Rows.Count ||
                string.Equals(GridView1.Rows[e.RowIndex].Cells[5].Text, "复审通过", System.StringComparison.Ordinal))
            {
                e.Cancel = true;
                return;
            }
            ZBQuotaBLL.DelQuotaUse(GridView1.Rows[e.RowIndex].Cells[0].Text);
            ShowUsedToday();
            ShowQuotaProject(DdlYears.SelectedItem.Value,DdlAgency.SelectedItem.Value);
            if (DdlQuotaProject.Items.Count > 0) Remain();
        }
    }
}
