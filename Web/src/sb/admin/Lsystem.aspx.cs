/*
 * Code-behind for an admin settings page that maintains storage locations, measurement units and
 * loss causes, plus system-wide lending settings, through SB.BLL objects. Every request needs a
 * session user in Session["mg"] and passes it to LsC.PermissionsAdmin. Only the first,
 * non-postback load binds the dropdowns and summary labels; later requests rely on ViewState. Each
 * button handler calls one BLL method and reads the shared trinfo result. If StrException is set,
 * it shows that text as a browser alert and stops; if SuccessRows > 0, it rebinds the affected
 * list through its View helper and writes a message.
 */
using LS.Common;
using GARTATRO.Model;
using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Web.sb.admin
{
    public partial class Lsystem : Page
    {
        /// <summary>
        /// Permission helper used once per request in Page_Load; the two BLL objects below do all
        /// database work, one for locations and one for units, loss causes and system settings.
        /// </summary>
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBLocation locationBLL = new SB.BLL.SBLocation();
        private readonly SB.BLL.SBSystem sbsystemBLL = new SB.BLL.SBSystem();
        /// <summary>
        /// Result of the last insert, delete or update; each handler overwrites it and reads
        /// StrException and SuccessRows from it straight away.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result of the last query; UnitView, LosscauseView, LendTime and LocationView each
        /// replace it, so it only describes the call that filled it most recently.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced in Page_Load by the session object; the set-value handlers also pass mg.Cu()
        /// when converting typed numbers and dates.
        /// </summary>
        private Mg mg = new Mg();//用于取用户信息

        #region "事件"
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so the cast below only
            // runs when a session user exists.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");//返回登录
            mg = (Mg)Session["mg"];
            // Runs on every request, postbacks included, before any button handler executes.
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            // Lists and labels are bound only on the first load; on postbacks the controls keep
            // their items through ViewState and each handler rebinds what it changes.
            if (!this.Page.IsPostBack)
            {
                //报损原因
                dsinfo = sbsystemBLL.SelectLosscause();
                // With no DataValueField, each item's value equals its losscause text.
                ddlDelLosscause.DataSource = dsinfo.Ds.Tables[0];
                ddlDelLosscause.DataTextField = "losscause";
                ddlDelLosscause.DataBind();
                // The delete panel is hidden when there are no loss causes, so the delete button
                // is not offered for an empty list.
                if (ddlDelLosscause.Items.Count > 0)
                {
                    DivDelLosscause.Visible = true;
                }
                else
                {
                    DivDelLosscause.Visible = false;
                }
                // This guard is needed because the last-row index below is Count - 1, which would
                // be -1 on an empty table; when the table is empty the label keeps its previous
                // text.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder strb = new StringBuilder();
                    strb.Append("报损原因列表：");
                    // Appends every row but the last followed by the separator, then the last row
                    // without one; rows A, B, C give "A ，B ，C".
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strb.Append(dsinfo.Ds.Tables[0].Rows[i][0].ToString() + " ，");
                    }
                    strb.Append(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][0].ToString());
                    lbLosscause.Text = strb.ToString();
                }
                //计量单位
                dsinfo = sbsystemBLL.SelectUnit();
                ddlDelUnit.DataSource = dsinfo.Ds.Tables[0];
                ddlDelUnit.DataTextField = "unit";
                ddlDelUnit.DataBind();
                if (ddlDelUnit.Items.Count > 0)
                {
                    DivDelUnit.Visible = true;
                }
                else
                {
                    DivDelUnit.Visible = false;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder strb = new StringBuilder();
                    strb.Append("计量单位列表：");
                    // Same join as for loss causes, applied to units; UnitView later builds this
                    // text with a slightly different heading.
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strb.Append(dsinfo.Ds.Tables[0].Rows[i][0].ToString() + " ，");
                    }
                    strb.Append(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][0].ToString());
                    lbUnit.Text = strb.ToString();
                }

                //其他
                dsinfo = sbsystemBLL.GetSystem();
                // On a settings read failure the alert is shown and the rest of the first load is
                // skipped, so the lend-time label and the location list stay unbound.
                if (dsinfo.StrException != null)
                {
                    // Every alert on this page registers under this page type with an empty key;
                    // ASP.NET keeps only the first script registered under a given type and key in
                    // one request.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row of the settings table is used; these two values are put
                    // into their text boxes for editing.
                    tbSetPreLendTime.Text = dsinfo.Ds.Tables[0].Rows[0]["predate"].ToString();
                    tbDevicecharnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["devicecharnumber"].ToString();
                }
                // LendTime reads the settings a second time to describe whichever return-date mode
                // is active.
                LendTime();

                //存放地点
                LocationView();
            }
        }

        //计量单位事件开始
        #region "计量单位"
        protected void BtAddUnitClick(object sender, EventArgs e)
        {
            // The value is trimmed so surrounding spaces are not stored; this method does not
            // check for empty text before calling InsUnit.
            string strUnit = tbAddUnit.Text.Trim();
            trinfo = sbsystemBLL.InsUnit(strUnit);
            if (trinfo.StrException != null)
            {
                // JavaScriptStringEncode keeps a quote or line break in the message from ending
                // the script string early.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // When no exception is reported but zero rows changed, nothing is rebound and no
            // message is written.
            if (trinfo.SuccessRows > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + strUnit + " 添加成功！";
                tbAddUnit.Text = "";
                Page.SetFocus(tbAddUnit);
            }
        }

        protected void BtDelUnitClick(object sender, EventArgs e)
        {
            // DropDownList.Text returns the selected value; because UnitView sets no
            // DataValueField, that value is the unit name itself.
            string strUnit = ddlDelUnit.Text;
            trinfo = sbsystemBLL.DelUnit(strUnit);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + strUnit + " 删除成功！";
            }
        }
        #endregion
        //计量单位事件结束

        //报损原因事件开始
        #region "报损原因"
        protected void BtAddLossCauseClick(object sender, EventArgs e)
        {
            // Follows the same flow as adding a unit: trim, insert, alert on StrException, then
            // rebind and clear the box only when SuccessRows > 0.
            string strLosscause = tbAddLosscause.Text.Trim();
            trinfo = sbsystemBLL.InsLosscause(strLosscause);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                LosscauseView();
                lbMessageLosscause.Text = "报损原因 " + strLosscause + " 添加成功！";
                tbAddLosscause.Text = "";
                Page.SetFocus(tbAddLosscause);
            }
        }

        protected void BtDelLossCauseClick(object sender, EventArgs e)
        {
            // As with units, the selected value is the loss cause text, because no value field is
            // bound.
            string strLosscause = ddlDelLosscause.Text;
            trinfo = sbsystemBLL.DelLosscause(strLosscause);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                LosscauseView();
                lbMessageLosscause.Text = "报损原因 " + strLosscause + " 删除成功！";
            }
        }
        #endregion
        //报损原因事件结束

        //其他事件开始
        #region "其他"
        protected void BtSetPreLendTimeClick(object sender, EventArgs e)
        {
            int nDay;
            // Convert.ToInt32 throws on empty text, non-digits or values outside the Int32 range,
            // such as 3000000000; any such failure leads to the alert below, and nothing is saved.
            try
            {
                nDay = Convert.ToInt32(tbSetPreLendTime.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            // The pre-lend value is not part of lbLendTime, so no LendTime refresh follows, unlike
            // the lend-days and return-date handlers.
            trinfo = sbsystemBLL.SetPredate(nDay);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessageOther.Text = "设置预借期成功。";
                Page.SetFocus(tbSetPreLendTime);
            }
        }

        /// <summary>
        /// Saves the default lend days, then calls LendTime. The label shows the days only if the
        /// stored returndateway reads lenddays; otherwise it shows the return date or stays empty.
        /// </summary>
        protected void BtSetDefaultLendDaysClick(object sender, EventArgs e)
        {
            int nDay;
            try
            {
                nDay = Convert.ToInt32(tbDefaultLenddays.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            trinfo = sbsystemBLL.SetLendDays(nDay);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessageOther.Text = "设置缺省借出天数成功。";
                LendTime();
                tbDefaultLenddays.Text = "";
                Page.SetFocus(tbDefaultLenddays);
            }
        }

        protected void BtSetDefaultReturnDateClick(object sender, EventArgs e)
        {
            DateTime dReturnDate;
            try
            {
                // 86399 seconds is 24 × 3600 − 1, so a date typed without a time becomes 23:59:59
                // on that day; a typed time is moved forward by the same amount.
                dReturnDate = Convert.ToDateTime(tbDefaultReturnDate.Text.Trim(), mg.Cu()).AddSeconds(86399);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入正确的日期。')</script>");
                return;
            }
            // The stored value is read back in LendTime from the retrundate column.
            trinfo = sbsystemBLL.SetRetrunDate(dReturnDate);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessageOther.Text = "设置缺省最后归还日期成功。";
                LendTime();
                tbDefaultReturnDate.Text = "";
                Page.SetFocus(tbDefaultReturnDate);
            }
        }
        /// <summary>
        /// Saves the device character number; it is converted the same way as the day counts, so
        /// only a whole number within Int32 range is accepted.
        /// </summary>
        protected void BtDeviceCharNumberClick(object sender, EventArgs e)
        {
            int nDay;
            try
            {
                nDay = Convert.ToInt32(tbDevicecharnumber.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            trinfo = sbsystemBLL.SetDeviceCharnumber(nDay);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessageOther.Text = "修改成功。";
                Page.SetFocus(tbDevicecharnumber);
            }
        }

        #endregion
        //其他事件结束

        //存放地点事件开始
        #region "存放地点"
        protected void BtAddLocationClick(object sender, EventArgs e)
        {
            string strLocationName = tbAddLocation.Text.Trim();
            trinfo = locationBLL.InsLocation(strLocationName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Unlike the other add handlers, this one makes no SuccessRows check: the list is
            // rebound and success reported whenever no exception string comes back.
            LocationView();
            lbMessageLocation.Text = "存放地点 " + strLocationName + " 添加成功！";
            tbAddLocation.Text = "";
            Page.SetFocus(tbAddLocation);
        }

        protected void BtDelLocationClick(object sender, EventArgs e)
        {
            // Text returns the selected value, which LocationView binds to locationid, so this
            // variable holds the id rather than the name and is not used in the message.
            string strLocationName = ddlDelLocation.Text;
            trinfo = locationBLL.DelLocation(ddlDelLocation.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                LocationView();
                lbMessageLocation.Text = "删除成功！";
            }
        }
        #endregion
        //存放地点事件结束

        //过程事件开始
        private void UnitView()
        {
            // Rebinds the unit dropdown, its delete panel and the summary label after an add or
            // delete, using the same steps as the first-load block.
            dsinfo = sbsystemBLL.SelectUnit();
            ddlDelUnit.DataSource = dsinfo.Ds.Tables[0];
            ddlDelUnit.DataTextField = "unit";
            ddlDelUnit.DataBind();
            if (ddlDelUnit.Items.Count > 0)
            {
                DivDelUnit.Visible = true;
            }
            else
            {
                DivDelUnit.Visible = false;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strb = new StringBuilder();
                strb.Append("计量单位名称列表：");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                {
                    strb.Append(dsinfo.Ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                strb.Append(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][0].ToString());
                lbUnit.Text = strb.ToString();
            }
        }

        /// <summary>
        /// Rebinds the loss-cause dropdown, its delete panel and the summary label after an add or
        /// delete; on an empty table only the panel is hidden and the label is left as it was.
        /// </summary>
        private void LosscauseView()
        {
            dsinfo = sbsystemBLL.SelectLosscause();
            ddlDelLosscause.DataSource = dsinfo.Ds.Tables[0];
            ddlDelLosscause.DataTextField = "losscause";
            ddlDelLosscause.DataBind();
            if (ddlDelLosscause.Items.Count > 0)
            {
                DivDelLosscause.Visible = true;
            }
            else
            {
                DivDelLosscause.Visible = false;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strb = new StringBuilder();
                strb.Append("报损原因名称列表：");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                {
                    strb.Append(dsinfo.Ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                strb.Append(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][0].ToString());
                lbLosscause.Text = strb.ToString();
            }
        }


        private void LendTime()
        {
            // The label is cleared first, so it ends up empty when the read fails, no row exists,
            // or returndateway matches neither known value.
            lbLendTime.Text = "";
            dsinfo = sbsystemBLL.GetSystem();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // returndateway selects which default is shown: lenddays shows the day count and
                // retrundate shows the stored date. The value is trimmed before each comparison.
                if (dsinfo.Ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "lenddays")
                {
                    lbLendTime.Text = "缺省借出天数为：" + dsinfo.Ds.Tables[0].Rows[0]["lenddays"].ToString().Trim();
                }
                if (dsinfo.Ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "retrundate")
                {
                    lbLendTime.Text = "缺省最后归还时间为：" + dsinfo.Ds.Tables[0].Rows[0]["retrundate"].ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Binds names for display and locationid as each item's value; BtDelLocationClick passes
        /// that id to DelLocation.
        /// </summary>
        private void LocationView()
        {
            dsinfo = locationBLL.SelectLocation();
            ddlDelLocation.DataSource = dsinfo.Ds.Tables[0];
            ddlDelLocation.DataTextField = "locationname";
            ddlDelLocation.DataValueField = "locationid";
            ddlDelLocation.DataBind();
            if (ddlDelLocation.Items.Count > 0)
            {
                DivDelLocation.Visible = true;
            }
            else
            {
                DivDelLocation.Visible = false;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strb = new StringBuilder();
                strb.Append("存放地点列表：");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                {
                    // This list reads the locationname column by name, while the unit and
                    // loss-cause lists read column 0.
                    strb.Append(dsinfo.Ds.Tables[0].Rows[i]["locationname"].ToString() + " ，");
                }
                strb.Append(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1]["locationname"].ToString());
                lbLocation.Text = strb.ToString();
            }
        }
        #endregion
        //过程事件结束
    }
}
