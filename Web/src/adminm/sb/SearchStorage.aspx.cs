/*
 * Searches storage records by a category chosen in DropDownList1 plus the text in tbStaff, and
 * binds the matches into DataList1. The category list is filled once, on the first request, from
 * SelectCategories, with an extra 所有 item inserted at the top.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SB.BLL;

namespace Web.adminm.sb
{
    /// <summary>
    /// 设备入库/入库查询
    /// </summary>
    public partial class SearchStorage : Page
    {
        private readonly SBSystem sb_systemBLL = new SBSystem();
        private readonly SBStorage storageBLL = new SBStorage();
        private DataSetInfo dsinfo = new DataSetInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack && Session["company"] != null)
            {
                lbbiaoti.Text = Session["company"] + "设备管理";
            }
            // Categories are bound on the first request only, because rebinding on a postback
            // would reset the user's selection.
            if (!Page.IsPostBack)
            {
                //查询类别列表
                dsinfo = sb_systemBLL.SelectCategories();
                DropDownList1.DataSource=dsinfo.Ds.Tables[0];
                // Each item shows the categories column and carries the number column as its
                // value.
                DropDownList1.DataTextField = "categories";
                DropDownList1.DataValueField = "number";
                DropDownList1.DataBind();
                // Inserted after DataBind so the binding does not remove it. At index 0 it is the
                // default selection, and its value is the same 所有 text.
                DropDownList1.Items.Insert(0, "所有");
            }
        }

        /// <summary>
        /// 回主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/adminm/Main.aspx");
        }

        /// <summary>
        /// 回登录界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/adminm/Default.aspx");
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            // DropDownList1.Text returns the selected value, so the query receives a category
            // number, or 所有 when the first item is selected.
            dsinfo = storageBLL.SelectStorageM(DropDownList1.Text, tbStaff.Text.Trim());
            // On an exception nothing is rebound and no alert is shown, so earlier results remain
            // on screen.
            if (dsinfo.StrException == null)
            {
                DataList1.DataSource = dsinfo.Ds.Tables[0];
                DataList1.DataBind();
            }
        }
    }
}
