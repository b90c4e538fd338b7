/*
 * Maintains a list of agency records for users whose session rank contains one of two
 * administrator titles. Page_Load checks the session and rank, then binds the grid only on a fresh
 * visit. Selecting a grid row copies its seven cells into the form. The add button sends the form
 * fields and the id label to the BLL, and deleting a row sends that row's first cell. After each
 * successful change showbidagent reloads the whole grid, and trinfo and dsinfo only hold the
 * latest BLL result.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.admin
{
    public partial class login_bidagent : System.Web.UI.Page
    {
        private CG_Bidagent bidagentBLL = new CG_Bidagent();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo(); //对象事务信息类
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo(); //对象数据集事务信息类
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so the cast below only runs once a session
            // object is present.
            if (Session["mg"] == null) Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // A rank that contains neither title gets an alert and the parent frame is sent to the
            // main page; Response.End stops the rest of the request.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("采购管理员")) { Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); Response.End(); return; }

            if (!Page.IsPostBack)
            {
                showbidagent();
            }
        }

        //新增代理机构
        protected void btAddBidagent_Click(object sender, EventArgs e)
        {

            // lbId holds the id of the row last selected in the grid, or is empty after cleartb;
            // it is passed along with the six trimmed fields.
            trinfo = bidagentBLL.insBidagent(tbCompany.Text.Trim(), tbCompanyid.Text.Trim(), tbContacts.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), lbId.Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Only when the BLL reports affected rows are the grid reloaded and the form emptied;
            // otherwise the typed values stay in place.
            if (trinfo.rowscount > 0)
            {
                showbidagent();
                cleartb();
            }

        }

        private void cleartb()
        {
            lbId.Text = "";
            tbCompany.Text = "";
            tbCompanyid.Text = "";
            tbContacts.Text = "";
            tbAddress.Text = "";
            tbTel.Text = "";
            tbEmail.Text = "";
        }

        //删除代理机构信息
        protected void gvBidagent_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 0 holds the record id, which gvBidagent_RowCreated hides from view.
            trinfo = bidagentBLL.delBidagent(gvBidagent.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            showbidagent();
        }

        //列出代理机构
        private void showbidagent()
        {
            // On error the alert is shown and the grid keeps its previous binding.
            dsinfo = bidagentBLL.selectBidagent("");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvBidagent.DataSource = dsinfo.ds;
            gvBidagent.DataBind();
        }

        protected void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //当事件发生在GridView中的数据行上的时候
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                //鼠标经过行颜色变化
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                // Restores the colour that onmouseover saved in the script variable c.
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }


        protected void gvBidagent_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // This runs for every row type, header and footer included, so the id column is hidden
            // throughout while the handlers here still read its text.
            e.Row.Cells[0].Visible = false;
        }
        protected void gvBidagent_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            cleartb();
            // Cells 0 to 6 go into the form in the same order the insert call takes its arguments,
            // with cell 0, the id, going into lbId.
            lbId.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[0].Text;
            tbCompany.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[1].Text;
            tbCompanyid.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[2].Text;
            tbContacts.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[3].Text;
            tbAddress.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[4].Text;
            tbTel.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[5].Text;
            tbEmail.Text = gvBidagent.Rows[e.NewSelectedIndex].Cells[6].Text;
        }
    }
}
