/*
 * Form page that adds a bid agent from seven text fields; only users with the "采购" permission can
 * use it. Page_Load checks the session user and the permission on the first load only.
 * btAddBidagent_Click repeats both checks before inserting, because postbacks skip the first-load
 * check.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show
{
    public partial class BidAgentAdd : System.Web.UI.Page
    {
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        CG_Bidagent bidagentBLL = new CG_Bidagent();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A query error and an empty result are both treated as lacking permission; the
                // script alerts and sends the browser to application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                //权限判定
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }

        protected void btAddBidagent_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            // Inputs are trimmed and the last argument is passed as an empty string.
            trinfo = bidagentBLL.insBidagent(tbCompany.Text.Trim(), tbCompanyid.Text.Trim(), tbCorporate.Text.Trim(), tbContacts.Text.Trim(), tbAddress.Text.Trim(), tbTel.Text.Trim(), tbEmail.Text.Trim(), "");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The success alert appears only when at least one row was written; zero rows gives no
            // message.
            if (trinfo.rowscount > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加成功')</script>");
                return;
            }
        }

        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("bid.aspx");
        }
    }
}
