/*
 * Lets a user who holds the "审核" role for any budget unit record quota spending against one of
 * that unit's quota projects. Every request, postbacks included, first checks the role and stops
 * with an alert if none is found. The first request fills the unit and year lists, then binds
 * today's spending grid, the project list and the total, used and remaining amounts, in that
 * order. Changing the unit repeats the same three steps. Adding or deleting a spending entry
 * writes through ZBQuota and then refreshes the amounts and the grid, and the grid's row events
 * total the listed amounts into the footer.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using ZB.BLL;

namespace Web.m.zb.use
{
    /// <summary>
    /// 指标使用
    /// </summary>
    public partial class QuotaUse : System.Web.UI.Page
    {
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();

        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// Running total of the amounts shown in GridView1. Each data row adds to it in
        /// GridView1RowDataBound, and the footer prints it. It starts at zero with each new page
        /// object, one per request.
        /// </summary>
        private Decimal DSum;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/m/Default.aspx");
            mg = (Mg)Session["mg"];
            // This runs before the IsPostBack check, so the role is checked again on every
            // postback.
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", mg.MgId);
            // A failed query is treated the same as having no role.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                // The script shows an alert and then navigates to /m/Main.aspx; Response.End stops
                // the rest of the page from running.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/m/Main.aspx'</script>");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                // Runs the same role query again, this time to fill the unit list with the units
                // that the role covers.
                ShowAgency(mg.MgId);

                // Only the current year is listed, except in January.
                DdlYears.Items.Add(DateTime.Now.Year.ToString());
                if (DateTime.Now.Month == 1)
                {
                    // In January the previous year is inserted at index 0, index 1 (the current
                    // year) stays selected, and TbYear is shown so that the previous year can be
                    // picked.
                    DdlYears.Items.Insert(0, DateTime.Now.AddYears(-1).Year.ToString());
                    DdlYears.Items[1].Selected = true;
                    TbYear.Visible = true;
                }
                else
                {
                    TbYear.Visible = false;
                }

                if (DdlAgency.Items.Count > 0)
                {
                    // These calls need DdlAgency to have a selected item, and Remain also needs
                    // DdlQuotaProject to have one.
                    ShowUsedToday();
                    ShowQuotaProject(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value);
                    if (DdlQuotaProject.Items.Count > 0) Remain();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/m/Main.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// 今日
        /// </summary>
        private void ShowUsedToday()
        {
            // Lists today's spending entries for the selected unit.
            dsinfo = ZBQuotaBLL.SelectTodayQuotaUse(DdlAgency.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // DataBind raises GridView1RowDataBound for every row, which fills DSum and then the
            // footer subtotal.
            GridView1.DataSource = dsinfo.Ds.Tables[0];
            GridView1.DataBind();

            // The title stays blank when the unit has no entries today.
            if (GridView1.Rows.Count > 0)
            {
                LbTitle.Text = DdlAgency.SelectedItem.Text + "今日指标使用列表：";
            }
            else
            {
                LbTitle.Text = string.Empty;
            }
        }

        /// <summary>
        /// 预算单位
        /// </summary>
        /// <param name="StaffId"></param>
        private void ShowAgency(string StaffId)
        {
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", StaffId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Clearing first keeps the list from repeating units when it is filled again.
            DdlAgency.Items.Clear();
            for (Int32 i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                // The value is the bare agency code that every query on the page uses; the text
                // adds the unit name for display.
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                };
                DdlAgency.Items.Add(li);
            }
        }

        /// <summary>
        /// 指标明细
        /// </summary>
        private void ShowQuotaProject(String Years, String Agency)
        {
            dsinfo = ZBQuotaBLL.SelectQuotaProject(Years, Agency);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // With no rows the project list is not cleared; only Panel1 is hidden and LbMessage is
            // shown.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DdlQuotaProject.Items.Clear();
                for (Int32 i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem
                    {
                        Text = dsinfo.Ds.Tables[0].Rows[i]["title"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["note"].ToString(),
                        Value = dsinfo.Ds.Tables[0].Rows[i]["years"].ToString() + "|" + dsinfo.Ds.Tables[0].Rows[i]["iouid"].ToString() + "|" + dsinfo.Ds.Tables[0].Rows[i]["id"].ToString()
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
        /// 剩余
        /// </summary>
        private void Remain()
        {
            string[] Values = DdlQuotaProject.SelectedItem.Value.Split(new Char[] { '|' });
            if (Values.Length != 3)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取错误。')</script>");
                return;
            }

            // Values[2] is the project id. The total minus the used sum gives the remainder: a
            // total of 1000 with 250.5 used shows 749.5.
            Decimal Sum = ZBQuotaBLL.Money(Values[2]);
            Decimal Sum2 = ZBQuotaBLL.QuotaUseSum(Values[2]);
            Decimal SumS = Sum - Sum2;

            // BtAddClick reads LbRemain.Text back as its upper limit, so these labels must be
            // current before an add.
            LbSum.Text = Sum.ToString();
            LbUsed.Text = Sum2.ToString();
            LbRemain.Text = SumS.ToString();
        }

        /// <summary>
        /// 分配
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (Mg)Session["mg"];

            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额不能为空。')</script>");
                return;
            }

            Decimal Money;
            try
            {
                // Both conversions sit inside the try, so a bad amount and an unreadable remaining
                // label both lead to the enter-a-number alert.
                Money = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                // An amount equal to the remaining sum is allowed: with 749.5 left, 749.5 passes
                // and 800 is refused.
                if (Money > Convert.ToDecimal(LbRemain.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('分配金额不能超过" + LbRemain.Text + "元。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额栏请填入数字。')</script>");
                return;
            }

            string[] Values = DdlQuotaProject.SelectedItem.Value.Split(new Char[] { '|' });
            if (Values.Length != 3)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取错误。')</script>");
                return;
            }

            // Values[0] becomes the year as an integer, Values[1] is the iouid and Values[2] the
            // project id; the user's id and name are stored with the entry.
            trinfo = ZBQuotaBLL.InsQuotaUse(DdlAgency.SelectedItem.Value, Convert.ToInt32(Values[0]), Values[1], Values[2], Money, TbNote.Text.Trim(), mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Refreshes the figures so that the next add is checked against the new remaining
            // amount.
            Remain();

            //重新读取
            if (LbRemain.Text.Trim() == "0")
            {
                ShowQuotaProject(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value);
                if (DdlQuotaProject.Items.Count > 0) Remain();
            }

            //非常重要，重新绑定今日数据列表
            ShowUsedToday();

            // Inputs are cleared only after a successful insert; every failure path above keeps
            // them.
            TbMoney.Text = string.Empty;
            TbNote.Text = string.Empty;
        }

        /// <summary>
        /// GridView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouse-over the row's own background is kept in the script variable c, and on
                // mouse-out it is restored.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                // Label4 in the template holds the row's amount.
                Label LbCost = (Label)e.Row.FindControl("Label4");
                DSum = DSum + Convert.ToDecimal(LbCost.Text);
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                // The footer row is bound after all data rows, so DSum already holds their sum at
                // this point.
                e.Row.Cells[0].Text = "小计";
                e.Row.Cells[1].Text = DSum.ToString() + "元";
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Called for every row type, header and footer included.
            e.Row.Style.Add("word-break", "overflow-wrap");
        }

        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // Same order as the first load, so the grid, project list and amounts all follow the
            // new unit.
            ShowUsedToday();
            ShowQuotaProject(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value);
            if (DdlQuotaProject.Items.Count > 0) Remain();
        }

        protected void DdlQuotaProjectSelectedIndexChanged(object sender, EventArgs e)
        {
            Remain();
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The text of the first cell identifies the entry to delete.
            ZBQuotaBLL.DelQuotaUse(GridView1.Rows[e.RowIndex].Cells[0].Text);

            //最重要点：重新绑定数据列表
            ShowUsedToday();

            // Reloads the project list and amounts so that they reflect the deletion.
            ShowQuotaProject(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value);
            Remain();
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
