/*
 * Creates a new survey from the form and attaches its audience ranges. On first load it compares a
 * value from OA01BLL with a fixed string, requires a session "mg" whose rank holds one of two
 * admin roles, and fills lbRange with departments behind two fixed entries. On submit it repeats
 * the session and role check and parses start and end times. It then adds the title through
 * titleBLL, adds one range row per chosen entry, and redirects to login_project.aspx with the
 * returned table name as dcid. The fields dStart, dEnd and trinfo carry values between these steps
 * of the click handler.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Web.dc.admin
{
    public partial class login_dccreate : System.Web.UI.Page
    {
        //调查库
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Set only inside the try block of btAddProject_Click; the catch returns, so Addtitle only
        /// ever sees successfully parsed values.
        /// </summary>
        private DateTime dStart;
        private DateTime dEnd;

        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound only on the first request. The click handler relies on index 0 and
            // index 1 being the two fixed entries added below.
            if (!Page.IsPostBack)
            {
                if (OA01BLL.OA01yrfjkyrddeyg59().strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer("/share/quit.htm");
                }
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the cast below is
                    // not reached without a session.
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Contains is a substring test, so any rank text that includes either role name
                // passes.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                dsinfo = departBLL.selectdepartment();
                // A non-null strException leaves the list empty, so no department ranges can be
                // chosen.
                if (dsinfo.strException == null)
                {
                    lbRange.DataSource = dsinfo.ds;
                    lbRange.DataTextField = "department";
                    lbRange.DataBind();
                    //插入所有机构和公开调查
                    lbRange.Items.Insert(0, "所有机构");
                    // Both inserts go to index 0, so "公开调查" ends up first and "所有机构" second, and
                    // departments start at index 2.
                    lbRange.Items.Insert(0, "公开调查");
                }
            }
        }
        protected void btAddProject_Click(object sender, EventArgs e)
        {
            // The click arrives as a separate request, so the session and role are checked again
            // here.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            string title = tbTitle.Text.Trim();
            string content = HttpUtility.HtmlEncode(content1.InnerText);
            try
            {
                // The text is the date text plus e.g. " 8:30:00" for hour 8 and minute 30. It is
                // parsed with the culture from mg.cu(), and any format error jumps to the catch.
                dStart = Convert.ToDateTime(date1.Text.Trim() + " " + ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.cu());
                dEnd = Convert.ToDateTime(date2.Text.Trim() + " " + ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00", mg.cu());
                // The end is compared with today's midnight, so an end time earlier today than now
                // still passes. It must also not precede the start.
                if (dEnd < DateTime.Now.Date || dEnd < dStart)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入合适的终止日期。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('起止时间请输入正确的格式。')</script>");
                return;
            }

            // A non-null strException means failure. On success, strTable holds the new survey's
            // table name, which keys its ranges.
            trinfo = titleBLL.Addtitle(title, content, dStart, dEnd, mg.mgid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return; 
            }
            // If strTable is blank and there is no exception, nothing more happens and no redirect
            // occurs.
            if (!string.IsNullOrWhiteSpace(trinfo.strTable))//成功 返回表名
            {
                DC.BLL.DCRange rangeBLL = new DC.BLL.DCRange();
                string strtitle = trinfo.strTable;
                // SelectedIndex is the lowest selected index. If either fixed entry is selected,
                // only that one range is added and department selections are ignored.
                if (lbRange.SelectedIndex == 0 || lbRange.SelectedIndex == 1)
                {
                    //公开调查 & 所有机构：单独执行
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(rangeBLL.AddRange(strtitle, lbRange.SelectedValue));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    // Starts at 2 to skip the fixed entries. The first failing insert stops the
                    // loop, and rows already added stay.
                    for (int i = 2; i < lbRange.Items.Count; i++)
                    {
                        if (lbRange.Items[i].Selected)
                        {
                            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(rangeBLL.AddRange(strtitle, lbRange.Items[i].Value));
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }
                        }
                    }
                }
                // Reached only after every selected range was added.
                Response.Redirect("login_project.aspx?dcid=" + strtitle);
            }
        }
    }
}
