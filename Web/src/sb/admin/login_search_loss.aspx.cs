/*
 * Serves an admin page that searches loss records, shows them in GridView1, and offers Excel
 * export and a print preview. Page_Load checks the session and the rank, then on first load fills
 * the category and cause lists, presets a one-month date range and runs a search. Every search
 * path goes through selectDate or selectDateName, which pick a lossBLL overload from the ddl mode.
 * Both return null when a date does not parse or the result carries an exception. The shared
 * dsinfo field is overwritten by each list fill and each query.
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
using GARTATRO.Model;

using System.Data.SqlClient;

namespace Web.sb.admin
{
    public partial class login_search_loss : System.Web.UI.Page
    {
        SB_System sb_systemBLL = new SB_System();
        SB_Loss lossBLL = new SB_Loss();
        /// <summary>
        /// Holds the last BLL result; the two list fills in Page_Load and every selectDate or
        /// selectDateName call replace it, so its ds and strException only describe the most recent
        /// call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        
        lspublic lspub = new lspublic();

        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so nothing below runs
            // for a request without a session entry.
            if (Session["mg"] == null)
            { Response.Redirect("/admin/default.aspx"); }

            mg = (mg)Session["mg"];
            //管理权限限制
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                // On a postback the script is written straight out and Response.End stops the
                // request, so the button or list event that caused the postback never runs.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On a first visit the alert is queued as a startup script, and the return skips
                // loading the lists and the initial search.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); return;
            }

            // Lists, dates and the first grid are built only on first load; on postbacks they are
            // restored from view state, which keeps the user's selections.
            if (!Page.IsPostBack)
            {
                //产品类别
                dsinfo = sb_systemBLL.selectCategories_type("借用");
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // The entry is inserted after DataBind because binding replaces the list items;
                // its text then becomes SelectedValue and is passed to the BLL like any category.
                ddlCategories.Items.Insert(0, "所有");

                //丢失原因
                dsinfo = sb_systemBLL.selectLosscause();
                ddlLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
                ddlLosscause.Items.Insert(0, "所有");

                // The default range runs from one month before today to today, both written as
                // yyyy-MM-dd with mg.cu(), the same argument selectDate uses to parse them back.
                tbGettime_Star.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.cu());
                tbGettime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.cu());
               
                GridView1.DataSource = selectDate();
                GridView1.DataBind();
                // A null result from selectDate binds no rows, so a failed date parse or a failed
                // query lands in the else branch and shows the no-data message.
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
        /// Re-runs the search with the current filters, using the same display logic as btCha_Click
        /// and the first load.
        /// </summary>
        protected void tbSub_Click(object sender, EventArgs e)
        {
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
        /// <summary>
        /// Exports the selectDateName result, not the grid source; an empty but valid DataSet still
        /// goes to DtToExcel, and only a null result shows the message.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = selectDateName();
            if (ds != null)
                lspub.DtToExcel(ds.Tables[0], this.Page);
            else
                lbMessage.Text = "没有查到数据。";
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // The row check uses selectDate, but the data stored for the print page comes from a
            // second query through selectDateName.
            DataSet ds = selectDate();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                Session["selectsbData"] = selectDateName();
                // The print page gets the data through Session["selectsbData"] and PageType=loss
                // in the query string; Redirect ends this response.
                Response.Redirect("login_sbprint.aspx?PageType=loss");
            }
            else
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>"); }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so cell 0 is hidden in
            // every row and the whole first column disappears.
            e.Row.Cells[0].Visible = false;

        }

        protected DataSet selectDate()
        {
            // In the 设备 mode the dates are ignored and the five-argument SelectLoss is called;
            // every other mode parses both date boxes and also passes ddl's value as the last
            // argument.
            if (ddl.SelectedValue == "设备")
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedValue);
            else
            {
                DateTime time1, time2;
                // Text that Convert.ToDateTime cannot parse makes the method return null instead
                // of querying.
                try
                {
                    time1 = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                    time2 = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
                }
                catch
                { return null; }
                dsinfo = lossBLL.SelectLoss(tb.Text.Trim(), time1, time2, ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedValue, ddl.SelectedValue);
            

            }
           
            // A set strException turns the result into null, so callers never get a DataSet from a
            // failed query.
            if (dsinfo.strException != null)
                return null;
            else
                return dsinfo.ds;
        }

        /// <summary>
        /// Follows the same branching and null rules as selectDate but calls SelectLossName; export
        /// and print preview use it.
        /// </summary>
        protected DataSet selectDateName()
        {
            if (ddl.SelectedValue == "设备")
                dsinfo = lossBLL.SelectLossName(tb.Text.Trim(), ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedValue);
            else
            {
                DateTime time1, time2;
                try
                {
                    time1 = Convert.ToDateTime(tbGettime_Star.Text.Trim(), mg.cu());
                    time2 = Convert.ToDateTime(tbGettime_End.Text.Trim(), mg.cu());
                }
                catch
                { return null; }
                dsinfo = lossBLL.SelectLossName(tb.Text.Trim(), time1, time2, ddlLossstate.SelectedValue, ddlLosscause.SelectedValue, ddlApplicantkinds.SelectedValue, ddlCategories.SelectedValue, ddl.SelectedValue);


            }

            if (dsinfo.strException != null)
                return null;
            else
                return dsinfo.ds;
        }

        //下拉列表改变时
        protected void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the grid on a mode change stops old results from showing under a new filter
            // layout.
            GridView1.DataSource = null;
            GridView1.DataBind();
            Panel1.Visible = false;
            // Only the layout changes here; the new mode takes effect in selectDate at the next
            // search. For 设备, lb keeps its previous text because spanDate is hidden.
            switch (ddl.SelectedValue)
            {
                case "申请人":
                    lb.Text = "申请日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "设备":
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;

                case "办理人":
                    lb.Text = "处理日期";
                    spanDate.Visible = true;
                    tb.Visible = true;
                    break;
                case "审核人":
                    lb.Text = "审核日期";
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                case "审批人":
                    lb.Text = "审批日期";
                    spanDate.Visible = false;
                    tb.Visible = true;
                    break;
                    
                default:
                    break;
            }
            
        }
        protected void btCha_Click(object sender, EventArgs e)
        {
            // Query button handler, identical to tbSub_Click.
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
