/*
 * Manages assessment settings: assessment periods and their lock state, the two maximum query
 * ranges, and the list of grades. Page_Load checks the session and role, then on first load fills
 * the period grid, the range boxes and the grade grid. The period grid also serves period
 * deletion, with a matching folder on disk, a per-row lock toggle through its delete command, and
 * a report opened by selecting a row. Grades can be added or deleted only while no period has the
 * "未锁" lock state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.IO;


namespace Web.kh.admin
{
    public partial class login_khsetdate : System.Web.UI.Page
    {
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation(); //考核BLL
        KH.BLL.KH_System KHSystemBll = new KH.BLL.KH_System(); //系统BLL
        KH.BLL.KH_Level KHLevelBLL = new KH.BLL.KH_Level();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();


        protected void Page_Load(object sender, EventArgs e)
        {
            // The same session and role check as on the query page: no session entry redirects to
            // login, and a missing rank ends the response with an alert.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");  //返回登录页面
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("考核管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                viewList_date();  //周期
                viewSet();        //查询年份
                viewLevel();      //等第
            }
        }

        #region 添加考核时间周期
        /// <summary>
        /// Adds an assessment period together with a scope from rblScope and a rating ratio.
        /// </summary>
        protected void btAddDate_Click(object sender, EventArgs e)
        {
            string strDate = tbAddDate.Text.Trim();

            try
            {
                // The period must parse as an integer no greater than 999999; non-numeric text is
                // caught and gets the same alert.
                if (Convert.ToInt32(strDate, mg.cu()) > 999999)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入六位数字。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入六位数字。')</script>");
                return;
            }
            int Ratio = 0;
            try
            {
                Ratio = Convert.ToInt32(tbAddRatio.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入数字。')</script>");
                return;
            }
            // The ratio must be an integer from 0 to 100 inclusive.
            if (Ratio < 0 || Ratio > 100)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('评价比例为0-100之间的整数')</script>");
                return;
            }
            trinfo = evaluationBLL.addevaluationdate(strDate, rblScope.Text, Ratio);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A positive rowscount is reported as a duplicate period, and nothing is refreshed.
            if (trinfo.rowscount > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期重复。')</script>");
                return;
            }
            // The grid is refreshed and the input cleared only when rowsnum shows a row was added.
            if (trinfo.rowsnum > 0)
            {
                viewList_date();
                tbAddDate.Text = "";
                Page.SetFocus(tbAddDate);
            }

        }
        #endregion

        #region 考核时间周期视图
        private void viewList_date()
        {
            dsinfo = evaluationBLL.selectevaluationdate();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Bulk delete is offered only when at least one period row exists.
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
            // Clears any earlier report from a selected row, since the grid content may have
            // changed.
            lbView.Text = "";
        }
        #endregion

        #region 查询缺交表
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbView.Text = "";
            // Cell 1 holds the period and cell 3 its lock text; a locked period gets only a
            // message asking for it to be unlocked first.
            if (GridView1.Rows[GridView1.SelectedIndex].Cells[3].Text == "锁")
            {
                lbView.Text = GridView1.Rows[GridView1.SelectedIndex].Cells[1].Text + "周期已经锁定。如要查看此周期是否有未提交数据的机构，请先解锁。";
                return;
            }
            trinfo = evaluationBLL.distinctdepartlist(GridView1.Rows[GridView1.SelectedIndex].Cells[1].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The report text comes from strFail in the result.
            lbView.Text = trinfo.strFail;

        }
        #endregion

        #region  行鼠标效果
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//鼠标状态
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 删除考核周期
        //删除所勾选的考核周期，同时删除目录下的文件（目录名称=考核周期）
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            // Each checked row is handled in turn; an exception from the store stops the loop, so
            // earlier rows stay deleted and the grid is not refreshed.
            for (int i = 0; i < GridView1.Rows.Count; i++)
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // The folder name is the period text from cell 1, under kh\zongjie in the
                    // mapped root.
                    string folderPath = lspub.filemappath() + "kh\\zongjie\\" + GridView1.Rows[i].Cells[1].Text.Trim();  //获取文件夹名字
                    if (Directory.Exists(folderPath))
                    {
                        // The folder and its contents are removed before the database record, so a
                        // record whose deletion then reports an exception has already lost its
                        // folder.
                        Directory.Delete(folderPath, true);          //删除文件夹
                    }
                    trinfo = evaluationBLL.delevaluationdate(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            viewList_date();
        }
        #region 全选/撤销全选
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        #endregion
        #endregion

        #region 考核查询年份
        private void viewSet()
        {
            dsinfo = KHSystemBll.selectkhinfo();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The boxes are filled only on first load, so the call after a successful edit keeps
            // whatever the user typed.
            if (Page.IsPostBack == false)
            {
                tbDaterangestaff.Text = dsinfo.ds.Tables[0].Rows[0]["daterangestaff"].ToString();
                tbDaterangeadmin.Text = dsinfo.ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
            }
        }
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // These initial values are always overwritten by parsing or abandoned by the early
            // return.
            int Ratestaff = 3;
            int Rateadmin = 1;
            // If either box fails to parse, neither value is saved.
            try
            {
                Ratestaff = Convert.ToInt32(tbDaterangestaff.Text.Trim(), mg.cu());
                Rateadmin = Convert.ToInt32(tbDaterangeadmin.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据格式有误。')</script>");
                return;
            }
            trinfo = KHSystemBll.updatekhinfo(Ratestaff, Rateadmin);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                viewSet();
            }
        }
        #endregion

        #region 考核等第
        protected void btAddLevel_Click(object sender, EventArgs e)
        {
            //先判断是否有未锁定的考核周期，如果存在，则不能编辑考核等第。
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('尚有未锁定的考核周期，无法编辑考核等第。')</script>");
                return;
            }

            string LevelName = tbLevelName.Text.Trim();
            int LevelNum = 0;
            // A blank grade number is stored as 0, while text that is not an integer is rejected.
            if (!string.IsNullOrWhiteSpace(tbLevelNum.Text)) //有输入LevelNum
            {
                try
                {
                    LevelNum = Convert.ToInt32(tbLevelNum.Text.Trim(), mg.cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入整数。')</script>");
                    return;
                }
            }

            trinfo = KHLevelBLL.inslevel(LevelName, LevelNum.ToString(mg.cu()));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewLevel();
            tbLevelName.Text = "";
            tbLevelNum.Text = "";
        }

        private void viewLevel()
        {
            dsinfo = KHLevelBLL.selectlevel();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //先判断是否有未锁定的考核周期，如果存在，则不能编辑考核等第。
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('尚有未锁定的考核周期，无法编辑考核等第。')</script>");
                return;
            }

            // Cell 0 of the grade grid holds the grade ID passed to the delete call.
            string ID = GridView2.Rows[e.RowIndex].Cells[0].Text.ToString(mg.cu());
            // The result is not checked for an exception before the grid is refreshed.
            trinfo = KHLevelBLL.delevel(ID);
            viewLevel();

        }
        #endregion

        #region 锁定/解锁
        /// <summary>
        /// The period grid's delete command is used as a lock toggle: it flips cell 3 between "锁"
        /// and "未锁" and deletes nothing.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The ID is the period value in cell 1, parsed as an integer.
            int ID = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[1].Text.Trim(), mg.cu());
            string lock1 = "";
            if (GridView1.Rows[e.RowIndex].Cells[3].Text == "锁")
            {
                lock1 = "未锁";
            }
            else
            {
                lock1 = "锁";
            }
            trinfo = evaluationBLL.lockevaluationdate(ID, lock1);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewList_date();
        }
        #endregion
    }
}
