/*
 * Read-only loan search. The input is treated as a device number when the first radio option is
 * selected and as a lender otherwise, and the matching rows are bound to DataList1. Changing the
 * option clears the results, so rows from the other search mode do not linger.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm.sb
{
    public partial class searchlend : System.Web.UI.Page
    {
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Session["company"] must hold a value, since ToString is called on it without a
                // check.
                lbbiaoti.Text = Session["company"].ToString() + "设备管理";

            }

        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/default.aspx");
        }

        protected void tijiao_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only input is rejected with an alert before any query runs.
            if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                if (RadioButtonList1.Items[0].Selected)
                {
                    dsinfo = lendandreturnBLL.select_Lend_Devicenumber(tbStaff.Text.Trim());
                }
                else
                {
                    dsinfo = lendandreturnBLL.select_Lend_Lender(tbStaff.Text.Trim());

                }
                // When the query reports an error, the list keeps its previous rows and no message
                // is shown.
                if (dsinfo.strException == null)
                {
                    DataList1.DataSource = dsinfo.ds.Tables[0];
                    DataList1.DataBind();
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入设备或人员信息，再查询')</script>");
            }
        }

        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataList1.DataSource = null;
            DataList1.DataBind();
        }
    }
}
