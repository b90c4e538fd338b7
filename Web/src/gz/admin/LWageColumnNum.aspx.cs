/*
 * Lets the super-administrator rank view and change two settings, daterangestaff and
 * daterangeadmin, read from the first row of the first table that SelectGzInfo returns. Page_Load
 * fills the two boxes on the first request only. BtnEditClick repeats the session and rank checks
 * and parses both boxes as integers. It saves them with Up and, when at least one row changed,
 * reloads the boxes from storage and confirms with an alert.
 */
using System;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LViewColumnNum : System.Web.UI.Page
    {
        readonly GZSystem GzSystemBLL = new GZSystem();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session and the rank are checked only on the first request. The edit handler
            // checks both again for postbacks.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!string.Equals(mg.MgRank, "超级管理员"))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                    return;
                }
                dsinfo = GzSystemBLL.SelectGzInfo();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Relies on SelectGzInfo returning at least one row. Both values are shown as
                // stored.
                tbDaterangestaff.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangestaff"].ToString();
                tbDaterangeadmin.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
            }

        }

        protected void BtnEditClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
                return;
            }
            mg = (Mg)Session["mg"];
            if (!string.Equals(mg.MgRank, "超级管理员"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                return;
            }
            // The fixed id 10 is passed to Up to pick the settings row to update.
            const int id = 10;
            int staff;
            int admin;
            // Both values must convert. If either fails, nothing is saved and an alert is shown.
            try
            {
                staff = Convert.ToInt32(tbDaterangestaff.Text.Trim(), mg.Cu());
                admin = Convert.ToInt32(tbDaterangeadmin.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('数据格式有误。')</script>");
                return;
            }

            trinfo = GzSystemBLL.Up(id, staff, admin);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // When no row is updated, the handler returns without an alert and the boxes keep the
            // text as typed.
            if (trinfo.SuccessRows <= 0) {
                return;
            }

            // Reloading shows the stored values after Up. For example, " 3 " typed with spaces
            // comes back as 3.
            dsinfo = GzSystemBLL.SelectGzInfo();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            
            tbDaterangestaff.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangestaff"].ToString();
            tbDaterangeadmin.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
        }
    }
}
