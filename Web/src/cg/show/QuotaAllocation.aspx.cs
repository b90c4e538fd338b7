/*
 * Lets a user with "财务管理" permission pick a planned payment and allocate quota against it. The
 * allocation is stored as a quota record with the negated amount. Page_Load checks the session and
 * permission, fills the department list, lists the payments and shows the quota balance. Selecting
 * a payment copies its grid cells into the plPay panel and loads that item's pay history, its
 * price and the remaining price. btUp_Click checks permission again, inserts the allocation, then
 * reloads the list and the balance.
 */
using System;
using Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{
    public partial class QuotaAllocation : System.Web.UI.Page
    {
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        private CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();

        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();

        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        private lspublic lspub = new lspublic();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Upper date bound for the payment query. viewPayList sets it on each call, but keeps this
        /// far-future default when ddlDate holds none of the listed options.
        /// </summary>
        DateTime planpaydate = System.Convert.ToDateTime("9999-12-01");
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so without a session user the
            // cast below is never reached.
            if (Session["mg"] == null) 
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Each returned row grants one managedepartment for the "财务管理" category, so an empty
            // table means the user has no permission at all.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Only the first request fills the dropdown; on postbacks its items come back from
                // view state, which keeps the user's choice.
                if (!this.Page.IsPostBack)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // A "所有" row means every department is managed. The list is cleared,
                        // rebuilt from the full department table and ends with "所有", and the loop
                        // stops. The break matters because dsinfo now holds department rows, not
                        // permission rows.
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString().Equals("所有"))
                        {
                            ddlDepartment.Items.Clear();
                            dsinfo = departBLL.selectdepartment();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();
                            
                            ddlDepartment.Items.Add("所有");
                            break;
                        }
                        // With no "所有" row yet, the managed departments are added one by one in
                        // row order.
                        ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                    }
                    viewPayList();
                    LbBalance.Text = CGQuotaBLL.DBalance().ToString();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }
        private void viewPayList()
        {
            // A date typed into tbDate wins over the ddlDate choice. If it cannot be parsed, the
            // bound becomes 9999-12-31, which leaves the list unlimited.
            if (!string.IsNullOrWhiteSpace(tbDate.Text))
            {
                try
                {
                    planpaydate = System.Convert.ToDateTime(tbDate.Text.Trim());
                }
                catch
                {
                    planpaydate = System.Convert.ToDateTime("9999-12-31");
                }
            }
            else
            {
                // Each option counts forward from the current time. For example, "三个月内" gives now
                // plus three months as the cutoff passed to selectPay.
                switch (ddlDate.Text)
                {
                    case "一个月内":
                        planpaydate = System.DateTime.Now.AddMonths(1);
                        break;
                    case "三个月内":
                        planpaydate = System.DateTime.Now.AddMonths(3);
                        break;
                    case "半年内":
                        planpaydate = System.DateTime.Now.AddMonths(6);
                        break;
                    case "一年内":
                        planpaydate = System.DateTime.Now.AddMonths(12);
                        break;
                    case "所有":
                        planpaydate = System.Convert.ToDateTime("9999-12-01");
                        break;

                }
            }
            dsinfo = payBLL.selectPay("计划", planpaydate, ddlDepartment.Text);
            // On a query error the text is alerted and the grid is not rebound, so it keeps
            // whatever it showed before.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // An empty result still falls through to the bind below, which clears the grid, and
            // lbMessage explains why it is empty.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "没有待付款项目。";
            }
            else
            {
                lbMessage.Text = "";
            }
            gvPayList.DataSource = dsinfo.ds;
            gvPayList.DataBind();
           
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            viewPayList();
        }

        /// <summary>
        /// Copies the chosen row into the panel by column position. Cell 0 is the department, 1
        /// goes to lbConId, 2 is the title and 4 is the amount, used for both the label and the
        /// editable box. Cell 8 holds the hidden id read by btUp_Click. Reordering the grid's
        /// columns would silently break these indexes.
        /// </summary>
        protected void gvPayList_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbDepartment.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[0].Text;
            lbConId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbTiTle.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[2].Text;
            LbId.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[8].Text;
            LbMoney.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[4].Text;
            TbMoney.Text = gvPayList.Rows[e.NewSelectedIndex].Cells[4].Text;
            gvshow(lbConId.Text);
             
        }

        protected void btUp_Click(object sender, EventArgs e)
        {
            // Permission is checked on the click as well as in Page_Load. Here a refusal only
            // registers a script alert and redirect instead of ending the response.
            if (Session["mg"] == null) 
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            double dbPrice =0;
            // The entered amount is stored negated, so typing 500 records -500. An empty box
            // inserts 0, and non-numeric text stops the click before anything is written.
            if (!string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                try
                {
                    dbPrice = -System.Convert.ToDouble(TbMoney.Text.Trim());

                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入数字')</script>");
                    return;
                }
            }
            // The record carries the labels filled on selection, the "已分配" state and the current
            // user as operator. It is this state that later lets quota.aspx reclaim the
            // allocation.
            trinfo=CGQuotaBLL.InsQuota(lbDepartment.Text, dbPrice, lbConId.Text, lbTiTle.Text, LbId.Text, "", "", "已分配", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // After a successful insert the panel closes, and both the payment list and the
            // balance are reloaded so they include the new record.
            TbMoney.Text = "";
            plPay.Visible = false;
            viewPayList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString();
        }

        /// <summary>
        /// Closes the panel and discards the typed amount without writing anything.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            TbMoney.Text = "";
            plPay.Visible = false;
        }
        /// <summary>
        /// Opens the panel and binds GridView1 to the pay records of the given id. showPrice must
        /// run before showotherprice, because showotherprice parses the lbPrice text that showPrice
        /// sets. On a query error both are skipped, so the price labels keep their old values.
        /// </summary>
        private void gvshow(string strAppId)
        {
            plPay.Visible = true;
            dsinfo = payBLL.selectPay(strAppId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            showPrice(strAppId);
            showotherprice();
        }
        /// <summary>
        /// Takes the price from the first pmcheck row's finalprice when one exists, and otherwise
        /// from the first contract row's price. With neither, lbPrice stays empty. Clearing it
        /// first stops a previous selection's price from lingering.
        /// </summary>
        private void showPrice(string strAppId)
        {
            CG.BLL.CG_Pmcheck cgPmcheckBLL = new CG.BLL.CG_Pmcheck();
            lbPrice.Text = "";
            dsinfo = cgPmcheckBLL.selectpmcheck_iouid(strAppId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                return;
            }
            dsinfo = contractBLL.selectContract(strAppId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                return;
            }
        }
        /// <summary>
        /// Remaining price is lbPrice minus column 7 of each GridView1 row, read from the top and
        /// stopping at the first row whose column 10 is "完成". Blank or non-numeric amounts count as
        /// 0. For example, a price of 1000 with rows 300, blank and 200 gives 500. A non-numeric
        /// price clears the label instead.
        /// </summary>
        private void showotherprice()
        {
            double dbPrice;
            if (!double.TryParse(lbPrice.Text.Trim(), out dbPrice))
            {
                lbOtherPrice.Text = "";
                return;
            }
            if (GridView1.Rows.Count > 0)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    if (GridView1.Rows[i].Cells[10].Text.Equals("完成"))
                    {
                        break;
                    }
                    double dbUseMoney = 0;
                    // An empty GridView cell renders as "&nbsp;", which only counts as whitespace
                    // after HtmlDecode.
                    if (!string.IsNullOrWhiteSpace(Server.HtmlDecode(GridView1.Rows[i].Cells[7].Text)))
                    {
                        try
                        {
                            dbUseMoney = System.Convert.ToDouble(GridView1.Rows[i].Cells[7].Text.Trim());
                        }
                        catch
                        {
                            dbUseMoney = 0;
                        }
                    } 
                       
                        
                    dbPrice = dbPrice - dbUseMoney;
                }
            }
            lbOtherPrice.Text = dbPrice.ToString();
        }

        /// <summary>
        /// Runs for every row, header included, so column index 6 is hidden in the whole quota
        /// grid.
        /// </summary>
        protected void GvQuota_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[6].Visible = false;
        }

        /// <summary>
        /// Column 8 is not rendered, yet gvPayList_SelectedIndexChanging still reads its text as
        /// the payment id.
        /// </summary>
        protected void gvPayList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[8].Visible = false;
        }
    }
}
