/*
 * Deletes one project's wage records in one of three ways: with the single date in date1 through
 * delData, with the date in Date2 through the two-argument delDataDate, or with the Date3A to
 * Date3B range through the three-argument delDataDate. On first load Page_Load checks the session
 * and rank and fills the project list, using the same manager-matching rule as the wage list page.
 * Page_Load checks access only on first load, so each delete button calls CanManage again before
 * it touches data. After a delete, the number of rows reported by the business layer is shown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GZ.BLL;
using GARTATRO.BLL;
namespace Web.gz.admin
{
    public partial class login_wageclear : System.Web.UI.Page
    {
        GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        string strProjectA;
        string strDate;



        protected void Page_Load(object sender, EventArgs e)
        {
            // The label is cleared on every request, so a count is shown only on the postback that
            // did the delete.
            lbRowscountview.Text = "";

            if (Page.IsPostBack == false)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                if ((mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("工资管理员") == false))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                //读取项目
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (mg.mgrank.Contains("工资管理员") == true)
                {
                    ddlProjectA.Items.Clear();
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // A wage administrator gets only the projects whose comma-separated
                        // managers column has an entry exactly equal to their login, and each
                        // project is added at most once.
                        string[] manager = dsinfo.ds.Tables[0].Rows[i]["managers"].ToString().Split(',');
                        for (int h = 0; h < manager.Count(); h++)
                        {
                            if (manager[h] == mg.mglogin)
                            {
                                ddlProjectA.Items.Add(dsinfo.ds.Tables[0].Rows[i]["project"].ToString());

                                break;
                            }
                        }
                    }
                    if (ddlProjectA.Items.Count > 0)
                    {
                        ddlProjectA.Items[0].Selected = true;
                        // This value is not used by the handlers, because each one reads
                        // ddlProjectA again.
                        strProjectA = ddlProjectA.Text;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    ddlProjectA.DataSource = dsinfo.ds.Tables[0];
                    ddlProjectA.DataTextField = "project";
                    ddlProjectA.DataBind();
                    if (ddlProjectA.Items.Count > 0)
                    {
                        ddlProjectA.Items[0].Selected = true;
                        strProjectA = ddlProjectA.Text;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='login_projectA.aspx'</script>");
                        // With no projects the page shows an alert and redirects before the
                        // default date is set.
                        return;
                    }
                }


                // The first delete date defaults to one year before today.
                date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");

            }
        }

        /// <summary>
        /// Returns true only when the session holds an mg whose rank contains one of the two
        /// checked rank strings. Otherwise it redirects or registers the same alert script as
        /// Page_Load.
        /// </summary>
        private bool CanManage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
                // Returning false keeps the caller from deleting if execution continues after the
                // redirect.
                return false;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if ((mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("工资管理员") == false))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return false;
            }
            return true;
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            if (!CanManage()) return;
            strProjectA = ddlProjectA.Text;
            strDate = date1.Text.Trim();
            // The project and the date text go to delData as typed, and rowsnum reports how many
            // rows it removed.
            GARTATRO.Model.transitinfo trinfo = wageBLL.delData(strProjectA, strDate);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.rowsnum.ToString() + "条数据。";
        }

        protected void btDel2_Click(object sender, EventArgs e)
        {
            if (!CanManage()) return;
            strProjectA = ddlProjectA.Text;
            strDate = Date2.Text.Trim();
            // This uses the two-argument delDataDate overload with the single date taken from
            // Date2.
            trinfo = wageBLL.delDataDate(strProjectA, strDate);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.rowsnum.ToString() + "条数据。";
        }

        protected void btDel3_Click(object sender, EventArgs e)
        {
            if (!CanManage()) return;
            strProjectA = ddlProjectA.Text;
            string strDateA = Date3A.Text.Trim();
            string strDateB = Date3B.Text.Trim();
            // This uses the three-argument delDataDate overload with the Date3A and Date3B range,
            // passed in that order.
            trinfo = wageBLL.delDataDate(strProjectA, strDateA, strDateB);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共删除" + trinfo.rowsnum.ToString() + "条数据。";
        }

    }
}
