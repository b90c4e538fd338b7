/*
 * Finds which locations a person holds and lists the devices currently lent to the chosen
 * location, in the "已借" state, with a bulk return. BtStaffClick fills the location radio list, and
 * choosing a location loads the grid through GvshowLocal. The loaded table is kept in
 * Session["dt1"], which searching, printing and Excel export all read. Search results are written
 * back to dt1, so each search narrows the previous one until a location is loaded again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Web.sb.admin
{
    public partial class LKeepingSearch : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // The manager is needed both for the access check and for mg.Cu() in
            // GridView1RowCreated.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // A fresh visit drops any table left in dt1 by an earlier visit, so print and
                // export cannot show stale rows.
                Session.Remove("dt1");
            }

        }
        /// <summary>
        /// 行绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色恢复
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The hidden labels hold the full text and the visible ones show it. Text over 10
                // characters is cut to its first 10 plus "..." with the full text in the tooltip;
                // a 14-character value shows 10 characters and "...".
                Label configuration_notvc = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_vc = (Label)e.Row.FindControl("configuration_v");
                if (configuration_notvc != null)
                {
                    if (configuration_notvc.Text.Length > 10)
                    {
                        configuration_vc.ToolTip = configuration_notvc.Text;
                        configuration_vc.Text = configuration_notvc.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_vc.Text = configuration_notvc.Text;
                    }
                    // The lend note is shortened the same way, but only inside the check that
                    // found the configuration label.
                    Label lendnote_notvc = (Label)e.Row.FindControl("lendnote_notv");
                    Label lendnote_vc = (Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notvc.Text.Length > 10)
                    {
                        lendnote_vc.ToolTip = lendnote_notvc.Text;
                        lendnote_vc.Text = lendnote_notvc.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_vc.Text = lendnote_notvc.Text;
                    }
                }
            }
        }


        /// <summary>
        /// 查人员名下使用地点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtStaffClick(object sender, EventArgs e)
        {
            // The list is cleared first, so old locations disappear even when the new lookup fails
            // or finds nothing.
            rblLocal.Items.Clear();
            if (!string.IsNullOrWhiteSpace(tbStaffnumber.Text))
            {
                // The trimmed input goes to SelectLocationStaff; the alert asks for either a staff
                // number or a name.
                dsinfo = SBLocationUsercsBLL.SelectLocationStaff(tbStaffnumber.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    rblLocal.DataSource = dsinfo.Ds.Tables[0];
                    rblLocal.DataTextField = "location";
                    rblLocal.DataValueField = "locationid";
                    rblLocal.DataBind();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到使用地点')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入人员编号或姓名')</script>");
            }
        }

        /// <summary>
        /// 查出地点名下设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RblLocalSelectedIndexChanged(object sender, EventArgs e)
        {
            GvshowLocal();

        }

        private void GvshowLocal()
        {
            // Loads the records for the selected location that are in the "已借" state.
            dsinfo = lendandreturnBLL.SelectLendSLocal(rblLocal.SelectedValue, "已借");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The full table is stored before binding, so later searches, print and export start
            // from this location's records.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The return, print, export buttons and the search box appear only when rows exist.
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btExcel0.Visible = true;
                btPrintView0.Visible = true;
                btReturn.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btExcel0.Visible = false;
                btPrintView0.Visible = false;
                btReturn.Visible = false;
                divSearch.Visible = false;
            }
        }

        /// <summary>
        /// 按使用人搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbStaffClick(object sender, EventArgs e)
        {
            // Transfers the request to this same search-by-person page.
            Server.Transfer("LKeepingSearch.aspx");
        }
        /// <summary>
        /// 按地点搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbLocalClick(object sender, EventArgs e)
        {
            Server.Transfer("LKeepingSearch2.aspx");
        }


        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header check box sets or clears the CheckBox1 in every row currently shown.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked == true)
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

        /// <summary>
        /// 批量收回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtReturnClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Each checked row's record id comes from the first cell, which GridView1RowCreated
            // hides from view.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox ck = (CheckBox)GridView1.Rows[i].FindControl("CheckBox1");
                string lendid = GridView1.Rows[i].Cells[0].Text;
                if (ck.Checked)
                {
                    // Records are returned one by one as "保管收回" under the manager's name; on the
                    // first failure the loop stops, leaving earlier rows returned and the grid not
                    // reloaded.
                    trinfo = lendandreturnBLL.ReturnAdmin(lendid, "保管收回", mg.MgName);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // Reloading rebuilds dt1 from the location, so any earlier search filter is dropped.
            GvshowLocal();
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPrintView0Click(object sender, EventArgs e)
        {
            // Hands the current, possibly filtered, table to the print page through
            // Session["selectsbData"].
            Session["selectsbData"] = (DataTable)Session["dt1"];
            Response.Redirect("LPrint.aspx?PageType=keeping");
        }
        /// <summary>
        /// 导出到EXCEL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtExcel0Click(object sender, EventArgs e)
        {
            LsC.DtToExcel((DataTable)Session["dt1"], this.Page);
        }



        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first column holds the record id used by BtReturnClick and is hidden from the
            // user.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads 100% over all cells, the hidden one included; with 7 cells
            // each gets 14%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the table last stored in dt1 and stores the result back, so a second search
            // filters the first one's results.
            DataTable dt1 = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt1;
            GridView1.DataSource = dt1;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                btReturn.Visible = true;
                btPrintView0.Visible = true;
                btExcel0.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                btReturn.Visible = false;
                btPrintView0.Visible = false;
                btExcel0.Visible = false;
                divSearch.Visible = false;
            }
        }


        private readonly SB.BLL.SBLocationUsercs SBLocationUsercsBLL = new SB.BLL.SBLocationUsercs();
        private readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
    }
}
