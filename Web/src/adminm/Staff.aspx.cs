/*
 * Staff search and password reset. Page_Load requires Session["mg"] and passes its login and rank
 * to LsC.PermissionsAdmin. TijiaoClick binds the staff matching the search text to DataList1, and
 * each row shows a reset password made of "L@" and the current date as yyyyMMdd. The row command
 * MD5-hashes that text, passes it through psd.Psd with the row's Labela1 value, and stores the
 * result with UpStaffPsd.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.adminm
{
    public partial class Staff : Page
    {
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly Password psd = new Password();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/adminm/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);

            if (!IsPostBack && Session["company"] != null)
            {
                lbbiaoti.Text = Session["company"].ToString() + "人员管理";
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {

            Response.Redirect("Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("Default.aspx");
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            // When GetStaffA reports an exception, the list is left as it was and no message is
            // shown.
            dsinfo = staffBLL.GetStaffA(tbStaff.Text.Trim());

            if (dsinfo.StrException == null)
            {
                DataList1.DataSource = dsinfo.Ds.Tables[0];
                DataList1.DataBind();
            }
        }

        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only item and alternating rows hold the lbPsd label, so header and footer rows are
            // skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                ((Label)(e.Item.FindControl("lbPsd"))).Text = "L@" + DateTime.Now.ToString("yyyyMMdd", mg.Cu());
            }
        }

        [Obsolete]
        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            string lbid_text = ((Label)(e.Item.FindControl("lbid"))).Text;
            string lbl_text = ((Label)(e.Item.FindControl("Labela1"))).Text;
            // The hashed text is the row's lbPsd label, so the stored password is the one the
            // operator sees in that row.
            string strPsd = FormsAuthentication.HashPasswordForStoringInConfigFile(((Label)(e.Item.FindControl("lbPsd"))).Text, "MD5");

            string strPasswordStr = psd.Psd(lbl_text, strPsd);



            // The third argument "0" is passed unchanged to UpStaffPsd. Only a positive
            // SuccessRows produces the completion alert, and failures show nothing.
            trinfo = staffBLL.UpStaffPsd(lbl_text, strPasswordStr, "0");
            if (trinfo.StrException == null)
            {
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('重置完成')</script>");
                }
            }


        }

    }
}
