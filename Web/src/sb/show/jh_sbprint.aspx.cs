/*
 * Renders a print view of a result set that a search page left in session under selectsbData,
 * titled according to the PageType query value. jh_search_get stores its current DataSet there and
 * redirects here with PageType=get. This page binds the data on first load and then removes it
 * from session, so a refresh or a second visit finds nothing and shows an empty grid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using SB.BLL;
using GARTATRO.Model;

namespace Web.sb.show
{
    public partial class jh_sbprint : System.Web.UI.Page
    {
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                // PageType is matched case-sensitively against ten fixed values, with mixed casing
                // such as Protest and TestList. A missing or unknown value gets the generic title,
                // which is still prefixed with the company name.
                switch (Request.QueryString["PageType"])
                {
                    case "lend":
                        lbTitle.Text = Session["company"].ToString() + "设备借用明细表";
                        break;
                    case "return":
                        lbTitle.Text = Session["company"].ToString() + "设备归还明细表";
                        break;
                    case "get":
                        lbTitle.Text = Session["company"].ToString() + "设备领用明细表";
                        break;
                    case "loss":
                        lbTitle.Text = Session["company"].ToString() + "设备报损明细表";
                        break;
                    case "storage":
                        lbTitle.Text = Session["company"].ToString() + "库存设备明细表";
                        break;
                    case "Protest":
                        lbTitle.Text = Session["company"].ToString() + "库存中待检测设备明细表";
                        break;
                    case "TestList":
                        lbTitle.Text = Session["company"].ToString() + "设备检测记录明细表";
                        break;
                    case "Testing":
                        lbTitle.Text = Session["company"].ToString() + "送检中设备明细表";
                        break;
                    case "warehousing":
                        lbTitle.Text = Session["company"].ToString() + "设备入库明细表";
                        break;
                    case "lenddatechange":
                        lbTitle.Text = Session["company"].ToString() + "设备借用延期明细表";
                        break;
                    default:
                        lbTitle.Text = Session["company"].ToString() + "明细表";
                        break;
                }
                GridView1.DataSource = Session["selectsbData"];
                GridView1.DataBind();
                // Removing the data right after binding keeps the DataSet from staying in session.
                // It also means the grid can only be rebuilt by going back to the search page and
                // previewing again.
                Session.Remove("selectsbData");
            }
        }
    }
}
