/*
 * Lists lab plans for one lab, the current semester, a grade and a class, and lets the user cancel
 * a plan row, export to Excel or open a print view. First load lists labs for the session's mg id,
 * then runs showsemester, showGrade, showClass and viewlabplan in turn, each using the controls
 * the previous one filled. Cancelling a row records a "取消" change built from that row's cells
 * through SY_Labplanchange and then re-queries. The grid events hide the first two columns, hide
 * the delete link on "完成" rows and blank zero Label1 values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
namespace Web.sy.show
{
    public partial class m_labplansearch_zy : System.Web.UI.Page
    {
        LS_xls xlsBLL = new LS_xls();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Holds the result of the change insert; only its strException is read.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared by every query and rebuilt with the page on each request, so each reader uses it
        /// right after its own call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Labplanchange labplanchangeBLL = new SY.BLL.SY_Labplanchange();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL=new SY.BLL.SY_Teacherclass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //获取权限信息
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                // Set only on first load. Postback handlers start with a new empty object, which
                // is why RowDeleting reads the session again.
                mg = (GARTATRO.Model.mg)Session["mg"];
                // viewLab runs first so viewlabplan, reached at the end of the semester chain,
                // finds a selected lab.
                viewLab();
                showsemester();
            }
        }
        //加载Lab
        private void viewLab()
        {
            // Labs for the mg id with "专业" as filter. Errors and empty results bind nothing and
            // raise no alert.
            dsinfo = sy_labBLL.selectlab(mg.mgid, "专业");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    rblLab.DataSource = dsinfo.ds.Tables[0];
                    rblLab.DataTextField = "labname";
                    rblLab.DataBind();
                    if (rblLab.Items.Count > 0) 
                    {
                        rblLab.Items[0].Selected = true;
                    }
                }
            }
        }
        //加载学期信息
        private void showsemester()
        {
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbSemester.Text = dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString();
                    showGrade();
                }
            }
        }
        //加载年级
        private void showGrade()
        {
            ddlGrade.Items.Clear();
            if (lbSemester.Text != "")
            {
                dsinfo = sy_classBLL.selectClass_semester(lbSemester.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    ddlGrade.DataSource = dsinfo.ds.Tables[0];
                    ddlGrade.DataTextField = "grade";
                    ddlGrade.DataBind();

                    //接下来还得把权限里的年级加上（之前的权限有些可能都毕业了）
                    dsinfo = sy_teacherclassBLL.select_st(lbSemester.Text, "");
                    if (dsinfo.strException != null) {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    // Grades from select_st follow the semester's grades and are not
                    // de-duplicated.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) {
                        ddlGrade.Items.Add(dsinfo.ds.Tables[0].Rows[i]["grade"].ToString());
                    }

                    // Placed at index 0. With no explicit selection the DropDownList reports index
                    // 0, so the grade starts as "所有" and no class lookup runs.
                    ddlGrade.Items.Insert(0, "所有");

                    showClass();
                }
            }                      
        }
        //加载班级
        private void showClass()
        {
            ddlClass.Items.Clear();
            if (ddlGrade.Text != "所有")
            {
                dsinfo = sy_classBLL.selectClass(lbSemester.Text, ddlGrade.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row's classname is split on '、': "A、B、C" gives three
                        // classes, and an empty value gives one empty item.
                        string[] classString = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                        ddlClass.DataSource = classString;
                        ddlClass.DataBind();
                    }
                }
            }
            // Always first in the list. A lookup error returns earlier, leaving ddlClass empty and
            // the grid not reloaded.
            ddlClass.Items.Insert(0, "所有");
            viewlabplan();
        }
        //查看当前实验室的实验安排
        private void viewlabplan()
        {
            if (rblLab.SelectedItem == null)
            {
                this.btPrintView.Visible = false;
                this.btExcel.Visible = false;
                this.lb_m.Text = "没有查到数据。";
                return;
            }
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    this.btPrintView.Visible = true;
                    this.btExcel.Visible = true;
                    this.lb_m.Text = "";
                }
                else
                {
                    this.btPrintView.Visible = false;
                    this.btExcel.Visible = false;
                    this.lb_m.Text = "没有查到数据。";
                }
            }
            // Binding an empty table clears old rows. After a query error the method has returned
            // and the old grid stays.
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }
        //查询
        protected void btCha_Click(object sender, EventArgs e)
        {
            viewlabplan();
        }
        //当年级下拉列表框内容发生转变的时候
        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e)
        {
            showClass();
        }
        protected void btExcel_Click(object sender, EventArgs e)
        {
            // Re-queries with the current selections. The button shows only after a query found
            // rows, which requires a selected lab.
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, lbSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null)
            {
                // Eight columns are removed before export. Remove throws an ArgumentException for
                // any name the query did not return.
                dsinfo.ds.Tables[0].Columns.Remove("id");
                dsinfo.ds.Tables[0].Columns.Remove("planid");                
                dsinfo.ds.Tables[0].Columns.Remove("实验准备");
                dsinfo.ds.Tables[0].Columns.Remove("教师编号");
                dsinfo.ds.Tables[0].Columns.Remove("准时实验");
                dsinfo.ds.Tables[0].Columns.Remove("准备充分");
                dsinfo.ds.Tables[0].Columns.Remove("仪器完好");
                dsinfo.ds.Tables[0].Columns.Remove("评价时间");
                //导出到excel里面
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Grade, class and lab joined by commas, e.g. "所有,所有,L3", URL-encoded and sent with
            // type=labplan_zy.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            Server.Transfer("planprint.aspx?type=labplan_zy&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(lbSemester.Text));
        }
        //实验安排取消（课程停讲）
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //获取权限信息
            if (Session["mg"] == null)
            {
                // Page fields are rebuilt on each postback, so the session entry is read again
                // here.
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Arguments come from fixed cell positions and Label1, so the column order in the
            // markup must match these indexes. Cell 4 goes through Convert.ToInt16, which throws
            // for text that is not a number or lies outside -32768 to 32767. The action is "取消"
            // with reason "管理员取消", and mg.mgid and mg.mgname come from the session just read.
            trinfo = labplanchangeBLL.insLabplanchange(GridView1.Rows[e.RowIndex].Cells[2].Text,
                    GridView1.Rows[e.RowIndex].Cells[3].Text,
                    Convert.ToInt16(GridView1.Rows[e.RowIndex].Cells[4].Text),//labcode
                    "取消",
                    GridView1.Rows[e.RowIndex].Cells[5].Text,//semestername 
                    GridView1.Rows[e.RowIndex].Cells[6].Text,
                    ((Label)GridView1.Rows[e.RowIndex].FindControl("Label1")).Text,
                    GridView1.Rows[e.RowIndex].Cells[10].Text,//labplancode
                    GridView1.Rows[e.RowIndex].Cells[1].Text,//planid
                    GridView1.Rows[e.RowIndex].Cells[8].Text,//hour
                    "管理员取消",
                    "",mg.mgid , mg.mgname);
            // On failure an alert is registered and the grid is left as it was. Only on success
            // does the re-query below show the row's new state.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //再重新查询一次
            viewlabplan(); 
        }
        //该表格发生数据绑定时发生的事件
        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            // Runs once after the whole grid is bound, walking every row. It hides LinkButton_del
            // on rows whose cell 9 reads "完成" and blanks a Label1 reading "0".
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (GridView1.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    LinkButton del = (LinkButton)GridView1.Rows[i].FindControl("LinkButton_del");
                    // Visibility is set both ways on each bind, so a row no longer reading "完成"
                    // gets its link back.
                    if (GridView1.Rows[i].Cells[9].Text == "完成")
                    {
                        del.Visible = false;
                    }
                    else
                    {
                        del.Visible = true;
                    }
                    Label lbid = (Label)GridView1.Rows[i].FindControl("Label1");
                    if (lbid.Text == "0")
                    {
                        lbid.Text = "";
                    }
                }
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row, header included, so cells 0 and 1 are hidden alike in all of
            // them.
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[1].Visible = false;
        }       
    }
}
