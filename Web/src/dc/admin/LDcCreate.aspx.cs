/*
 * Creates a survey from a title, remarks, a start and end time and one or more scopes chosen in
 * lbRange, then goes to LProject.aspx for the new survey. Page_Load runs the fixed-string check,
 * the session check and the permission check, and fills lbRange with departments under two leading
 * entries. BtAddProjectClick checks the rank, the scope and the dates, and stores the title
 * through DCTitle.Addtitle. It then adds one DCRange row per chosen scope under the returned row
 * id.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.dc.admin
{
    public partial class LDcCreate : Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DC.BLL.DCRange dcrangeBLL = new DC.BLL.DCRange();
        readonly GARTATRO.BLL.LSDepartment departBLL = new GARTATRO.BLL.LSDepartment();
        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();
        /// <summary>
        /// Holds the latest BLL result. The AddRange results overwrite the Addtitle result after
        /// its row id has been copied.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        DateTime dStart;
        DateTime dEnd;
        readonly GARTATRO.BLL.LSOA01 OA01BLL = new GARTATRO.BLL.LSOA01();
        /// <summary>
        /// 当页面初始化时读出数据库当中的值
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (OA01BLL.OA01yrfjkyrddeyg59().StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('软件正版验证错误，请退出。')</script>");
                    Server.Transfer("/share/quit.htm");
                }

                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

                lbRange.DataSource = departBLL.SelectDepartment();
                lbRange.DataTextField = "department";
                lbRange.DataBind();
                // Both inserts go to index 0, so the final order is 公开调查 at 0, 所有机构 at 1 and
                // departments from 2 on. BtAddProjectClick relies on these positions.
                lbRange.Items.Insert(0, "所有机构");
                lbRange.Items.Insert(0, "公开调查");
            }
        }

        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The rank is matched by substring, so any rank text that contains either name passes.
            if (!mg.MgRank.Contains("超级管理员") && !mg.MgRank.Contains("问卷管理员"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                return;
            }

            if (lbRange.SelectedIndex == -1)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('请选择调查范围。')</script>");
                return;
            }

            string title = tbTitle.Text.Trim();
            try
            {
                // Both times take second 00. The end must not fall before today's date or before
                // the start, so an end equal to the start passes.
                dStart = Convert.ToDateTime(date1.Text.Trim() + " " + ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.Cu());
                dEnd = Convert.ToDateTime(date2.Text.Trim() + " " + ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00", mg.Cu());
                if (dEnd < DateTime.Now.Date || dEnd < dStart)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('请输入合适的终止日期。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('起止时间请输入正确的格式。')</script>");
                return;
            }

            trinfo = titleBLL.Addtitle(title, TbRemarks.Text.Trim(), dStart, dEnd, mg.MgId);
            if (trinfo.StrException == null)
            {
                // A blank RowId with no exception skips the scopes and the redirect, and the page
                // stays as it is.
                if (!string.IsNullOrWhiteSpace(trinfo.RowId))
                {
                    string titileid = trinfo.RowId;
                    // SelectedIndex gives the lowest selected index. When that is 0 or 1, only
                    // that one entry is stored, even if departments are also selected. Otherwise
                    // each selected department from index 2 on gets its own row.
                    if (lbRange.SelectedIndex == 0 || lbRange.SelectedIndex == 1)
                    {
                        trinfo = dcrangeBLL.AddRange(titileid, lbRange.SelectedValue);
                        if (trinfo.StrException != null)
                        {
                            // When AddRange fails, the title row and any scopes added before it
                            // stay stored. The error is shown and the page does not redirect.
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                    else
                    {
                        for (int i = 2; i < lbRange.Items.Count; i++)
                        {
                            if (lbRange.Items[i].Selected)
                            {
                                trinfo = dcrangeBLL.AddRange(titileid, lbRange.Items[i].Value);
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                        "<script>alert('" + trinfo.StrException + "')</script>");
                                    return;
                                }
                            }
                        }
                    }

                    Response.Redirect("LProject.aspx?dcid=" + titileid);
                }

            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
            }
        }

        public string InitialContent { get; set; }
    }
}
