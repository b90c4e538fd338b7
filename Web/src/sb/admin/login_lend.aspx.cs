/*
 * Records a lend of devices to one staff member in two stages. The first btSelect_Click submission
 * must resolve tbStaff to exactly one staff row, and anyone with an overdue "已借" record is
 * refused. Once lbStaffnumber holds the borrower, later submissions treat tbStaff, or a
 * devicenumber passed in the query string, as a device number. Each device passes stock, category
 * and testing checks in preLend and is added as a "预借" row, which GridView1 lists for editing or
 * deletion. btLend_Click turns the borrower's pre-lend rows into a lend, and viewIouid shows the
 * resulting record and clears the borrower so the next lookup starts from the staff stage.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB.BLL;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_lend : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        SB.BLL.SB_Storage storageBLL = new SB_Storage();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        SB.BLL.SB_System systemBLL = new SB_System();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        SB.BLL.SB_Testing testingBLL = new SB_Testing();

        /// <summary>
        /// Replaced from Session["mg"] on every Page_Load and again in handlers that pass its
        /// mgname.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        /// <summary>
        /// Its GetDeviceNumber result is what preLend receives for a device number typed into
        /// tbStaff.
        /// </summary>
        Web.sbClass sbClass = new Web.sbClass();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check and the rank check run on every request, postbacks included,
            // before any handler.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Ending the response after writing the alert means no event handler runs for a
                // user without the rank.
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                // A devicenumber parameter is HTML-encoded into lbDeviceNumber and held until a
                // borrower is chosen; btSelect_Click then decodes it and pre-lends it first.
                if(Request.QueryString["devicenumber"] != null)
                {
                    lbDeviceNumber.Text = Server.HtmlEncode(Request.QueryString["devicenumber"]);
                }
                Page.SetFocus(tbStaff);
            }
        }

        #region 查询人员信息/输入设备编号

        /// <summary>
        /// One button serves both stages: with no borrower in lbStaffnumber the input is a staff
        /// query, and otherwise it is a device. A pending query-string device takes priority over
        /// tbStaff and is cleared after one use, so whatever was typed in that same submission is
        /// discarded when tbStaff is cleared below.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                getLender();
            }
            else
            {
                if(!string.IsNullOrWhiteSpace(lbDeviceNumber.Text))
                {
                    string strDeviceNumber = Server.HtmlDecode(lbDeviceNumber.Text);
                    lbDeviceNumber.Text = "";
                    preLend(strDeviceNumber);
                }
                else if (!string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    preLend(sbClass.GetDeviceNumber(tbStaff.Text));
                }
            }
            
            // Cleared and refocused after every submission so the next entry lands in an empty
            // box.
            tbStaff.Text = "";
            Page.SetFocus(tbStaff);
        }
        #endregion

        #region 修改已添加的设备信息、删除已添加的设备

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Rebinding after setting EditIndex is what renders the row in edit mode.
            GridView1.EditIndex = e.NewEditIndex;
            gvbind();
        }

        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            
            // The edited cells are read by fixed position: cell 7 is state, cell 6 quantity, cell
            // 8 return date, each as Controls[1] of the cell, and cell 1 is the device number as
            // plain text. Reordering GridView1's columns moves these indexes.
            string strState = ((TextBox)(GridView1.Rows[e.RowIndex].Cells[7].Controls[1])).Text.Trim();
            // The state "送检借出" cannot be set from this page; the row stays in edit mode.
            if (strState == "送检借出")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请联系管理员办理设备检测借出。')</script>");
                return;
            }
            //判断借用数量必须是整数
            int intNumb;
            try
            {
                intNumb = Convert.ToInt32(((TextBox)(GridView1.Rows[e.RowIndex].Cells[6].Controls[1])).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('借用数量不是数字。')</script>");
                return;
            }

            string strDeviceNumber = GridView1.Rows[e.RowIndex].Cells[1].Text;
            DateTime dtReturndate;
            try
            {
                dtReturndate = Convert.ToDateTime(((TextBox)(GridView1.Rows[e.RowIndex].Cells[8].Controls[1])).Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('归还时间不是时间格式，请检查。')</script>");
                return;
            }

            // The update is keyed by device number and borrower number. A rowsnum of zero gives no
            // message but still leaves edit mode and rebinds.
            trinfo = sb_LendandreturnBLL.preLend_Admin_Update(strDeviceNumber, intNumb, strState, lbStaffnumber.Text, dtReturndate, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新成功。')</script>");
            }
            GridView1.EditIndex = -1;
            gvbind();
        }

        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            gvbind();
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Deletion is refused while any row is in edit mode.
            if (GridView1.EditIndex > -1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先取消更新状态再删除。')</script>");
                return;
            }
            // Cell 11 supplies the value passed to DelLend; it is the column GridView1_RowCreated
            // hides.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().DelLend(GridView1.Rows[e.RowIndex].Cells[11].Text));

            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            gvbind();
        }

        #endregion

        #region 添加已预借设备到已借设备

        protected void btLend_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            
            // Turns all of the borrower's pre-lend rows into a lend; a non-blank strTable is
            // passed to viewIouid as the new record id.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().Lend(lbStaffnumber.Text, mg.mgname));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(trinfo.strTable))
            {
                viewIouid(trinfo.strTable);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未查到借出信息')</script>");
            }
        }
        #endregion

        #region 根据设备编号预借设备
        /// <summary>
        /// Uses the same check order as the keeping page, but reports through lbMessage instead of
        /// alerts. A passing device is added as one unit with state "预借" for the current borrower
        /// and the grid is rebound. A near-due warning is written after gvbind so that it replaces
        /// the message gvbind sets.
        /// </summary>
        void preLend(string strDeviceNumber)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = storageBLL.select_storage_Devicenumber(strDeviceNumber);
            if (dsinfo.strException != null)
            {
                lbMessage.Text = "设备查询异常。异常提示："+ dsinfo.strException;
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                int intActualinventory;
                int intTestingdays;
                //设备库存、检测周期
                try
                {
                    // Stock and testing days are parsed before the category lookup, because that
                    // lookup overwrites dsinfo and the storage row is no longer reachable
                    // afterwards.
                    intActualinventory = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu());
                    intTestingdays = System.Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["testingdays"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    lbMessage.Text = "此设备库存或检测周期不为数字格式，请联系管理员处理。";
                    return;
                }
                //查询详细参数
                dsinfo = systemBLL.selectCategories(dsinfo.ds.Tables[0].Rows[0]["categories"].ToString());
                if (dsinfo.strException != null)
                {
                    lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                    return;
                }
                // Only the first category row's type is checked; anything other than "借用" refuses
                // the device.
                if (dsinfo.ds.Tables[0].Rows[0]["type"].ToString() != "借用")
                {
                    lbMessage.Text = "此设备不可借用。";
                    return;
                }

                //判断1：设备库存，判断2：设备最近检测日期，如果已到检测期，则报错，距检测期不足3天则发出警告。
                if (intActualinventory > 0)
                {
                    string strWarning = "";
                    // A testing period of zero or less skips the testing-date checks.
                    if (intTestingdays > 0)
                    {
                        //获取检测对象信息
                        dsinfo = testingBLL.select_testing_devicenumber(strDeviceNumber);
                        if (dsinfo.strException != null)
                        {
                            lbMessage.Text = "设备查询异常。异常提示：" + dsinfo.strException;
                            return;
                        }
                        //检测日期换算
                        TimeSpan Usedtime = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());
                        // Example: period 90, last tested 88.9 days ago truncates to 88. The
                        // device is not refused, and 90 - 88 = 2 < 3 sets the warning. At 90 or
                        // more whole days the device is refused.
                        if (Math.Truncate(Usedtime.TotalDays) >= intTestingdays)
                        {
                            lbMessage.Text = "此设备为强制检测设备，并且已经到达检测期，不可借出。";
                            return;
                        }
                        if (Math.Truncate(intTestingdays - Math.Truncate(Usedtime.TotalDays)) < 3)
                        {
                            strWarning = "此设备距检测期不足3天，请确认是否需要借出，如借出请在检测周期内归还。";
                        }
                    }

                    // The quantity is fixed at 1 per entry; a larger count is set afterwards by
                    // editing the row in GridView1.
                    trinfo = sb_LendandreturnBLL.preLend_Admin(strDeviceNumber,1, lbStaffnumber.Text, lbStaffname.Text, "", "预借",  mg.mgname);
                    if (trinfo.strException != null)
                    {
                        lbMessage.Text = "设备查询异常。异常提示：" + trinfo.strException;
                        return;
                    }
                    gvbind();
                    if (strWarning != "")
                    {
                        lbMessage.Text = strWarning;
                    }
                }
                else
                {
                    lbMessage.Text = "此设备没有库存，无法借用。";
                }
            }
            else
            {
                lbMessage.Text = "没有此设备，请核查设备编号再进行操作。";
            }
        }
        #endregion


        #region 查询借入人信息
        /// <summary>
        /// 查询借入人信息
        /// </summary>
        void getLender()
        {
            // Hides the previous lend record, then resolves tbStaff through selectstaff_notname.
            // Exactly one match is needed: several matches ask for the staff number, and none asks
            // for the person to be added first.
            Panel2.Visible = false;
            //"人员编号" = 借入人编号
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                if (string.IsNullOrWhiteSpace(tbStaff.Text))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员信息，查询')</script>");
                    return;
                }
                dsinfo = staffBLL.selectstaff_notname(tbStaff.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    // Counts this staff number's "已借" rows through SelectLendStateDayConn with 0
                    // as its numeric argument; only rowscount is set on the new transitinfo.
                    trinfo = new GARTATRO.Model.transitinfo { rowscount = new SB.BLL.SBLendandreturn().SelectLendStateDayConn("已借", 0, dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString()) };
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text = "";
                        return ;
                    }
                    // Any positive count blocks the borrower and clears all three borrower labels,
                    // so the page stays in the staff stage.
                    if (trinfo.rowscount>0)
                    {
                        // The name is JavaScript-string encoded because it is placed inside the
                        // alert's string literal.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString()) + "有超期未还的设备，无法借用。')</script>");
                        lbStaffnumber0.Text = "";
                        lbStaffnumber.Text = "";
                        lbStaffname.Text  ="";
                        return;
                    }

                    // Setting lbStaffnumber is what switches btSelect_Click into device mode, and
                    // the placeholder text is changed to match.
                    lbStaffnumber0.Text = "借用人：";
                    lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                    lbStaffname.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    gvbind();
                    tbStaff.Attributes.Add("placeholder", "设备编号");
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 1)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请输入人员编号查询。')</script>");
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到记录，请先添加人员，再执行借出操作。')</script>");
                    }
                    return;
                }
                tbStaff.Text = "";
            }
        }
        #endregion

        #region 绑定预借设备列表
        void gvbind()
        {

            // Lists the borrower's "预借" rows by the trimmed staff number; with no borrower
            // selected the number is empty.
            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text.Trim(), "预借");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
            // Panel1 is shown only when at least one row exists, and lbMessage is either cleared
            // or set to the no-rows message.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbMessage.Text = "";
                Panel1.Visible = true;
            }
            else
            {
                lbMessage.Text = "目前没有预借设备。";
                Panel1.Visible = false;
            }
            Page.SetFocus(tbStaff);
        }
        #endregion

        void viewIouid(string strIouid)
        {
            // Loads the lend just created: GridView2 receives its rows, and the header labels come
            // from the first row.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLend(strIouid));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            lbLenderid.Text = dsinfo.ds.Tables[0].Rows[0]["lenderid"].ToString();
            lbLender.Text = dsinfo.ds.Tables[0].Rows[0]["lender"].ToString();
            lbIouid.Text = dsinfo.ds.Tables[0].Rows[0]["iouid"].ToString();
            lbManaer.Text = dsinfo.ds.Tables[0].Rows[0]["manager"].ToString();

            // Hides the pre-lend panel and clears the borrower labels, which puts btSelect_Click
            // back in staff mode; lbIouid keeps the id for printing.
            Panel1.Visible = false;
            Panel2.Visible = true;
            lbStaffnumber0.Text = "";
            lbStaffnumber.Text = "";
            lbStaffname.Text = "";
            tbStaff.Attributes.Add("placeholder", "人员编号/电话/智能卡/邮箱");
        }

        /// <summary>
        /// Redirecting to the page itself starts a fresh request without the previous view state,
        /// dropping any borrower in progress.
        /// </summary>
        protected void btnBack_Click(object sender, EventArgs e)
        {
            //清空数据
            Response.Redirect("login_lend.aspx");
        }

        /// <summary>
        /// Runs for every row, header and footer included, so the column at index 11 is hidden
        /// throughout.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // 隐藏第12列
            e.Row.Cells[11].Visible = false;
        }

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // Printing uses the id that viewIouid left in lbIouid.
            Response.Redirect("login_lendprint.aspx?strIouid=" + lbIouid.Text);

        }
    }
}
