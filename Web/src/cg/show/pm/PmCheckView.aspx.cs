using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.pm
{
    public partial class PmCheckView : Page
    {
        private readonly CG.BLL.CGPmCheck PmCheckBLL = new CG.BLL.CGPmCheck();
        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");

                ViewPmCheck();
            }
        }

        /// <summary>
        /// 项目验收记录
        /// </summary>
        private void ViewPmCheck()
        {
            DataTable dt = PmCheckBLL.SelectIouid(Request.QueryString["iouid"]);
            if (dt.Rows.Count > 0)
            {
                table_PmCheck.Visible = true;
                lbConname.Text = dt.Rows[0]["conname"].ToString();
                lbCheckDate.Text = dt.Rows[0]["checkdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbFinalPrice.Text = dt.Rows[0]["finalprice"].ToString();
                lbProjectChange.Text = dt.Rows[0]["projectchange"].ToString();
                lbManager.Text = dt.Rows[0]["managername"].ToString();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    var fujians = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < fujians.Length; i++)
                    {
                        BulletedList1.Items.Add(fujians[i]);
                    }
                }
            }
            else
                table_PmCheck.Visible = false;
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            CgC.DownFile(Request.QueryString["iouid"], BulletedList1.Items[e.Index].Text, Page);
        }
    }
}
