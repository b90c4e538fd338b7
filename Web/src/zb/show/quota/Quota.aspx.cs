/*
 * Runs the project list page for yearly fund quotas: it checks the session user and permission,
 * lists the chosen year's projects, and lets the user search, export, edit, delete or open a
 * project's allocations. GvShow loads the year's projects and caches the table in Session["dt1"],
 * which the search and Excel buttons then read and search overwrites. Choosing "xiugai" in a grid
 * row fills the edit form and the labels LbIouId and LbMoney, and BtEditClick and BtDelClick later
 * act on those labels. Both of them finish in Back, which clears the form, reloads the grid and
 * closes the dialog on the client.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class Quota : System.Web.UI.Page
    {
        private readonly ZbClass ZbC = new ZbClass();
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// dsinfo and trinfo hold the result of the latest business-layer call, and callers test
        /// StrException before using the data.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Page_Load replaces this with the session's object on every request, so handlers that run
        /// after it see the logged-in user's value.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so nothing below runs for a
            // request without a session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // A user without this named permission gets a client-side alert and redirect, and
            // Response.End stops the page before any data loads.
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
            }
            // On first load only, the cached table from an earlier visit is dropped, the year list
            // is filled and the grid is bound to the selected year.
            if (!Page.IsPostBack)
            {
                Session.Remove("dt1");
                ZbC.ShowYears(ddlYears);
                GvShow();
            }
        }

        /// <summary>
        /// Reloads the grid from the business layer for the year in ddlYears. An error string is
        /// shown as an alert and leaves the grid and the cache unchanged.
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = ZBQuotaBLL.SelectProjectYears(ddlYears.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            else
            {
                // The search box is offered only when there is more than one project to filter.
                if (dsinfo.Ds.Tables[0].Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }

            // The table is cached so that search and Excel export work on it without another
            // query.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in the client variable c so that mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Deletes the project whose id the edit dialog left in LbIouId. The button is hidden when
        /// that project already has quota rows.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            trinfo = ZBQuotaBLL.DelQuotaProject(LbIouId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            Back();
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request-validation failures are handled: the user gets a message with a back
            // link, and ClearError stops the error from going on to further handling. Other
            // exceptions pass through.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            Back();
        }

        /// <summary>
        /// Save, delete and cancel all finish here: the form is cleared, the grid is rebound so
        /// changes show, and a script is emitted that calls btnclose() on the client.
        /// </summary>
        private void Back()
        {
            tbTitle.Text = string.Empty;
            TbMoney.Text = string.Empty;
            TbNote.Text = string.Empty;
            GvShow();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }


        /// <summary>
        /// Checks run in this order: title present, amount present, amount numeric and not below
        /// the sum already allocated. The first failure shows an alert and stops the save.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('项目名称不能为空。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额不能为空。')</script>");
                return;
            }
            decimal decMoney = 0;
            try
            {
                decMoney = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                // LbMoney holds the sum already allocated to this project. With 3000 allocated,
                // entering 2500 is refused and 3000 or more passes. If either value cannot be
                // converted, control lands in the catch below.
                if (decMoney < Convert.ToDecimal(LbMoney.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('已经分配" + LbMoney.Text + "元，修改后金额不能少于" + LbMoney.Text + "元。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额栏请填入数字。')</script>");
                return;
            }

            trinfo = ZBQuotaBLL.UpdateProject(LbIouId.Text, tbTitle.Text.Trim(), decMoney, TbNote.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            Back();
        }

        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits the row evenly. With 7 cells each gets 14%, so the row
            // totals 98%.
            int width = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        /// <summary>
        /// Filters the cached table and caches the result in its place. A second search therefore
        /// narrows the first one and Excel exports what is shown, while changing the year reloads
        /// the full list.
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                divSearch.Visible = true;
            }

            else
            {
                divSearch.Visible = false;
            }

        }

        protected void GridView1RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e != null)
            {
                switch (e.CommandName)
                {
                    // Edit loads the project by id into the dialog and triggers doSubmit2() on the
                    // client to show it.
                    case "xiugai":
                        LbIouId.Text = e.CommandArgument.ToString(); //iouid
                        dsinfo = ZBQuotaBLL.SelectProjectIouId(LbIouId.Text);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        else
                        {
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                                tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                                TbMoney.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                                TbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["note"].ToString();
                                // The delete button is hidden when zb_quota has rows for this
                                // iouid, so a project that already has allocations cannot be
                                // deleted from here.
                                if (pubBLL.Rows("zb_quota", "iouid", LbIouId.Text) > 0)
                                {
                                    btDel.Visible = false;
                                }
                                else
                                {
                                    btDel.Visible = true;
                                }

                                // This becomes the floor that BtEditClick enforces on the new
                                // amount.
                                LbMoney.Text = ZBQuotaBLL.QuotaSum(LbIouId.Text).ToString();
                            }
                        }
                        break;
                    // Opens the allocation page for the project id carried in the command
                    // argument.
                    case "fenpei":
                        Response.Redirect("QuotaContent.aspx?IouId=" + e.CommandArgument.ToString());
                        break;
                }
            }
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("QuotaProject.aspx");
        }
    }
}
