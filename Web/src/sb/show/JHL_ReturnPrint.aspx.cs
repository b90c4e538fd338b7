/*
 * Renders a printable return receipt on first load. The receipt id comes from the strReceiptid
 * query string, its lines bind to DataList1, and the first row supplies the lender and the receipt
 * number. Session["mg"] and Session["company"] must both be present, and the company name heads
 * the title. A missing id or an empty result shows an alert instead of the receipt.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;

using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public partial class JHReturnPrint : System.Web.UI.Page
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        private SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (this.Session["mg"] == null || this.Session["company"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                string strReceiptid = Request.QueryString["strReceiptid"];
                if (!string.IsNullOrWhiteSpace(strReceiptid))
                {
                    dsinfo = sb_LendandreturnBLL.SelectReceiptId(strReceiptid);
                    if (dsinfo.StrException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                        return;
                    }


                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        DataList1.DataSource = dsinfo.Ds;
                        DataList1.DataBind();

                        lbTitle.Text = Session["company"].ToString() + "设备归还凭证";
                        lbLender.Text = "借用人：" + dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString();
                        lbReceiptid.Text = "归还凭证号：" + dsinfo.Ds.Tables[0].Rows[0]["receiptid"].ToString();
                        // A blank line is printed for the receiving person to sign.
                        lbLerderWord.Text = "接收人：_________________";
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到借用数据。')</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                }
            }
        }
    }
}
