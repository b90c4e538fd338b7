/*
 * Admin page that lists semesters and lets the user add one, mark one as current and delete one.
 * Each change goes through the semester data object, after which ShowSemester rebinds GridView1
 * from a fresh query. Deletion is refused for the current semester while the grid shows more than
 * one row, and for any semester that already has classes. The hidden first column carries each
 * row's id for the delete and select handlers.
 */
using GARTATRO.Model;
using SY.BLL;
using System;
using System.Web.UI.WebControls;

namespace Web.sy.admin
{
    /// <summary>
    /// 学期安排
    /// </summary>
    public partial class LSemester : System.Web.UI.Page
    {
        /// <summary>
        /// Supplies the permission check.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced in Page_Load by the session user, whose Cu() is the format provider for parsing
        /// and width strings.
        /// </summary>
        private Mg mg = new Mg();

        private readonly SYSemester sy_semesterBLL = new SYSemester();
        private readonly SYClass sy_classBLL = new SYClass();
        /// <summary>
        /// 页面初始加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断是否登陆
            if (Session["mg"] == null)
            {
                // This Redirect overload ends the response, so the cast below needs the session
                // user to exist.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                // The grid is bound only on the first request. Later changes rebind it from their
                // own handlers.
                ShowSemester();
            }
        }
        #region  删除
        /// <summary>
        /// 删除
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //学期，是当前学期，不能删除。
            if (GridView1.Rows.Count > 1 && GridView1.Rows[e.RowIndex].Cells[3].Text == "是")
            {
                // Reached when the row's fourth cell reads "是" and the grid has more than one row.
                // With a single row, the current semester can still be deleted.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选中学期是当前学期，不能删除。')</script>");
                return;
            }

            //查询学期是否有班级
            dsinfo = sy_classBLL.SelectClassSemester(GridView1.Rows[e.RowIndex].Cells[1].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                // Any class found for the semester in the second cell blocks deletion.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('选中学期已经设置好年级班级，不能删除。')</script>");
                }
                else
                {
                    // The hidden first cell gives the semester id to delete.
                    string id = GridView1.Rows[e.RowIndex].Cells[0].Text;
                    trinfo = sy_semesterBLL.Del(id);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                    else
                    {
                        ShowSemester();
                    }
                }
            }
        }
        #endregion

        #region 显示学期
        /// <summary>
        /// 显示学期
        /// </summary>
        private void ShowSemester()
        {
            dsinfo = sy_semesterBLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }

        #endregion

        #region 样式

        /// <summary>
        /// 设置GridView的鼠标悬停效果
        /// </summary>
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 新增学期
        /// <summary>
        /// 新增学期
        /// </summary>
        protected void BtAddSemesterClick(object sender, EventArgs e)
        {
            // An empty or whitespace-only name is rejected with an alert before anything is saved.
            if (!String.IsNullOrWhiteSpace(tbsemester.Text))
            {
                string sel = "";
                // sel is "是" when the box is checked and empty otherwise, and is passed as the new
                // semester's state.
                if (CheckBox1.Checked == true)
                {
                    sel = "是";
                }
                // classnum falls back to 0 because the catch swallows both non-numeric input and
                // values outside the Int16 range. For example, "abc" and "40000" both give 0.
                int classnum = 0;
                try
                {
                    classnum = Convert.ToInt16(tbClassnum.Text.Trim(), mg.Cu());
                }
                catch
                {
                }
                trinfo = sy_semesterBLL.Ins(tbsemester.Text.Trim(), classnum, sel);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Focus returns to the name box only when a row was actually inserted.
                if (trinfo.SuccessRows > 0)
                {
                    ShowSemester();
                    Page.SetFocus(tbsemester);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入学期名称。')</script>");
                return;
            }
            // Reached after any insert that reported no error, so the grid is rebound even when no
            // row was inserted.
            ShowSemester();
        }
        #endregion

        #region 调整表格显示效果
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column, which holds the semester id used by the delete and select
            // handlers.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Uses an even integer split across all cells, including the hidden one. For example,
            // 6 cells give 16% each.
            int wid = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + wid.ToString(mg.Cu()) + "%");
            }
        }
        #endregion

        #region 改变当前学期
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The Select command passes the chosen row's hidden id to UpdateState, and the grid is
            // rebound afterwards to show the new state.
            string id = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            trinfo = sy_semesterBLL.UpdateState(id);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                ShowSemester();
            }
        }

        #endregion
    }
}
