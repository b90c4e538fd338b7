/*
 * On first load, after the session check, five loaders run in a fixed order, and each one reads
 * controls the previous one filled. ViewDdlDate lists unlocked evaluation dates. ViewDepartment
 * picks departments from that date's scope. ViewList shows evaluations this user already recorded
 * for the date and department. ViewStaff lists department staff not yet in that grid. ViewLevel
 * loads the scored items into GridView2. BtCountClick turns the chosen scores into a weighted
 * total and a level and locks GridView2. BtTijiaoClick then stores that result once per checked
 * staff member and reloads the lists.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using KH.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m.kh
{
    public partial class KhEvaluate : System.Web.UI.Page
    {
        #region 声明公共变量
        private readonly LsClass LsC = new LsClass();       
        private readonly LSStaff staffBLL = new LSStaff();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly KHEvaluation evaluationBLL = new KHEvaluation();
        private readonly KHProjectB projectB_Bll = new KHProjectB();
        private readonly KHLevel levelBLL = new KHLevel();
        private Mg mg = new Mg();
        #endregion

        /// <summary>
        /// 加载设置。
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                lbbiaoti.Text = Session["company"] + "考核管理系统";
                ViewDdlDate();
                ViewDepartment();
                ViewList();
                ViewStaff();              
                ViewLevel();
            }
        }


        /// <summary>
        /// 显示查询考核日期。
        /// </summary>
        private void ViewDdlDate()
        {
            // Only dates whose lock state is "未锁" are returned.
            dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The list is cleared only when rows exist. Otherwise earlier items stay and the
                // page is told to leave.
                ddlDate.Items.Clear();
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Only rows whose scope is "所有" or "所属机构" are offered. Dates with any other
                    // scope are dropped, so the list can end up empty even when rows were
                    // returned.
                    if (dsinfo.Ds.Tables[0].Rows[i]["scope"].ToString() == "所有" || dsinfo.Ds.Tables[0].Rows[i]["scope"].ToString() == "所属机构")
                    {
                        ddlDate.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                    }                  
                }
            }
            else
            {
                // The redirect to Kh.aspx happens in the browser. The server still runs the
                // remaining loaders for this request.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有开放考核评价。');window.location.href='Kh.aspx'</script>");
                divStaff.Visible = false;
            }
        }


        /// <summary>
        /// 显示部门。
        /// </summary>
        private void ViewDepartment()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // When no date is listed, ddlDepartment is left as it is.
            if (ddlDate.Items.Count > 0)
            {
                dsinfo = evaluationBLL.SelectEvaluationDate(ddlDate.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's scope decides. "所有" loads the full department list
                    // through LsC.SetDep, "所属机构" restricts it to the user's own department, and
                    // any other value changes nothing.
                    switch (dsinfo.Ds.Tables[0].Rows[0]["scope"].ToString().Trim())
                    {
                        case "所有":
                            LsC.SetDep(ddlDepartment);
                            break;
                        case "所属机构":
                            ddlDepartment.Items.Clear();
                            ddlDepartment.Items.Add(mg.MgdDep);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 显示查询数据。
        /// </summary>
        private void ViewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = evaluationBLL.SelectEvaluation(ddlDate.Text.Trim(), ddlDepartment.Text.Trim(), mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Columns from index 6 onward are removed repeatedly at index 6, leaving columns 0–5.
            // For example, 9 columns become 6 after three removals. Empty results keep all their
            // columns.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Columns.Count > 6)
            {
                while (dsinfo.Ds.Tables[0].Columns.Count > 6)
                {
                    dsinfo.Ds.Tables[0].Columns.RemoveAt(6);
                }
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// 显示被评价对象。
        /// </summary>
        private void ViewStaff()
        {
            if (ddlDepartment.Items.Count > 0)
            {
                cblField.Items.Clear();
                // The staff query takes the department and an empty second argument.
                dsinfo = staffBLL.GetStaff(ddlDepartment.Text.Trim(), "");
                if (GridView1.Rows.Count > 0)
                {
                    // The third cell of each GridView1 row is read as a staff number. Staff whose
                    // "人员编号" appears there are left out. For example, with staff A, B and C and
                    // only B in GridView1, the checklist shows A and C.
                    string[] arr = new string[GridView1.Rows.Count];
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        arr[i] = GridView1.Rows[i].Cells[2].Text;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            if (!arr.Contains(dsinfo.Ds.Tables[0].Rows[i]["人员编号"].ToString()))
                            {
                                ListItem li = new ListItem();
                                li.Text = dsinfo.Ds.Tables[0].Rows[i]["姓名"].ToString();
                                li.Value = dsinfo.Ds.Tables[0].Rows[i]["人员编号"].ToString();
                                cblField.Items.Add(li);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem li = new ListItem();
                        li.Text = dsinfo.Ds.Tables[0].Rows[i]["姓名"].ToString();
                        li.Value = dsinfo.Ds.Tables[0].Rows[i]["人员编号"].ToString();
                        cblField.Items.Add(li);
                    }
                }
                // The checklist was rebuilt, so the select-all box is reset to match.
                cbChoose.Checked = false;
            }
            else
            {
                // With no department there is no one to evaluate, and the checklist is not
                // rebuilt.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有评价对象。')</script>");
            }
        }

        /// <summary>
        /// 显示考核的项目及得分。
        /// </summary>
        private void ViewLevel()
        {
            dsinfo = projectB_Bll.SelectFieldAndDepartment(ddlDepartment.Text.Trim());

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // This re-enables scoring, which BtCountClick disables. It also clears the total and
            // level, so a new calculation is required before the next submit.
            GridView2.Enabled = true;
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            lbCount.Text = "";
            lbLevel.Text = "";
        }

        /// <summary>
        /// 全选默认
        /// </summary>
        protected void CbChooseCheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose.Checked)
            {
                for (int i = 0; i < cblField.Items.Count; i++)
                {
                    cblField.Items[i].Selected = true;
                }
            }
            else
            {
                cblField.ClearSelection();
            }
        }


        /// <summary>
        /// 评价对象改变时。
        /// </summary>
        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // A department change does not reload dates or departments. It refreshes only the
            // lists that depend on the department.
            ViewList();
            ViewStaff();           
            ViewLevel();
        }



        /// <summary>
        /// 提交评价。
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // lbLevel holds text only after BtCountClick has matched a level, because ViewLevel
            // clears it.
            if (string.IsNullOrWhiteSpace(lbLevel.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先计算得分和等第。')</script>");
                return;
            }

            string[] project = new string[GridView2.Rows.Count];
            decimal[] fenshu = new decimal[GridView2.Rows.Count];
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                // Item names come from the hidden second cell. Scores come from the value selected
                // in each row's RadioButtonList1.
                project[i] = GridView2.Rows[i].Cells[1].Text.Trim();
                RadioButtonList rb = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                fenshu[i] = Convert.ToDecimal(rb.Text.Trim());
            }

            bool n = false;
            for (int i = 0; i < cblField.Items.Count; i++)
            {
                if (cblField.Items[i].Selected)
                {                   
                    // Each checked staff member gets its own call with the same items, scores,
                    // total and level. The first failure, or a call reporting no rows, stops the
                    // loop. Calls made earlier in the loop are not undone here.
                    TransitInfo trinfo = evaluationBLL.Addlevaluation(project, fenshu, cblField.Items[i].Value, ddlDate.Text.Trim(), mg.MgId, lbCount.Text, lbLevel.Text);
                    if (trinfo.StrException != null || trinfo.SuccessRows < 1)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + (trinfo.StrException ?? "提交考核结果异常。") + "')</script>");
                        return;
                    }
                    n = true;
                }
            }
            if (!n)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择被评价员工后提交。')</script>");
                return;
            }
            // The lists are reloaded so they reflect the new records. Scoring is unlocked again
            // and all choices are cleared.
            ViewList();
            ViewStaff();
            ViewLevel();
            cbChoose.Checked = false;
            cblField.ClearSelection();
        }


        /// <summary>
        /// 计算。
        /// </summary>       
        protected void BtCountClick(object sender, EventArgs e)
        {
            if (ddlDepartment.Items.Count > 0)
            {
                dsinfo = projectB_Bll.SelectFieldAndDepartment(ddlDepartment.Text.Trim());
                // Scores are computed only when the item query returns as many rows as GridView2
                // shows. Otherwise the button does nothing.
                if (dsinfo.Ds.Tables[0].Rows.Count == GridView2.Rows.Count)
                {
                    int zf = 0, fs = 0;
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // Rows are matched by position and by comparing "列名" with the hidden item
                        // name. A mismatched row adds neither weight nor score.
                        if (dsinfo.Ds.Tables[0].Rows[i]["列名"].ToString().Trim() == GridView2.Rows[i].Cells[1].Text.Trim())
                        {
                            // The weight is read from the column named after the selected
                            // department. zf sums the weights and fs sums score times weight.
                            zf += Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.Cu());
                            RadioButtonList rb = (RadioButtonList)GridView2.Rows[i].Cells[2].FindControl("RadioButtonList1");
                            if (rb.SelectedIndex >= 0)
                            {
                                fs += Convert.ToInt32(rb.Text.Trim(), mg.Cu()) * Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[i][ddlDepartment.Text.Trim()].ToString().Trim(), mg.Cu());
                            }
                            else
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请给所有项目打分。')</script>");
                                return;
                            }
                        }
                    }
                   
                    // The total is scaled to 20 times the weighted average. For example, weights 3
                    // and 2 with scores 5 and 4 give zf=5 and fs=23, so a=92. When zf is 0, the
                    // double division gives NaN or infinity instead of throwing.
                    double a = 20d * fs / zf;
                    lbCount.Text = Math.Round(a, 2).ToString(mg.Cu());

                    dsinfo = levelBLL.SelectLevel();
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                        {
                            // The first level row, in returned order, whose levelnum is at most a
                            // wins. With rows 90, 75, 60 in that order, a=80 gets the 75 row. If
                            // no row matches, lbLevel keeps its text.
                            if (a >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[i]["levelnum"].ToString().Trim(), mg.Cu()))
                            {
                                lbLevel.Text = dsinfo.Ds.Tables[0].Rows[i]["levelname"].ToString().Trim();
                                break;
                            }
                        }
                    }
                    // Disabling the grid freezes the scores that produced lbCount and lbLevel
                    // until ViewLevel re-enables it.
                    GridView2.Enabled = false;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有评价对象。')</script>");
            }
        }

        /// <summary>
        /// 考核日期改变时。
        /// </summary>
        protected void DdlDateSelectedIndexChanged(object sender, EventArgs e)
        {
            // Departments are reloaded first because the allowed departments depend on the new
            // date's scope.
            ViewDepartment();
            ViewList();
            ViewStaff();          
            ViewLevel();
        }

        /// <summary>
        /// 不显示列头。
        /// </summary>       
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // The item name cell is hidden in every row. BtCountClick and BtTijiaoClick still read
            // its text.
            e.Row.Cells[1].Visible = false;
        }

        /// <summary>
        /// 返扩主页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        /// <summary>
        /// 退出系统。
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
