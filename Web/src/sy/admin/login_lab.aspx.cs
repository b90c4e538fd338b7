/*
 * Lets an administrator maintain the lab list in gvUserlocation: add a lab with name, available
 * days and category; edit a lab's responsible staff, days and usable periods; or delete a lab.
 * Days are stored as one string joined by '、', which is split to pre-check the edit checkbox list
 * and rebuilt from the checked items on update. Before saving, usable periods are checked against
 * the per-day period count of the current semester. Each back-end call returns trinfo or dsinfo,
 * whose strException, when set, is shown in an alert.
 */
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GARTATRO.Model;
namespace Web.sy.admin
{
    public partial class login_lab : System.Web.UI.Page
    {
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();




        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below is not reached
            // without a login object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                // For a rank without either administrator name, the alert script is written and
                // the response ended on first load and postbacks alike, so no handler runs.
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }
            if (!Page.IsPostBack)
            {
                showlab();
            }
        }

        private void showlab()
        {
            dsinfo = sy_labBLL.selectlab();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                gvUserlocation.DataSource = dsinfo.ds;
                gvUserlocation.DataBind();
            }
        }

        protected void gvUserlocation_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvUserlocation.EditIndex = e.NewEditIndex;
            // Rebinding first makes the row render its edit template; only after that can
            // cblEditDays2 be found in it.
            showlab();
            CheckBoxList cblEditDays = (CheckBoxList)gvUserlocation.Rows[e.NewEditIndex].FindControl("cblEditDays2");
            // The row's lbDays text, for example "A、C", splits into "A" and "C", and each checkbox
            // whose Text is in that array starts checked.
            string[] days = ((Label)gvUserlocation.Rows[e.NewEditIndex].FindControl("lbDays")).Text.Split('、');
            for (int i = 0; i < cblEditDays.Items.Count; i++)
            {
                if (days.Contains(cblEditDays.Items[i].Text))
                {
                    cblEditDays.Items[i].Selected = true;
                }

            }
        }

        protected void gvUserlocation_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //修改
            string id = gvUserlocation.Rows[e.RowIndex].Cells[0].Text.Trim();
            // The staff field may hold a number or a name. When filled, exactly one staff match is
            // required, and its number and name replace the input. When empty, both are saved
            // empty.
            string teacherid = ((TextBox)gvUserlocation.Rows[e.RowIndex].FindControl("tbStaffnumber")).Text.Trim();
            string teachername = "";
            if (teacherid != "")
            {
                dsinfo = staffBLL.selectstaff(teacherid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count == 1)
                        {
                            teacherid = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                            teachername = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");
                            return;
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");
                        return;
                    }

                }
            }

            CheckBoxList cblEditDays = (CheckBoxList)gvUserlocation.Rows[e.RowIndex].FindControl("cblEditDays2");
            StringBuilder Days = new StringBuilder();
            for (int i = 0; i < cblEditDays.Items.Count; i++)
            {
                if (cblEditDays.Items[i].Selected)
                {
                    // Each checked value is followed by '、'; for example, values A and C give
                    // "A、C、", and the trailing separator is dropped when saving.
                    Days.Append(cblEditDays.Items[i].Value + "、");
                }
            }

            // n stays 0 if the current-semester query returns no row, and then any period above 0
            // is rejected below.
            int n = 0;
            SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
            dsinfo = sy_semesterBLL.selectsemester("是");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        // classnum of the first current-semester row is parsed as a 16-bit
                        // integer; a non-numeric or out-of-range value shows the alert below.
                        n = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["classnum"].ToString(), mg.cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询每天课时数有误。')</script>");
                        return;
                    }
                }
            }
            //校验输入数据的合理性
            TextBox tb2 = (TextBox)gvUserlocation.Rows[e.RowIndex].FindControl("tbLabclassnum");
            // Trailing separators are removed before splitting. With n = 8, "1、3、9、" becomes
            // "1、3、9", and 9 fails the check with an alert naming 9 and 8. An empty segment, as in
            // "1、、3", or a non-number fails Convert.ToInt16 and triggers the not-a-number alert.
            string ssj = tb2.Text.TrimEnd('、');
            string[] sj = ssj.Split('、');
            // If the box is empty or holds only separators, ssj is empty and the user is asked to
            // fill it in.
            if (ssj.Length > 0)
            {
                for (int i = 0; i < sj.Length; i++)
                {
                    try
                    {
                        if (Convert.ToInt16(sj[i], mg.cu()) > n)
                        {
                            // The entered value goes through HttpUtility.JavaScriptStringEncode
                            // before being placed inside the quoted alert text.
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('可使用的节次" + HttpUtility.JavaScriptStringEncode(sj[i]) + "不能大于每天总课时数" + n.ToString(mg.cu()) + "。')</script>");
                            return;
                        }
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('每天可使用的节次" + HttpUtility.JavaScriptStringEncode(sj[i]) + "不是数字。')</script>");
                        return;
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写可使用节次。')</script>");
                return;
            }
            // The period string is saved as trimmed, the days string without its trailing
            // separator, and the id from hidden cell 0 selects the lab.
            trinfo = sy_labBLL.updatelab(teacherid, teachername, Days.ToString().TrimEnd('、'), ssj, id);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else
            {

                // Edit mode ends only after a successful update; on failure the row stays
                // editable.
                gvUserlocation.EditIndex = -1;
                showlab();

            }
        }

        protected void gvUserlocation_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gvUserlocation.EditIndex = -1;
            showlab();
        }

        protected void gvUserlocation_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 holds the lab key and is hidden for every row, while handlers still read its
            // Text.
            e.Row.Cells[0].Visible = false;
        }

        protected void btAddlab_Click(object sender, EventArgs e)
        {
            StringBuilder days = new StringBuilder();
            for (int i = 0; i < cblDays.Items.Count; i++)
            {
                if (cblDays.Items[i].Selected)
                {
                    days.Append(cblDays.Items[i].Value + "、");
                }

            }
            // Adding requires a non-blank name and at least one checked day; otherwise the alert
            // shows and the return skips the trinfo check below.
            if (!string.IsNullOrWhiteSpace(tbAddlabname.Text) && days.Length > 0)
            {

                // The trimmed name, the joined days and the chosen category are passed, with empty
                // strings for the other three arguments.
                trinfo = sy_labBLL.inslab(tbAddlabname.Text.Trim(), "", "", days.ToString().TrimEnd('、'), "", rblAddCategories.SelectedValue);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请将项目填定完整再提交。')</script>");
                return;
            }
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else
            {
                showlab();
            }

        }


        protected void gvUserlocation_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The lab is deleted by the hidden key in cell 0; on failure the grid is left
            // unchanged.
            trinfo = sy_labBLL.dellab(gvUserlocation.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showlab();

        }

        protected void gvUserlocation_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-global script variable c on
                // mouseover and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
