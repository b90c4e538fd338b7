/*
 * Deletes wage data for one project chosen in a drop-down, in one of three ways: by the date in
 * date1, by the single date in Date2, or by the range from Date3A to Date3B. Page_Load checks the
 * session and permissions and fills the projects the same way as the wage list page. That is every
 * project for the super-administrator rank, otherwise only those whose managers list contains the
 * login. It also sets date1 to one year ago. Each delete handler reads the project from the
 * drop-down when clicked and reports the SuccessRows count that the business layer returns.
 */
using System;
using System.Linq;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LWageClear : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly GZWage wageBLL = new GZWage();
        readonly GZProject projectBLL = new GZProject();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Set from ddlProjectA in each handler before use, because a field value is not kept
        /// between requests.
        /// </summary>
        private string strProjectA;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every request, so a deletion count shows only on the response to the
            // click that produced it.
            lbRowscountview.Text = "";
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            LsC.PermissionsAdmin(Page, "工资", mg.MgLogin, mg.MgRank);

            // The project list is built on the first load only. Clicks read the selection from
            // view state.
            if (!Page.IsPostBack)
            {
                dsinfo = projectBLL.SelectTree();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                
                if (string.Equals(mg.MgRank, "超级管理员"))
                {
                    ddlProjectA.DataSource = dsinfo.Ds.Tables[0];
                    ddlProjectA.DataTextField = "project";
                    ddlProjectA.DataBind();
                    if (ddlProjectA.Items.Count > 0)
                    {
                        ddlProjectA.Items[0].Selected = true;
                        strProjectA = ddlProjectA.Text;
                    }
                    else {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请到模块管理中添加模块');window.location.href='LProjectA.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // Exact match of the login against the comma-separated managers list, as
                        // on the wage list page.
                        if (dsinfo.Ds.Tables[0].Rows[i]["managers"].ToString().Split(',').Contains(mg.MgLogin))
                        {
                            ddlProjectA.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["project"].ToString());
                        }
                    }
                    if (ddlProjectA.Items.Count > 0)
                    {
                        ddlProjectA.Items[0].Selected = true;
                        strProjectA = ddlProjectA.Text;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                        return;
                    }
                }
                // Only date1 gets a default value. Date2, Date3A and Date3B start empty.
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
            }
        }

        protected void BtDelClick(object sender, EventArgs e)

        {
            strProjectA = ddlProjectA.Text;

            // The date1 text is passed trimmed and is not parsed here. Any conversion happens
            // inside DelData.
            TransitInfo trinfo = wageBLL.DelData(strProjectA, date1.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.SuccessRows + "条数据。";
        }

        protected void BtDel2Click(object sender, EventArgs e)
        {
            strProjectA = ddlProjectA.Text;

            // Single-date deletion uses the two-argument DelDataDate overload, with the trimmed
            // Date2 text.
            trinfo = wageBLL.DelDataDate(strProjectA, Date2.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.SuccessRows + "条数据。";
        }

        protected void BtDel3Click(object sender, EventArgs e)
        {
            strProjectA = ddlProjectA.Text;

            // Both ends of the range go to the three-argument DelDataDate overload as trimmed
            // text. On a non-null StrException the alert replaces the count message.
            trinfo = wageBLL.DelDataDate(strProjectA, Date3A.Text.Trim(), Date3B.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", 
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.SuccessRows.ToString(mg.Cu()) + "条数据。";

        }

    }
}
