/*
 * Renders a printable wage sheet for the user stored in Session["mg"], in one of two modes chosen
 * by query string. When Dt1 is positive it binds a list of wage rows with a visible header.
 * Otherwise it loads one wage record by id and, only if that record's 人员编号 equals the user's MgId,
 * folds the record into a grid of alternating caption and value rows. GridView1RowCreated runs
 * during each DataBind and gives every cell of a row an equal width.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.gz.show
{
    /// <summary>
    /// 打印工资明细
    /// </summary>
    public partial class WagePrint : System.Web.UI.Page
    {
       

        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        /// <summary>
        /// Replaced by the session value in Page_Load before any DataBind, so GridView1RowCreated
        /// sees the logged-in user's object.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            string StrProject = string.Empty;
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the session cast below is not
                // reached for a missing user.
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (Session["company"] != null)
            {
                if (Request.QueryString["pro"] != null)
                {
                    StrProject = Server.UrlDecode(Request.QueryString["pro"]);
                }

               
                // Convert.ToInt32 returns 0 for a missing parameter, which selects the
                // single-record branch.
                int Dt1 = Convert.ToInt32(Request.QueryString["Dt1"]);
                int Dt2 = Convert.ToInt32(Request.QueryString["Dt2"]);
                string id = Request.QueryString["id"];


                lbTitle.Text = Session["company"] + Server.HtmlEncode(StrProject) + "明细表";
                if (Dt1 > 0)
                {
                    GridView1.DataSource = wageBLL.SelectWage(mg.MgId, Dt1, Dt2, StrProject);
                    GridView1.DataBind();
                    GridView1.HeaderRow.Visible = true;
                    Panel1.Visible = false;
                }
                else
                {
                    //查出该员工该月工资信息
                    DataTable dt = wageBLL.SelectWageId(StrProject, id);
                    // A record belonging to another user leaves the grid unbound, so nothing is
                    // printed.
                    if (dt.Rows.Count > 0 && string.Equals(dt.Rows[0]["人员编号"].ToString(), mg.MgId, StringComparison.Ordinal))
                    {
                        int ColumnsNumber;
                        if (String.Equals(projectBLL.SelectView0(StrProject), "否", StringComparison.Ordinal))
                        {
                            //检查是否有0或''  删除无数据的栏目
                            for (int j = 5; j < dt.Columns.Count; j++)
                            {
                                //判断内容是否为0或''
                                if (dt.Rows[0][j].ToString().Trim() == "0" || string.IsNullOrWhiteSpace(dt.Rows[0][j].ToString()))
                                {
                                    // After RemoveAt, the next column shifts into index j, and j--
                                    // makes the loop test that index again.
                                    dt.Columns.RemoveAt(j);
                                    j--;
                                }
                            }
                        }


                        // 日期 is read as a string with the year, month and day in its first eight
                        // characters, for example 20240315 becomes 2024年03月15日. A shorter value
                        // makes Substring throw.
                        lbbianhao.Text = "编号：" + dt.Rows[0]["人员编号"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;姓名：" + dt.Rows[0]["姓名"] +
                        "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;所属机构：" + dt.Rows[0]["所属机构"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;日期：" + dt.Rows[0]["日期"].ToString().Substring(0, 4) + "年" + dt.Rows[0]["日期"].ToString().Substring(4, 2) + "月" + dt.Rows[0]["日期"].ToString().Substring(6, 2) + "日";

                        
                        //每行格子数
                        ColumnsNumber = gzsystemBLL.SelectGzColumn();

                        // A setting of 0 falls back to 10 cells per row.
                        if (ColumnsNumber == 0)
                        {
                            ColumnsNumber = 10;
                        }

                       
                        DataTable newTable = new DataTable();
                        for (int Columns = 0; Columns < ColumnsNumber; Columns++)
                        {
                            DataColumn newColu = new DataColumn();
                            newTable.Columns.Add(newColu);
                        }
                        // Columns from index 5 onward are wage items. Each chunk of ColumnsNumber
                        // items adds two rows: the column names, then this record's values. For
                        // example, 23 items with 10 cells per row gives chunks at 0, 10 and 20,
                        // which makes six rows. The last pair fills only three cells.
                        for (int j = 0; j < dt.Columns.Count - 5; j += ColumnsNumber)
                        {
                            // The loop runs exactly once, and the same holds for the loop on 104.
                            for (int i = 0; i < 1; i++)
                            {
                                DataRow dr1 = newTable.NewRow();
                                for (int newc = j; newc < ColumnsNumber + j && newc < dt.Columns.Count - 5; newc++)
                                {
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
                        // The header would only show the generated default column names, so it is
                        // hidden.
                        GridView1.HeaderRow.Visible = false;


                    }
                }
            }

        }

        //修改Gridview的默认样式
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division rounds down. With 3 cells each one gets 33%, so the widths can
            // total less than 100%.
            int percent = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }

        }
    }
}
