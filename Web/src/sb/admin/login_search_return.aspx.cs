/*
 * Serves an admin page that searches records through SBLendandreturn by one of four modes chosen
 * in ddl, shows them in GridView1, and offers Excel export and a print preview. Page_Load checks
 * the session and the rank, then on first load fills the category list, presets a one-month range
 * and runs a search. selectDate builds each query with a new SB.BLL.SBLendandreturn and passes its
 * result through GARTATRO.DAL_SQL.OlderInfo.Old into the shared dsinfo field. That field's ds and
 * strException decide what callers get. ddl_SelectedIndexChanged only toggles which inputs are
 * visible.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;
using System.Data.SqlClient;
using GARTATRO.Model;


namespace Web.sb.admin
{
    public partial class login_search_return : System.Web.UI.Page
    {
        SB_System sb_systemBLL = new SB_System();
        SB_Lendandreturn lendandreturnBLL = new SB_Lendandreturn();
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        lspublic lspub = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A single-argument Redirect ends the response, so a request without a session entry
            // goes no further.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }

            mg = (mg)Session["mg"];
            //管理权限限制
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                // On a postback Response.End stops the request before any button or list handler
                // runs.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On first load the alert is queued as a startup script, and the return skips the
                // list fill and the initial search.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); return;
            }

            if (!Page.IsPostBack)
            {
                dsinfo = new datasetinfo();

                //产品类别
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBSystem().SelectCategoriesType("借用"));
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // Inserted after DataBind because binding replaces the items; its text becomes a
                // selectable value like any category.
                ddlCategories.Items.Insert(0, "所有");

                // The one-month default range is written with mg.cu() so selectDate can parse it
                // back with the same argument.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());

                GridView1.DataSource = selectDate();
                GridView1.DataBind();
                // A null from selectDate binds zero rows, so a parse failure or a query exception
                // shows the no-data message.
                if (GridView1.Rows.Count > 0)
                { 
                    Panel1.Visible = true;
                    lbMessage.Text = "";
                }
                else
                {     
                                 
                    Panel1.Visible = false;
                    lbMessage.Text = "没有查到数据。";
                }
            }
        }
        /// <summary>
        /// Exports the same data the grid shows; a null result does nothing and leaves the page
        /// unchanged.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet dsExcel = selectDate();
            if (dsExcel != null)
                lspub.DtToExcel(dsExcel.Tables[0], this.Page);
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            DataSet dsView = selectDate();
            if (dsView != null && dsView.Tables[0].Rows.Count > 0)
            {
                // The stored data comes from a second selectDate call and reaches
                // login_sbprint.aspx through Session, with PageType=return in the query string.
                Session["selectsbData"] = selectDate();
                Response.Redirect("login_sbprint.aspx?PageType=return");
            }
            else
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>"); }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated runs for every row type, so the first column is hidden in header, data
            // and footer rows.
            e.Row.Cells[0].Visible = false;
            
        }

        protected DataSet selectDate()
        {
            // Only 设备 skips the date parsing; 归还凭证 ignores the dates in its query, yet text in the
            // date boxes that does not parse still makes it return null.
            if (ddl.SelectedValue == "设备")
            {
                dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectDevice(tb.Text.Trim()));
            }
            else
            {
                DateTime time1, time2;
                try
                {
                    time1 =Convert.ToDateTime(tbGettime_Star.Text.Trim(),mg.cu());
                    time2 = Convert.ToDateTime(tbGettime_End.Text.Trim(),mg.cu());
                }
                catch
                { return null; }
                switch (ddl.SelectedValue)
                {
                    case "设备类别":
                        // In this mode the category drop-down, not tb, supplies the filter; its
                        // Text is the selected value, so choosing 所有 passes that string.
                        dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectCategories(ddlCategories.Text.Trim(), time1, time2));
                        break;
                    case "借用人":
                        dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectStaff(tb.Text.Trim(), time1, time2));
                        break;
                    case "归还凭证":
                        dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectReceiptId(tb.Text.Trim()));
                        break;
                    default:
                        break;
                }
            }
            
            // A set strException yields null, which callers treat as no data.
            if (dsinfo.strException != null)
                return null;
            else
                return dsinfo.ds;
        }

        //下拉列表改变时
        protected void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the grid keeps results from the old mode off the screen.
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;
            // Each mode shows the inputs selectDate reads for it: ddlCategories for 设备类别, tb for
            // the others, and the date span only for 设备类别 and 借用人.
            switch (ddl.SelectedValue)
            {
                case "设备类别":
                    ddlCategories.Visible = true;
                    spanDate.Visible = true;
                    tb.Visible = false;
                    break;
                case "设备":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;

                case "借用人":
                    ddlCategories.Visible = false;
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "归还凭证":
                    ddlCategories.Visible = false;
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                default:
                    break;
            }
            
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Query button handler: binds the selectDate result and switches between the panel and
            // the no-data message.
            GridView1.DataSource = selectDate();
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                Panel1.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
        }
    }
}
