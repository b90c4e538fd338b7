/*
 * Renders a print view of whatever DataSet an earlier search page put in Session["selectsbData"].
 * On the first load it picks a title from the PageType query value, prefixed with the company name
 * held in the session. It then binds the data once and removes it from the session. Row creation
 * gives every column an equal share of the width.
 */
using LS.Common;
using GARTATRO.Model;
using System;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class JHPrint : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so Session["company"] is non-null wherever
            // it is read below.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (this.Page.IsPostBack)
            {
                return;
            }
            // An unknown or missing PageType falls to the default, which shows the company name
            // followed by a generic detail-table title.
            switch (Request.QueryString["PageType"])
            {
                case "lend": lbTitle.Text = Session["company"].ToString() + "设备借用明细表";
                    break;
                case "return": lbTitle.Text = Session["company"].ToString() + "设备归还明细表";
                    break;
                case "get": lbTitle.Text = Session["company"].ToString() + "设备领用明细表";
                    break;
                case "loss": lbTitle.Text = Session["company"].ToString() + "设备报损明细表";
                    break;
                case "storage": lbTitle.Text = Session["company"].ToString() + "库存设备明细表";
                    break;
                case "Protest": lbTitle.Text = Session["company"].ToString() + "库存中待检测设备明细表";
                    break;
                case "TestList": lbTitle.Text = Session["company"].ToString() + "设备检测记录明细表";
                    break;
                case "Testing": lbTitle.Text = Session["company"].ToString() + "送检中设备明细表";
                    break;
                case "warehousing": lbTitle.Text = Session["company"].ToString() + "设备入库明细表";
                    break;
                case "lenddatechange": lbTitle.Text = Session["company"].ToString() + "设备借用延期明细表";
                    break;
                default: lbTitle.Text = Session["company"].ToString() + "明细表";
                    break;
            }
            // After the removal below, reloading the page binds a null source and shows no rows,
            // so each print view matches one search.
            GridView1.DataSource = Session["selectsbData"];
            GridView1.DataBind();
            Session.Remove("selectsbData");
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division; for example, 7 columns give 14% each.
            int cw = 100 / e.Row.Cells.Count;
            for (int i=0;i< e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:"+ cw.ToString(mg.Cu())+"%");
            }
        }

        private Mg mg = new GARTATRO.Model.Mg();
    }
}
