/*
 * Serves a repair-query page for users whose staff category matches the business-staff string. On
 * first load it checks the session login and category, fills a repairman filter and lists the last
 * month's repair records. The query button reruns that listing with the staff text and the
 * selected repairman. Clicking a row copies its labels into the detail panel, shows its image if
 * it has one, loads its detail rows into DataList2 and swaps the panels; the back button swaps
 * them back. A non-null strException from any data call is shown as an alert and ends that step.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.m.wx
{
    public partial class manamger_repairquery : System.Web.UI.Page
    {
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();

        wx_class wx_class = new wx_class();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so a missing login never
                // reaches the cast below.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // The ordinal comparison needs an exact match with the fixed category string, and
                // any other category is sent to the main page.
                if (!string.Equals(wx_class.getstaffcategory(mg.mgid), "业务人员", StringComparison.Ordinal))
                {
                    Response.Redirect("/m/main.aspx");
                }
                lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";

                // 初始化帅选项
                dsinfo = wx_systemBLL.selectRepairman_category("维修人员");
                // On failure the method returns before binding, so the dropdown stays empty and no
                // list is loaded.
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                // Inserting a plain string creates an item whose text and value are both that
                // string, so viewList passes it as the repairman value when it is selected. It is
                // added after DataBind so that the bind does not clear it.
                ddlRepairman.Items.Insert(0, "所有");
                viewList();
            }

        }

        /// <summary>
        /// 查询报修记录
        /// </summary>        
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList();
        }

        private void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // AddMonths(-1) keeps the day of month where it exists and otherwise clamps to the
            // previous month's last day, so the window is one calendar month rather than a fixed
            // number of days.
            dsinfo = repairBLL.selectRepair(this.tbStaff.Text.Trim(), ddlRepairman.SelectedValue, DateTime.Now.AddMonths(-1), DateTime.Now);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
            // Only the first table is counted; for example, 12 rows give the message with 12, and
            // 0 rows give the not-found text.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            { lbInfo.Text = "未查到数据。"; }
            else
            { lbInfo.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录"; }
        }

        private void viewdetails()
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                // Convert.ToInt32 throws for text that is not an integer, so lbId must hold the id
                // copied from the clicked row.
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        /// <summary>
        /// Only the id, date and trouble labels are cleared; the staff, repairman and state labels
        /// keep the last record's values until the next row click overwrites them.
        /// </summary>
        private void backlist()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
        }

        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;
            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;

            string folder = ((Label)e.Item.FindControl("folder")).Text;
            string attachment = ((Label)e.Item.FindControl("attachment")).Text;
            // The image shows only when folder and file name are both present. For example, folder
            // "r1" and file "p.jpg" give filemappath() followed by wx\r1\p.jpg, URL-encoded into
            // the imgurl parameter.
            if (!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder + "\\" + attachment + "");
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }
            // viewdetails must run after lbId is set, because it reads the record id from that
            // label.
            viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }
        /// <summary>
        /// 回首页
        /// </summary>
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        /// <summary>
        /// 退出
        /// </summary>
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

        /// <summary>
        /// Runs for each bound detail row. When folder or attachment is blank the image is hidden;
        /// otherwise it gets the same encoded URL form as the title image, and its Visible keeps
        /// its markup setting.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            System.Web.UI.WebControls.Image Image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text + "");
            }
            else
            {
                Image1.Visible = false;
            }
        }
    }
}
