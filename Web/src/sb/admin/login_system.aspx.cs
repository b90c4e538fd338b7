/*
 * Backs an admin settings page where a user whose rank names the super-administrator role
 * maintains three lookup lists (measurement units, loss causes and storage locations) plus several
 * system-wide lending settings. Page_Load checks the session user's mgrank, and on first load
 * fills the drop-downs, summary labels and text boxes from SB_System and SB_Location. Each click
 * handler calls one BLL write method and on success reruns UnitView, LosscauseView, LocationView
 * or LendTime to rebind. Results pass through the shared trinfo and dsinfo fields: a non-null
 * strException raises an alert and stops, rowscount above zero is reported as a duplicate, and
 * rowsnum above zero as success.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using System.Text;
using System.Linq;
using Newtonsoft.Json;

namespace Web.sb.admin
{
    public partial class login_system : System.Web.UI.Page
    {
        /// <summary>
        /// Business object for storage locations; used by LocationView and the three location
        /// handlers.
        /// </summary>
        SB.BLL.SB_Location locationBLL = new SB.BLL.SB_Location();
        /// <summary>
        /// Business object for units, loss causes and the system settings row; used by every other
        /// query and write on the page.
        /// </summary>
        SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();
        /// <summary>
        /// Holds the result of the latest write call. Handlers read strException first, then
        /// rowscount, then rowsnum, and return at the first branch that fires.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Shared query result that each loader overwrites. A reader must use its tables before the
        /// next loader runs, because UnitView and LocationView also set it to null when they
        /// finish.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Replaced with the session object only on the first GET. On postbacks it stays the
        /// instance created here, and the handlers pass it into their mg.cu() calls.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        
        protected void Page_Load(object sender, EventArgs e)
        {

            // Response.Redirect(string) ends the response by default, so the cast below never runs
            // on a null session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            GARTATRO.Model.mg sessionMg = (GARTATRO.Model.mg)Session["mg"];
            // On postbacks the rank check comes before any click handler runs. Response.End stops
            // the request, so a user without the super-administrator rank cannot trigger a write.
            if (this.IsPostBack && !sessionMg.mgrank.Contains("超级管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }

            if (!this.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // On the first GET the same check only registers the alert and returns, so no list
                // or setting is loaded for that user.
                if (!mg.mgrank.Contains("超级管理员"))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                dsinfo = sbsystemBLL.selectLosscause();
                ddlDelLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlDelLosscause.DataTextField = "losscause";
                ddlDelLosscause.DataBind();

                ddlEditLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlEditLosscause.DataTextField = "losscause";
                ddlEditLosscause.DataBind();

                // The summary label is built only when rows exist. With an empty table it keeps
                // its markup text.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder sbss = new StringBuilder();
                    sbss.Append("报损原因列表：");
                    // The loop appends every row except the last with a separator, and the line
                    // after the loop appends the last one bare. For example, rows A, B and C give
                    // "prefix A ，B ，C". With one row the loop does not run.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                    {
                        sbss.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                    }
                    sbss.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                    lbLosscause.Text = sbss.ToString();
                }

                dsinfo = sbsystemBLL.selectUnit();
                ddlDelUnit.DataSource = dsinfo.ds.Tables[0];
                ddlDelUnit.DataTextField = "unit";
                ddlDelUnit.DataBind();

                ddlEditUnit.DataSource = dsinfo.ds.Tables[0];
                ddlEditUnit.DataTextField = "unit";
                ddlEditUnit.DataBind();

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    StringBuilder sbss2 = new StringBuilder();
                    sbss2.Append("计量单位列表：");
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                    {
                        sbss2.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                    }
                    sbss2.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                    lbUnit.Text = sbss2.ToString();
                }

                // This reuses dsinfo for the settings row. An error here returns before LendTime
                // and LocationView, so the lend-time label and the location lists stay unbound.
                dsinfo = sbsystemBLL.select_sb_System();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first settings row is read. These two boxes show the current values
                    // so they can be edited in place.
                    tbSetPreLendTime.Text = dsinfo.ds.Tables[0].Rows[0]["predate"].ToString();
                    tbDevicecharnumber.Text = dsinfo.ds.Tables[0].Rows[0]["devicecharnumber"].ToString();
                }
                LendTime();

                LocationView();
            }
        }



        protected void btAddUnit_Click(object sender, EventArgs e)
        {
            // The text is trimmed before insert, so the duplicate check and the success message
            // both see the trimmed name.
            string unitstring = tbAddUnit.Text.Trim();
            trinfo = sbsystemBLL.insUnit(unitstring);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // rowscount above zero is reported as the name already existing. The box is cleared
            // and the lists are not rebound.
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('计量单位：'+'" + HttpUtility.JavaScriptStringEncode(unitstring) + "'+' 已经存在。不能重复添加。')</script>");
                tbAddUnit.Text = "";
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + unitstring + " 添加成功！";
                tbAddUnit.Text = "";
                // Focus returns to the input so the next unit can be typed right away.
                this.Page.SetFocus(tbAddUnit);
            }
        }

        protected void btDelUnit_Click(object sender, EventArgs e)
        {
            // No DataValueField is set for the unit lists, so DropDownList.Text (the selected
            // value) equals the displayed unit name.
            string unitstring = ddlDelUnit.Text;
            trinfo = sbsystemBLL.delUnit(unitstring);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // Deletion has no duplicate branch. The lists are rebound only when the BLL reports
            // affected rows.
            if (trinfo.rowsnum > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + unitstring + " 删除成功！";
            }
        }
        protected void btEditUnit_Click(object sender, EventArgs e)
        {
            string oldunit = ddlEditUnit.Text;
            // Unlike the add path, the new name is not trimmed before it is passed to updateUnit.
            string newunit = tbEditUnit.Text;
            trinfo = sbsystemBLL.updateUnit(oldunit, newunit);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // rowscount above zero means the target name is taken. Only the edit box is cleared,
            // and the old selection stays.
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('计量单位：'+'" + HttpUtility.JavaScriptStringEncode(newunit) + "'+' 已经存在。不能重复添加。')</script>");
                tbEditUnit.Text = "";
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + oldunit + " 已被成功修改为： " + newunit + " 。";
                tbEditUnit.Text = "";
            }
        }

        protected void btAddLosscause_Click(object sender, EventArgs e)
        {
            // Same flow as btAddUnit_Click, but against the loss-cause list. The variable name is
            // shared with the unit handlers.
            string unitstring = tbAddLosscause.Text.Trim();
            trinfo = sbsystemBLL.insLosscause(unitstring);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损原因：'+'" + HttpUtility.JavaScriptStringEncode(unitstring) + "'+' 已经存在。不能重复添加。')</script>");
                tbAddLosscause.Text = "";
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                LosscauseView();
                lbMessageLosscause.Text = "报损原因 " + unitstring + " 添加成功！";
                tbAddLosscause.Text = "";
                this.Page.SetFocus(tbAddLosscause);
            }
        }

        protected void btDelLosscause_Click(object sender, EventArgs e)
        {
            // The loss-cause lists also have no DataValueField, so the selected value is the cause
            // text itself.
            string unitstring = ddlDelLosscause.Text;
            trinfo = sbsystemBLL.delLosscause(unitstring);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                LosscauseView();
                lbMessageLosscause.Text = "报损原因 " + unitstring + " 删除成功！";
            }
        }
        protected void btEditLosscause_Click(object sender, EventArgs e)
        {
            string oldcause = ddlEditLosscause.Text;
            string newcause = tbEditLosscause.Text;
            // This mirrors btEditUnit_Click. The new cause is passed untrimmed and a duplicate
            // leaves the lists unchanged.
            trinfo = sbsystemBLL.updateLosscause(oldcause, newcause);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损原因：'+'" + HttpUtility.JavaScriptStringEncode(newcause) + "'+' 已经存在。不能重复添加。')</script>");
                tbEditLosscause.Text = "";
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                LosscauseView();
                lbMessageLosscause.Text = "报损原因 " + oldcause + " 已被成功修改为： " + newcause + " 。";
                tbEditLosscause.Text = "";
            }
        }

        protected void btSetPreLendTime_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Convert.ToInt32 throws on text that is not a number or is out of Int32 range, for
            // example "abc", "" or "3000000000". The catch turns each of these into one "enter a
            // number" alert.
            try { i = Convert.ToInt32(tbSetPreLendTime.Text.Trim(), mg.cu()); }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            // Any parsed integer is passed on, including zero or a negative number. No range is
            // enforced here.
            trinfo = sbsystemBLL.setPredate(i);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                lbMessageOther.Text = "设置预借期成功。";
                this.Page.SetFocus(tbSetPreLendTime);
            }
        }
        protected void btSetDefaultLendDays_Click(object sender, EventArgs e)
        {
            int i = 0;
            try { i = Convert.ToInt32(tbDefaultLenddays.Text.Trim(), mg.cu()); }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            // This sets the lend-days value. LendTime below shows it only when the stored
            // returndateway equals "lenddays".
            trinfo = sbsystemBLL.setLenddays(i);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                lbMessageOther.Text = "设置缺省借出天数成功。";
                // Reloading through LendTime makes the label show whichever default the settings
                // row now selects.
                LendTime();
                tbDefaultLenddays.Text = "";
                this.Page.SetFocus(tbDefaultLenddays);
            }
        }
        protected void btSetDefaultReturnDate_Click(object sender, EventArgs e)
        {
            DateTime dt;
            // 86399 seconds is one day minus one second, so a date entered as midnight becomes
            // 23:59:59 of the same day. An unparsable date falls into the catch.
            try { dt = Convert.ToDateTime(tbDefaultReturnDate.Text.Trim(), mg.cu()).AddSeconds(86399); }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入正确的日期。')</script>");
                return;
            }

            // setRetrundate is spelled as the BLL names it. The label later reads the matching
            // "retrundate" column.
            trinfo = sbsystemBLL.setRetrundate(dt);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                lbMessageOther.Text = "设置缺省最后归还日期成功。";
                LendTime();
                tbDefaultReturnDate.Text = "";
                this.Page.SetFocus(tbDefaultReturnDate);
            }
        }

        /// <summary>
        /// Rebinds both unit drop-downs and the unit summary label after any unit change. Its label
        /// prefix differs from the one Page_Load writes.
        /// </summary>
        private void UnitView()
        {
            dsinfo = sbsystemBLL.selectUnit();
            ddlDelUnit.DataSource = dsinfo.ds.Tables[0];
            ddlDelUnit.DataTextField = "unit";
            ddlDelUnit.DataBind();

            ddlEditUnit.DataSource = dsinfo.ds.Tables[0];
            ddlEditUnit.DataTextField = "unit";
            ddlEditUnit.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder sbss = new StringBuilder();
                sbss.Append("计量单位名称列表：");
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    sbss.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                sbss.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                lbUnit.Text = sbss.ToString();
            }
            // This drops the DataSet reference. Every reader shown reloads dsinfo before use, so
            // nothing depends on the old value.
            dsinfo = null;
        }

        /// <summary>
        /// Rebinds both loss-cause drop-downs and the summary label. Unlike UnitView, it leaves
        /// dsinfo holding the last query.
        /// </summary>
        private void LosscauseView()
        {
            dsinfo = sbsystemBLL.selectLosscause();
            ddlDelLosscause.DataSource = dsinfo.ds.Tables[0];
            ddlDelLosscause.DataTextField = "losscause";
            ddlDelLosscause.DataBind();

            ddlEditLosscause.DataSource = dsinfo.ds.Tables[0];
            ddlEditLosscause.DataTextField = "losscause";
            ddlEditLosscause.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder sbss = new StringBuilder();
                sbss.Append("报损原因名称列表：");
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    sbss.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                sbss.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                lbLosscause.Text = sbss.ToString();
            }
        }

        private void LendTime()
        {
            // The label is cleared first, so when returndateway matches neither known value, or no
            // row exists, it ends up empty.
            lbLendTime.Text = "";
            dsinfo = sbsystemBLL.select_sb_System();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The two checks compare the same trimmed returndateway value, so at most one of
                // them sets the label.
                if (dsinfo.ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "lenddays")
                {
                    lbLendTime.Text = "缺省借出天数为：" + dsinfo.ds.Tables[0].Rows[0]["lenddays"].ToString().Trim();
                }
                if (dsinfo.ds.Tables[0].Rows[0]["returndateway"].ToString().Trim() == "retrundate")
                {
                    lbLendTime.Text = "缺省最后归还时间为：" + dsinfo.ds.Tables[0].Rows[0]["retrundate"].ToString().Trim();
                }
            }
        }
        protected void btDevicecharnumber_Click(object sender, EventArgs e)
        {
            int i;
            // Parsing follows the same rules as the other numeric settings. A parse failure gives
            // the same alert and skips the write.
            try { i = Convert.ToInt32(tbDevicecharnumber.Text.Trim(), mg.cu()); }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入数字。')</script>");
                return;
            }
            trinfo = sbsystemBLL.setDevicecharnumber(i);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                lbMessageOther.Text = "修改成功。";
                this.Page.SetFocus(tbDevicecharnumber);
            }
        }

        /// <summary>
        /// Location lists bind locationname for display and locationid as the value, so
        /// SelectedValue and Text on these lists return the id.
        /// </summary>
        private void LocationView()
        {
            dsinfo = locationBLL.selectLocation();
            ddlDelLocation.DataSource = dsinfo.ds.Tables[0];
            ddlDelLocation.DataTextField = "locationname";
            ddlDelLocation.DataValueField = "locationid";
            ddlDelLocation.DataBind();

            ddlEditLocation.DataSource = dsinfo.ds.Tables[0];
            ddlEditLocation.DataTextField = "locationname";
            ddlEditLocation.DataValueField = "locationid";
            ddlEditLocation.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder sbss = new StringBuilder();
                sbss.Append("存放地点列表：");
                // This uses the same "all but last, then last" join as the other summaries, but
                // reads by the locationname column instead of column 0.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    sbss.Append(dsinfo.ds.Tables[0].Rows[i]["locationname"].ToString() + " ，");
                }
                sbss.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1]["locationname"].ToString());
                lbLocation.Text = sbss.ToString();
            }
            dsinfo = null;
        }
        protected void btAddLocation_Click(object sender, EventArgs e)
        {
            string locationstring = tbAddLocation.Text.Trim();

            // The add has no duplicate or row-count branch. Any result without strException is
            // reported as success and the lists are rebound.
            trinfo = locationBLL.insLocation(locationstring);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            LocationView();
            lbMessageLocation.Text = "存放地点 " + locationstring + " 添加成功！";
            tbAddLocation.Text = "";
            this.Page.SetFocus(tbAddLocation);
        }

        protected void btDelLocation_Click(object sender, EventArgs e)
        {
            // SelectedValue is the locationid bound in LocationView, so the delete is keyed by id
            // rather than by name.
            trinfo = locationBLL.delLocation(ddlDelLocation.SelectedValue);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                LocationView();
                lbMessageLocation.Text = "删除成功！";
            }
        }
        protected void btEditLocation_Click(object sender, EventArgs e)
        {
            // Because DataValueField is locationid, DropDownList.Text here also returns the id, so
            // updateLocation receives the id and the new name.
            var oldlocation = ddlEditLocation.Text;
            var newlocation = tbEditLocation.Text;

            trinfo = locationBLL.updateLocation(oldlocation, newlocation);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }

            // The lists are rebound and success is shown whenever no exception is reported,
            // whatever the affected-row count.
            LocationView();
            lbMessageLocation.Text = "成功修改。";
            tbEditLocation.Text = "";
        }
    }
}
