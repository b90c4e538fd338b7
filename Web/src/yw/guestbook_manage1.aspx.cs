/*
 * Lets a signed-in manager browse guestbook messages filtered by industry and department, and
 * reply to them. Page_Load fills the industry list from the user's permission data, viewDepartment
 * makes the department list follow the chosen industry, and viewList binds one page of messages
 * and builds pager HTML. Selecting a row loads that message into the edit panel if the user may
 * reply, and Button2_Click saves the reply and can text the poster. Each handler reads the user
 * object from Session["mg"] again, because page fields are created anew on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.yw
{
    public partial class guestbook_manage1 : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_Login_Guestbook GuestbookBLL = new GARTATRO.BLL.LS_Login_Guestbook();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GZ.BLL.GZ_Permission gz_permissionBLL = new GZ.BLL.GZ_Permission();
        Web.admin.smsapi sms = new Web.admin.smsapi();
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Page size used both for the query and for the pager; pager HTML is built only when the
        /// total exceeds it, so 25 rows get a pager and 10 rows do not.
        /// </summary>
        private int Record_Per_Page = 10;
        //操作用户基本信息
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are filled only on the first request; postbacks are driven by the event
            // handlers below.
            if (!Page.IsPostBack)
            {
                //操作用户基本信息 all
                if (Session["mg"] == null) Response.Redirect("../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];

                dsinfo = gz_permissionBLL.selectpermission_Industry(mg.mgid);
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        ddlIndustry.DataSource = dsinfo.ds.Tables[0];
                        ddlIndustry.DataTextField = "单位类别";
                        ddlIndustry.DataBind();
                        // viewDepartment reads ddlIndustry.Text, so it must run after DataBind has
                        // filled the industry list.
                        viewDepartment();
                    }

                    //单位管理员单位查看有用
                    if (mg.mgrank == "单位管理" || mg.mgrank == "单位查看")
                    {
                        // For these two ranks the user's own industry and department are appended
                        // as entries, so the filters can hold them even when the permission query
                        // returned no rows.
                        ddlIndustry.Items.Add(mg.mgind);
                        ddlDepartment.Items.Add(mg.mgdep);
                    }

                    // With no industry entry there is nothing to filter by, so the request is
                    // handed to guestbook.aspx instead of listing.
                    if (ddlIndustry.Items.Count > 0)
                        viewList();
                    else
                        Server.Transfer("guestbook.aspx");

                }
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //具体行颜色变化
            //当鼠标停留时更改背景色
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Cells 6 and 7 are left-aligned by position, so these indexes must follow the
                // grid's column order.
                e.Row.Cells[6].Attributes.Add("style", "text-align:left");
                e.Row.Cells[7].Attributes.Add("style", "text-align:left");

            }

        }
        private void viewDepartment()
        {
            ddlDepartment.Items.Clear();
            // "所有" works as the wildcard: when it is chosen, no department query runs and the list
            // holds only the wildcard entry; otherwise the wildcard is appended after the bound
            // departments.
            if (ddlIndustry.Text != "所有")
            {
                dsinfo = departBLL.selectdepartment(ddlIndustry.Text);
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
            }
            ddlDepartment.Items.Add("所有");
        }

        private void viewList()
        {
            //查看list
            table_GuestbookList.Visible = true;
            //操作用户基本信息 all
            if (Session["mg"] == null) Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            // A missing Page parameter converts to 0; this value goes both to the query and to the
            // pager.
            int pp = Convert.ToInt32(Request.QueryString["Page"]);
            dsinfo = GuestbookBLL.selectguestbook(Record_Per_Page, pp, ddlIndustry.Text, ddlDepartment.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
            else
            {
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();

                //单位查看-不显示资料
                if (mg.mgrank == "单位查看") GridView1.Columns[11].Visible = false;


                if (dsinfo.dsrowscount > Record_Per_Page)
                {
                    string filename = System.IO.Path.GetFileName(Request.Path);
                    // Pager links point back to this same file with a page number, so following
                    // one is a fresh GET that runs Page_Load again.
                    GARTATRO.Model.allowpaging apg = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, pp, filename, "");
                    allowpage.InnerHtml = apg.strHtml;
                }
                else allowpage.InnerHtml = "";

            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            //编辑回复
            //操作用户基本信息 all
            if (Session["mg"] == null) Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // lbEditId was set in GridView1_SelectedIndexChanging and carries the record id across
            // the postback.
            int id = Convert.ToInt32(lbEditId.Text);
            // The reply is stored HTML-encoded; the edit panel decodes it again when the message
            // is reopened.
            string huifu = HttpUtility.HtmlEncode(tbEditNeirong.Text);
            GARTATRO.Model.transitinfo dp = GuestbookBLL.updateguestbook(id, huifu, mg.mgname, mg.mgid);
            if (dp.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dp.strException + "')</script>"); }
            else if (dp.rowsnum > 0)
            {
                if (cbSms.Checked)
                {
                    dsinfo = staffBLL.selectstaff_zhengjian(lbZhengjian.Text);
                    // Returning here skips the grid refresh and the success alert, although the
                    // reply is already saved.
                    if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string phone = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString().Trim();
                        // Accepts only 11 digits that start with 1; any other value sets the error
                        // label and sends no text.
                        if (System.Text.RegularExpressions.Regex.IsMatch(phone, @"^1\d{10}$"))
                        {
                            dsinfo = smsBLL.selectsmsset_status("T");
                            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                string neirong = "";
                                // The text budget is 40 minus the signature length; a 6-character
                                // signature leaves 34, so a reply of 34 or more characters is cut
                                // to 34 and gets "..." added, and a shorter one is sent whole.
                                int chars = 40 - dsinfo.ds.Tables[0].Rows[0]["sign"].ToString().Trim().Length;
                                if (tbEditNeirong.Text.Length < chars) neirong = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text;
                                else neirong = "您的留言已经回复，回复内容为：" + tbEditNeirong.Text.Substring(0, chars) + "...";
                                string sendsms = sms.smsMT(neirong, phone);
                                // A failed send is only shown in lbSms; the reply still counts as
                                // saved and the success alert still appears.
                                if (sendsms != "发送成功") lbSms.Text = "短信发送错误：" + sendsms;
                            }
                        }
                        else lbSms.Text = "手机号有误，无法发送短信";
                    }
                }

                // Clears the edit state, then rebinds the list before switching back from the edit
                // panel to the list panel.
                GridView1.EditIndex = -1;
                tbEditNeirong.Text = "";
                viewList();
                table_EditLiuyan.Visible = false;
                table_GuestbookList.Visible = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('回复成功。')</script>");
            }
            else Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未回复。')</script>");
        }

        /// <summary>
        /// Hides the first cell in every row, header included; GridView1_SelectedIndexChanging
        /// reads the record number from this cell.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        protected void ddlIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartment();
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //编辑回复
            if (Session["mg"] == null) Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The record number is read from the hidden first cell of the selected row.
            int xh = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString());
            dsinfo = GuestbookBLL.selectguestbook(xh);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
            else
            {
                //判断是否有修改权限
                if (dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString() != "")
                    if (dsinfo.ds.Tables[0].Rows[0]["回复人编号"].ToString() != mg.mgid)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                        return;
                    }

                table_GuestbookList.Visible = false;
                table_EditLiuyan.Visible = true;
                lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                // The poster's staff number is kept here so Button2_Click can look up their phone.
                lbZhengjian.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["留言人"].ToString());
                lbIndustry.Text = dsinfo.ds.Tables[0].Rows[0]["industry"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbLiuyanTime.Text = dsinfo.ds.Tables[0].Rows[0]["留言时间"].ToString();
                lbLiuyanNeirong.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["留言内容"].ToString());
                tbEditNeirong.Text = HttpUtility.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["回复内容"].ToString());

                //设置焦点
                Page.SetFocus("tbEditNeirong");
            }
        }
        /// <summary>
        /// Re-queries with the current dropdown values; the page number still comes from the
        /// current query string.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            viewList();
        }
    }
}
