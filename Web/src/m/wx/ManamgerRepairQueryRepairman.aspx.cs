/*
 * Lets a repair worker see the repair reports tied to their own MgId over the last month and open
 * one with its handling records. The first request checks the session and that the staff category
 * is "维修人员", then binds the list. No other handler rebinds it. Selecting a row copies its labels
 * into the detail panel and loads records by the id in lbId, and Back swaps the panels again.
 * Attachment images in both lists are served through /share/img.aspx from the row's folder and
 * file name.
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
using GARTATRO.BLL;
using GARTATRO.Model;
using WX.BLL;

namespace Web.m.wx
{
    /// <summary>
    /// 自己报修信息查询
    /// </summary>
    public partial class ManamgerRepairQueryRepairman : System.Web.UI.Page
    {
        private readonly WXSystem wXSystem = new WXSystem();
        private readonly WXRepairDetails WX_RepairdetailsBLL = new WXRepairDetails();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly  WXRepair repairBLL = new WXRepair();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first load, so postbacks neither recheck the category nor requery.
            if (!Page.IsPostBack)
            {
                if(Session["mg"] == null || Session["company"] == null)
                    Response.Redirect("/m/Default.aspx");
                mg = ((Mg)(Session["mg"]));
                // Any category but "维修人员", null included, goes to the main menu.
                if(!string.Equals(wXSystem.GetStaffCategory(mg.MgId), "维修人员"))
                    Response.Redirect("/m/Main.aspx");
                lbbiaoti.Text = Session["company"] + "网上报修系统";
                // A one-month window ending now. For example, at 30 April 09:00 it starts at 30
                // March 09:00.
                ViewList(DateTime.Now.AddMonths(-1),DateTime.Now);
            }

        }
        /// <summary>
        ///     查询个人报修信息
        /// </summary>
        private void ViewList(DateTime dt1, DateTime dt2)
        {
            // The guard is repeated inside the method so it holds for any caller.
            if(Session["mg"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = ((Mg)(Session["mg"]));
            // Rows are selected by the signed-in MgId and the two dates. How the dates bound them
            // is decided inside SelectRepairList.
            dsinfo = repairBLL.SelectRepairList(mg.MgId, dt1, dt2); //查询本工号报修信息
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // An empty result shows a no-data message instead of a count. For example, 2 rows give
            // "共查到2条记录".
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbInfo.Text = "未查到数据。";
                return;
            }
            lbInfo.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录";
        }
        /// <summary>
        ///     查看工程师操作情况
        /// </summary>
        private void Viewdetails()
        {
            // A blank lbId skips the query, leaving DataList2 with its previous contents.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());
                if(dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(),"","<script>alert('"+dsinfo.StrException+"')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            Backlist();
        }
        #region 公共 模块

        // 回返列表
        private void Backlist()
        {
            // Only the id, date and trouble labels are cleared. The remaining labels and
            // Imagetitle are rewritten when the next row is chosen.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            //清空变量
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
        }

        #endregion

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Copies the clicked row's template labels into the detail panel. lbId must be set
            // before Viewdetails reads it below.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            lbDate.Text = ((Label)e.Item.FindControl("Label7")).Text;
            lbTrouble.Text = ((Label)e.Item.FindControl("Label8")).Text;
            lbStaffid.Text = ((Label)e.Item.FindControl("Label12")).Text;
            lbStaffname.Text = ((Label)e.Item.FindControl("Label13")).Text;
            lbRepairmanid.Text = ((Label)e.Item.FindControl("Label1")).Text;
            lbState.Text = ((Label)e.Item.FindControl("Label9")).Text;
            string folders = ((Label)e.Item.FindControl("folder")).Text;
            string attachments = ((Label)e.Item.FindControl("attachment")).Text;
            // The path is FileMappath() + "wx\" + folder + "\" + file, URL-encoded into the imgurl
            // query. If either part is blank, the image is hidden.
            if (!string.IsNullOrWhiteSpace(folders) && !string.IsNullOrWhiteSpace(attachments))
            {
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath()+"wx\\" + folders + "\\" + attachments);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }
            // Called after the labels are filled and before the panels are swapped.
            Viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clearing the whole session makes any later first load of these pages redirect to
            // /m/Default.aspx.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        /// <summary>
        /// Runs for each item as DataList2 binds, and builds that record's image URL the same way
        /// as DataList1ItemCommand.
        /// </summary>
        protected void DataList2_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folders = (Label)e.Item.FindControl("folder");
            Label attachments = (Label)e.Item.FindControl("attachment");
            Image image = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(folders.Text) && !string.IsNullOrWhiteSpace(attachments.Text))
            {
                image.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode( LsC.FileMappath()+"wx\\" + folders.Text + "\\" + attachments.Text);
            }
            else
            {
                // With a blank folder or file name, the image is hidden rather than pointed at an
                // incomplete path.
                image.Visible = false;
            }
        }
    }
}
