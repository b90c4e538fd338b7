/*
 * Lets super or HR administrators search staff and reset a staff member's password to a date. When
 * the list is bound, each row shows today's date as yyyyMMdd in its lbPsd label. The row command
 * MD5-hashes that text, derives the stored string from it and the staff name through the password
 * helper, and writes it with updatestaff.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.adminm
{
    public class staff : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Label lbbiaoti;
        protected TextBox tbStaff;
        protected Button tijiao;
        protected DataList DataList1;
        protected ImageButton imgBHome;
        protected ImageButton imgBExit;

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo(); password psd = new password();
        /// <summary>
        /// The session and role check runs on every request, postbacks included. Response.End stops
        /// the page for users without the super or HR role.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank).Contains("超级管理员") == false && mg.mgrank.Contains("人力资源管理员") == false)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/adminm/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!this.Page.IsPostBack)
            {
                lbbiaoti.Text = Session["company"].ToString() + "人员管理";
            }
        }

        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("main.aspx");
        }

        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("default.aspx");
        }

        protected void tijiao_Click(object sender, EventArgs e)
        {
            // Results bind only when strException is null. On failure the earlier list stays and
            // no message is shown.
            dsinfo = staffBLL.selectstaff(tbStaff.Text.Trim());
            if (dsinfo.strException == null)
            {
                DataList1.DataSource = dsinfo.ds.Tables[0];
                DataList1.DataBind();
            }
        }

        /// <summary>
        /// Only Item and AlternatingItem rows get the date, and header, footer and separator items
        /// are skipped. The text is formatted with mg.cu(), set in Page_Load before any binding.
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                (e.Item.FindControl("lbPsd") as Label).Text = DateTime.Now.ToString("yyyyMMdd", mg.cu());
            }
        }

        /// <summary>
        /// The new password is the date shown when the list was bound, read back from the row, not
        /// the date of the click. The completion alert appears only when updatestaff changed at
        /// least one row.
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            string _id = (e.Item.FindControl("lbid") as Label).Text;
            string _Name = (e.Item.FindControl("Labela1") as Label).Text;
            string Password = FormsAuthentication.HashPasswordForStoringInConfigFile((e.Item.FindControl("lbPsd") as Label).Text, "MD5");
            string _strId;
            _strId = psd.strPassword(_Name, Password);
            trinfo = staffBLL.updatestaff(_id,   _strId,_Name);
            if (trinfo.strException == null && trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('重置完成')</script>");

            }
        }
}
}
