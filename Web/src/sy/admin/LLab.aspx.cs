/*
 * Maintains the rows returned by SYLab.SelectLab, each carrying a staff member, a day list and a
 * list of usable periods. Page_Load turns away requests with no Session["mg"], runs the permission
 * check on every request, and binds the grid through ShowLab on first load. Every handler rebinds
 * through ShowLab after a successful write. Day selections are stored as item values joined with
 * '、'. Period numbers typed into the edit row are checked against the current semester's
 * "classnum" before SYLab.Up saves the row.
 */
using System;
using System.Linq;
using System.Text;
using GARTATRO.BLL;
using Web.App_Code;
using GARTATRO.Model;
using SY.BLL;

namespace Web.sy.admin
{
    public class LLab : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox tbAddlabname;
        protected System.Web.UI.WebControls.CheckBoxList cblDays;
        protected System.Web.UI.WebControls.RadioButtonList rblAddCategories;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.Label lbMessageManager;
        protected System.Web.UI.WebControls.GridView gvUserlocation;

        private readonly LsClass LsC = new LsClass();
        private readonly SYLab sy_labBLL = new SYLab();
        private readonly LSStaff staffBLL = new LSStaff();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                this.Response.Redirect("/admin/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];

            LsC.PermissionsAdmin(this.Page, "教务", this.mg.MgLogin, this.mg.MgRank);

            if (!this.Page.IsPostBack)
            {
                ShowLab();
            }
        }

        private void ShowLab()
        {
            // On a query error the grid keeps its last binding.
            this.dsinfo = this.sy_labBLL.SelectLab();
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }

            this.gvUserlocation.DataSource = this.dsinfo.Ds;
            this.gvUserlocation.DataBind();
        }

        protected void GvUserLocationRowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // The grid must be rebound with the new EditIndex before FindControl can reach the
            // edit template's controls.
            this.gvUserlocation.EditIndex = e.NewEditIndex;
            this.ShowLab();


            System.Web.UI.WebControls.CheckBoxList cbknum = (System.Web.UI.WebControls.CheckBoxList)this.gvUserlocation.Rows[e.NewEditIndex].FindControl("cblEditDays2");
            // Prechecks days by splitting the stored lbDays text on '、' and matching each item's
            // Text. RowUpdating and BtAddLabClick save item Value instead, so preselection finds
            // only items whose Text equals the stored value. For example, "A、C" checks the items
            // whose Text is A and C.
            string[] tmpNum = ((System.Web.UI.WebControls.Label)this.gvUserlocation.Rows[e.NewEditIndex].FindControl("lbDays")).Text.Split('、');
            for (int i = 0; i < cbknum.Items.Count; i++)
            {
                if (tmpNum.Contains(cbknum.Items[i].Text))
                {
                    cbknum.Items[i].Selected = true;
                }
            }
        }

        protected void GvUserLocationRowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            string id = this.gvUserlocation.Rows[e.RowIndex].Cells[0].Text.Trim();
            string staffnumber = ((System.Web.UI.WebControls.TextBox)this.gvUserlocation.Rows[e.RowIndex].FindControl("tbStaffnumber")).Text.Trim();
            string staffname = "";
            // A blank entry saves an empty staff number and name. Otherwise GetStaffA must return
            // exactly one row, whose "人员编号" and "姓名" replace the typed text. No match or several
            // matches raise an alert and leave the row in edit mode.
            if (!string.IsNullOrWhiteSpace(staffnumber))
            {
                this.dsinfo = this.staffBLL.GetStaffA(staffnumber);
                if (this.dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                    return;
                }
                if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (this.dsinfo.Ds.Tables[0].Rows.Count == 1)
                    {
                        staffnumber = this.dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                        staffname = this.dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查到多条记录，请填写人员编号。')</script>");

                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有查到此人员。')</script>");

                    return;
                }
            }

            System.Web.UI.WebControls.CheckBoxList cbkDays = (System.Web.UI.WebControls.CheckBoxList)this.gvUserlocation.Rows[e.RowIndex].FindControl("cblEditDays2");
            // Each selected value is followed by '、', and the trailing one is trimmed at the Up
            // call. Values A and C are saved as "A、C", and no selection saves an empty string.
            StringBuilder sDays = new StringBuilder();
            for (int i = 0; i < cbkDays.Items.Count; i++)
            {
                if (cbkDays.Items[i].Selected)
                {
                    sDays.Append(cbkDays.Items[i].Value + "、");
                }
            }

            // Stays 0 when no row comes back for the literal "是", so any period above 0 is then
            // rejected.
            int classCount = 0;
            SYSemester sy_sTime = new SYSemester();
            this.dsinfo = sy_sTime.Select("是");
            if (this.dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.dsinfo.StrException + "')</script>");

                return;
            }
            if (this.dsinfo.Ds.Tables[0].Rows.Count > 0)
            {

                try
                {
                    // Read from the first row only; a missing, empty or non-numeric "classnum"
                    // raises an alert and stops the update.
                    classCount = Convert.ToInt16(this.dsinfo.Ds.Tables[0].Rows[0]["classnum"].ToString(), this.mg.Cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询每天课时数有误。')</script>");

                    return;
                }
            }


            // Trailing separators are stripped before splitting, so "1、3、" becomes ["1","3"].
            // Split never returns an empty array, so an empty field yields one empty string, which
            // Convert.ToInt16 rejects and the catch reports as not a number.
            string sLabnum = (((System.Web.UI.WebControls.TextBox)this.gvUserlocation.Rows[e.RowIndex].FindControl("tbLabclassnum")).Text).TrimEnd('、');
            string[] classnums = sLabnum.Split('、');
            if (classnums.Length > 0)
            {
                //校验每天课时数是否正确
                for (int i = 0; i < classnums.Length; i++)
                {
                    try
                    {
                        // Each period must not exceed classCount: with classnum 8, "1、3、9" stops
                        // at 9. Values outside the Int16 range also land in the catch.
                        if (Convert.ToInt16(classnums[i], this.mg.Cu()) > classCount)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('可使用的节次" + System.Web.HttpUtility.JavaScriptStringEncode(classnums[i]) + "不能大于每天总课时数" + classCount.ToString(this.mg.Cu()) + "。')</script>");

                            return;
                        }
                    }
                    catch
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('每天可使用的节次" + System.Web.HttpUtility.JavaScriptStringEncode(classnums[i]) + "不是数字。')</script>");

                        return;
                    }
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写可使用节次。')</script>");

                return;
            }

            // The period text is saved as typed, minus trailing separators; the id comes from
            // hidden cell 0.
            this.trinfo = this.sy_labBLL.Up(staffnumber, staffname, sDays.ToString().TrimEnd('、'), sLabnum, id);
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.gvUserlocation.EditIndex = -1;
            this.ShowLab();
        }

        protected void GvUserLocationRowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            this.gvUserlocation.EditIndex = -1;
            this.ShowLab();
        }

        protected void GvUserlocationRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides the id column on every row type.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts the hidden cell too. With 4 cells each gets 25%, so the
            // visible 3 share 75%.
            int counts = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + counts.ToString(this.mg.Cu()) + "%");
            }
        }

        protected void BtAddLabClick(object sender, EventArgs e)
        {
            //添加实验室
            StringBuilder sDays = new StringBuilder();
            for (int i = 0; i < this.cblDays.Items.Count; i++)
            {
                if (this.cblDays.Items[i].Selected)
                {
                    sDays.Append(this.cblDays.Items[i].Value + "、");
                }
            }

            // Both a name and at least one checked day are required. Ins receives the trimmed
            // name, the joined days and the selected category, with empty strings in the other
            // three positions.
            if (!string.IsNullOrWhiteSpace(this.tbAddlabname.Text) && sDays.Length > 0)
            {
                this.trinfo = this.sy_labBLL.Ins(this.tbAddlabname.Text.Trim(), "", "", sDays.ToString().TrimEnd('、'), "", this.rblAddCategories.SelectedValue);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请将项目填定完整再提交。')</script>");

                return;
            }

            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.ShowLab();
        }

        protected void GvUserLocationRowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Deletes by the record id in hidden cell 0.
            this.trinfo = this.sy_labBLL.Del(this.gvUserlocation.Rows[e.RowIndex].Cells[0].Text);
            if (this.trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + this.trinfo.StrException + "')</script>");

                return;
            }

            this.ShowLab();
        }

        protected void GvUserLocationRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Only data rows get the hover script; the page variable c carries the previous color
            // from mouseover to mouseout.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                //鼠标经过时，行背景色变 

                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");

                //鼠标移出时，行背景色恢复 

                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
    }
}
