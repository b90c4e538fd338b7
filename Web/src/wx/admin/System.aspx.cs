/*
 * Admin page for repair-staff roles and repair parameters. Page_Load requires a Session["mg"]
 * object and checks permission. On the first load it prunes role rows whose staffid no longer
 * finds a staff record, then binds the role grid and the parameter boxes. Searching fills two
 * labels with a single matched staff member, and setting a role inserts from those labels.
 * Deleting a grid row removes the role by the row's first cell, and editing saves the days value
 * and the note. Every BLL call reports failure through StrException, which is shown in a script
 * alert before the handler returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using WX.BLL;

namespace Web.wx.admin 
{
    public partial class LSystem : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// trinfo and dsinfo hold only the latest call's result, and each BLL call overwrites them.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly WXSystem wx_systemBLL = new WXSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the response, so the cast below runs only when the
            // session object exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "维修", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {

                dsinfo = wx_systemBLL.SelectRepairManCategory();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Only the first table of the result set is read.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The table is captured here because dsinfo is reassigned inside the loop, and
                    // the loop must still walk the original role rows.
                    DataTable dt = dsinfo.Ds.Tables[0];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dsinfo = staffBLL.GetStaffStaffId(dt.Rows[i]["staffid"].ToString());
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        // Example: for role rows A and B, if B finds no staff record, only B's
                        // role row is deleted and A is kept.
                        if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                        {
                            trinfo = wx_systemBLL.DelStaffId(dt.Rows[i]["staffid"].ToString());
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                    }
                }

                // Binding runs after the cleanup, so the grid no longer shows pruned rows.
                ShowRepairMan();
                ShowInfo();
            }
        }

        /// <summary>
        /// 查询员工 单击
        /// </summary>
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            // The labels are cleared first, so a failed search leaves BtCheckerGradeClick with no
            // selection to act on.
            lbStaffid.Text = "";
            lbStaff.Text = "";

            dsinfo = staffBLL.GetStaffStaffId(tbStaff.Text.Trim());

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // Only an exact single match is accepted. Zero matches and several matches each give
            // their own alert, and the latter asks for a staff number or card.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                divstaff.Visible = true;
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                // Focus moves to the set-role button so the role can be confirmed next.
                Page.SetFocus(btCheckergrade);
                tbStaff.Text = "";
            }
            else
            {
                divstaff.Visible = false;
                if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>");
                }
            }
        }

        /// <summary>
        /// 设定权限 单击
        /// </summary>
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            // Both labels are filled only by a single-match search, and they persist across
            // postbacks in view state.
            if (!string.IsNullOrWhiteSpace(lbStaffid.Text) && !string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                trinfo = wx_systemBLL.InsStaffCategory(lbStaffid.Text, lbStaff.Text, ddlStaffcategory.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // When no rows are inserted, no message is shown and the grid is not rebound.
                if (trinfo.SuccessRows > 0)
                {
                    lbMessageManager.Text = "角色设置成功";
                    ShowRepairMan();
                    lbStaffid.Text = "";
                    lbStaff.Text = "";
                    Page.SetFocus(tbStaff);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }
        }

        /// <summary>
        /// 删除一行
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The staffid is taken from the first cell, so this depends on the grid's column
            // order.
            trinfo = wx_systemBLL.DelStaffId(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            else
            {
                if (trinfo.SuccessRows > 0)
                {
                    lbMessageManager.Text = "删除成功";
                    ShowRepairMan();
                    Page.SetFocus(tbStaff);
                }
            }
        }

        /// <summary>
        /// 显示维修人员
        /// </summary>
        private void ShowRepairMan()
        {
            dsinfo = wx_systemBLL.SelectRepairManCategory();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// 修改参数 单击
        /// </summary>
        protected void BtnEditClick(object sender, EventArgs e)
        {
            // The trimmed note must be shorter than 200 characters: 199 is accepted, and 200 gives
            // the alert.
            if (tbNote.Text.Trim().Length < 200)
            {
                // The days text is parsed as a 16-bit integer, with mg.Cu() passed as the format
                // provider.
                trinfo = wx_systemBLL.UpdateWxInfo(Convert.ToInt16(tbDaysgood.Text.Trim(), mg.Cu()), tbNote.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报修说明不要超过200字。')</script>");
                return;
            }
        }

        /// <summary>
        /// 显示参数
        /// </summary>
        private void ShowInfo()
        {
            dsinfo = wx_systemBLL.SelectInfo();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first parameter row is shown, and with no rows the boxes keep their current
            // text.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                tbDaysgood.Text = dsinfo.Ds.Tables[0].Rows[0]["daysgood"].ToString();
                tbNote.Text = dsinfo.Ds.Tables[0].Rows[0]["wxnote"].ToString();
            }
        }

        /// <summary>
        /// 创建数据行时
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division makes the widths round down: 3 cells give 33% each, and 7 cells
            // give 14% each.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
