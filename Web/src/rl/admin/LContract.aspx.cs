/*
 * Implements the admin page for searching, adding, deleting, exporting and downloading staff
 * contracts. The page is only reachable with a logged-in "mg" session object, which is checked for
 * permission on every load. GvShow reads the filter text boxes and binds the matching contracts to
 * GridView1; searching and bulk deletion both end by calling it. Adding a contract needs two
 * steps: BtChaStaffClick first fills rblStaff with matching staff, then BtAddContractClick inserts
 * the contract for the selected person. Errors from the business layer come back in StrException
 * and are shown as a JavaScript alert.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using RL.BLL;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LContract : System.Web.UI.Page
    {
        /// <summary>
        /// ls_class and LsC are two separate LsClass instances; uploads go through ls_class, while
        /// file deletion, permission checks and Excel output go through LsC.
        /// </summary>
        readonly LsClass ls_class = new LsClass();
        readonly RLContract contractBLL = new RLContract();
        /// <summary>
        /// trinfo and dsinfo hold the result of the latest business-layer call; each handler
        /// overwrites them before reading StrException or Ds.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        readonly LsClass LsC = new LsClass();
        readonly LSStaff staffBLL = new LSStaff();
        /// <summary>
        /// UploadPdf replaces this array; BtAddContractClick only reads slots 0, 1 and 3.
        /// </summary>
        string[] arr = { "", "", "", "" };//no,fileid,fileflag,fileerr

        /// <summary>
        /// The filter strings are instance fields of a page object that is built anew for each
        /// request, so they only carry values within one postback, after a handler copies them from
        /// the text boxes.
        /// </summary>
        string strStaff = "";
        string strContractid = "";
        string strContractname = "";
        string strStar1 = "";
        string strStar2 = "";
        string strEnd1 = "";
        string strEnd2 = "";
        string strState = "";
        string strNote = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // The session object supplies the login and rank that PermissionsAdmin checks against
            // the module name passed as the second argument.
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
        }

        private void GvShow()
        {
            // Every filter value is trimmed, so input made only of spaces is passed on as an empty
            // string.
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;
            dsinfo = contractBLL.SelectContract(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            if (dsinfo.StrException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks in the message so it
                // cannot break the alert string. Every alert on this page is registered under the
                // same empty key, and ASP.NET emits only the first script registered per type and
                // key in a request.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // div2 is hidden and a message shown when the query returns no rows; the grid is still
            // bound, so it renders empty.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                div2.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                div2.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Print, Excel and bulk-delete are only offered when there are rows to act on.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                btDelAll.Visible = true;
            }
            else
            {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                btDelAll.Visible = false;
            }
        }

        protected void BtSelectClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Only rows on the grid's current rendering are visited, so only checked rows that are
            // visible can be deleted.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    BulletedList bl = (BulletedList)GridView1.Rows[i].FindControl("BulletedList1");
                    if (bl.Items.Count > 0)
                    {
                        for (int j = 0; j < bl.Items.Count; j++)
                        {
                            // Every file name listed in the row's BulletedList1 is deleted from
                            // the rl\contractpic folder for the current calendar year.
                            LsC.DelFile("rl" + "\\" + "contractpic" + "\\" + DateTime.Now.Year, bl.Items[j].Text);
                        }
                    }
                    // The record id is read from the second cell, the same cell
                    // GridView1RowCreated hides. If a delete fails, the loop stops, the remaining
                    // rows are left untouched, and the grid is not refreshed.
                    trinfo = contractBLL.DelDataId(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                }
            }
            GvShow();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 still exists on the server but is not rendered, so the id stays out of the
            // visible table.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width is split evenly using integer division. For example, 7 cells give 100 / 7
            // = 14, so each cell is 14% wide and the row totals 98%.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w + "%");
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets or clears CheckBox1 on every row currently in the grid.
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

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;
            // The query string already ends with "&", so "view=0" can be appended directly. Each
            // value is URL-encoded so spaces and symbols survive the redirect.
            string req = "staff=" + Server.UrlEncode(strStaff) + "&id=" + Server.UrlEncode(strContractid) + "&name=" + Server.UrlEncode(strContractname) + "&star1=" + Server.UrlEncode(strStar1) + "&star2=" + Server.UrlEncode(strStar2) + "&end1=" + Server.UrlEncode(strEnd1) + "&end2=" + Server.UrlEncode(strEnd2) + "&state=" + Server.UrlEncode(strState) + "&";
            Response.Redirect("LContractPrint.aspx?" + req + "view=0");
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;
            // The export uses SelectListTiaojian, not the SelectContract call the grid uses. If
            // that call reports an error, nothing is exported and no message is shown.
            dsinfo = contractBLL.SelectListTiaojian(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }

        protected void BtChaStaffClick(object sender, EventArgs e)
        {
            // The list is cleared first, so a search with no results leaves no stale staff to add
            // a contract for.
            rblStaff.Items.Clear();
            dsinfo = staffBLL.GetStaffA(tbAddStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Each option stores the 人员编号 column as its value and the 姓名 column as the
                    // text shown.
                    ListItem li = new ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["人员编号"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["姓名"].ToString()
                    };
                    rblStaff.Items.Add(li);
                }
                // Preselecting the first person guarantees that SelectedItem is non-null when
                // BtAddContractClick runs.
                rblStaff.Items[0].Selected = true;
                tbAddStaff.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到员工。')</script>");
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is kept in the page-global variable c so that
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtAddContractClick(object sender, EventArgs e)
        {
            // This guard ensures rblStaff.SelectedItem exists for the reads below.
            if (rblStaff.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }
            strContractid = tbAddContractid.Text.Trim();
            // The duplicate lookup runs before the contract number is checked for being empty, so
            // an empty number is queried as well.
            dsinfo = contractBLL.SelectList(strContractid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('合同编号已存在，请重新编号。')</script>");
                return;
            }
            string imgname = "";
            string id = rblStaff.SelectedItem.Value;
            string name = rblStaff.SelectedItem.Text;
            strContractname = tbAddContractname.Text.Trim();
            DateTime dtStar;
            DateTime dtEnd;
            int intYear;
            try
            {
                // The year comes from the first four characters of the untrimmed start text; a
                // start text in yyyy-MM-dd form yields the yyyy part. A text shorter than four
                // characters, or an unparseable date, throws, and the catch below reports it as a
                // date-format error. The year is used both as the upload folder and as the year
                // value stored with the contract.
                intYear = Convert.ToInt16(tbAddstar.Text.Substring(0, 4), mg.Cu());
                dtStar = Convert.ToDateTime(tbAddstar.Text.Trim(), mg.Cu());
                dtEnd = Convert.ToDateTime(tbAddEnd.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入正确的日期格式。')</script>");
                return;
            }
            strNote = strAddNote.Text.Trim();
            if (strContractid.Length > 0)
            {
                if (string.IsNullOrWhiteSpace(tbAddstar.Text))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入生效时间')</script>");
                    return;
                }
                // A PDF is optional; without one, imgname stays empty and the contract is saved
                // without a file.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                {
                    // The file is stored under rl\contract\<year> and named from the contract
                    // number. arr[0] must be "OK"; arr[1] is the stored file name and arr[3] is
                    // the error text shown otherwise.
                    arr = ls_class.UploadPdf("rl" + "\\" + "contract" + "\\" + intYear, FileUpload1, strContractid);
                    if (!string.Equals(arr[0], "OK"))
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(arr[3]) + "')</script>");
                        return;
                    }
                    imgname = arr[1];
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入合同号。')</script>");
                return;
            }
            // The selected staff value and text become the person id and name of the new contract.
            trinfo = contractBLL.InsContract(id, name, strContractname, strContractid, dtStar, dtEnd, strNote, intYear.ToString(), imgname);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            lbMessage.Text = name + "添加成功。";
            // Only the contract number and the staff list are reset. The next contract therefore
            // needs a new staff search, while the other input fields keep their values.
            tbAddContractid.Text = "";
            rblStaff.Items.Clear();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lb = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("LinkButton1");
            // The path is built from the link's ToolTip, used as the folder under rl\contract, and
            // its Text, used as the file name.
            string strFile = LsC.FileMappath() + "rl" + "\\" + "contract" + "\\" + lb.ToolTip + "\\" + lb.Text;
            try
            {
                //FileStream 做读文件
                using (FileStream filestream = new FileStream(strFile, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that non-ASCII names survive in the
                    // Content-Disposition header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lb.Text)); //以附件方式下载
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/pdf"; //指定输出文件的类型
                    //把文件流写入字节数组再写入Http应答流
                    byte[] bt = new byte[filestream.Length];
                    // The whole file is read into memory with a single Read call and then written
                    // out in one block.
                    filestream.Read(bt, 0, (int)filestream.Length);
                    Response.BinaryWrite(bt);
                    Response.Flush();
                    Response.SuppressContent = true; // Mono's End() may return without aborting the page
                    Response.End();
                    filestream.Close();
                    filestream.Dispose();
                }
            }
            catch
            {
                // Any exception, for example an unreachable folder, produces this alert instead of
                // an error page.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void LbtViewTiaojianClick(object sender, EventArgs e)
        {
            // The link's own text serves as the toggle state: while it reads 更多条件, clicking it
            // shows the extended filter panel and hides btSelect0; clicking again reverses this.
            if (string.Equals(lbtViewTiaojian.Text, "更多条件"))
            {
                Panel2.Visible = true;
                btSelect0.Visible = false;
                lbtViewTiaojian.Text = "精简查询";
            }
            else
            {
                Panel2.Visible = false;
                btSelect0.Visible = true;
                lbtViewTiaojian.Text = "更多条件";
            }
        }
    }
}
