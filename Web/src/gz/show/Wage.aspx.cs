/*
 * Shows the session user's wage record for one project at a time as a grid. Page_Load lists only
 * the projects whose table has rows for the session's MgId, selects the first one and calls
 * ViewWage. Changing the radio selection calls ViewWage again, and the up and next buttons call
 * its overload with an id held in a label. Both overloads fold the record's columns from index 5
 * onward into alternating name and value rows, iCount cells wide, and then fetch the neighbouring
 * ids used for paging. Every path needs Session["mg"], or the user is sent to /Default.aspx.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.gz.show{
    public partial class Wage:System.Web.UI.Page{
        private readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        private readonly GZ.BLL.GZSystem gzsystemBLL = new GZ.BLL.GZSystem();
        private readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        /// <summary>
        /// Replaced by the SelectTree result in Page_Load.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LsClass LsClass = new LsClass();
        /// <summary>
        /// The page object is rebuilt on each request, so this starts as a new Mg every time.
        /// Page_Load and both ViewWage overloads then refill it from Session.
        /// </summary>
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e){
            // The project list and grid are built only on the first request. On postbacks the
            // controls come back from view state.
            if (Page.IsPostBack) return;
            if (Session["mg"] == null){
                // Response.Redirect(string) ends the response, so the cast below is never reached
                // when the session entry is null.
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg) Session["mg"];
            var oaCheck = new GARTATRO.BLL.LSOA01().OA01yrfjkyrddeyg59();
            // On a mismatch with this fixed string, the session is cleared and a startup script
            // sends the parent window to the quit page. The rest of Page_Load still runs for this
            // response.
            if (oaCheck.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre"){
                Session.RemoveAll();
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
            }

            dsinfo = projectBLL.SelectTree();
            // A non-null StrException means the tree query failed. The message is shown in an
            // alert and no projects are listed.
            if (dsinfo.StrException != null){
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            var dt = dsinfo.Ds.Tables[0];
            rblProjectA.Items.Clear();
            for (var i = 0; i < dt.Rows.Count; i++){
                // A project is offered only when Rows returns more than zero for this MgId. The
                // item value is the table name and the text is the project name, and ViewWage
                // passes these to the BLL separately.
                if (wageBLL.Rows(dt.Rows[i]["tablename"].ToString(), mg.MgId) > 0){
                    var itemProject = new ListItem{Value = dt.Rows[i]["tablename"].ToString(), Text = dt.Rows[i]["project"].ToString()};
                    rblProjectA.Items.Add(itemProject);
                }
            }

            // Preselecting the first item keeps SelectedItem non-null inside ViewWage.
            if (rblProjectA.Items.Count > 0){
                rblProjectA.Items[0].Selected = true;
                ViewWage();
            }
            else{
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('暂时没有工资数据');window.location.href='/yw/Notice.aspx'</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e){
            if (e.Row.RowType == DataControlRowType.DataRow){
                // Saves the row's previous colour in the page-level script variable c, so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //打印预览
        protected void BtPrintViewClick(object sender, EventArgs e){
            // The project text is URL-encoded because it can hold non-ASCII characters. The id is
            // the 序号 that ViewWage stored in lb0.
            LsClass.PrintB("WagePrint.aspx?pro=" + Server.UrlEncode(rblProjectA.SelectedItem.Text) + "&id=" + lb0.Text);
        }

        //切换表
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e){
            ViewWage();
        }

        /// <summary>
        /// Loads the current record for the selected project by project name, table name and MgId.
        /// It fills the heading labels, the grid and lb0, lbUp and lbNext.
        /// </summary>
        void ViewWage(){
            if (Session["mg"] == null){
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg) Session["mg"];
            btUp.Visible = false;
            btNext.Visible = false;
            lbbiaoti.Text = rblProjectA.SelectedItem.Text + "明细表";
            var dt = wageBLL.SelectWageId(rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value, mg.MgId);
            if (dt.Rows.Count > 0){
                // When SelectView0 returns "否", any column from index 5 on whose first-row value
                // is "0" or blank is dropped. The i-- makes the loop re-check the column that
                // shifts into slot i. For example, with values "0", "12", "" at indexes 5, 6 and
                // 7: index 5 is removed, "12" moves to 5 and is kept, and "" moves to 6 and is
                // removed.
                if (string.Equals(projectBLL.SelectView0(rblProjectA.SelectedItem.Text), "否", StringComparison.Ordinal)){
                    for (int i = 5; i < dt.Columns.Count; i++){
                        if (dt.Rows[0][i].ToString().Trim() == "0" || string.IsNullOrWhiteSpace(dt.Rows[0][i].ToString())){
                            dt.Columns.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // The date is cut at offsets 0–4, 4–2 and 6–2, so it must be at least eight
                // characters in year, month, day digit order. A shorter value makes Substring
                // throw ArgumentOutOfRangeException.
                lbbianhao.Text = "编号：" + dt.Rows[0]["人员编号"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;姓名：" + dt.Rows[0]["姓名"]
                                 + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;所属机构：" + dt.Rows[0]["所属机构"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;日期："
                                 + dt.Rows[0]["日期"].ToString().Substring(0, 4) + "年"
                                 + dt.Rows[0]["日期"].ToString().Substring(4, 2) + "月"
                                 + dt.Rows[0]["日期"].ToString().Substring(6, 2) + "日";
                lb0.Text = dt.Rows[0]["序号"].ToString();
                spandanwei.Visible = true;
                lbMessage.Text = "";
                btPrintView.Visible = true;
                // SelectGzColumn sets how many cells each grid row holds, and a result of 0 falls
                // back to 10.
                var iCount = gzsystemBLL.SelectGzColumn();
                if (iCount == 0){
                    iCount = 10; //默认10列
                }

                var dt2 = new DataTable();
                for (var i = 0; i < iCount; i++){
                    var column = new DataColumn();
                    dt2.Columns.Add(column);
                }

                // Each step takes iCount data columns and adds a row of names followed by a row of
                // values. For example, with 28 columns and iCount 10, there are 23 data columns: i
                // takes the values 0, 10 and 20, giving six rows, and the last pair fills only 3
                // cells.
                for (var i = 0; i < dt.Columns.Count - 5; i = i + iCount){
                    // This loop runs exactly once and only scopes the header row.
                    for (var m = 0; m < 1; m++){
                        var dr = dt2.NewRow();
                        for (var n = i; n < iCount + i && n < dt.Columns.Count - 5; n++){
                            // Header cells hold column names, shifted by 5 to skip the leading
                            // fields.
                            dr[n - i] = dt.Columns[n + 5].ToString();
                        }

                        dt2.Rows.Add(dr);
                    }

                    for (var m = 0; m < 1; m++){
                        var dr = dt2.NewRow();
                        for (var n = i; n < iCount + i && n < dt.Columns.Count - 5; n++){
                            dr[n - i] = dt.Rows[0][n + 5].ToString();
                        }

                        dt2.Rows.Add(dr);
                    }
                }

                GridView1.DataSource = dt2;
                GridView1.DataBind();
                // dt2 has rows only if some column beyond index 4 survived the removal above.
                btPrintView.Visible = dt2.Rows.Count > 0;
                // Passes the table name, MgId, the 序号 from lb0 and the date as an int, with both
                // parsed using mg.Cu() as the format provider. A blank result hides btUp. Any
                // other text is the id BtUpClick hands to ViewWage(string).
                lbUp.Text = wageBLL.GetUpId(rblProjectA.SelectedItem.Value, mg.MgId, Convert.ToInt32(lb0.Text, mg.Cu()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbUp.Text)){
                    btUp.Visible = false;
                }
                else{
                    btUp.Visible = true;
                }

                lbNext.Text = wageBLL.GetNextId(rblProjectA.SelectedItem.Value, mg.MgId, Convert.ToInt32(lb0.Text, mg.Cu()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbNext.Text)){
                    btNext.Visible = false;
                }
                else{
                    btNext.Visible = true;
                }
            }
            else{
                // No record was found, so the grid and heading are cleared and printing is hidden.
                // btUp and btNext were already hidden at the start.
                lbMessage.Text = "没有查到数据！";
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbbianhao.Text = "";
                spandanwei.Visible = false;
                btPrintView.Visible = false;
            }
        }

        /// <summary>
        /// Same rendering as ViewWage(), but the record is fetched by project name and the given
        /// id, with no MgId passed to the query.
        /// </summary>
        void ViewWage(string strId){
            if (Session["mg"] == null){
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg) Session["mg"];
            btUp.Visible = false;
            btNext.Visible = false;
            lbbiaoti.Text = rblProjectA.SelectedItem.Text + "明细表";
            var dt = wageBLL.SelectWageId(rblProjectA.SelectedItem.Text, strId);
            if (dt.Rows.Count > 0){
                if (string.Equals(projectBLL.SelectView0(rblProjectA.SelectedItem.Text), "否", StringComparison.Ordinal)){
                    for (var i = 5; i < dt.Columns.Count; i++){
                        if (dt.Rows[0][i].ToString().Trim() == "0" || string.IsNullOrWhiteSpace(dt.Rows[0][i].ToString())){
                            dt.Columns.RemoveAt(i);
                            i--;
                        }
                    }
                }

                lbbianhao.Text = "编号：" + dt.Rows[0]["人员编号"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;姓名：" + dt.Rows[0]["姓名"]
                                 + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;所属机构：" + dt.Rows[0]["所属机构"] + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;日期："
                                 + dt.Rows[0]["日期"].ToString().Substring(0, 4) + "年"
                                 + dt.Rows[0]["日期"].ToString().Substring(4, 2) + "月"
                                 + dt.Rows[0]["日期"].ToString().Substring(6, 2) + "日";
                lb0.Text = dt.Rows[0]["序号"].ToString();
                spandanwei.Visible = true;
                lbMessage.Text = "";
                btPrintView.Visible = true;
                var iCount = gzsystemBLL.SelectGzColumn();
                if (iCount == 0){
                    iCount = 10; //默认10列
                }

                var dt2 = new DataTable();
                for (var i = 0; i < iCount; i++){
                    var column = new DataColumn();
                    dt2.Columns.Add(column);
                }

                for (var i = 0; i < dt.Columns.Count - 5; i = i + iCount){
                    for (var m = 0; m < 1; m++){
                        var dr = dt2.NewRow();
                        for (var n = i; n < iCount + i && n < dt.Columns.Count - 5; n++){
                            dr[n - i] = dt.Columns[n + 5].ToString();
                        }

                        dt2.Rows.Add(dr);
                    }

                    for (var m = 0; m < 1; m++){
                        var dr = dt2.NewRow();
                        for (var n = i; n < iCount + i && n < dt.Columns.Count - 5; n++){
                            dr[n - i] = dt.Rows[0][n + 5].ToString();
                        }

                        dt2.Rows.Add(dr);
                    }
                }

                GridView1.DataSource = dt2;
                GridView1.DataBind();
                btPrintView.Visible = dt2.Rows.Count > 0;
                lbUp.Text = wageBLL.GetUpId(rblProjectA.SelectedItem.Value, mg.MgId, Convert.ToInt32(lb0.Text, mg.Cu()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbUp.Text)){
                    btUp.Visible = false;
                }
                else{
                    btUp.Visible = true;
                }

                lbNext.Text = wageBLL.GetNextId(rblProjectA.SelectedItem.Value, mg.MgId, Convert.ToInt32(lb0.Text, mg.Cu()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbNext.Text)){
                    btNext.Visible = false;
                }
                else{
                    btNext.Visible = true;
                }
            }
            else{
                lbMessage.Text = "没有查到数据！";
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbbianhao.Text = "";
                spandanwei.Visible = false;
                btPrintView.Visible = false;
            }
        }

        protected void BtUpClick(object sender, EventArgs e){
            // lbUp's text survives the postback through the label's view state. It is therefore
            // the id computed when the page was last rendered.
            ViewWage(lbUp.Text);
        }

        protected void BtNextClick(object sender, EventArgs e){
            ViewWage(lbNext.Text);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e){
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits 100% evenly across the cells. For example, 10 cells get 10%
            // each and 3 cells get 33% each.
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++){
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtMoreClick(object sender, EventArgs e){
            // Response.Redirect ends this response and loads WageMore.aspx.
            Response.Redirect("WageMore.aspx");
        }
    }
}
