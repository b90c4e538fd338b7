/*
 * Shows the signed-in user's wage records one at a time in a details view, grouped by project
 * table. On first load it requires the mg and company session values, lists in a radio list only
 * the project tables where wageBLL.Rows reports rows for this user, selects the first and shows
 * its starting record. ViewWage binds a record, may strip empty pay columns, and stores the ids of
 * the neighbouring records in lbUp and lbNext. The previous and next link buttons later pass that
 * label text to the id overload of ViewWage, and changing the radio selection shows the starting
 * record of the newly chosen table.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.gz
{
    public partial class Wage : Page
    {
        /// <summary>
        /// Data access for wage rows and project tables, created with each page instance and so
        /// once per request.
        /// </summary>
        readonly GZ.BLL.GZWage wageBLL = new GZ.BLL.GZWage();
        readonly GZ.BLL.GZProject projectBLL = new GZ.BLL.GZProject();
        /// <summary>
        /// Holds the last result from projectBLL; its StrException is checked before Ds is read.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Replaced from Session["mg"] before each use; its MgId limits every wage query to the
        /// current user.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Both values are needed: mg supplies the user id and company is shown in the page
                // title.
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                GARTATRO.BLL.LSOA01 admBLL = new GARTATRO.BLL.LSOA01();
                // Unless the value returned by OA01yrfjkyrddeyg59 equals this fixed string, the
                // session is cleared and a startup script sends the parent window to the quit
                // page.
                if (admBLL.OA01yrfjkyrddeyg59().StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }
                // Loads the project list; each row gives a display name in project and a table
                // name in tablename.
                dsinfo = projectBLL.SelectTree();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    // Stops here, so the radio list stays empty and no record is shown.
                    return;
                }
                DataTable dt = dsinfo.Ds.Tables[0];
                rblProjectA.Items.Clear();
                for (int a = 0; a < dt.Rows.Count; a++)
                {
                    // A project is listed only if its table holds at least one row for this user;
                    // Value keeps the table name for queries and Text the project name for
                    // SelectView0 and SelectWageId.
                    if (wageBLL.Rows(dt.Rows[a]["tablename"].ToString(), mg.MgId) > 0)
                    {
                        ListItem li = new ListItem
                        {
                            Value = dt.Rows[a]["tablename"].ToString(),
                            Text = dt.Rows[a]["project"].ToString()
                        };
                        rblProjectA.Items.Add(li);
                    }
                }
                if (rblProjectA.Items.Count > 0)
                {
                    // Selecting the first item must come before ViewWage, which reads SelectedItem
                    // and would find nothing selected otherwise.
                    rblProjectA.Items[0].Selected = true;
                    ViewWage();
                    lbbiaoti.Text = Session["company"].ToString() + "工资查询系统";
                }
                else
                {
                    // When no project holds data for the user, the alert is shown and the browser
                    // returns to the main page.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('暂时没有工资数据');window.location.href='/m/Main.aspx'</script>");
                }
            }
        }
        /// <summary>
        /// 选择表，显示最后一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            ViewWage();
        }
        /// <summary>
        /// 显示选中表里面最后一个
        /// </summary>
        private void ViewWage()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbtUp.Visible = false;
            lbtNext.Visible = false;
            // Gets the first record to show for this project table and user; when no rows come
            // back nothing is bound and both links stay hidden.
            DataTable dt = wageBLL.SelectWageId(rblProjectA.SelectedItem.Text, rblProjectA.SelectedItem.Value,mg.MgId);
            if (dt.Rows.Count > 0)
            {
                // When the project's SelectView0 value is 否, columns from index 5 on whose
                // first-row value is blank or "0" are dropped, and the first five always stay.
                // Removing a column shifts later ones left, so i-- re-checks the same index: with
                // columns 5 and 6 both "0", column 5 is removed, the old 6 moves to 5 and is
                // tested next.
                if (string.Equals(projectBLL.SelectView0(rblProjectA.SelectedItem.Text), "否", StringComparison.Ordinal))
                {
                    for (int i = 5; i < dt.Columns.Count; i++)
                    {
                        if (dt.Rows[0][i].ToString().Trim() == "0"
                            || string.IsNullOrWhiteSpace(dt.Rows[0][i].ToString()))
                        {
                            dt.Columns.RemoveAt(i);
                            i--;
                        }
                    }
                }
                DetailsView1.DataSource = dt;
                DetailsView1.DataBind();
                // GetUpId and GetNextId take the table, user, the record's 序号 and its 日期 as
                // integers and return the neighbouring record's id; a blank result hides the
                // matching link, and the label keeps the id for that link's postback.
                lbUp.Text = wageBLL.GetUpId(rblProjectA.SelectedItem.Value, mg.MgId,
                    Convert.ToInt32(dt.Rows[0]["序号"].ToString()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbUp.Text))
                {
                    lbtUp.Visible = false;
                }
                else
                {
                    lbtUp.Visible = true;
                }
                lbNext.Text = wageBLL.GetNextId(rblProjectA.SelectedItem.Value, mg.MgId,
                                Convert.ToInt32(dt.Rows[0]["序号"].ToString()),
                                Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbNext.Text))
                {
                    lbtNext.Visible = false;
                }
                else
                {
                    lbtNext.Visible = true;
                }
            }
        }
     
        /// <summary>
        /// 显示选中表里面指定的一个
        /// </summary>
        private void ViewWage(string strId)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            lbtUp.Visible = false;
            lbtNext.Visible = false;
            // Loads one record by id from the selected project; this overload serves the previous
            // and next links and passes no user id. The table is bound here and again below after
            // the column filter.
            DataTable dt = wageBLL.SelectWageId(rblProjectA.SelectedItem.Text, strId);
            DetailsView1.DataSource = dt;
            DetailsView1.DataBind();
            if (dt.Rows.Count > 0)
            {
                if (string.Equals(projectBLL.SelectView0(rblProjectA.SelectedItem.Text), "否", StringComparison.Ordinal))
                {
                    for (int i = 5; i < dt.Columns.Count; i++)
                    {
                        if (dt.Rows[0][i].ToString().Trim() == "0"
                            || string.IsNullOrWhiteSpace(dt.Rows[0][i].ToString()))
                        {
                            dt.Columns.RemoveAt(i);
                            i--;
                        }
                    }
                }
                DetailsView1.DataSource = dt;
                DetailsView1.DataBind();
                // Neighbours are recomputed from the record just shown, so repeated clicks step
                // through the records one at a time.
                lbUp.Text = wageBLL.GetUpId(rblProjectA.SelectedItem.Value, mg.MgId,
                    Convert.ToInt32(dt.Rows[0]["序号"].ToString()),
                    Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbUp.Text))
                {
                    lbtUp.Visible = false;
                }
                else
                {
                    lbtUp.Visible = true;
                }
                lbNext.Text = wageBLL.GetNextId(rblProjectA.SelectedItem.Value, mg.MgId,
                     Convert.ToInt32(dt.Rows[0]["序号"].ToString()),
                     Convert.ToInt32(dt.Rows[0]["日期"].ToString(), mg.Cu()));
                if (string.IsNullOrWhiteSpace(lbNext.Text))
                {
                    lbtNext.Visible = false;
                }
                else
                {
                    lbtNext.Visible = true;
                }
            }
        }
        /// <summary>
        /// 主页按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }
        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clearing every session value makes the mg checks on these pages redirect to
            // /m/Default.aspx.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        /// <summary>
        /// 隐藏第一行显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DetailsView1_ItemCreated(object sender, EventArgs e)
        {
            // Hides the first row of the details view each time it is created, so the first column
            // of the bound table, which the filter never removes, is not displayed.
            if (DetailsView1.Rows.Count>0)
            {
                DetailsView1.Rows[0].Visible = false;
            }
        }
        /// <summary>
        /// 显示上一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbtUpClick(object sender, EventArgs e)
        {
            // lbUp holds the id found by the last ViewWage call.
            ViewWage(lbUp.Text);
        }
        /// <summary>
        /// 显示下一个
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LBtNextClick(object sender, EventArgs e)
        {
            ViewWage(lbNext.Text);
        }
    }
}
