/*
 * Lets a signed-in user who holds the named permission list, add, rename and delete agency
 * records, each keyed by a code and shown in the grid gv. Page_Load checks every request for the
 * session's Mg object and the permission, then binds the grid only on the first visit. The grid is
 * bound by hand, so every handler that changes data or edit state calls Show again. Each ZBAgency
 * call returns a TransitInfo: a non-null StrException is shown in an alert and stops the handler,
 * and SuccessRows decides whether the page refreshes.
 */
using ZB.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web.zb.show.set
{
    public partial class Agency : System.Web.UI.Page
    {
        readonly LSPublic LSPublicBLL = new LSPublic();
        readonly LSPermission LSPermissionBLL = new LSPermission();
        readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        /// <summary>
        /// Result holder shared by the add, delete and update handlers; each call replaces it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced on each request in Page_Load by the Mg object from the session; RowCreated
        /// formats column widths through it.
        /// </summary>
        private Mg mg = new Mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Users without the permission get an alert and a client-side jump to the desk page,
            // and Response.End stops the rest of the page.
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                Response.End();
                return;
            }
            // Bound only on the first request; the handlers below rebind it whenever data or the
            // edit row changes.
            if (!Page.IsPostBack)
            {
                Show();
            }
        }


        //添加
        protected void BtAddClick(object sender, EventArgs e)
        {
            // Code and name are trimmed before the insert. If no exception is set and no rows are
            // reported, the form is left as it is with no message.
            trinfo = ZBAgencyBLL.InsAgency(TbCode.Text.Trim(),TbName.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows>0)
            {
                Show();
                lbMessage.Text = " 添加成功！";
                TbCode.Text = "";
                TbName.Text = "";
                // Clearing both boxes and focusing the code box readies the form for the next
                // entry.
                Page.SetFocus(TbCode);
            }
        }

        //数据表权限删除
        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //查询已分配指标的数据行
            if (LSPublicBLL.Rows("zb_quota","agencycode",gv.Rows[e.RowIndex].Cells[1].Text)>0)
            {
                // Deletion is refused while any row in zb_quota still carries this agency code, so
                // assigned quotas are not left with a missing code.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('该预算单位已经分配指标，不能删除。')</script>");
                return;
            }

            // The code is read from cell 1, the first visible column, which is the same value the
            // quota check used.
            trinfo = ZBAgencyBLL.DelAgency(gv.Rows[e.RowIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "删除成功。";
                Show();
                Page.SetFocus(TbCode);
            }
        }

        //数据表权限更新
        protected void GvRowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The new name comes from TextBox1 in cell 2, which exists only while the row is in
            // edit mode; the code is read as plain text from cell 1.
            TextBox TbName = (TextBox)gv.Rows[e.RowIndex].Cells[2].FindControl("TextBox1");
            string name = TbName.Text.Trim();
            trinfo = ZBAgencyBLL.UpdateAgency(gv.Rows[e.RowIndex].Cells[1].Text,name);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessage.Text = "修改成功。";
                // Edit mode is left only on success, so after a failed update the row stays
                // editable with the typed name.
                gv.EditIndex = -1;
                Show();
                Page.SetFocus(TbCode);
            }
        }
        //数据表权限编辑
        protected void GvRowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex alone does not redraw the row; Show rebinds so the edit template
            // appears.
            gv.EditIndex = e.NewEditIndex;
            Show();
        }
        //数据表权限取消编辑
        protected void GvRowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // A value of -1 means no row is in edit mode.
            gv.EditIndex = -1;
            Show();
            Page.SetFocus(TbCode);
        }
        //显示
        private void Show()
        {
            dsinfo = ZBAgencyBLL.SelectAgency();
            // On failure the alert is shown and the grid keeps whatever it last displayed.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gv.DataSource = dsinfo.Ds;
            gv.DataBind();
        }
        //数据表绑定
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous colour is kept in the page-wide script variable c and restored on
                // mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //创建表
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so the first column is hidden
            // everywhere and cell 1 becomes the first visible one.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            //加宽度
            int columnswith = 100 / e.Row.Cells.Count;
            // Width is 100 divided by all cells, including the hidden one, using integer division:
            // 4 cells give 25% each, and 3 cells give 33% each, leaving the remainder unassigned.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + columnswith.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Opens the spreadsheet import page for adding agencies in bulk.
        /// </summary>
        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("AgencyUpdate.aspx");
        }
    }
}
