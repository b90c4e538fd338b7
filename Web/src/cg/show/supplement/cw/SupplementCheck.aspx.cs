/*
 * Lists the purchase applications of a department the finance user manages, filtered by the state
 * radio list, and lets the user open one or delete it with all of its dependent records. Login and
 * permission are checked on every request, including postbacks. Deleting goes step by step through
 * review, payment, acceptance, contract, bid, purchase list and finally the application, stopping
 * at the first failure. Once all of these succeed, it removes the files and rebinds the grid.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.supplement.cw
{
    public partial class SupplementCheck : System.Web.UI.Page
    {

        private readonly CgClass CgC = new CgClass();
        private readonly CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();
        private readonly CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGContract ContractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CGPmCheck pmcheckBLL = new CG.BLL.CGPmCheck();
        private readonly CG.BLL.CGPay PayBLL = new CG.BLL.CGPay();
        private readonly CG.BLL.CGPermissioncCategories PermissionCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGApplication ApplicationBLL = new CG.BLL.CGApplication();

        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 判断登陆
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/Default.aspx");
            }
            #endregion
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Response.End stops the request after the alert script is written, so no data is
            // bound for a user without the permission.
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                this.Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                this.Response.End();
            }
            if (!this.Page.IsPostBack)
            {
                // The department choices are the ones SelectStaff returns for this user; each
                // item's value equals its text.
                ddlDepartment.DataSource = PermissionCategoriesBLL.SelectStaff(mg.MgId, "财务");
                ddlDepartment.DataTextField = "managedepartment";
                ddlDepartment.DataBind();
                GvShow();
            }
        }

        private void GvShow()
        {
            // With no departments, nothing is bound and the grid stays empty.
            if (ddlDepartment.Items.Count > 0)
            {
                // Filters by the chosen department text and the selected state value, which also
                // feed the rebinds after a search or a delete.
                dsinfo = ApplicationBLL.SelectApplicationDepart(ddlDepartment.Text,rblState.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The Iouid is read from the text of the first grid cell, so the markup must keep that
            // column first.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deleting checks login and permission again, since a postback can reach this handler
            // directly.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "财务"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            string Iouid = GridView1.Rows[e.RowIndex].Cells[0].Text;

            //删除审核
            trinfo = CgSupplementCheckBLL.DelIouid(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            //删除付款
            trinfo = PayBLL.DelId(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //删除验收
            trinfo = pmcheckBLL.Del(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //删除合同
            trinfo = ContractBLL.Del(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            //删除中标
            trinfo = BidListBLL.DelBidIouid(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //删除采购清单
            trinfo = ApplicationBLL.DelAppListIouid(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            //删除发起申请
            trinfo = ApplicationBLL.DelApplication(Iouid);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            //删除文件
            CgC.DelPath(Iouid);

            GvShow();
       }

        protected void BtChaClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckSearch.aspx");
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% evenly; for example, 7 columns give 14% each, a total
            // of 98%.
            int cellWidth = 100 / (e.Row.Cells.Count);//每列宽度是总宽度÷列数  
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
