/*
 * Shows one person's wage detail for each wage project that holds rows for them. The first request
 * lists those projects in rblProjectA, selects the first and calls ViewWage. ViewWage reads the
 * person's wage row, can drop empty columns, and folds the remaining columns into alternating
 * caption and value rows of fixed width for GridView1. Timer t ticks every ten seconds to put
 * focus back on TextBox1. Any text change there, like the exit button, clears the session and
 * sends the parent frame to /share/ic/Default.aspx.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    /// <summary>
    /// IC卡显示工资
    /// </summary>
    public partial class WageIc : System.Web.UI.Page
    {
       

        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        /// <summary>
        /// Holds the project tree result; StrException is checked before Ds is read.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            // This check runs on every request, post-backs included, and Response.Redirect ends
            // the response when the entry is missing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The header and greeting are filled only when a company name is in session; a rank of
            // "无" leaves the rank text out of the greeting.
            if (Session["company"] != null)
            {
                lbhead.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                if (String.Equals(mg.MgRank, "无", StringComparison.Ordinal))
                {
                    lbStaffinfo.Text = "欢迎 " + mg.MgName;
                }
                else
                {
                    lbStaffinfo.Text = "欢迎 " + mg.MgName + "，您的权限是：" + mg.MgRank;
                }
            }
            // Cleared on each request so a message from an earlier request does not stay on
            // screen.
            lbMessage.Text = "";
            if (!Page.IsPostBack)
            {
                // StaffNumA from LSOA01.OA01yrfjkyrddeyg59 is compared with a fixed string. On any
                // mismatch the session is emptied and a startup script moves the parent window to
                // /share/quit.htm, while the rest of this request still runs.
                if (new GARTATRO.BLL.LSOA01().OA01yrfjkyrddeyg59().StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }


                dsinfo = projectBLL.SelectTree();
                // A non-null StrException means the tree lookup failed; its text goes into an
                // alert and the project list is left unbuilt.
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataTable dt = dsinfo.Ds.Tables[0];

                rblProjectA.Items.Clear();
                // A project becomes an item only when wageBLL.Rows reports more than zero rows for
                // its tablename and this person's MgId. Value keeps the tablename and Text the
                // project name, and both are later passed to SelectWageId.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //判断有没有工资数据
                    if (wageBLL.Rows(dt.Rows[i]["tablename"].ToString(), mg.MgId) > 0)
                    {
                        ListItem itm = new ListItem()
                        {
                            Value = dt.Rows[i]["tablename"].ToString(),
                            Text = dt.Rows[i]["project"].ToString()
                        };
                        rblProjectA.Items.Add(itm);
                    }
                }
                // Selecting the first item before ViewWage matters, because ViewWage reads
                // SelectedItem; with no items it would have nothing to read.
                if (rblProjectA.Items.Count > 0)
                {
                    rblProjectA.Items[0].Selected = true;
                    ViewWage();
                }
                else
                {
                    lbMessage.Text = "暂时没有工资数据";
                    return;
                }
            }
            // Interval is in milliseconds, so the timer posts back every 10 seconds; it and the
            // default focus on TextBox1 are set on every request.
            t.Interval = 10000;  
            fom.DefaultFocus = "TextBox1";
        }

        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Each project change rebuilds the whole grid for the newly selected item.
            ViewWage();
        }

        /// <summary>
        /// 查看工资
        /// </summary>
        private void ViewWage()
        {
            // ViewWage also runs on post-backs, so it re-reads the session object itself rather
            // than relying on the field.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            lbbiaoti.Text = rblProjectA.Text + "明细表";

            //查出该员工该月工资信息
            DataTable dt = wageBLL.SelectWageId(rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value, mg.MgId);

            // Only the first returned row is shown; further rows are ignored.
            if (dt.Rows.Count > 0)
            {
                int ColumnsNumber;
                // When SelectView0 gives "否", columns from index 5 on whose first-row value is "0"
                // or blank are removed. RemoveAt shifts later columns left, so j-- makes the loop
                // test the same index again. For example, with columns 5, 6, 7 holding "0", "120",
                // "", column 5 is removed, "120" moves to index 5 and is tested next.
                if (String.Equals(projectBLL.SelectView0(rblProjectA.SelectedItem.Text), "否", StringComparison.Ordinal))
                {
                    //检查是否有0或''  删除无数据的栏目
                    for (int j = 5; j < dt.Columns.Count; j++)
                    {
                        //判断内容是否为0或''
                        if (dt.Rows[0][j].ToString().Trim() == "0" || string.IsNullOrWhiteSpace(dt.Rows[0][j].ToString()))
                        {
                            dt.Columns.RemoveAt(j);
                            j--;
                        }
                    }
                }

                // The four named fields of the first row go into the header label, separated by
                // runs of non-breaking spaces.
                lbbianhao.Text = "编号：" + dt.Rows[0]["人员编号"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;姓名：" + dt.Rows[0]["姓名"] +
                "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;所属机构：" + dt.Rows[0]["所属机构"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;日期：" + dt.Rows[0]["日期"];
                spandanwei.Visible = true;

                //每行格子数
                ColumnsNumber = gzsystemBLL.SelectGzColumn();

                // A zero from SelectGzColumn falls back to 10 cells per grid row.
                if (ColumnsNumber == 0)
                {
                    ColumnsNumber = 10;
                }

                // newTable gets ColumnsNumber unnamed columns, so every caption and value row has
                // the same width.
                DataTable newTable = new DataTable();
                for (int Columns = 0; Columns < ColumnsNumber; Columns++)
                {
                    DataColumn newColu = new DataColumn();
                    newTable.Columns.Add(newColu);
                }

                // Each pass takes up to ColumnsNumber of the columns after the first five and adds
                // two rows: the column names, then the matching values; each inner loop runs
                // exactly once. With 23 such columns and ColumnsNumber 10, j is 0, 10 and 20,
                // giving six rows, and the last pair fills only three cells.
                for (int j = 0; j < dt.Columns.Count - 5; j += ColumnsNumber)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        DataRow dr1 = newTable.NewRow();
                        for (int newc = j; newc < ColumnsNumber + j && newc < dt.Columns.Count - 5; newc++)
                        {
                            // newc - j maps the source column to cell 0 through ColumnsNumber-1 of
                            // the new row, and +5 skips the leading columns.
                            dr1[newc - j] = dt.Columns[newc + 5].ToString();
                        }
                        newTable.Rows.Add(dr1);
                    }
                    for (int i = 0; i < 1; i++)
                    {
                        DataRow dr1 = newTable.NewRow();
                        for (int newc = j; newc < ColumnsNumber + j && newc < dt.Columns.Count - 5; newc++)
                        {
                            dr1[newc - j] = dt.Rows[0][newc + 5].ToString();
                        }
                        newTable.Rows.Add(dr1);
                    }
                }
                GridView1.DataSource = newTable;
                GridView1.DataBind();
            }
            else
            {

                // With no row for the selected project, the grid, header label and span are
                // cleared so nothing from a previous project stays visible.
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbbianhao.Text = "";
                spandanwei.Visible = false;
            }
        }

        /// <summary>
        /// 跳转到当前系统主界面
        /// </summary>
        protected void ImgBtNextClick(object sender, ImageClickEventArgs e)
        {
            // The session's system name picks the Main.aspx loaded into window.top; a name not
            // listed registers no script and the page stays.
            switch (Session["OA_projectA"].ToString())
            {
                case "数据管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                    break;
                case "工资查询系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/gz/show/Main.aspx'</script>");
                    break;
                case "设备借还系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sb/show/Main.aspx'</script>");
                    break;
                case "网络报修系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/wx/show/Main.aspx'</script>");
                    break;
                case "网络考勤系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kq/show/Main.aspx'</script>");
                    break;
                case "人力资源管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/rl/show/Main.aspx'</script>");
                    break;
                case "考核管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/kh/show/Main.aspx'</script>");
                    break;
                case "问卷调查系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/dc/show/Main.aspx'</script>");
                    break;
                case "采购管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/cg/show/Main.aspx'</script>");
                    break;
                case "授课管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/sy/show/Main.aspx'</script>");
                    break;
                case "文印管理系统":
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.top.location.href='/navigation/ys/show/Main.aspx'</script>");
                    break;
            }
        }

        protected void ImgbtExitClick(object sender, ImageClickEventArgs e)
        {
            // Clearing the session ends the sign-in before the parent frame returns to the IC
            // start page.
            Session.Clear();
            this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/ic/Default.aspx'</script>");
        }

        //刷新
        protected void TTick(object sender, EventArgs e)
        {
            // Each tick only moves focus back to TextBox1, so the next input lands there and
            // raises TextBox1TextChanged.
            t.Enabled = false;
            this.Page.SetFocus("TextBox1");
            t.Enabled = true;

        }

        protected void TextBox1TextChanged(object sender, EventArgs e)
        {
            // Any change to TextBox1 signs out the same way the exit button does.
            Session.Clear();
            this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/ic/Default.aspx'</script>");
        
    }

    //修改Gridview的默认样式
    protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
    {
        e.Row.Style.Add("word-break", "overflow-wrap");

        // Integer division gives each cell an equal whole percentage: 10 cells get 10% each, and 3
        // cells get 33% each.
        int percent = 100 / e.Row.Cells.Count;
        for (int i = 0; i < e.Row.Cells.Count; i++)
        {
            e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
        }

    }


    }
}
