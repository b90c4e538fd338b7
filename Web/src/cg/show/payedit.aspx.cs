/*
 * Lets a user with a permission row pick a contract, list its payments in a grid, load one payment
 * into a detail panel, and save a new state and pay date for it. Page_Load checks the session and
 * permission on every request, and fills the contract dropdown and the grid only on the first
 * request. gvshow rebinds the grid for the selected contract and hides the panel. Selecting a row
 * fills labels that btAddNotice_Click later reads to save, and the same labels list attachment
 * names that blFujian_Click streams back as downloads.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;

namespace Web.cg.show
{
    public partial class payedit : System.Web.UI.Page
    {

        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        /// <summary>
        /// Shared result holder that each query overwrites; a non-null strException means that
        /// query failed, so each caller checks it before touching ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result of the update calls, checked through strException the same way as dsinfo.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced from the session before each use, so this initial instance only covers the time
        /// before the first session read.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Permission is looked up by the logged-in user's mgid and a fixed category text; both
            // a failed query and an empty result end the response with the same alert and
            // redirect.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // Dropdown and grid are bound only on the first request; on postbacks they keep their
            // view state, so the user's contract choice survives.
            if (!Page.IsPostBack)
            {
                viewContractlist();
                gvshow();
            }
        }

        /// <summary>
        /// Fills the contract dropdown with contracts that match a fixed state text and the user's
        /// permission category.
        /// </summary>
        private void viewContractlist()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Takes the category from the first permission row; Page_Load has already stopped the
            // response when there are no rows.
            string strCategoriesid=dsinfo.ds.Tables[0].Rows[0]["categoriesid"].ToString();
            dsinfo = contractBLL.select_state1("项目实施",strCategoriesid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlContract.DataSource = dsinfo.ds;
            ddlContract.DataTextField = "conname";
            ddlContract.DataValueField = "conid";
            ddlContract.DataBind();
        }
         /// <summary>
         /// Rebinds the payment grid for the contract now selected in the dropdown and hides the
         /// detail panel, so any earlier selection is dropped.
         /// </summary>
         private void gvshow()
        {
            plZong.Visible = false;
            dsinfo = payBLL.selectPay(ddlContract.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Clears the detail fields after the bind, so the panel starts empty when it is shown
            // again.
            cleardata();
        }
        /// <summary>
        /// Shows the panel and clears it before any check, so a row whose state is already complete
        /// leaves an empty panel with an alert.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            plZong.Visible = true;
            cleardata();
            // Column 7 holds the state text and column 0 the payment id; changing the grid's
            // column order breaks both reads.
            if (GridView1.Rows[e.NewSelectedIndex].Cells[7].Text == "完成")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该项付款已完成，不可修改。')</script>");
                return;
            }
            string strPayid=GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo=payBLL.select_Payid(strPayid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbConid.Text = dt.Rows[0]["conid"].ToString();
                lbPayid.Text = dt.Rows[0]["payid"].ToString();
                lbConname.Text = dt.Rows[0]["conname"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                // Stored contents are HTML-encoded and are decoded here before being placed as
                // markup.
                content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["contents"].ToString());
                blFujian.Items.Clear();
                if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // Attachment names are stored pipe-separated, e.g. "a.doc|b.pdf" gives two
                    // list items.
                    string[] names = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < names.Length; i++)
                    {
                        blFujian.Items.Add(names[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                
                lbMoney.Text = dt.Rows[0]["money"].ToString();
                lbCumulativescale.Text = dt.Rows[0]["cumulativescale"].ToString();
                lbPlanpay.Text = dt.Rows[0]["palnpaydate"].ToString();
             
                // The state is set only when the dropdown has an item with that text; otherwise
                // ddlState keeps its earlier selection, since cleardata does not reset it.
                if (ddlState.Items.FindByText(dt.Rows[0]["state"].ToString())!=null)
                {
                    ddlState.Text = dt.Rows[0]["state"].ToString();
                }
               
            }
           
            
        }
        
        /// <summary>
        /// Adds a hover highlight to data rows only; the earlier colour is kept in the client
        /// variable c and restored on mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
           
        }
        /// <summary>
        /// Saves using the payment id and labels filled by the last row selection, together with
        /// the chosen state and the trimmed pay date.
        /// </summary>
        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            trinfo = payBLL.updatePay(lbPayid.Text,ddlState.Text,tbPayDate.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Exact string comparison: a cumulative scale shown as "100" together with the
            // complete state also marks the contract, while "100.0" would not match.
            if (lbCumulativescale.Text == "100" && ddlState.Text=="完成")
            {
                trinfo = contractBLL.updatecontract(lbConid.Text, "付款完成");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            // Rebinds the grid so the saved state shows and the panel closes.
            gvshow();

        }
        protected void ddlContract_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// Resets the detail fields but leaves lbConid and ddlState unchanged.
        /// </summary>
        private void cleardata()
        {
            lbPayid.Text = "";
            lbTitle.Text = "";
            content1.InnerHtml = "";
            blFujian.Items.Clear();
            lbMoney.Text = "";
            lbCumulativescale.Text = "";
            lbPlanpay.Text = "";
            tbPayDate.Text = "";
        }
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // Files are looked up by their displayed name under the bid folder below the mapped
            // root.
            string path = lspub.filemappath() + "cg\\bid\\" + blFujian.Items[e.Index].Text;
            try
            {
                string extension = "";
                string fileName = blFujian.Items[e.Index].Text;
                // Uses the last dot, so "report.v2.PDF" gives ".pdf"; a name without a dot keeps
                // an empty MIME type.
                int index = fileName.LastIndexOf(".");
                string type = "";//存放MIME类型;

                if (index >= 0)
                {
                    extension = fileName.Substring(index).ToLower();
                    switch (extension)
                    {
                        case ".doc":
                            type = "application/msword";
                            break;
                        case ".docx":
                            type = "application/msword";
                            break;
                        case ".xls":
                            type = "application/ms-excel";
                            break;
                        case ".xlsx":
                            type = "application/ms-excel";
                            break;
                        case ".ppt":
                            type = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            type = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            type = "application/pdf";
                            break;
                        case ".jpg":
                            type = "image/jpeg";
                            break;
                        case ".gif":
                            type = "image/gif";
                            break;
                        case ".png":
                            type = "image/png";
                            break;
                        default:
                            //其它二进制文件
                            type = "application/octet-stream";
                            break;
                    }
                }

                using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;//存放在缓冲区
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded in the Content-Disposition header so that
                    // non-ASCII names survive in it.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = type;       // 报头文件的 HTTP 内容类型
                    // Reads the whole file into one buffer sized to its length and writes it out
                    // in a single call.
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any error while opening or sending the file becomes a generic download-failure
                // alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        protected void linkpayadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("payadd.aspx");
        }
        protected void linkpayedit_Click(object sender, EventArgs e)
        {
            // Redirecting to this same page starts a fresh first request, which rebinds the
            // dropdown and grid.
            Response.Redirect("payedit.aspx");
        }
    }
}
