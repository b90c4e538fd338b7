/*
 * Manages repair staff roles and the repair system settings for sessions whose mgrank contains
 * "超级管理员" or "维修管理员". On first load it deletes role rows whose staffid no longer resolves to a
 * staff record, then shows the remaining roles and the settings. Assigning a role takes two steps:
 * btsearchStaff_Click must find exactly one match and fill lbStaffid and lbStaff, and
 * btCheckergrade_Click then inserts them with the chosen category. Deletion and the settings save
 * each go straight to WX_System.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Web.wx.admin
{
    public partial class login_system : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        /// <summary>
        /// The session and rank checks run on every request, postbacks included, not only on first
        /// load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Any other rank gets a script that alerts and moves the parent window to the main
            // page, and Response.End stops the page so no event handler runs.
            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("维修管理员") == false)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }


            if (this.Page.IsPostBack == false)
            {
                dsinfo = wx_systemBLL.selectRepairman_category();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The table is kept in dt because dsinfo is reassigned by each staff lookup
                    // inside the loop.
                    DataTable dt = dsinfo.ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //判断是否有此员工，如没有则删除
                        dsinfo = staffBLL.selectstaff_zhengjian(dt.Rows[i]["staffid"].ToString());
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                            return;
                        }
                        // Zero matches means the staff record is gone, so that staffid's role row
                        // is deleted. Any error stops the purge and returns before the role list
                        // and settings are shown.
                        if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            trinfo = wx_systemBLL.delStaffid(dt.Rows[i]["staffid"].ToString());
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                                return;
                            }
                        }
                    }
                }

                // Runs after the purge so that the grid lists only the remaining staff.
                showrepairman();
                showinfo();
            }
        }

        protected void btsearchStaff_Click(object sender, EventArgs e)
        {
            // Clearing the labels first means a failed or ambiguous search leaves nothing for
            // btCheckergrade_Click to save.
            lbStaffid.Text = "";
            lbStaff.Text = "";
            dsinfo = staffBLL.selectstaff_zhengjian(tbStaff.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only exactly one match fills the labels and moves focus to the role button. Zero
            // matches and several matches both hide divstaff and alert, each with its own message.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                divstaff.Visible = true;
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                this.Page.SetFocus(btCheckergrade);
                tbStaff.Text = "";
            }
            else
            {
                divstaff.Visible = false;
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>");
                    return;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>");
                }
            }
        }
        protected void btCheckergrade_Click(object sender, EventArgs e)
        {
            // Both labels must be non-blank, which only a single-match search produces. Success is
            // shown only when rowsnum is above zero; the labels are then cleared, so a repeat
            // click alerts instead of inserting again.
            if (!string.IsNullOrWhiteSpace(lbStaffid.Text) && !string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                trinfo = wx_systemBLL.insStaffcategory(lbStaffid.Text, lbStaff.Text, ddlStaffcategory.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    lbMessageManager.Text = "角色设置成功";
                    showrepairman();
                    lbStaffid.Text = "";
                    lbStaff.Text = "";
                    this.Page.SetFocus(tbStaff);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The staffid is read from the text of cell 0 of the clicked row, and the grid is
            // refreshed only when a row was actually deleted.
            trinfo = wx_systemBLL.delStaffid(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                lbMessageManager.Text = "删除成功";
                showrepairman();
                this.Page.SetFocus(tbStaff);
            }
        }


        private void showrepairman()
        {
            dsinfo = wx_systemBLL.selectRepairman_category();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Binding the DataSet itself makes the grid use its first table.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // A note of 200 or more characters after trimming is rejected, so 199 is the longest
            // accepted. tbDaysgood is converted to a 16-bit integer, which throws for non-numeric
            // text or values outside Int16. No message is shown on success.
            if (tbNote.Text.Trim().Length < 200)
            {
                trinfo = wx_systemBLL.updatewxinfo(Convert.ToInt16(tbDaysgood.Text.Trim(), mg.cu()), tbNote.Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报修说明不要超过200字。')</script>");
                return;

            }
        }


        private void showinfo()
        {
            dsinfo = wx_systemBLL.selectinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first settings row fills the text boxes; with no rows they keep their
            // current contents.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tbDaysgood.Text = dsinfo.ds.Tables[0].Rows[0]["daysgood"].ToString();
                tbNote.Text = dsinfo.ds.Tables[0].Rows[0]["wxnote"].ToString();
            }
        }

    }
}
