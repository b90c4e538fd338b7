/*
 * Records supplementary payment progress for one application whose id arrives in the Iouid query
 * string. Page_Load checks the session user and tries three permission categories in turn to pick
 * a role code. On the first request it stores the id and role in labels, then fills the contract
 * title and price and binds the payment grid. The labels lbAppiouid, lbPrice, lbOtherPrice,
 * lbPayorder and lbState keep these values across postbacks, and the click handlers read them
 * back. showPrice must run before gvshow, because the remaining amount is worked out from lbPrice;
 * adding or deleting a payment writes through the pay BLL and then rebinds with gvshow.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement
{
    public partial class SupplementPay : System.Web.UI.Page
    {
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();

        /// <summary>
        /// Every query on the page overwrites this shared result object, and each caller checks
        /// strException before it touches ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        /// <summary>
        /// Replaced from the session on each request; mg.cu() supplies the culture used for every
        /// number and date conversion on the page.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so the cast below runs only
            // when a session user exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];

            // Categories are tried from broadest to narrowest, and the first one that returns any
            // row sets the role code. A query error at any step shows an alert and ends the
            // response.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

            string state;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                state = "cwgl";
            }
            else
            {
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    state = "cw";
                }
                else
                {
                    dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null)
                    {
                        Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        Response.End();
                    }

                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        state = "cg";
                    }
                    else
                    {
                        // No category matched, so the user is sent back to the list; the return
                        // means state is always assigned when the check below is reached.
                        Response.Write("<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        Response.End();
                        return;
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(state))
            {
                // The labels are filled only on the first request; on postbacks they keep their
                // values, which the handlers and gvshow read instead of the query string.
                if (!Page.IsPostBack)
                {
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                    {
                        lbState.Text = state;
                        // The id is HTML-encoded before it is stored, and that encoded text is
                        // later used as the query key and in redirect URLs.
                        lbAppiouid.Text = HttpUtility.HtmlEncode(Request.QueryString["Iouid"]);

                        showPrice();
                        gvshow();
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                        return;
                    }
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
        }

        //合同金额查询
        private void showPrice()
        {
            //  direction[0]        整合采购金额

            dsinfo = pmcheckBLL.selectpmcheck_iouid(lbAppiouid.Text);
            // Any row from the integrated check query takes priority. Only when it returns no rows
            // is the ordinary contract read, and if neither returns rows, the price and title
            // labels stay as they were.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The two sources use different price columns, finalprice here and price in the
                // contract fallback.
                lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["finalprice"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
            }
            else
            {
                //  direction[1]        普通采购金额

                dsinfo = contractBLL.selectContract(lbAppiouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbPrice.Text = dsinfo.ds.Tables[0].Rows[0]["price"].ToString();
                    lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                }
            }
        }

        //款项进度显示
        private void gvshow()
        {
            // Rebinds the grid and then derives the next payment order number and the remaining
            // amount from the bound rows.
            dsinfo = payBLL.selectPay(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // The next order is the row count plus one, so with three recorded payments the new
            // entry gets order 4.
            lbPayorder.Text = (GridView1.Rows.Count + 1).ToString(mg.cu());

            // This has to run after DataBind because it reads the amounts from the grid cells.
            showotherprice();
        }

        //剩余金额显示
        private void showotherprice()
        {
            // Starts from the contract price and subtracts each row's paid amount. For example, a
            // price of 10000 with rows of 3000 and 2500 leaves 4500, so the add table stays
            // visible. Once the payments reach 10000, the remainder is 0 and the table is hidden.
            double total = Convert.ToDouble(lbPrice.Text.Trim(), mg.cu());       //  合同金额

            //  剩余金额计算
            if (GridView1.Rows.Count > 0)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    // The fifth cell is read as the paid amount, so the grid's column order must
                    // keep that column there.
                    double thisprice = Convert.ToDouble(GridView1.Rows[i].Cells[4].Text.Trim(), mg.cu());       //  支付金额
                    total = total - thisprice;
                }
            }

            lbOtherPrice.Text = total.ToString(mg.cu());

            //  剩余金额为0时隐藏付款计划增加窗口
            if (total <= 0)
            {
                table_AddPay.Visible = false;
            }
            else
            {
                table_AddPay.Visible = true;
            }
        }

        //增加付款进度
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            // The session is checked again because a postback can arrive after the session has
            // expired.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];


            //  检查付款进度
            int payorder = 1;
            // The order comes from lbPayorder, which gvshow set to the row count plus one.
            if (!string.IsNullOrWhiteSpace(lbPayorder.Text))
            {
                payorder = Convert.ToInt16(lbPayorder.Text, mg.cu());
            }

            DateTime planPlanpay = DateTime.Now;
            try
            {
                // The date is parsed with the user's culture; a failure shows an alert and stops
                // before anything is written.
                planPlanpay = Convert.ToDateTime(tbplanPlanpay.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('日期格式不正确。')</script>");
                return;
            }

            double planMoney = 0;
            try
            {
                planMoney = Convert.ToDouble(tbplanMoney.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额格式不正确。')</script>");
                return;
            }

            // Zero or negative amounts are rejected, and so is any amount above the remainder
            // shown in lbOtherPrice.
            if (planMoney <= 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额必须大于0。')</script>");
                return;
            }

            //  金额检查
            if (planMoney > Convert.ToDouble(lbOtherPrice.Text, mg.cu()))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('付款金额太大。')</script>");
                return;
            }

            //  数值计算
            double planPay = Math.Round((Convert.ToDouble(lbPrice.Text, mg.cu()) - Convert.ToDouble(lbOtherPrice.Text, mg.cu()) + planMoney) * 100 / Convert.ToDouble(lbPrice.Text, mg.cu()), 2);


            //  检查领导审批单所属机构
            string department = "";

            // planPay is the cumulative percentage of the contract paid once this entry is added,
            // rounded to two places. For example, a price of 10000, a remainder of 4500 and an
            // amount of 1500 give (10000 - 4500 + 1500) * 100 / 10000 = 70. The application record
            // is then read for its department and funds.
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            //  检查经费分类
            string payfunds = "常规支付";

            // With no application row, the department stays empty and the funds keep the default;
            // with a row whose department is blank, the add is aborted.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["department"].ToString()))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('所属机构查询异常')</script>");
                    return;
                }
                else
                {
                    department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();

                    //  经费分类检查
                    if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["funds"].ToString()))
                    {
                        payfunds = dsinfo.ds.Tables[0].Rows[0]["funds"].ToString();
                    }
                }
            }

            // The same date, amount and percentage are passed in both argument groups, together
            // with the fixed operation label and the current user's id and name.
            trinfo = payBLL.insPay(lbAppiouid.Text, lbTitle.Text, department, payfunds, payorder, planPlanpay, planMoney, planPay,
                planPlanpay, planMoney, planPay, tbDocId.Text.Trim(), tbPayNote.Text.Trim(), "补录编辑", mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Rebinding refreshes the order number, the remainder and the visibility of the add
            // table for the next entry.
            gvshow();
        }

        protected void btAddNotice0_Click(object sender, EventArgs e)
        {
            // Returns to the view page that matches the role saved at load time; any other value
            // in lbState leaves the user on this page.
            switch (lbState.Text)
            {
                case "cg":
                    Response.Redirect("SupplementView.aspx?Iouid=" + lbAppiouid.Text);
                    break;
                case "cw":
                    Response.Redirect("SupplementCheckView.aspx?Iouid=" + lbAppiouid.Text);
                    break;
                case "cwgl":
                    Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + lbAppiouid.Text);
                    break;
            }
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (e != null)
            {
                // The first cell's text is passed to delPay as the payment key, so the first grid
                // column must hold that identifier.
                trinfo = payBLL.delPay(GridView1.Rows[e.RowIndex].Cells[0].Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }

            // The grid is rebound whenever the handler gets this far, so the order number and
            // remainder reflect the deletion.
            gvshow();
        }
    }
}
