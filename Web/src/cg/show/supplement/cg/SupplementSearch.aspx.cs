/*
 * Lists the current user's procurement cases, filtered by RadioButtonList1. It either sends a
 * selected case to the supplement page for its stage or deletes the case with all its related
 * records. Page_Load checks the session user and the "采购" permission on every request and binds
 * the grid only on the first one. GvShow rebinds it after a filter change or a deletion. The
 * routing and deletion read the case Iouid from cell 0 of the row, and the routing also reads
 * cells 2 and 3 to choose the page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement.cg
{
    public partial class SupplementSearch : Page
    {
        /// <summary>
        /// Postbacks repeat the session and permission checks with plain redirects and do not
        /// rebind the grid.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
                GvShow();
            }
            else if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else if (!CGPermissioncCategoriesBLL.ExistStaff(((GARTATRO.Model.Mg)Session["mg"]).MgId, "采购"))
            {
                Response.Redirect("/cg/show/application/Application.aspx");
            }
        }
        /// <summary>
        /// 页面顶部为业务选择绑定
        /// </summary>
        private void GvShow()
        {
            // mg is a fresh instance on each request, so it is reloaded here because postback
            // handlers call this method.
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Cases are selected by user id and by the value of the chosen filter option.
            dsinfo = applicationBLL.SelectApplication(mg.MgId, RadioButtonList1.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Ds is bound only after StrException was confirmed null.
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

        }


        /// <summary>
        /// 选择不同的进度，前往不同的处理页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Only the first filter option routes by stage. Every other option opens
            // SupplementView.aspx.
            if (RadioButtonList1.SelectedIndex == 0) //已验收已付款查询
            {
                //如果进度是已验收或已付款，进入合同处理
                if (LSPublicBLL.ExistValue("cg_contract", "conid", GridView1.Rows[e.NewSelectedIndex].Cells[0].Text))
                {
                    //如果合同存在并且已验收（不需要送审或者已经经过秘书送审），进入付款页
                    if (contractBLL.GetCheckState(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text) == "是")
                    {
                        // When the contract is accepted but no acceptance record exists, the
                        // contract page opens. When a record exists, SupplementPmCheckApp.aspx
                        // opens.
                        if (
                            !LSPublicBLL.ExistValue("cg_pmcheck", "appiouid",
                                GridView1.Rows[e.NewSelectedIndex].Cells[0].Text))
                        {
                            Response.Redirect("SupplementContract.aspx?Iouid=" +
                                              GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                            return;

                        }
                        Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        return;
                    }
                    // A contract whose check state is not "是" goes back to the contract page.
                    Response.Redirect("SupplementContract.aspx?Iouid=" +
                                      GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                }
                else if (!string.IsNullOrWhiteSpace(System.Web.HttpUtility.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text)))//如果没有合同，并且是采购开始的进度，进入合同添加页
                {
                    //如果是竞争性谈判，查询招投标进入 竞争性谈判招投标编辑页面
                    if (GridView1.Rows[e.NewSelectedIndex].Cells[3].Text == "竞争性采购")
                    {
                        // Cell 3 is compared as raw text, without HTML decoding.
                        Response.Redirect("SupplementBid.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                    else
                    {
                        Response.Redirect("SupplementContract.aspx?Iouid=" +
                                          GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                }
                else
                {
                    // This branch is reached when cell 3 decodes to blank. An empty GridView cell
                    // renders as "&nbsp;", and HtmlDecode turns it into a non-breaking space,
                    // which IsNullOrWhiteSpace treats as white space. A cell 2 value of "0" opens
                    // the list page, and anything else opens the processing page.
                    if (GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.Trim() == "0")
                    {
                        Response.Redirect("SupplementAppList.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                    else
                    {
                        Response.Redirect("SupplementAppprocessing.aspx?Iouid=" +
                                          GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                }

            }
            else
            {
                Response.Redirect("SupplementView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            }
        }

        /// <summary>
        /// Deletes in a fixed order: supplement check, payments, acceptance, contract, payment
        /// plan, bid list, application list, application, then the case folder. It stops at the
        /// first failure, and records already deleted stay deleted.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var iouid = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = CgSupplementCheckBLL.DelIouid(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = payBLL.DelId(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = pmcheckBLL.Del(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = contractBLL.Del(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = payplanBLL.DelIouid(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = bidlistBLL.DelBidIouid(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = applicationBLL.DelAppListIouid(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = applicationBLL.DelApplication(iouid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // The folder is removed only after every record deletion succeeded, and then the grid
            // is rebound.
            CgC.DelPath(iouid);
            GvShow();
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }
        /// <summary>
        /// Column 8 is shown only for filter options 0 and 3. Widths are an integer split of 100
        /// across all cells, for example 100 / 9 gives 11%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (RadioButtonList1.SelectedIndex == 0 || RadioButtonList1.SelectedIndex == 3)
            {
                e.Row.Cells[8].Visible = true;
            }
            else
            {
                e.Row.Cells[8].Visible = false;
            }
            e.Row.Style.Add("word-break", "overflow-wrap");
            var cc = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cc.ToString(mg.Cu()) + "%");
            }
        }

        #region 变量

        /// <summary>
        /// LS共用方法
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();

        /// <summary>
        /// Used here only to remove the case's file folder.
        /// </summary>
        private readonly CgClass CgC = new CgClass();

        /// <summary>
        /// Removes the supplement check records of a case.
        /// </summary>
        private readonly CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();

        /// <summary>
        /// Removes the bid list records of a case.
        /// </summary>
        private readonly CG.BLL.CGBidlist bidlistBLL = new CG.BLL.CGBidlist();
        /// <summary>
        /// 合同方法
        /// </summary>
        private readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        /// <summary>
        /// 验收方法
        /// </summary>
        private readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();
        /// <summary>
        /// 付款方法
        /// </summary>
        private readonly CG.BLL.CGPay payBLL = new CG.BLL.CGPay();
        /// <summary>
        /// 付款计划方法
        /// </summary>
        private readonly CG.BLL.CgPayPlan payplanBLL = new CG.BLL.CgPayPlan();

        /// <summary>
        /// Checks whether the user holds a given permission category.
        /// </summary>
        private readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();

        /// <summary>
        /// 采购基础处理方法
        /// </summary>
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// 案件列表返回值
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// 处理状态
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// 管理人员
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg(); 

        #endregion
    }
}
