/*
 * Serves an admin page for searching stored devices, showing one device's details and picture,
 * exporting or previewing results, and launching code-label printing for checked rows. Page_Load
 * turns away visitors with no session "mg" object or with neither of two admin ranks, then fills
 * the category and code-mode lists on first load. The search, export and preview handlers all read
 * the same filter controls but call different storage queries. Detail view and code generation
 * both take the device number from LinkButton1 in grid cell 2. Later handlers reuse state carried
 * between postbacks in the image button's AlternateText and in Session entries.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using SB.BLL;
using GARTATRO.Model;
namespace Web.sb.admin
{
    public partial class login_search_storage : System.Web.UI.Page
    {
        /// <summary>
        /// Each request gets a new page instance, so these helpers are created per request; dsinfo
        /// is overwritten by each query and its strException must be checked before ds is read.
        /// </summary>
        GARTATRO.BLL.LSCode lscodeBLL = new GARTATRO.BLL.LSCode();
        SB_System sb_systemBLL = new SB_System();
        SB_Storage storageBLL = new SB_Storage();
        datasetinfo dsinfo = new datasetinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so the session cast below only runs for a
            // logged-in user.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                // The script tells the user they lack permission and sends the parent frame to the
                // main admin page; Response.End stops all further page processing.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                ////设备类别
                dsinfo = sb_systemBLL.selectCategories();
                ddlCategories.DataSource = dsinfo.ds.Tables[0];
                ddlCategories.DataTextField = "categories";
                ddlCategories.DataBind();
                // A ListItem built from a string uses that string as its value too, so this
                // entry's text reaches SelectStorage as the category filter.
                ddlCategories.Items.Insert(0, "所有");
                //代码模式
                viewCode();

            }
        }
        /// <summary>
        /// 查看代码模式
        /// </summary>
        private void viewCode()
        {
            dsinfo = lscodeBLL.SelectCode();
            // If the query reports an exception, the code-mode list stays empty and the switch in
            // btCode_Click falls back to mode "1".
            if (dsinfo.strException == null)
            {
                ddlCodeMod.DataSource = dsinfo.ds.Tables[0];
                ddlCodeMod.DataValueField = "codetype";
                ddlCodeMod.DataBind();
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tbSub_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The device number shown as the link text in cell 2 is the lookup key for the detail
            // query.
            LinkButton gvrlinkbutton = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[2].FindControl("LinkButton1");
            dsinfo = storageBLL.select_storage_Devicenumber(gvrlinkbutton.Text);
            if (dsinfo.strException != null)
            {
                // JavaScriptStringEncode escapes the message so it can sit inside the quoted alert
                // argument.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // An empty result hides the detail panel instead of showing labels left over from an
            // earlier selection.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dt.Rows[0]["location"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                //图片
                string picurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    // Only the bare file name goes into AlternateText, which view state keeps
                    // across postbacks; imgBt_Click rebuilds the full path from it with "l" in
                    // place of "s".
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + picurl);
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    // With no picture, the button is hidden and its stored name is blanked, so a
                    // later click cannot open the previous device's image.
                    imgBt.AlternateText = picurl;
                }
            }
            else
            {
                Panel2.Visible = false;
            }
        }
        /// <summary>
        /// 返回列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void back_Click(object sender, EventArgs e)
        {
            Panel2.Visible = false;
            // Hiding Panel2 returns to the list view, and focus goes back to the search button.
            Page.SetFocus(tbSub);
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        private void gvshow()
        {
            bool quxiao = false;
            // The cb0 state is passed to the query as its fourth filter argument.
            if (cb0.Checked)
            {
                quxiao = true;
            }
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue, quxiao);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu()) + "件设备。";
            }
            else
            {
                Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
            // Binding happens even when there are no rows, so a search that finds nothing clears
            // the grid.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            bool quxiao = false;
            if (cb0.Checked)
            {
                quxiao = true;
            }
            // The export reruns the query from the current filter controls, so it follows them
            // even if no search was run after they changed.
            dsinfo = storageBLL.SelectStorageName(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue, quxiao);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            bool quxiao = false;
            if (cb0.Checked)
            {
                quxiao = true;
            }
            dsinfo = storageBLL.SelectStorageName(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue, quxiao);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The whole DataSet goes to the print page through Session, and Redirect ends this
                // response.
                Session["selectsbData"] = dsinfo.ds;
                Response.Redirect("login_sbprint.aspx?PageType=storage");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有预览数据。')</script>");
            }
        }
        /// <summary>
        /// 隐藏选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so column 1 is hidden in
            // all of them, including rows rebuilt on postback.
            e.Row.Cells[1].Visible = false;
        }
        /// <summary>
        /// 显示大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            string imgshowurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(imgshowurl) + "','_blank')</script>");
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets CheckBox1 on every row of the current grid page to its own
            // state.
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// 生成代码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btCode_Click(object sender, EventArgs e)
        {
            // Checked device numbers are joined with "^"; for example, checked rows A1 and B2 give
            // "A1^B2^", which becomes "A1^B2" after the TrimEnd below.
            StringBuilder builder = new StringBuilder();
            for (int rowindex = 0; rowindex < GridView1.Rows.Count; rowindex++)
            {
                if (((CheckBox)GridView1.Rows[rowindex].FindControl("CheckBox1")).Checked)
                {
                    LinkButton gvrlinkbutton = (LinkButton)GridView1.Rows[rowindex].Cells[2].FindControl("LinkButton1");
                    dsinfo = storageBLL.select_storage_Devicenumber(gvrlinkbutton.Text);
                    builder.Append(gvrlinkbutton.Text + "^");
                }
            }
            // If no row is checked, the builder stays empty and the user is asked to pick devices.
            if (builder.ToString().Length == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择设备。')</script>");
                return;
            }
            Session["arrcode"] = builder.ToString().TrimEnd('^');
            // "1" is the fallback when the selected code type matches none of the cases;
            // DropDownList.Text returns the selected value, which is the codetype column.
            string strMod = "1";
            switch (ddlCodeMod.Text)
            {
                case "条形码":
                    strMod = "1";
                    break;
                case "二维码":
                    strMod = "2";
                    break;
                case "信息标签":
                    // For a URL of 60 characters, the first 25 are kept and the mobile path is
                    // appended; a URL of 35 characters or fewer leaves strMod at "1".
                    if (HttpContext.Current.Request.Url.AbsoluteUri.Length - 35 > 0)
                    {
                        strMod = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.Length - 35) + "/m/sb/2d/default.aspx?did=3";
                    }
                    break;
            }
            // Only the mode travels in the query string; the device list goes through
            // Session["arrcode"], which is set above.
            Response.Write("<script language='javascript'>window.open('/share/imgcode2dallprint.aspx?mod=" + HttpUtility.JavaScriptStringEncode(strMod) + "');</script>");
        }
    }
}
