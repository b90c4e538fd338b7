/*
 * Lists the current user's supplementary purchase records and, when a row is picked, sends the
 * user to the first step of that record that is still incomplete. Access needs rows in the "采购"
 * permission category and is checked on every request. The grid is bound by gvshow with
 * RadioButtonList1 as its filter, and gvshow runs again after a filter change or a delete. The
 * selection handler reads the Iouid from cell 0 and status text from cells 2 and 3, so it depends
 * on the grid's column order. The delete handler removes every dependent record and its stored
 * files for that Iouid, one table after another.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class SupplementSearch : System.Web.UI.Page
    {
        /// <summary>
        /// dsinfo and trinfo are reused by every handler as the latest query or command result.
        /// </summary>
        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // The grid is bound only on the first GET. On postbacks the grid keeps its rows
            // through view state, which lets the row events read Rows[index].
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)//当第一次加载页面时
                {
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }
        //展示
        void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // RadioButtonList1's selected value filters the applications of the signed-in user, so
            // changing the radio choice and rebinding changes the list.
            dsinfo = applicationBLL.selectapplication(mg.mgid, RadioButtonList1.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Checks run in order, and each Response.Redirect ends the request, so the first
            // incomplete step found decides the target. A "0" in cell 2 goes to the application
            // list page.
            if (string.Equals(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.Trim(), "0"))
            {
                Response.Redirect("SupplementAppList.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            }
            else
            {
                // A GridView renders an empty cell as "&nbsp;". Decoding it gives a non-breaking
                // space, which IsNullOrWhiteSpace treats as blank, and that case goes to the
                // processing page.
                if (string.IsNullOrWhiteSpace(HttpUtility.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text)))
                {
                    Response.Redirect("SupplementAppprocessing.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                }
                else
                {
                    // Only when cell 3 reads "是" is a bid list required. Without one the user is
                    // sent to the bid page, and otherwise the contract step is checked.
                    if (string.Equals(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text, "是"))//查询是否存在有公共资源
                    {
                        dsinfo = bidlistBLL.selectBidlist(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            Response.Redirect("SupplementBid.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                        }
                    }
                    dsinfo = contractBLL.selectContract(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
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
                        // An acceptance record is required only when the contract's checkstate is
                        // "是". A contract with any other checkstate skips straight to the payment
                        // check.
                        if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checkstate"].ToString(), "是"))
                        {
                            dsinfo = pmcheckBLL.selectpmcheck_iouid(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                            if (dsinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            if (dsinfo.ds.Tables[0].Rows.Count == 0)
                            {
                                Response.Redirect("SupplementPmcheckapp.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                            }
                        }
                    }
                    dsinfo = payBLL.selectPay(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    // With no payment rows the payment page opens. Once every earlier step exists,
                    // the read-only view page is shown.
                    if (dsinfo.ds.Tables[0].Rows.Count == 0)
                    {
                        Response.Redirect("SupplementPay.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                    else
                    {
                        Response.Redirect("SupplementView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
                    }
                }
            }
        }
        //删除
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion runs child records first and ends with the application itself. Each step
            // stops on its first error, and the deletes already done are not undone.
            string iouId = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(iouId));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = payBLL.delPayIouid(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = pmcheckBLL.selectpmcheck_iouid(iouId);//查询
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Every acceptance row's single attachment is removed from cg/pmcheck before the rows
            // themselves are deleted, because the rows hold the only record of the file names.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                string fileNames = dsinfo.ds.Tables[0].Rows[i]["attachment"].ToString();
                if (!string.IsNullOrWhiteSpace(fileNames))
                {
                    string filepath = lspub.filemappath() + "cg/pmcheck\\" + fileNames;

                    if (System.IO.File.Exists(filepath))
                        System.IO.File.Delete(filepath);
                }
            }
            trinfo = pmcheckBLL.delPmcheckIouid(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = contractBLL.selectContract(iouId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    // Contract attachments are stored as one '|'-separated string. "a.pdf|b.doc"
                    // removes two files from cg/ht, and only the first contract row is read.
                    string[] filelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        string filepath = lspub.filemappath() + "cg/ht\\" + filelist[i];
                        if (System.IO.File.Exists(filepath))
                            System.IO.File.Delete(filepath);
                    }
                }
            }
            trinfo = contractBLL.delContractIouid(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = bidlistBLL.selectBidlist(iouId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    string[] filelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        string filepath = lspub.filemappath() + "cg/bid\\" + filelist[i];
                        if (System.IO.File.Exists(filepath))
                            System.IO.File.Delete(filepath);
                    }
                }
                // A bid row can carry two attachment lists. The bid files live in cg/bid and the
                // winning-bid files in cg/winbid.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
                {
                    string[] filelist = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        string filepath = lspub.filemappath() + "cg/winbid\\" + filelist[i];
                        if (System.IO.File.Exists(filepath))
                            System.IO.File.Delete(filepath);
                    }
                }
            }
            trinfo = bidlistBLL.delBidIouid(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = applicationBLL.delApplistIouid(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = applicationBLL.selectapplication_appiouid(iouId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Application attachments are read before delapplication removes the row that lists
            // them.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    string[] filelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        string filepath = lspub.filemappath() + "cg/application\\" + filelist[i];
                        if (System.IO.File.Exists(filepath))
                            System.IO.File.Delete(filepath);
                    }
                }
            }
            trinfo = applicationBLL.delapplication(iouId);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The grid is rebound so the deleted record disappears from the list.
            gvshow();
        }
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so when the second radio
            // option is chosen column 7 is hidden in every row.
            if (RadioButtonList1.SelectedIndex == 1)
            {
                e.Row.Cells[7].Visible = false;
            }
        }
    }
}
