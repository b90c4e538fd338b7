/*
 * Maintains evaluation date values, two query-span settings and evaluation levels. The first load
 * fills the date grid, the settings boxes and the level grid; each handler validates its input,
 * calls one BLL method and refreshes the grid it changed. GridView1 rows are read by position:
 * cell 1 holds the date value and cell 3 the lock text, which the lock toggle, department check
 * and bulk delete depend on. Level edits are refused while any date value is still unlocked.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using KH.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.admin
{
    public partial class LKhSetdate : System.Web.UI.Page
    {
        /// <summary>
        /// Result holders shared by all handlers; each query or update overwrites them.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        KHEvaluation evaluationBLL = new KHEvaluation();
        KHSystem KHSystemBll = new KHSystem();
        KHLevel KHLevelBLL = new KHLevel();
        Mg mg = new Mg();
        LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument redirect ends the response, so the cast only runs with a session
            // value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "考核", mg.MgLogin, mg.MgRank);
            if (!IsPostBack)
            {
                // The three grids and boxes are filled only on first load; handlers refresh only
                // what they change.
                ViewListDate();
                ViewSet();
                ViewLevel();
            }
        }

        protected void BtAddDateClick(object sender, EventArgs e)
        {
            string strDate = tbAddDate.Text.Trim();
            try
            {
                // Any integer up to 999999 passes this check; text that is not an integer lands in
                // the catch with the same message.
                if (Convert.ToInt32(strDate,mg.Cu()) > 999999)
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

            int nRatio;
            try
            {
                nRatio = Convert.ToInt32(tbAddRatio.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入数字。')</script>");
                return;
            }

            // 0 and 100 are both accepted; 101 or -1 is rejected.
            if (nRatio < 0 || nRatio > 100)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('评价比例为0-100之间的整数')</script>");
                return;
            }
            
            // The trimmed text, not the parsed number, is passed on, with the rblScope selection
            // and the ratio.
            trinfo = evaluationBLL.AddEvaluationDate(strDate, rblScope.Text,nRatio);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A RowsCount above 0 is treated as an existing duplicate and a SuccessRows above 0 as
            // an insert; if neither holds, the page is left unchanged.
            if (trinfo.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期重复。')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                ViewListDate();
                tbAddDate.Text = "";
                this.Page.SetFocus(tbAddDate);
            }
        }

        /// <summary>
        /// Rebinds the date grid, shows the bulk delete button only when rows exist, and clears the
        /// department message.
        /// </summary>
        private void ViewListDate()
        {
            dsinfo = evaluationBLL.SelectEvaluationDate();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
            lbView.Text = "";
        }

        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbView.Text = "";
            // A row whose lock cell is 锁 only gets a message. Unlocked rows run DistinctDepartList
            // for that date value and show its StrFail text.
            if (GridView1.Rows[GridView1.SelectedIndex].Cells[3].Text == "锁")
            {
                lbView.Text = GridView1.Rows[GridView1.SelectedIndex].Cells[1].Text + "周期已经锁定。如要查看此周期是否有未提交数据的机构，请先解锁。";
                return;
            }

            trinfo = evaluationBLL.DistinctDepartList(GridView1.Rows[GridView1.SelectedIndex].Cells[1].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            lbView.Text = trinfo.StrFail;
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
      
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // For each checked row, the folder for that date under kh\zongjie is removed with its
            // contents before the date record is deleted. On a BLL error, the loop stops with an
            // alert: rows already handled stay deleted and the grid is not rebound.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // The folder name is the cell text, so it must match the date value as shown
                    // in column 1.
                    string strPath = LsC.FileMappath() + "kh\\zongjie\\" + GridView1.Rows[i].Cells[1].Text.Trim();
                    if (Directory.Exists(strPath))
                    {
                        Directory.Delete(strPath,true);
                    }

                    trinfo = evaluationBLL.DelEvaluationDate(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ViewListDate();
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Copies the header checkbox state to every row's CheckBox1 on the server.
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
         
        #region 维护参数
        private void ViewSet()
        {
            // Reads Rows[0] of the settings query, so the settings table needs at least one row.
            dsinfo = KHSystemBll.SelectKhInfo();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The boxes are filled only on first load, so the refresh after BtnEditClick leaves
            // the just-saved text in place.
            if (!IsPostBack)
            {
                tbDaterangestaff.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangestaff"].ToString();
                tbDaterangeadmin.Text = dsinfo.Ds.Tables[0].Rows[0]["daterangeadmin"].ToString();
            }
        }

        protected void BtnEditClick(object sender, EventArgs e)
        {
            int nDaterangestaff, nDaterangeadmin;
            try
            {
                // Both values must parse before either one is saved.
                nDaterangestaff = Convert.ToInt32(tbDaterangestaff.Text.Trim(), mg.Cu());
                nDaterangeadmin = Convert.ToInt32(tbDaterangeadmin.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据格式有误。')</script>");
                return;
            }
            
            trinfo = KHSystemBll.UpdateKhInfo(nDaterangestaff, nDaterangeadmin);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // When no row is updated, the boxes keep what was typed and no message appears.
            if (trinfo.SuccessRows > 0)
            {
                ViewSet();
            }
        }
        #endregion

        #region 等第维护
        protected void BtAddLevelClick(object sender, EventArgs e)
        {

            // Level changes are blocked while SelectEvaluationDateLock returns any 未锁 date value;
            // a query error shows a fixed message instead of the BLL text.
            dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('尚有未锁定的考核周期，无法编辑考核等第。')</script>");
                return;
            }

            string strName = tbLevelName.Text.Trim();
            int nNum = 0;
            // A blank number is sent as 0; the name is passed as trimmed, without a check here.
            if (!string.IsNullOrWhiteSpace(tbLevelNum.Text))
            {
                try
                {
                    nNum = Convert.ToInt32(tbLevelNum.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入整数。')</script>");
                    return;
                }
            }

            // The number goes to InsLevel as text; for example, "05" becomes 5 and then "5".
            trinfo = KHLevelBLL.InsLevel(strName, nNum.ToString(mg.Cu()));
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            ViewLevel();
            tbLevelName.Text = "";
            tbLevelNum.Text = "";
        }

        private void ViewLevel()
        {
            dsinfo = KHLevelBLL.SelectLevel();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

            // Uses the same guard as BtAddLevelClick, so no level is removed while any date value
            // is unlocked.
            dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('尚有未锁定的考核周期，无法编辑考核等第。')</script>");
                return;
            }

            // Cell 0 supplies the level key, and the grid is rebound whatever DelLevel returns.
            string strId = GridView2.Rows[e.RowIndex].Cells[0].Text.ToString(mg.Cu());
            trinfo = KHLevelBLL.DelLevel(strId);
            ViewLevel();
        }

        /// <summary>
        /// Handles the date grid's Delete command as a lock toggle, so no record is removed here. A
        /// row showing 锁 is sent 未锁, and any other text is sent 锁.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cell 1 must hold integer text, or the conversion throws before any update.
            int nNum = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[1].Text.Trim(), mg.Cu());
            string strLock;
            if (GridView1.Rows[e.RowIndex].Cells[3].Text == "锁")
            {
                strLock = "未锁";
            }
            else
            {
                strLock = "锁";
            }
            trinfo = evaluationBLL.LockEvaluationDate(nNum,strLock);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewListDate();
        }
        #endregion
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Splits the width evenly with integer division; for example, 5 cells give 20% each.
            int w = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
    }
}
