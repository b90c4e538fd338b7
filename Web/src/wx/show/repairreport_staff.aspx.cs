/*
 * Lets an operator file a repair request on behalf of another staff member. btStaff_Click looks
 * the person up; on exactly one match it copies their id, name and department into labels and
 * lists their requests. btAddGuestbook_Click then files the request from those labels and resets
 * the form. The labels carry the chosen person across postbacks, while Page_Load only checks that
 * a session exists.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.wx.show
{
    public partial class repairreport_staff : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();

        /// <summary>
        /// Runs on every request, postbacks included, so a lost session redirects before any
        /// handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
        }

        protected void btAddGuestbook_Click(object sender, EventArgs e)
        {
            string changes = TextBox1.Text.Trim();
            // The request is filed for the looked-up person from the labels, not for the session
            // user, and always without a picture.
            trinfo = repairBLL.insTouble(changes, lbZhengjian.Text, lbName.Text , lbDepartment.Text, "","");
            if (trinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            // viewList must run before lbZhengjian is cleared, since it queries by that label.
            viewList();

            PlEdit.Visible = false;
            lbZhengjian.Text ="";
            lbName.Text = "";
            lbDepartment.Text = "";
            TextBox1.Text = "";
            tbStaff.Text = "";
        }

        /// <summary>
        /// Lists the requests of the person in lbZhengjian; Panel1 shows only when rows come back.
        /// </summary>
        private void viewList()
        {
            dsinfo = repairBLL.selectRepair(lbZhengjian.Text.Trim());
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (GridView2.Rows.Count > 0)
            { Panel1.Visible = true; }
            else
            { Panel1.Visible = false; }
        }

        protected void btStaff_Click(object sender, EventArgs e)
        {
            dsinfo = staffBLL.selectstaff(tbStaff.Text.Trim());
            if (dsinfo.strException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // Only a single match fills the form. No match gives a not-found alert, and several
            // give an alert asking for the staff number or card; PlEdit is hidden in both cases.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                PlEdit.Visible = true;
                lbZhengjian.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                viewList();
            }
            else
            {
                PlEdit.Visible = false;
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>"); }
                else
                { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>"); }
            }
        }

        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                Label Trouble = (Label)e.Row.Cells[5].FindControl("Label1");
                // Here the description sits in cell 5. Text over 30 characters is cut to 30 plus
                // "...", with the full text kept as the tooltip.
                if (Trouble.Text.Length > 30)
                {
                    e.Row.ToolTip = Trouble.Text;
                    Trouble.Text = Trouble.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
