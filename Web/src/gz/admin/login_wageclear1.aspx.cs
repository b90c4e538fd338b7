/*
 * Lets users whose session rank is 超级管理员 or 工资管理员 delete wage records for one project and date.
 * Page_Load checks Session["rank"] first. Users without a rank go back to the admin login page,
 * and users with another rank go to the main navigation page. On the first load it then fills
 * ddlProjectA from projectBLL.selecttree. btDel_Click reads the chosen project and the trimmed
 * date, passes them to wageBLL.delData and shows how many rows it reports deleted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;


namespace Web.gz.admin
{
    public partial class login_wageclear1 : System.Web.UI.Page
    {
        #region "实例化BLL"
        GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();

        /// <summary>
        /// Holds the selecttree result: nException above zero marks a failed call, otherwise ds
        /// carries the project table.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        #endregion

        #region  "全局变量"
        /// <summary>
        /// Filled from the dropdown and date box just before use; as plain page fields they do not
        /// survive between requests.
        /// </summary>
        string strProjectA;
        string strDate;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            #region "检测用户权限"
            // A missing rank clears the session, points the parent window at the admin default
            // page and ends the response, so nothing below runs.
            if (Session["rank"] == null)
            {
                Session.Clear();
                Response.Write("<script language=javascript >window.parent.location.href='../../admin/default.aspx'</script>");
                Response.End();
            }
            else
            {
                // An empty rank is treated the same as a missing one.
                if (Session["rank"].ToString() == "")
                {
                    Session.Clear();
                    Response.Write("<script language=javascript >window.parent.location.href='../../admin/default.aspx'</script>");
                    Response.End();
                }
                else if (Session["rank"].ToString() != "超级管理员" && Session["rank"].ToString() != "工资管理员")
                {
                    // Other ranks keep their session but get a no-permission alert and are sent to
                    // the admin main navigation page.
                    Response.Write("<script language=javascript >alert('您没有管理权限。');window.parent.location.href='../../navigation/admin/main.aspx'</script>");
                    Response.End();
                }
            }
            #endregion

            // Reset on every request so an old deletion count does not linger after a later
            // postback.
            lbRowscountview.Text = "";
            if (!this.IsPostBack)
            {
                //加载项目
                dsinfo = projectBLL.selecttree();
                if (dsinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");
                    return;
                }
                else
                {
                    // The project column supplies each item's text; with no DataValueField set,
                    // each item's value is that same text.
                    ddlProjectA.DataSource = dsinfo.ds.Tables[0];
                    ddlProjectA.DataTextField = "project";
                    ddlProjectA.DataBind();
                    strProjectA = ddlProjectA.Text;
                }
                
            }
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // A DropDownList's Text is its selected value, here the project name.
            strProjectA = ddlProjectA.Text;
            strDate = date1.Text.Trim();

            // The project and the trimmed date go to delData exactly as typed; on success
            // ti.rowsnum is the count shown below, e.g. 3 gives "共删除3条数据。".
            transitinfo ti = wageBLL.delData(strProjectA, strDate);
            if (ti.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常6，请联系管理员处理。')</script>");
                return;
            }
            else
            {
                lbRowscountview.Text = "共删除" + ti.rowsnum.ToString() + "条数据。";
            }
        }
    }
}
