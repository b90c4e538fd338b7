/*
 * Builds a printable return receipt for one receipt id taken from the query string. It requires a
 * login object in session, fetches the receipt's rows through the lend-and-return business object,
 * binds them to the list and fills the title, lender and receipt-number labels from the first row.
 * Each failure path shows a browser alert and leaves the page unfilled.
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
    public partial class jh_returnprint : System.Web.UI.Page
    {
        SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();

        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a login object in session the request goes back to the site root; the
            // single-argument Response.Redirect ends the response, so the cast below only runs
            // with a session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                #region
                string strReceiptid = Request.QueryString["strReceiptid"];
                if (string.IsNullOrWhiteSpace(strReceiptid))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                    return;
                }
                // A non-null strException marks a failed lookup, and its text is shown as the
                // alert message.
                dsinfo = sb_LendandreturnBLL.select_Return_Receiptid(strReceiptid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The header labels take lenderid, lender and receiptid from row 0 only, while the
                // list shows every row; the receiver line is left as a blank to sign by hand.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataList1.DataSource = dsinfo.ds;
                    DataList1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + "设备归还凭证";
                    lbLender.Text = "借用人：" + dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
                    lbReceiptid.Text = "归还凭证号：" + dsinfo.ds.Tables[0].Rows[0]["receiptid"].ToString();
                    lbLerderWord.Text = "接收人：_________________";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到借用数据。')</script>");
                    return;
                }
                #endregion
            }
        }
    }
}
