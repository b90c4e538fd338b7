/*
 * Code-behind for a desk page that shows or hides navigation tiles according to the signed-in
 * user's permissions and sends each tile click to its target page. Page_Load requires the session
 * entry mg. Only when OA_projectA is also in the session does it check permission and staff roles
 * for the user's MgId and set the visibility of each tile container. Two click handlers serve the
 * image buttons: one hands the button ID to LsClass, the other maps four fixed IDs to quota pages.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ZB.BLL;

namespace Web.zb.show
{
    public class Desk : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HtmlGenericControl DivGl;
        protected System.Web.UI.WebControls.ImageButton ImageGl;
        protected HtmlGenericControl DivSy;
        protected System.Web.UI.WebControls.ImageButton ImageSy;
        protected HtmlGenericControl DivFs;
        protected System.Web.UI.WebControls.ImageButton ImageFs;
        protected HtmlGenericControl DivCx;
        protected System.Web.UI.WebControls.ImageButton ImageCx;
        protected HtmlGenericControl divImgStaff;
        protected System.Web.UI.WebControls.ImageButton imageStaff;
        protected HtmlGenericControl divImgNotice;
        protected System.Web.UI.WebControls.ImageButton imageNotice;
        protected HtmlGenericControl divImgGuestbook;
        protected System.Web.UI.WebControls.ImageButton imageGuestbook;

        /// <summary>
        /// 单位BLL
        /// </summary>
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        /// <summary>
        /// 实体类
        /// </summary>
        private Mg mg = new Mg();
        /// <summary>
        /// LSPermission BLL
        /// </summary>
        private readonly LSPermission lsPBLL = new LSPermission();

        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so the cast below is not
            // reached without a session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Without OA_projectA no visibility is changed, and every tile keeps its markup
            // setting.
            if (Session["OA_projectA"] != null)
            {
                // The three extra tiles are shown for any project name except this exact ordinal
                // match. They are never hidden here.
                if (!string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }

                // This first pair sets DivGl and DivSy both ways; the later checks only turn
                // panels on.
                if (lsPBLL.ExistStaff(mg.MgId, "资金指标"))
                {
                    DivGl.Visible = true;
                }
                else
                {
                    DivGl.Visible = false;
                }
                if (ZBAgencyBLL.ExistStaff(mg.MgId, "审核"))
                {
                    DivSy.Visible = true;
                }
                else
                {
                    DivSy.Visible = false;
                }

                // DivCx is shown either through the 资金指标 permission here or through the 查询 staff
                // role below.
                if (lsPBLL.ExistStaff(mg.MgId, "资金指标"))
                {
                    DivGl.Visible = true;
                    DivCx.Visible = true;
                }

                if (ZBAgencyBLL.ExistStaff(mg.MgId, "审核"))
                {
                    DivSy.Visible = true;
                }

                // DivFs is never set to false here, so without the 复审 role it keeps its markup
                // value.
                if (ZBAgencyBLL.ExistStaff(mg.MgId, "复审"))
                {
                    DivFs.Visible = true;
                }

                if (ZBAgencyBLL.ExistStaff(mg.MgId, "查询"))
                {
                    DivCx.Visible = true;
                }
            }
        }

        protected void ImageBtnClick(object sender, ImageClickEventArgs e)
        {
            System.Web.UI.WebControls.ImageButton ibtn = (System.Web.UI.WebControls.ImageButton)sender;
            // Tiaozhuan receives only the button ID and the current page.
            LsC.Tiaozhuan(ibtn.ID, Page);
        }

        protected void ImageBtnYWClick(object sender, ImageClickEventArgs e)
        {
            // An ID outside these four cases leaves the handler without redirecting.
            switch (((System.Web.UI.WebControls.ImageButton)sender).ID)
            {
                case "ImageGl":
                    Response.Redirect("/zb/show/quota/Quota.aspx");
                    break;

                case "ImageSy":
                    Response.Redirect("/zb/show/usecheck1/QuotaUse.aspx");
                    break;

                case "ImageFs":
                    Response.Redirect("/zb/show/usecheck2/QuotaUseCheck.aspx");
                    break;

                case "ImageCx":
                    Response.Redirect("/zb/show/search/SearchA.aspx");
                    break;
            }
        }

    }
}
