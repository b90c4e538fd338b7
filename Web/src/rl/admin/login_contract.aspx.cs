/*
 * Admin page for searching, exporting, printing, deleting and entering employee contracts, open
 * only to a session whose mgrank contains the super-administrator or HR-administrator role name.
 * The search, print and Excel handlers each read the same eight filter controls into the shared
 * string fields. Search binds the grid through select_Contract, print redirects to the print page
 * with the filters in the query string, and Excel exports the rows of selectList_tiaojian.
 * Entering a contract takes two clicks: btChaStaff_Click fills rblStaff with matching staff, then
 * btAddContract_Click validates and saves a contract for the selected person, optionally with an
 * uploaded PDF. Deletion and download act on rows of the bound grid.
 */
using LS;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace Web.rl.admin
{
    public partial class login_contract : System.Web.UI.Page
    {
        ls_class ls_class = new ls_class();
        RL.BLL.RL_Contract contractBLL = new RL.BLL.RL_Contract();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();

        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        /// <summary>
        /// Holds the result of ls_class.upload_pdf in btAddContract_Click: element 0 is compared
        /// with "OK", element 1 is used as the stored file path on success, and element 3 is the
        /// alert text on failure.
        /// </summary>
        string[] arr = { "", "", "", "" };

        /// <summary>
        /// Filter and entry values copied from the controls at the start of each handler; a new
        /// page instance is built for every request, so each handler re-reads the controls before
        /// using these fields.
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
            // A request with no session entry under the key mg is redirected to the admin login
            // address before the role check runs.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            GARTATRO.Model.mg currentMg = (GARTATRO.Model.mg)Session["mg"];
            if (!this.Page.IsPostBack)
            {
                mg = currentMg;
            }

            // Access needs mgrank to contain one of the two administrator role names; otherwise an
            // alert sends the parent window to the main navigation page, and Response.End stops
            // the page lifecycle so no click handler runs.
            if (!currentMg.mgrank.Contains("超级管理员") && !currentMg.mgrank.Contains("人力资源管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
        }


        /// <summary>
        /// Runs the filtered query and binds GridView1; if the query reports an exception it alerts
        /// and returns before touching the grid, so the previous results stay on screen.
        /// </summary>
        private void gvshow()
        {
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;

            dsinfo = contractBLL.select_Contract(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // An empty result hides div2 and shows the no-data message; the print, Excel and
            // delete buttons below follow the same row count, so they appear only when there are
            // rows to act on.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                div2.Visible = true;
                lbMessage.Text = "";
            }
            else
            {
                div2.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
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


        protected void btSelect_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// Deletes every checked row: first the files listed in that row's BulletedList1 under
        /// rl\contractpic\ in the current calendar year's folder, then the record whose id is in
        /// cell 1.
        /// </summary>
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    BulletedList bull = (BulletedList)GridView1.Rows[i].FindControl("BulletedList1");

                    if (bull.Items.Count > 0)
                    {
                        for (int s = 0; s < bull.Items.Count; s++)
                        {
                            string file = lspub.filemappath() + "rl\\contractpic\\" + DateTime.Now.Year.ToString() + "\\" + bull.Items[s].Text;

                            if (File.Exists(file))
                            {
                                File.Delete(file);
                            }
                        }
                    }


                    // The first failed delete alerts and returns without calling gvshow, so rows
                    // deleted earlier in the loop stay listed; for example, with rows 0 and 2
                    // checked and row 2 failing, row 0's record is gone but still shown until the
                    // next search.
                    trinfo = contractBLL.delDataId(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }

            // Rebinding after the loop removes the deleted rows and recomputes which action
            // buttons are visible.
            gvshow();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 carries the contract id that btDelAll_Click reads; it is hidden in every row,
            // header included, so the id never shows as a column.
            e.Row.Cells[1].Visible = false;
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox acts as select-all: every row's CheckBox1 is set to match its
            // checked state.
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

        protected void btPrintView_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;
            // Each filter is URL-encoded and the string ends in &, so view=0 is appended as one
            // more parameter; with staff Li and every other filter empty this gives
            // staff=Li&id=&name=&star1=&star2=&end1=&end2=&state=&view=0.
            string str1 = "staff=" + Server.UrlEncode(strStaff) + "&id=" + Server.UrlEncode(this.strContractid) + "&name=" + Server.UrlEncode(strContractname) + "&star1=" + Server.UrlEncode(strStar1) + "&star2=" + Server.UrlEncode(strStar2) + "&end1=" + Server.UrlEncode(strEnd1) + "&end2=" + Server.UrlEncode(strEnd2) + "&state=" + Server.UrlEncode(strState) + "&";

            // The print page queries and binds only when view equals 0.
            Response.Redirect("login_contractprint.aspx?" + str1 + "view=0");
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            strContractid = tbContractid.Text.Trim();
            strContractname = tbContractname.Text.Trim();
            strStar1 = tbStar1.Text.Trim();
            strStar2 = tbStar2.Text.Trim();
            strEnd1 = tbEnd1.Text.Trim();
            strEnd2 = tbEnd2.Text.Trim();
            strState = rblState.Text;

            // The export uses selectList_tiaojian, the same query the print page runs, not
            // select_Contract; when it reports an exception nothing is exported and no message is
            // shown.
            dsinfo = contractBLL.selectList_tiaojian(strStaff, strContractid, strContractname, strStar1, strStar2, strEnd1, strEnd2, strState);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
            }
        }

        /// <summary>
        /// 合同录入中的查询
        /// </summary>
        protected void btChaStaff_Click(object sender, EventArgs e)
        {
            // The list is cleared before querying so an earlier search's people never remain, even
            // when this search fails or finds nobody.
            rblStaff.Items.Clear();
            dsinfo = staffBLL.selectstaff(tbAddStaff.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    ListItem li = new ListItem();
                    // Each hit becomes an item whose value is the 人员编号 column and whose text is
                    // the 姓名 column; btAddContract_Click saves both.
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["人员编号"].ToString();
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["姓名"].ToString();
                    rblStaff.Items.Add(li);
                }
                // Preselecting the first person keeps SelectedItem non-null for
                // btAddContract_Click; the search box is cleared only when someone was found.
                rblStaff.Items[0].Selected = true;
                tbAddStaff.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到员工。')</script>");
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Mouseover saves the row's current background in the page-level script variable c
                // and mouseout puts it back, so the row's own colour returns after hovering.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 合同录入
        /// </summary>
        protected void btAddContract_Click(object sender, EventArgs e)
        {
            // Without a prior staff search there is no person to attach the contract to, so entry
            // stops here.
            if (rblStaff.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
                return;
            }


            strContractid = tbAddContractid.Text.Trim();
            // A contract number for which selectList returns rows is rejected before any file is
            // uploaded or record written.
            dsinfo = contractBLL.selectList(strContractid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同编号已存在，请重新编号。')</script>");
                return;
            }


            string path = "";
            int year = 0;
            string staffid = rblStaff.SelectedItem.Value;
            string staffname = rblStaff.SelectedItem.Text;
            strContractname = tbAddContractname.Text.Trim();
            DateTime star, end;
            try
            {
                // The year is the first four characters of the start-date text, so 2023-05-01
                // gives 2023; text shorter than four characters, a non-numeric prefix or an
                // unparsable start or end date throws and ends in the date-format alert.
                year = Convert.ToInt16(tbAddstar.Text.Substring(0, 4), mg.cu());
                star = Convert.ToDateTime(tbAddstar.Text.Trim(), mg.cu());
                end = Convert.ToDateTime(tbAddEnd.Text.Trim(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入正确的日期格式。')</script>");
                return;
            }

            strNote = strAddNote.Text.Trim();

            if (strContractid.Length > 0)
            {
                if (String.IsNullOrWhiteSpace(tbAddstar.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入生效时间')</script>");
                    return;
                }
                // A PDF is uploaded only when a file was chosen; it goes to the rl\contract\
                // folder for the start year along with the contract number, and path stays empty
                // when no file is given.
                if (!String.IsNullOrWhiteSpace(FileUpload1.FileName))
                {
                    arr = ls_class.upload_pdf("rl\\contract\\" + year.ToString(mg.cu()), FileUpload1, strContractid);
                    if (!String.Equals(arr[0], "OK", StringComparison.Ordinal))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                        return;
                    }
                    else
                    {
                        path = arr[1];
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入合同号。')</script>");
                return;
            }

            // The start year is saved as a string with the record, next to the stored file path.
            trinfo = contractBLL.insContract(staffid, staffname, strContractname, strContractid, star, end, strNote, year.ToString(mg.cu()), path);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            else
            {
                // On success the contract number box and the staff list are cleared, so the next
                // entry must search for a person again; the other entry fields keep their values.
                lbMessage.Text = staffname + "添加成功。";
                tbAddContractid.Text = "";
                rblStaff.Items.Clear();
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LinkButton lb = (LinkButton)GridView1.Rows[e.NewSelectedIndex].FindControl("LinkButton1");
            // The download path is the file-map root plus rl\contract, then the link's tooltip as
            // the folder and the link text as the file name.
            string filePath = lspub.filemappath() + "rl\\contract\\" + lb.ToolTip + "\\" + lb.Text;

            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(lb.Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/pdf";

                    // The whole file is read into one buffer and sent as a PDF attachment, with
                    // the file name URL-encoded for the Content-Disposition header.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    Response.End();

                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }


        protected void lbtViewTiaojian_Click(object sender, EventArgs e)
        {
            // The link's own text records which search mode is showing: the extended mode shows
            // Panel2 and hides btSelect0, and each click switches to the other mode and label.
            if (String.Equals(lbtViewTiaojian.Text, "更多条件", StringComparison.Ordinal))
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
