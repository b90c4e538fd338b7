/*
 * Runs an admin review page for staff archival data. Page_Load only lets users whose session rank
 * contains "超级管理员" or "人力资源管理员" reach the handlers and fills both department lists. GridView1
 * lists records still marked "未审核"; they can be approved one at a time (select a row, then
 * btChecked) or in bulk, rejected with a reason, or deleted with their pending pictures. GridView2
 * lists records by the status chosen in rbl1 and only supports deleting them. Every handler reads
 * and writes the shared dsinfo and trinfo fields, so each lookup result must be used before the
 * next call replaces it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using GARTATRO.Model;
using RL.BLL;

using System.Linq;


namespace Web.rl.admin
{
    public partial class login_checkarchivaldata : System.Web.UI.Page
    {
        RL_Achivaldata rl_achivaldataBLL = new RL_Achivaldata();
        /// <summary>
        /// Result holder for query calls. staffchecked, delpic and the row handlers assign it over
        /// and over, so a value read from it is only good until the next lookup.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result holder for insert, update and delete calls; handlers read strException first and
        /// only then rowsnum.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        RL_List rl_listBLL = new RL_List();
        RL_ProjectB projectB = new RL_ProjectB();
        RL_Otherinfo rl_otherinfoBLL = new RL_Otherinfo();
        mg mg = new mg();//管理员模型名称大写
        /// <summary>
        /// strStaff and strDepartment feed viewList_Checked. A new page instance is built for each
        /// request, so every caller sets them again from tbStaff2 and ddlDepartment2 right before
        /// the query.
        /// </summary>
        private string strStaff;
        private string strDepartment;
        private string strProject = "";
        lspublic lspub = new lspublic();
        /// <summary>
        /// Project ids whose content is an image file rather than text. SelectedIndexChanging and
        /// staffchecked check membership here to pick the picture path instead of the text path.
        /// </summary>
        string[] arrItem_pic = new string[] { "pic", "pica3a", "pica3b", "pica20", "pica25", "pica35", "pica47", "pica52", "pica54" };
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the request, so no code below runs without an admin model in
            // session.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Rank is matched by substring, so any rank text that contains either role name
            // passes.
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("人力资源管理员")))
            {
                // On a postback the alert is written and the response ended at once, so no button
                // or grid event handler runs for an unauthorised user.
                if (Page.IsPostBack)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On the first GET the alert runs in the browser and moves the parent frame away;
                // the return also skips filling the dropdowns.
                this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";
                //系统科室下拉
                ddlDepartment.Items.Clear();
                // Both department dropdowns bind the same dictionary table from this one query.
                dsinfo = rl_listBLL.select_FieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                // "所有" is appended after binding so it stays the last item and is passed on as the
                // department filter when chosen.
                ddlDepartment.Items.Add("所有");
                ddlDepartment2.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment2.DataTextField = "fielditems";
                ddlDepartment2.DataBind();
                ddlDepartment2.Items.Add("所有");
            }

        }
        /// <summary>
        /// Header select-all box: copies its state into the CheckBox1 of every row now bound in
        /// GridView1.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        { //处理
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            { //选中
                for (int i = 0; i < GridView1.Rows.Count; i++) { ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true; }
            }
            else
            { //否则
                for (int i = 0; i < GridView1.Rows.Count; i++) { ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false; }
            }
        }
       
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");
        }
        /// <summary>
        /// Fills GridView1 and the row-count label, and hides the detail panel so a stale selection
        /// is not shown. The bulk approve and delete buttons are shown only when at least one row
        /// came back.
        /// </summary>
        private void viewList(string strStaff, string strDepartment, string strProject, string strChecked)
        {
            //查询列表
            dsinfo = rl_achivaldataBLL.selectList(strStaff, strDepartment, strProject, strChecked);
            // On a query error the alert is shown and the grid keeps whatever it showed before.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            divstaff.Visible = false;
            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
                btChecded.Visible = true;
                btDel.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                btChecded.Visible = false;
                btDel.Visible = false;
            }
        }

        /// <summary>
        /// Deletes one pending record. Column 10 holds the record id; the record is fetched again
        /// so its picture name and database id come from the stored row, not from the grid.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //数据删除
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_id(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");//引发异常
                return;
            }
            // Zero rows means the record was already removed; the user is told and the list is
            // still refreshed below.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //删除照片
                if (dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                {
                    // Files are removed from the picedit and picedits folders under the mapped
                    // root; each delete is guarded by Exists so a missing file is skipped.
                    string FileName = lspub.filemappath() + "rl\\picedit\\"+ dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    string FilesName = lspub.filemappath() + "rl\\picedits\\" + dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    if (System.IO.File.Exists(FileName)) {
                        System.IO.File.Delete(FileName);
                    }
                    if (System.IO.File.Exists(FilesName))
                    {
                        System.IO.File.Delete(FilesName);
                    }                   
                }
                // The record is deleted by the id read back from the database. A success alert is
                // shown only when at least one row was affected.
                trinfo = rl_achivaldataBLL.deleditarchivaldata(dsinfo.ds.Tables[0].Rows[0]["id"].ToString().Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }

            // Always requeries with the current filters so the grid drops the deleted row.
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");
        }

        /// <summary>
        /// Copies the chosen row into the detail panel; the hidden columns 10, 11 and 12 carry
        /// record id, project id and content id into labels that btChecked_Click and
        /// btNotChecked_Click read later.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;
            lbStaffnumber.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.Trim();
            lbStaffName.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text.Trim();
            lbDepartment.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text.Trim();
            lbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text.Trim();
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[10].Text.Trim();
            lbprojetid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[11].Text.Trim();
            lbprojectcontentid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[12].Text.Trim();
            // Image projects show a thumbnail and a link to the full picture; other projects show
            // the text from the Label1 template control.
            if (arrItem_pic.Contains(lbprojetid.Text))//是图片
            {
                HyperLink hylurl = (HyperLink)GridView1.Rows[e.NewSelectedIndex].FindControl("HyperLink1");
                // Thumbnail comes from the "s" subfolder and the full-size link from the "l"
                // subfolder under rl\<project id>. Both physical paths are URL-encoded into the
                // query string. Example: project "pica3a" with link text "x.jpg" gives
                // rl\pica3a\s\x.jpg.
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\" + lbprojetid.Text + "\\s\\" + hylurl.Text);
                HyperLink3.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\" + lbprojetid.Text + "\\l\\" + hylurl.Text);
                HyperLink3.Visible = true;
                lbprojectcontent.Text = "";
            }
            else//不是是图片
            {
                Label lblProjectcontent = (Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label1");
                HyperLink3.Visible = false;
                lbprojectcontent.Text = lblProjectcontent.Text;
            }
        }
        /// <summary>
        /// Hides the id columns 10 to 12 in every row, header included, but their cell text stays
        /// readable on the server.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {//隐藏
            e.Row.Cells[10].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;
        }

        protected void btChecked_Click(object sender, EventArgs e)
        {//审核通过
            // Content is the label text plus HyperLink3 text; only one of the two is set for a
            // given selection.
            staffchecked(lbStaffnumber.Text.Trim(), lbId.Text.Trim(), lbprojetid.Text.Trim(), lbprojectcontent.Text.Trim()+ HyperLink3.Text.Trim(),lbprojectcontentid.Text.Trim());
            //重新查询
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");
        }
        /// <summary>
        /// Approves one record. It chooses the target table and the stored value, moves a pending
        /// picture into place if there is one, then writes status "审核通过" with the admin login. Any
        /// failing lookup shows an alert and returns without changing status.
        /// </summary>
        private void staffchecked(string Staffnumber, string Id, string Projetid, string Projectcontent, string Projectcontentid)
        {
            ///1、确定表 2、项目已有内容，保存内容 3、审核
            string tableName = "archivaldata"; //确定表
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Ends as the value stored for the item: a dictionary id, the raw text, or a picture
            // file name.
            string strProjectcontentid="" ;
            dsinfo = rl_listBLL.select_FieldName(Projetid, "0");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");//引发异常
                return;
            }
            // Rows for this project id in the field dictionary mark it as a list-backed project
            // whose content is saved as a dictionary id.
            if (dsinfo.ds.Tables[0].Rows.Count > 0) //系统项目
            {
                //已有的内容
                if (string.IsNullOrWhiteSpace(Projectcontentid)||Projectcontentid== "&nbsp;")
                {
                    //新的内容
                    if (!string.IsNullOrWhiteSpace(Projectcontent))
                    {
                        // A GridView cell with no value renders as "&nbsp;", which is why that
                        // string counts as no content id. The text is inserted as a new dictionary
                        // item for the project and its id is looked up again.
                        trinfo = rl_listBLL.ins_fielddict(Projetid, Projectcontent, "0");
                        strProjectcontentid = rl_listBLL.GetDictId(Projetid, Projectcontent,"0");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有填写内容。')</script>");
                        return;
                    }
                }
                else
                {
                    // Content already matched a dictionary entry, so its id is reused and nothing
                    // is inserted.
                    strProjectcontentid = Projectcontentid;
                }
            }
            else//不是系统提供的项目
            {
                // Free-form project: the text itself is stored. A match in projectB switches the
                // update to the other-info table.
                strProjectcontentid = Projectcontent;
                //查询RL_ProjectB表，系统项目
                dsinfo = projectB.selectFieldListFieldid(Projetid);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");//引发异常
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    tableName = "otherinfo";
                }
            }

            // Picture projects use the stored file name as the value, replacing whatever was
            // chosen above.
            if (arrItem_pic.Contains(Projetid))
            {//是图像
                dsinfo = rl_achivaldataBLL.selecteditarchivaldata_id(Id);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");//引发异常
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string[] arrPicSize = new string[] { "s", "l" }; //图片大小
                    string StrProjetid = dsinfo.ds.Tables[0].Rows[0]["projetid"].ToString().Trim();
                    string StrPicName = dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    // Leading underscores are stripped to get the final name. Example: picname
                    // "_123.jpg" gives 123.jpg, and the loop moves rl\<project>\s\_123.jpg and
                    // rl\<project>\l\_123.jpg to those names.
                    strProjectcontentid = StrPicName.TrimStart('_');

                    //人员照片
                    dsinfo = rl_listBLL.selecPhotoA1(dsinfo.ds.Tables[0].Rows[0]["staffnumber"].ToString().Trim());
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");//引发异常
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count==0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到人员，审核失败。')</script>");//代码判断
                        return;
                    }
                    // The staff photo row has a column named after the project id; its value is
                    // the file now in use, removed before the new one is moved in.
                    string StrpicName = dsinfo.ds.Tables[0].Rows[0][StrProjetid].ToString().Trim();
                    //保存文件
                    for (int i = 0; i < arrPicSize.Length; i++)//循环图片大小文件
                    {
                        string destFileName = lspub.filemappath() + "rl\\" + StrProjetid + "\\" + arrPicSize[i] + "\\" + StrPicName;
                        // destFileName is the pending file that exists now, and SourceFileName is
                        // where it is moved; the names run against their usual meaning.
                        string SourceFileName = lspub.filemappath() + "rl\\" + StrProjetid + "\\" + arrPicSize[i] + "\\" + strProjectcontentid;
                         //删除原有图片
                        if (!string.IsNullOrWhiteSpace(StrpicName))
                        {
                            string OldFileName = lspub.filemappath() + "rl\\" + StrProjetid + "\\" + arrPicSize[i] + "\\" + StrpicName;
                            if (System.IO.File.Exists(OldFileName))
                            {
                                System.IO.File.Delete(OldFileName);
                            }
                        }
                        // A missing pending file is skipped, so approval still goes on and only
                        // the status and name are written.
                        if (System.IO.File.Exists(destFileName))//检查源文件存在
                        {
                            FileInfo finfo = new FileInfo(destFileName);
                            finfo.MoveTo(SourceFileName);
                        }
                    }
                }
            }


            //审核
            if (tableName == "otherinfo")
            {
                // Both update paths take the same arguments; only the table changes, based on the
                // projectB lookup.
                trinfo = rl_otherinfoBLL.update_Checked(Id, mg.mglogin, "审核通过", Staffnumber, Projetid, strProjectcontentid);
            }
            else
            {
                trinfo = rl_achivaldataBLL.update_Checked(Id, mg.mglogin, "审核通过", Staffnumber, Projetid, strProjectcontentid);
            }
           
            // After an update error the detail labels stay filled, so the same record can be tried
            // again.
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //清空
            lbStaffnumber.Text = "";
            // Clearing the labels keeps a second click on btChecked from approving the same record
            // again.
            lbStaffName.Text = "";
            lbDepartment.Text = "";
            lbProject.Text = "";
            lbprojectcontent.Text = "";
            lbId.Text = "";
            lbprojetid.Text = "";
            lbprojectcontentid.Text = "";
            divstaff.Visible = false;

        }
        /// <summary>
        /// Rejects the selected record: pending pictures are deleted first, then the status is set
        /// to "审核未通过，原因是：" followed by the reason and an empty content value.
        /// </summary>
        protected void btNotChecked_Click(object sender, EventArgs e) //审核未通过
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // A reason is required; without one nothing is deleted or updated.
            if (tbNotChecked.Text.Trim() != "")
            {
                //删除图片
                delpic(lbId.Text);

                // The record id comes from the detail labels set by
                // GridView1_SelectedIndexChanging.
                trinfo = rl_achivaldataBLL.update_Checked(lbId.Text, mg.mglogin, "审核未通过，原因是：" + tbNotChecked.Text.Trim(), lbStaffnumber.Text, lbprojetid.Text,"");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审核未通过原因。')</script>");//代码判断
            }
        }

        //批量通过
        protected void btChecded_Click(object sender, EventArgs e)
        {
            // Calls staffchecked for every checked row with the same values a single approval
            // would use. A failing row only skips that row, and the loop goes on.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            { //检索选中行
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    Label lblProjectcontent = (Label)GridView1.Rows[i].FindControl("Label1");
                    HyperLink hylurl = (HyperLink)GridView1.Rows[i].FindControl("HyperLink1");
                    // All alerts on this page register under the same type and an empty key, and
                    // ASP.NET emits only the first script registered with a given type and key, so
                    // a batch shows at most one message.
                    staffchecked(GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[10].Text.Trim(), GridView1.Rows[i].Cells[11].Text.Trim(), lblProjectcontent.Text.Trim() + hylurl.Text.Trim(), GridView1.Rows[i].Cells[12].Text.Trim());
                }
            }
            //重新查询
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");

        }
        /// <summary>
        /// Bulk delete: for each checked row the pending pictures are removed and then the record.
        /// The first delete error stops the loop and skips the requery.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            { //检索选中行
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    //删除图片
                    delpic(GridView1.Rows[i].Cells[10].Text.Trim());

                    trinfo = rl_achivaldataBLL.deleditarchivaldata(GridView1.Rows[i].Cells[10].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                    }
                }
            }
            //重新查询
            viewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text, "未审核");
        }
        //删除图片
        private void delpic(string strId)
        {
            // Called before a delete or a rejection, so it reads the record while it still exists.
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_id(strId);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Files are deleted only for records still "未审核" that have a picture name.
                // Approved pictures have already been moved to their final names and are not
                // touched.
                if (dsinfo.ds.Tables[0].Rows[0]["checked"].ToString().Trim() == "未审核" && dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                {
                    string FileName = lspub.filemappath() + "rl\\" + dsinfo.ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\l\\" + dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    string FilesName = lspub.filemappath() + "rl\\" + dsinfo.ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\s\\" + dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    if (System.IO.File.Exists(FileName))
                    {
                        System.IO.File.Delete(FileName);
                    }
                    if (System.IO.File.Exists(FilesName))
                    {
                        System.IO.File.Delete(FilesName);
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }
        }

        /// <summary>
        /// Sets the filter fields from the second search box and dropdown, then runs the status
        /// query.
        /// </summary>
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            viewList_Checked();
        }
        /// <summary>
        /// Only columns 11 and 12 are hidden here; column 11 holds the record id used by the
        /// GridView2 delete handlers.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {//隐藏
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;
        }

        protected void btDel2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            { //检索选中行
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked)
                {
                    // Deletes only database rows, with no picture cleanup, and the result of each
                    // delete is not checked.
                    trinfo = rl_achivaldataBLL.deleditarchivaldata(GridView2.Rows[i].Cells[11].Text.Trim());
                }
            }
            //重新查询
            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            viewList_Checked();
        }
        /// <summary>
        /// Header select-all box for GridView2, mirroring CheckBox2_CheckedChanged.
        /// </summary>
        protected void CheckBox4_CheckedChanged(object sender, EventArgs e)
        { //处理
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox4")).Checked)
            { //选中
                for (int i = 0; i < GridView2.Rows.Count; i++) { ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = true; }
            }
            else
            { //否则
                for (int i = 0; i < GridView2.Rows.Count; i++) { ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = false; }
            }
        }
        private void viewList_Checked()
        {
            // Project is fixed to "所有", so this list filters only by staff, department and the
            // status chosen in rbl1.
            strProject = "所有";
            //查询列表
            dsinfo = rl_achivaldataBLL.selectList(strStaff, strDepartment, strProject, rbl1.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview2.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (GridView2.Rows.Count > 0)
            {
                plOutput2.Visible = true;
                btDel2.Visible = true;
            }
            else
            {
                plOutput2.Visible = false;
                btDel2.Visible = false;
            }
        }

        protected void GridView2_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Single-row delete keyed on hidden column 11; the list is rebuilt afterward with the
            // second search box's filters.
            trinfo = rl_achivaldataBLL.deleditarchivaldata(GridView2.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }
            //重新查询
            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            viewList_Checked();
        }

        protected void lbtjiben_Click(object sender, EventArgs e)
        {
            // Redirecting to this same page starts a fresh GET, which resets both grids and the
            // detail panel.
            Response.Redirect("login_checkarchivaldata.aspx");
        }

        protected void lbtkaohe_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_checkassess.aspx");
        }

        protected void lbtjianli_Click(object sender, EventArgs e)
        {
            Response.Redirect("login_checkworkexperience.aspx");
        }


        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Only leaves edit mode; no edited values are saved.
            GridView1.EditIndex = -1;
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                // Hover highlight: the row's original background is kept in a page-global script
                // variable c and put back on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                HyperLink hylurl = (HyperLink)e.Row.FindControl("HyperLink1");
                // The full-size link is built from project id column 11 and the link text, under
                // the "l" subfolder, matching the link built in SelectedIndexChanging.
                hylurl.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\" + e .Row.Cells[11].Text.Trim() + "\\l\\" + hylurl.Text);
               
            }
        }

        /// <summary>
        /// Only adds hover highlighting; GridView2 rows get no picture links.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
         }
    }
}
