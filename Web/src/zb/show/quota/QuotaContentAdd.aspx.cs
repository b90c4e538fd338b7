/*
 * Adds allocation lines to one quota project named by the iouid query value. The first load checks
 * the session and permission, shows the project header and totals, fills the agency list from all
 * agencies, and fills the four category lists; postbacks reload none of these. BtAddClick checks
 * the session and permission again, caps the amount by the remaining total in LbRemain, and
 * inserts a line. It then refreshes used and remaining through GetRemain, so the next add is
 * capped by the new remainder.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class QuotaContentAdd : System.Web.UI.Page
    {
        private readonly ZbClass ZbC = new ZbClass();

        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();

        /// <summary>
        /// Supplies the full agency list, not only the agencies that already have lines.
        /// </summary>
        private readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();

        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        /// <summary>
        /// Assigned only on first load and in BtAddClick, so on other postbacks it is still the
        /// default instance.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            // All checks and loading happen on first load only; BtAddClick repeats the session and
            // permission checks because mg is not restored on postbacks.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    // Returns before loading anything, so the page renders empty while the script
                    // redirects.
                    return;
                }
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    LbIouId.Text = Server.HtmlEncode(Request.QueryString["iouid"]);
                    ShowQutaInfo();
                    ShowAgency();
                    ZbC.ShowDisbursetype(DdlDisburseType);
                    ZbC.ShowEconomicCategory(DdlEconomicCategory);
                    ZbC.ShowFunctionalCategory(DdlFunctionalCategory);
                    ZbC.ShowFundCategory(DdlFundCategory);
                    // Removes the first item each filler put into its list.
                    DdlDisburseType.Items.RemoveAt(0);
                    DdlEconomicCategory.Items.RemoveAt(0);
                    DdlFunctionalCategory.Items.RemoveAt(0);
                    DdlFundCategory.Items.RemoveAt(0);
                }
            }
        }

        private void ShowQutaInfo()
        {
            dsinfo = ZBQuotaBLL.SelectProjectIouId(LbIouId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                LbYears.Text = dsinfo.Ds.Tables[0].Rows[0]["years"].ToString();
                LbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbSum.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                GetRemain();
            }
        }

        /// <summary>
        /// Used is the sum from QuotaSum, and remaining is LbSum minus used, for example 1000 − 350
        /// = 650. Called again after each insert to keep the cap current.
        /// </summary>
        private void GetRemain()
        {
            decimal d = ZBQuotaBLL.QuotaSum(LbIouId.Text);
            LbUsed.Text = d.ToString();
            LbRemain.Text = (Convert.ToDecimal(LbSum.Text) - d).ToString();
        }

        private void ShowAgency()
        {
            dsinfo = ZBAgencyBLL.SelectAgency();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            // Value is the agency code; the text is the code and name joined by a space.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem item = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[i]["code"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                };
                DdlAgency.Items.Add(item);
            }
            // With no agencies the browser is sent to the agency setup page, because an insert
            // needs a selected agency.
            if (DdlAgency.Items.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先添加预算单位。');window.location.href='/zb/show/set/Agency.aspx'</script>");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额不能为空。')</script>");
                return;
            }
            decimal d;
            try
            {
                // Parsing or cap errors both land in the catch and show the enter-a-number alert.
                d = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                // The cap is the remaining total alone; editing on QuotaContent also adds back the
                // line's current amount.
                if (d > Convert.ToDecimal(LbRemain.Text))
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
            // The year comes from LbYears through Convert.ToInt32, so that label must hold a whole
            // number.
            trinfo = ZBQuotaBLL.InsQuota(Convert.ToInt32(LbYears.Text), LbIouId.Text, DdlAgency.SelectedItem.Value, d, DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value, DdlFundCategory.SelectedItem.Value, TbNote.Text.Trim(), mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Success is judged by SuccessRows; when it is zero and there is no exception, the
            // page is left unchanged.
            if (trinfo.SuccessRows > 0)
            {
                LbMessage.Text = "预算单位：" + DdlAgency.SelectedItem.Text + "，指标金额：" + TbMoney.Text.Trim() + "元，增加成功。";
                // Refreshes the remaining total before the inputs are cleared, so the next add is
                // checked against the new value.
                GetRemain();
                TbMoney.Text = string.Empty;
                TbNote.Text = string.Empty;
            }
        }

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
            // Integer division, so 6 cells give 16% each.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            // Returns to the project's line list using the stored project id.
            Response.Redirect("QuotaContent.aspx?IouId=" + LbIouId.Text);
        }
    }
}
