/*
 * Renders a printable contract detail table. Every request, postbacks included, needs "mg" and
 * "company" in session and passes the "人力资源" permission check. When the query string has view=0,
 * eight URL-decoded filter values go to RLContract.SelectListTiaojian, and the returned dataset is
 * bound to the grid. If that result carries exception text, the text is shown in an alert instead.
 * RowCreated then gives every cell in each row the same percentage width.
 */
using GARTATRO.Model;
using RL.BLL;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LContractPrint : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        DataSetInfo dsinfo = new DataSetInfo();
        readonly RLContract contractBLL = new RLContract();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // Any other or missing "view" value leaves the title and the grid empty.
            if (string.Equals(Request.QueryString["view"], "0"))
            {
                lbTitle.Text = Session["company"].ToString() + "合同明细表";
                string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
                string strContractid = Server.UrlDecode(Request.QueryString["id"]);
                string strContractname = Server.UrlDecode(Request.QueryString["name"]);
                string strStar1 = Server.UrlDecode(Request.QueryString["star1"]);
                string strStar2 = Server.UrlDecode(Request.QueryString["star2"]);
                string strEnd1 = Server.UrlDecode(Request.QueryString["end1"]);
                string strEnd2 = Server.UrlDecode(Request.QueryString["end2"]);
                string strState = Server.UrlDecode(Request.QueryString["state"]);
                dsinfo = contractBLL.SelectListTiaojian(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
                if (dsinfo.StrException != null)
                {
                    // JavaScriptStringEncode escapes quotes and line breaks, so the message stays
                    // inside the single-quoted alert string. The early return leaves the grid
                    // unbound.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division rounds down, so with 7 columns each cell gets 14% and the row
            // totals 98%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w + "%");
            }
        }
    }
}
