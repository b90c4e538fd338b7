/*
 * Lists the logged-in user's repair requests in DataList1 and lets the user submit an evaluation
 * for each item. The first load applies the automatic-evaluation setting through repairBLL, then
 * loads the list through viewList, which reads the user from Session["mg"]. After each evaluation
 * the list is reloaded the same way. The exit button also clears the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.m.wx
{
    public partial class repairreportquery : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        mg mg = new mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        WX.BLL.WX_System wxsystemBLL = new WX.BLL.WX_System();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response, so nothing below runs without a session
                // user.
                if (Session["mg"] == null)
                    Response.Redirect("../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];

                // 标题
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";

                // 评价超时自动评价
                dsinfo = wxsystemBLL.selectinfo();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first settings row is used, and its daysgood value is parsed as
                    // whole days. A parse or update failure is swallowed so the list still loads.
                    try
                    {
                        trinfo = repairBLL.updateRepair(mg.mgid, Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daysgood"].ToString().Trim()));
                    }
                    catch
                    {

                    }
                }
                viewList();
            }
        }

        // 数据加载-列表
        private void viewList()
        {
            // Checked again because DataList1_DeleteCommand calls this on a postback, where
            // Page_Load skips its check.
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = repairBLL.selectRepairList10(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();

        }


        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("../main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("../default.aspx");
        }

        protected void DataList1_DeleteCommand(object source, DataListCommandEventArgs e)
        {
            // The delete command is reused to submit an evaluation. The item's Label4 text and the
            // chosen rblEvaluate value go to the two-string updateRepair overload, then the list
            // is rebound.
            Label lbb = (Label)e.Item.FindControl("Label4");
            RadioButtonList rt = (RadioButtonList)e.Item.FindControl("rblEvaluate");
            trinfo = repairBLL.updateRepair(lbb.Text, rt.Text);

            viewList();

        }
    }
}
