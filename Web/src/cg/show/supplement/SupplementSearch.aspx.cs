/*
 * Lists the signed-in staff member's applications in GridView1, filtered by the value chosen in
 * RadioButtonList1, and lets the user open or delete one. Page_Load checks the session user and
 * the "采购" permission only on the first request, then gvshow binds the grid. The radio list change
 * and row deletion repeat that check through hasPermission before rebinding. Selecting a row reads
 * its first cell as the application id and redirects to a page picked from the contract, the
 * project check and other row cells. Handlers check each data result's strException and stop with
 * an alert when it is set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.cg.show.supplement
{
    public partial class SupplementSearch : System.Web.UI.Page
    {
        private cg_class cgClass = new cg_class();
        private CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        private CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        private CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        private CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// Shared holder for query results; each data call below overwrites it, so its contents are
        /// only meaningful until the next call.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared holder for the outcome of the delete calls; only its strException is inspected.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Current user cast from Session["mg"]; it is reloaded from the session before each use
        /// because page fields are rebuilt on every request.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check here runs only on the first request; postback handlers that
            // need it call hasPermission themselves.
            if (!Page.IsPostBack)
            {

                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below is
                    // not reached without a session user.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");

                // A failed permission query is treated like missing permission: the alert script
                // sends the browser to the application page.
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }


                // At least one permission row for this user and the "采购" category is required
                // before the grid is shown.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    gvshow();

                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }
            }


        }


        /// <summary>
        /// Rebinds GridView1 for the current user and the radio list's SelectedValue; called on
        /// first load, after a filter change and after a delete, so the grid follows the current
        /// filter.
        /// </summary>
        private void gvshow()
        {


            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = applicationBLL.selectapplication(mg.mgid, RadioButtonList1.SelectedValue);

            if (dsinfo.strException != null)
            {
                // On error the grid is not rebound and keeps what it showed before.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
        }

        /// <summary>
        /// GridView 选中行"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Only filter positions 0 and 3 lead to editing pages; every other position opens the
            // read-only SupplementView. Cell 0 of the chosen row holds the application id passed
            // on as Iouid.
            if (RadioButtonList1.SelectedIndex == 0 || RadioButtonList1.SelectedIndex == 3)
            {


                dsinfo = contractBLL.selectContract(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);

                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // For a contract whose checkstate is "是", an existing project check record
                    // decides the page: with none the user goes to SupplementContract, with one to
                    // SupplementPmCheckApp. Any other checkstate also goes to SupplementContract.
                    if (dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString() == "是")
                    {
                        dsinfo = pmcheckBLL.selectpmcheck_iouid(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);

                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            Response.Redirect("SupplementContract.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                        else
                        {
                            Response.Redirect("SupplementPmCheckApp.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                    }
                    else
                    {
                        Response.Redirect("SupplementContract.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                }
                else
                {
                    // Without a contract row, cell 3 decides: "竞争性采购" opens SupplementBid and any
                    // other non-blank value opens SupplementContract.
                    if (!String.IsNullOrWhiteSpace(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text))
                    {
                        if (GridView1.Rows[e.NewSelectedIndex].Cells[3].Text == "竞争性采购")
                        {
                            Response.Redirect("SupplementBid.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                        else
                        {
                            Response.Redirect("SupplementContract.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }

                    }
                    else
                    {
                        // With a blank cell 3, cell 2 decides: "0" opens SupplementAppList,
                        // anything else SupplementAppprocessing.
                        if (GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.Trim() == "0")
                        {
                            Response.Redirect("SupplementAppList.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                        else
                        {
                            Response.Redirect("SupplementAppprocessing.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                    }

                }
            }
            else
            {
                Response.Redirect("SupplementView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            }
        }

        /// <summary>
        /// Removes the records tied to the row's application id in a fixed order: supplement check
        /// entries, pay plan, project check, contract, bid, list items, the application itself and
        /// last its uploaded files, then rebinds the grid. Each step runs only if the one before
        /// reported no strException; a failure stops the chain with an alert, and rows removed by
        /// earlier steps stay removed.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Postbacks skip Page_Load's check, so permission is verified again here before
            // anything is deleted.
            if (!hasPermission())
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            string _Iouid = GridView1.Rows[e.RowIndex].Cells[0].Text;
            
            // 删除补录审核信息
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(_Iouid));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除支付计划
            trinfo = payBLL.delPayIouid(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除项目确认
            trinfo = pmcheckBLL.delPmcheckIouid(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除合同信息
            trinfo = contractBLL.delContractIouid(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除政府采购信息
            trinfo = bidlistBLL.delBidIouid(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // 删除清单
            trinfo = applicationBLL.delApplistIouid(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除申请表
            trinfo = applicationBLL.delapplication(_Iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // 删除上传文件
            cgClass.delPath(_Iouid);
            // Rebinding removes the deleted application from the grid under the current filter.
            gvshow();
        }
        /// <summary>
        /// A filter change re-checks permission, then rebinds the grid with the newly selected
        /// value.
        /// </summary>
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!hasPermission())
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            gvshow();
        }
        /// <summary>
        /// Returns false when there is no session user, when the permission query reports an
        /// exception, or when it returns no rows for the "采购" category. It does not redirect; the
        /// caller decides what to send back.
        /// </summary>
        private bool hasPermission()
        {
            if (Session["mg"] == null)
            {
                return false;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            GARTATRO.Model.datasetinfo pinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            return pinfo.strException == null && pinfo.ds.Tables[0].Rows.Count > 0;
        }
        /// <summary>
        /// Cell 8 is shown only for filter positions 0 and 3, the same positions that route a
        /// selection to the editing pages. RowCreated fires for header and footer rows as well as
        /// data rows, so the whole column is shown or hidden together.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (RadioButtonList1.SelectedIndex == 0 || RadioButtonList1.SelectedIndex == 3)
            {
                e.Row.Cells[8].Visible = true;
            }
            else
            {
                 e.Row.Cells[8].Visible = false;
            }
        }


    }

}
