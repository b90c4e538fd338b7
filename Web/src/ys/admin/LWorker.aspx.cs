/*
 * Maintains the list of workers. Adding one takes two steps. First, BtSearchStaffClick must find
 * exactly one staff member and store the ID and name in lbStaffid and lbStaff, which persist
 * across postbacks. Then BtCheckerGradeClick inserts that pair. Deleting uses the grid row's first
 * cell. Every change reloads the grid through ShowChecker, while the session and
 * LsC.PermissionsAdmin are checked only on the first request.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI.WebControls;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class LWorker : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly YSSystem ys_systemBLL = new YSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks return here before mg is assigned, so GridView1RowCreated then works with
            // the field's initial new Mg().
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            LsC.PermissionsAdmin(Page, "文印", mg.MgLogin, mg.MgRank);
            ShowChecker();
        }

        private void ShowChecker()
        {
            dsinfo = ys_systemBLL.SelectWorker();
            // On error the grid is not rebound and keeps its previous rows.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        ///     检索员工编号
        /// </summary>
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            // Cleared before the lookup so a failed or ambiguous search cannot leave an earlier
            // staff member selected.
            lbStaffid.Text = "";
            lbStaff.Text = "";
            dsinfo = staffBLL.GetStaffStaffId(tbStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // One row selects the staff member and empties the search box; zero rows alerts not
            // found, more rows alert a duplicate name.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                divstaff.Visible = true;
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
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
        ///     增加新的工作人员
        /// </summary>
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            // Both labels are set only by a unique search result, so adding without a prior search
            // shows the prompt instead.
            if (!string.IsNullOrWhiteSpace(lbStaffid.Text) && !string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                trinfo = ys_systemBLL.InsWorker(lbStaffid.Text, lbStaff.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Clearing the labels after a real insert forces a new search for the next worker;
                // divstaff stays visible.
                if (trinfo.SuccessRows > 0)
                {
                    ShowChecker();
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
        ///     删除选中的工作人员
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Column 0 of the row being deleted is the key for DelWorkid; the grid reloads after
            // any result without an error.
            trinfo = ys_systemBLL.DelWorkid(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowChecker();
        }

        /// <summary>
        ///     设置列模板
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 3 cells give 33% each.
            int num = 100/e.Row.Cells.Count; //计算列宽百分比
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历每一列，设置宽度 
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
