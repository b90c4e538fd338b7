/*
 * Lets the user held in Session["mg"] search stocked devices by category and name, reserve one or
 * several of them in state "预借", and then edit, view or delete their own reservations. Both
 * reserve buttons go through prolend. prolend refuses when select_Lend_StateDay returns rows, then
 * checks stock and, for devices with a testing cycle, the age of the last test, and only then
 * calls preLend_Admin. GridView1 holds search results from gvshow and GridView2 holds reservations
 * from showprelend; each of the two methods hides the other's area. Panel3 is a shared detail view
 * whose buttons switch between reserve and delete depending on which grid the row came from.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SB.BLL;

namespace Web.sb.show
{
    public partial class prelend : System.Web.UI.Page
    {
        SB_System sb_systemBLL = new SB_System();//设备类别
        SB_Storage storageBLL = new SB_Storage();//仓库表
        SB_Lendandreturn lendandreturnBLL = new SB_Lendandreturn();//借用归还
        SB_Testing testingBLL = new SB_Testing();//检测
        lspublic lspub = new lspublic();//公共类
        /// <summary>
        /// Holds the result of write calls. In this class only prolend assigns it, from
        /// preLend_Admin.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        //查询结果集
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Passed as the last argument to preLend_Admin and preLend_Admin_Update. No shown code
        /// assigns it, so both calls receive an empty string.
        /// </summary>
        string strManager = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request. The overdue check comes first, then categories of
            // type "借用" are bound, the return-date box is pre-filled from plansreturndate, and the
            // current reservations are listed. Postbacks rely on view state for these controls.
            if (!Page.IsPostBack)
            {

                viewLendOvertime();
               
                
                //绑定类别
                dsinfo = sb_systemBLL.selectCategories_type("借用");
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();

                //绑定归还时间
                tbProlendshijian.Text = lendandreturnBLL.plansreturndate();

                showprelend();
            }
        }
        /// <summary>
        /// 上次借用归还时间
        /// </summary>
        private void viewLendOvertime()
        {
            // Response.Redirect ends the response, so nothing below runs when the session object
            // is missing.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // A successful query that returns any row blocks the page: the alert and the
            // client-side jump to overview.aspx run once the page reaches the browser. Returning
            // only leaves this method, so Page_Load still binds the rest of the page.
            dsinfo = lendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "');window.location.href='overview.aspx'</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您有超期未还的设备，无法借用。');window.location.href='overview.aspx'</script>");
                return;
            }
          
        }
        /// <summary>
        /// 查询按钮
        /// </summary>
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        protected void back_Click(object sender, EventArgs e)
        {
            // Closes the detail panel and puts focus back on the search button.
            Panel3.Visible = false;
            this.Page.SetFocus(tbSub);
        }

        //=======================================
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Highlights a row on hover. The previous colour is kept in the page-global script
                // variable c and restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //==============================
        protected void GridView2_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Setting EditIndex alone does not re-render the grid; showprelend rebinds GridView2
            // so the edit template appears.
            GridView2.EditIndex = e.NewEditIndex;
            showprelend();
        }
        protected void GridView2_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strReason = ((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox2")).Text.Trim();
            // A reason of "送检借出" is refused here; per the alert, that kind of lend has to go
            // through an administrator.
            if (strReason == "送检借出")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }

            int strNumber;
            try
            {
                // The quantity must parse as an integer under mg.cu(). Any parse failure alerts
                // and leaves the row in edit mode.
                strNumber = Convert.ToInt32(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox1")).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }

            // The text of cell 1 is sent to preLend_Admin_Update as the record identifier.
            string strLendid = GridView2.Rows[e.RowIndex].Cells[1].Text;
            DateTime times = DateTime.Now;
            try
            {
                // The return date is moved to the last second of the entered day. A date D at
                // midnight becomes D plus one day minus one second, that is 23:59:59 on D. A time
                // part in the input shifts the result by the same amount.
                DateTime timestar = Convert.ToDateTime(((TextBox)GridView2.Rows[e.RowIndex].FindControl("TextBox3")).Text.Trim(), mg.cu());

                timestar = timestar.AddDays(1);
                times = timestar.AddSeconds(-1);
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");

                return;
            }
            lendandreturnBLL.preLend_Admin_Update(strLendid, strNumber, strReason, mg.mgid, times, strManager);

            // Leaving edit mode before the rebind makes the grid show the stored values.
            GridView2.EditIndex = -1;
            showprelend();
        }
        protected void GridView2_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView2.EditIndex = -1;
            showprelend();
        }
        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deleting is refused while any row is being edited, so the user must cancel first.
            if (GridView2.EditIndex > -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The record id comes from the row's Label1 and the device number from cell 1. Both
            // are passed to delLend together with mg.mgid.
            int intLendid = Convert.ToInt32((((Label)GridView2.Rows[e.RowIndex].FindControl("Label1"))).Text.Trim(), mg.cu());
            string devicenumber = GridView2.Rows[e.RowIndex].Cells[1].Text;

            lendandreturnBLL.delLend(devicenumber, intLendid, mg.mgid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            showprelend();
        }
        //=============================
        /// <summary>
        /// 借出
        /// </summary>
        private void gvshow()
        {
            // Switches to the search-results view. The detail panel and the reservation list are
            // hidden before the query runs.
            Panel3.Visible = false;
            divstorage.Visible = true;
            divshowprelend.Visible = false;
            // The drop-down is bound with only DataTextField, so its Text is the category name. A
            // query error leaves the previous GridView1 contents and shows no message.
            dsinfo = storageBLL.select_storage(ddlCategories.Text, tbDevicename.Text.Trim());
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The batch-reserve area divout is shown only when the search returned at least one
            // row.
            if (GridView1.Rows.Count > 0)
            {
                divout.Visible = true;
            }
            else
            {
                divout.Visible = false;
            }
        }

        /// <summary>
        /// 借出提交
        /// </summary>
        protected void btPreLend_Click(object sender, EventArgs e)
        {
            // btPreLend is visible only after a GridView1 row was picked, so lbDevicenumber holds
            // that device. One unit is reserved with an empty note and an empty return-date
            // string, then the search is rerun to refresh the stock figures.
            prolend(lbDevicenumber.Text, 1, "", "");
            gvshow();

        }

        //======================================
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;
            // Cancels any edit and rebinds before the row is read. showprelend hides Panel3, so
            // the panel is shown again below only when the device is found.
            GridView2.EditIndex = -1;
            showprelend();
            // The text of cell 1 of the reservation row is looked up as a device number in
            // storage.
            dsinfo = storageBLL.select_storage_Devicenumber(GridView2.Rows[e.NewSelectedIndex].Cells[1].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel3.Visible = true;
                // From the reservation grid, the panel offers delete rather than reserve.
                btPreLend.Visible = false;
                btDel.Visible = true;

                DataTable dt = dsinfo.ds.Tables[0];

                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString(); ;
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                // Here lbInitialinventory holds the text of the Label in cell 6 of the reservation
                // row, not a stock figure. btDel_Click parses it back as the record id.
                lbInitialinventory.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].Cells[6].Controls[1]).Text.Trim();
                string strfilename = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(strfilename))
                {
                    imgBt.Visible = true;
                    // The thumbnail is served by /share/img.aspx from the sb\s\ subfolder under
                    // filemappath(). The path is URL-encoded because it travels as a query value.
                    // AlternateText keeps the bare file name for imgBt_Click.
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strfilename);
                    imgBt.AlternateText = strfilename;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strfilename;
                }
            }
        }

        protected void btDel_Click(object sender, EventArgs e)
        {

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Reads the record id left in lbInitialinventory by GridView2_SelectedIndexChanging;
            // btDel is only made visible on that path. Convert.ToInt32 throws on non-numeric text.
            int intLendid = Convert.ToInt32(lbInitialinventory.Text.Trim(), mg.cu());
            string devicenumber = lbDevicenumber.Text;
            lendandreturnBLL.delLend(devicenumber, intLendid, mg.mgid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            // Both lists are refreshed. gvshow runs last, so the search-results view is the one
            // left visible, and the panel is then closed.
            showprelend();
            gvshow();
            Panel3.Visible = false;
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides column 1 in every row, header included. Hidden cells stay in the Cells
            // collection, so index 3, used for the device number elsewhere, still points at the
            // same column.
            e.Row.Cells[1].Visible = false;
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // This is the select-all box in the header. Every data row's CheckBox1 is set to match
            // it.
            CheckBox hdcb = (CheckBox)GridView1.HeaderRow.FindControl("CheckBox2");
            //根据 全选/全不选 checkbox是否被选来改变行中 checkbox 的状态
            if (hdcb.Checked == true)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = false;
                }
            }
        }

        /// <summary>
        /// 全部借用
        /// </summary>
        protected void btAllprelend_Click(object sender, EventArgs e)
        {
            int intnum = 1;
            // Each checked row is reserved separately through prolend. Each row therefore gets its
            // own overdue, stock and testing checks and its own alerts.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                Label lbNumber = (Label)GridView1.Rows[i].FindControl("Label1");
                if (cb.Checked)
                {
                    // An empty quantity stops the whole batch at the first checked row, before
                    // anything in the loop is reserved.
                    if (string.IsNullOrWhiteSpace(tbProlendshuliang.Text))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写借出数量。')</script>");
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The quantity is capped at the row's Label1 value. Asking for 5 where
                            // the label shows 3 reserves 3; asking for 2 reserves 2.
                            if (Convert.ToInt32(tbProlendshuliang.Text.Trim(), mg.cu()) > Convert.ToInt32(lbNumber.Text, mg.cu()))
                            {
                                intnum = Convert.ToInt32(lbNumber.Text, mg.cu());
                            }
                            else
                            {
                                intnum = Convert.ToInt32(tbProlendshuliang.Text.Trim(), mg.cu());
                            }
                        }
                        catch
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借出数量有误。')</script>");
                            // A bad number stops the loop. Rows before it have already been
                            // reserved, and gvshow still refreshes the list.
                            break;
                        }
                    }
                    // Cell 3 carries the device number. The same note and return-date text apply
                    // to every checked row.
                    prolend(GridView1.Rows[i].Cells[3].Text, intnum, tbProlendshuoming.Text.Trim(), tbProlendshijian.Text.Trim());
                }
            }
            gvshow();
        }



        /// <summary>
        /// Reserves nshuliang units of one device in state "预借". The checks run in this order:
        /// overdue rows for the user, query errors, device not found, non-numeric stock or cycle,
        /// no stock, and test age at or past the cycle. Each failing check alerts and writes
        /// nothing.
        /// </summary>
        private void prolend(string strDevicenumber, int nshuliang, string shuoming, string strdt)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = lendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            // Only a successful query that returns rows stops the reservation; a query error lets
            // it continue.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您有超期未还的设备，无法借用。')</script>");
                return;
            }
            //原库存
            int nactualinventory;
            //检测周期
            int ntestingdays;
            dsinfo = storageBLL.select_storage_Devicenumber(strDevicenumber);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // Both columns are parsed as integers. A null or non-numeric value lands in
                    // the catch, which names the device in its alert.
                    nactualinventory = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                    ntestingdays = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备" + strDevicenumber + "库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                //判断库存
                if (nactualinventory > 0)
                {
                    // A cycle of 0 or less skips the test check. A device with a cycle but no test
                    // record is also let through.
                    if (ntestingdays > 0) //判断检测周期
                    {
                        /*两个错误，一个异常，一个在周期内*/
                        dsinfo = testingBLL.SelectTestingDevicenumber(strDevicenumber);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // The first row's testingtime is used, and the whole days elapsed are
                        // compared with the cycle. With a 30-day cycle, 30.2 days truncates to 30
                        // and blocks. 28.7 days truncates to 28, which leaves 2 days; that is
                        // under 3, so it only warns.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            //计算检测时间
                            TimeSpan tiCheck = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());
                            //判断检测时间，大于上限
                            if (Math.Truncate(tiCheck.TotalDays) >= ntestingdays)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备" + strDevicenumber + "为强制检测设备，并且已经到达检测期，不可借出。')</script>");
                                return;
                            }
                            else
                            {
                                // The warning does not stop the reservation; preLend_Admin still
                                // runs below.
                                if (ntestingdays - Math.Truncate(tiCheck.TotalDays) < 3)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备" + strDevicenumber + "距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。')</script>");
                                }
                            }
                        }
                    }
                    // strdt is passed on as text; btPreLend_Click supplies an empty string for it.
                    trinfo = lendandreturnBLL.preLend_Admin(strDevicenumber, nshuliang, mg.mgid, mg.mgname, shuoming, "预借", strManager, strdt);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('设备" + strDevicenumber + "没有库存，无法借用。')</script>");
                    return;
                }
            }
            else
            {
                // A device number not found in storage only raises an alert; nothing is written.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有设备" + strDevicenumber + "，请核查设备编号再进行操作。')</script>");
            }
        }



        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // The full-size view uses the sb\l\ subfolder with the file name kept in
            // AlternateText. It opens in a new window through a script written directly into the
            // response.
            string strimg = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strimg + "','_blank')</script>");
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;
            GridView1.EditIndex = -1;

            // Cell 3 of the search row is the device number; column 1 is hidden but still counted.
            dsinfo = storageBLL.select_storage_Devicenumber(GridView1.Rows[e.NewSelectedIndex].Cells[3].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel3.Visible = true;
                // From the search grid, the panel offers reserve rather than delete, and
                // lbInitialinventory shows actualinventory.
                btPreLend.Visible = true;
                btDel.Visible = false;

                DataTable dt = dsinfo.ds.Tables[0];

                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString(); ;
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                string strfilename = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(strfilename))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strfilename);
                    imgBt.AlternateText = strfilename;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strfilename;
                }
            }

        }

        protected void lbtPrelend_Click(object sender, EventArgs e)
        {
            showprelend();
        }
        /// <summary>
        /// Lists the user's "预借" records in GridView2 and hides the search area and the detail
        /// panel. A query error returns with GridView2 and divshowprelend left as they were. An
        /// empty result hides the list and alerts; only a non-empty result makes the list visible.
        /// </summary>
        private void showprelend()
        {
            Panel3.Visible = false;
            divstorage.Visible = false;

            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = lendandreturnBLL.select_Lend(mg.mgid, "预借");
            if (dsinfo.strException != null)
            {
                return;
            }
            GridView2.DataSource = dsinfo.ds.Tables[0];
            GridView2.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                divshowprelend.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您目前没有预借设备。')</script>");
                return;
            }
            divshowprelend.Visible = true;
        }

    }
}
