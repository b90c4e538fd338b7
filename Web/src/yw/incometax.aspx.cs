/*
 * Computes personal income tax for a logged-in user. Page_Load sends visitors with no session rank
 * back to the default page. The button handler reads income, insurance and threshold text, turning
 * each blank box into "0", and hands the three strings to the business-layer calculator, whose
 * result is shown in a label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Web.yw
{
    public partial class incometax : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_incometax incometax_BLL = new GARTATRO.BLL.LS_incometax();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or empty rank counts as not logged in; window.parent moves the whole
            // window when the page sits in a frame.
            if (Session["rank"] == null || Session["rank"].ToString() == "")
            {
                Session.Clear();
                Response.Write("<script language=javascript >window.parent.location.href='../default.aspx'</script>");
            }
        }
        /// <summary>
        /// 个税计算
        /// </summary>
        protected void tijiao_Click(object sender, EventArgs e)
        {
            string income;
            // Only exactly empty text becomes "0"; whitespace-only input trims to "" and is passed
            // on as is.
            if (txtshouru.Text == "")
            {
                income = "0";
            }
            else
            {
                income = txtshouru.Text.Trim();
            }
            string insurance;
            if (txtbaoxian.Text == "")
            {
                insurance = "0";
            }
            else
            {
                insurance = txtbaoxian.Text.Trim();
            }
            string threshold;
            if (txtqizheng.Text == "")
            {
                threshold = "0";
            }
            else
            {
                threshold = txtqizheng.Text.Trim();
            }
            // Values stay strings here; any numeric conversion happens inside the calculator.
            double tax = incometax_BLL.incometax(income, insurance, threshold);
            lbsuodeshui.Text = "应缴纳的个人所得税为：" + tax;
            
        }
    }
} 
