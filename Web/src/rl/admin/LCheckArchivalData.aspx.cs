/*
 * Code-behind for an admin page where staff-record submissions are reviewed. The first grid lists
 * unreviewed records filtered by staff, department and project. Each can be shown in a detail
 * panel, approved, rejected with a reason, or deleted, singly or through row checkboxes. The
 * second grid lists records by the status chosen in rbl1 and only supports deletion. Approval goes
 * through StaffChecked, which may first add the content to a dictionary, pick the otherinfo or
 * archivaldata table, and rename uploaded picture files. Every action ends by re-querying and
 * rebinding the grid it changed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.rl.admin
{
    public partial class LCheckArchivalData : Page
    {
        /// <summary>
        /// Data-access objects are created fresh for each request; dsinfo and trinfo are
        /// overwritten by every query or update and checked right after, so they carry no meaning
        /// between calls.
        /// </summary>
        readonly RL.BLL.RLAchivalData rl_achivaldataBLL = new RL.BLL.RLAchivalData();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        readonly RL.BLL.RLProjectB projectB = new RL.BLL.RLProjectB();
        readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        /// <summary>
        /// Replaced in Page_Load and again in several handlers by the session's logged-in user. Its
        /// MgLogin is recorded as the reviewer, and its Cu() supplies the culture for number
        /// formatting.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// strStaff and strDepartment are set by the second grid's handlers just before
        /// ViewListChecked reads them. A new page instance is built per request, so they must be
        /// set again each time.
        /// </summary>
        string strStaff;
        string strDepartment;
        string strProject = "";

        /// <summary>
        /// Project ids whose content is an uploaded picture rather than text. Membership switches
        /// the detail view to image links and makes approval rename the picture files.
        /// </summary>
        readonly string[] arrItem_pic = new string[] { "pic", "pica3a", "pica3b", "pica20", "pica25", "pica35", "pica47", "pica52", "pica54" };

        /// <summary>
        /// Sends the user to the admin login page when no session user exists, then checks page
        /// permission for the named module before any control is filled.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                lbRowscountview.Text = "";
                lbRowscountview2.Text = "";

                // On first load only, both department lists are bound to the same dictionary query
                // on column "fielditems". An "all" entry is appended after the bound items; view
                // state keeps the lists on postback.
                ddlDepartment.Items.Clear();
                dsinfo = rl_listBLL.SelectFieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");

                ddlDepartment2.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment2.DataTextField = "fielditems";
                ddlDepartment2.DataBind();
                ddlDepartment2.Items.Add("所有");
            }
        }

        /// <summary>
        /// The header checkbox sets every row checkbox of the first grid to its own state. Only
        /// rows currently bound are affected.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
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
        /// Searches always ask for the unreviewed status. The department list's Text is its
        /// selected value, which here equals the displayed field item.
        /// </summary>
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text,ddlList.SelectedItem.Text,"未审核");
        }

        /// <summary>
        /// Shared by every first-grid action to refresh the list. On a query error it shows the
        /// message and leaves the previous grid untouched. Otherwise it rebinds, hides the detail
        /// panel, and shows the export panel and batch buttons only when rows came back.
        /// </summary>
        void ViewList(string strStaff,string strDepartment, string strProject, string strChecked)
        {
            dsinfo = rl_achivaldataBLL.SelectList(strStaff,strDepartment, strProject, strChecked);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count + " 行数据。";
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The detail panel is hidden because any previously selected row may no longer exist
            // after the rebind.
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
        /// Deleting one row looks the record up by the hidden id in cell 10. It removes a stored
        /// picture from the picedit and picedits folders, deletes the record, and then rebinds.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataId(GridView1.Rows[e.RowIndex].Cells[10].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // File deletion is attempted only when the record names a picture. An empty
                // picname skips straight to the database delete.
                if (dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                {
                    LsC.DelFile("rl\\picedit", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                    LsC.DelFile("rl\\picedits", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                }
                trinfo = rl_achivaldataBLL.DelEditArchivalData(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString().Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }

            ViewList(tbStaff.Text.Trim(),ddlDepartment.Text, ddlList.SelectedItem.Text,"未审核");
        }

        /// <summary>
        /// Copies the chosen row into the detail labels. Cells 10–12 are hidden by
        /// GridView1RowCreated but still hold the record id, project id and content id used later
        /// by approval.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            divstaff.Visible = true;
            lbStaffnumber.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text.Trim();
            lbStaffName.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text.Trim();
            lbDepartment.Text = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text.Trim();
            lbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text.Trim();
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[10].Text.Trim();
            lbprojetid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[11].Text.Trim();
            lbprojectcontentid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[12].Text.Trim();
            // Example: project "pica3a" with file "x.jpg" gives a thumbnail from
            // FileMappath()+"rl\pica3a\s\x.jpg" and a full-size link from the "\l\" folder. Both
            // paths are URL-encoded into the image-viewer query string.
            if (arrItem_pic.Contains(lbprojetid.Text))
            {

                HyperLink HyperLink1 = (HyperLink)GridView1.Rows[e.NewSelectedIndex].FindControl("HyperLink1");
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + lbprojetid.Text + "\\s\\" + HyperLink1.Text);
                HyperLink3.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + lbprojetid.Text + "\\l\\" + HyperLink1.Text);
                HyperLink3.Visible = true;
                lbprojectcontent.Text = "";
            }
            else
            {
                // Non-picture projects show their text content from the row's Label1 and hide the
                // picture link.
                Label Label1 = (Label)GridView1.Rows[e.NewSelectedIndex].FindControl("Label1");
                HyperLink3.Visible = false;
                lbprojectcontent.Text = Label1.Text;
            }
        }
        /// <summary>
        /// Runs for header, data and footer rows alike, so the id columns stay hidden in every row
        /// type.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[10].Visible = false;
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Width is split evenly with integer division, hidden cells included. For example, 13
            // cells give 100/13 = 7, so each cell gets "width:7%".
            int x = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + x.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Approves the single record shown in the detail panel. The content argument joins the
        /// label text with HyperLink3's text, then the unreviewed list is reloaded.
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            StaffChecked(lbStaffnumber.Text.Trim(), lbId.Text.Trim(), lbprojetid.Text.Trim(), lbprojectcontent.Text.Trim() + HyperLink3.Text.Trim(), lbprojectcontentid.Text.Trim());
            ViewList(tbStaff.Text.Trim(),ddlDepartment.Text, ddlList.SelectedItem.Text,"未审核");
        }

        /// <summary>
        /// Approval sets strtable and Projectcontentid before the final update. If the project has
        /// dictionary entries, an empty content id gets a new dictionary entry and its id.
        /// Otherwise the content itself becomes the id, and the otherinfo table is used when
        /// projectB finds the project. Any early return leaves the detail labels as they were.
        /// </summary>
        void StaffChecked(string Staffnumber,string Id, string Projetid, string Projectcontent, string Projectcontentid)
        {
            string strtable = "archivaldata";
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            //参数表是否已有记事项,如果没有，将内容保存到参数中，然后再审核通过
            dsinfo = rl_listBLL.SelectFieldName(Projetid, "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // "&nbsp;" is what a GridView cell holds when its bound value is empty, so it
                // counts as no content id.
                if (string.IsNullOrWhiteSpace(Projectcontentid) || Projectcontentid == "&nbsp;")
                {
                    if (!string.IsNullOrWhiteSpace(Projectcontent))
                    {
                        rl_listBLL.InsFielddict(Projetid, Projectcontent, "0");
                        // The new id is fetched back by project, content and flag right after the
                        // insert.
                        Projectcontentid = rl_listBLL.GetDictId(Projetid, Projectcontent, "0");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有填写内容。')</script>");
                        return;
                    }
                }
            }
            else //没有查到，是其他奖惩中记录
            {
                // For projects without dictionary entries, the content text itself is stored in
                // the content-id field.
                Projectcontentid = Projectcontent;
                dsinfo = projectB.SelectId(Projetid);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // strtable only switches when the project id exists in projectB. Otherwise
                    // approval still updates archivaldata.
                    strtable = "otherinfo";
                }
            }


            //是图片，将照片文件改名并移动
            if (arrItem_pic.Contains(Projetid))
            {
                // For picture projects the stored file name is reread from the record rather than
                // taken from the grid.
                dsinfo = rl_achivaldataBLL.SelectEditArchivalDataId(Id);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string[] arrySpic = { "s" , "l" };
                    string projetid = dsinfo.Ds.Tables[0].Rows[0]["projetid"].ToString().Trim();
                    string filename = dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                    // The approved file name is the uploaded name with leading underscores
                    // removed. For example, "__a.jpg" becomes "a.jpg" and is also stored as the
                    // content id.
                    Projectcontentid = filename.TrimStart('_');
                    dsinfo = rl_listBLL.SelecPhotoA1(dsinfo.Ds.Tables[0].Rows[0]["staffnumber"].ToString().Trim());
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count==0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到人员，审核失败。')</script>");
                        return;
                    }
                    // The staff photo row has one column per picture project id. Its value is the
                    // file currently in use, which is deleted before the new file takes its name.
                    string aqFilename = dsinfo.Ds.Tables[0].Rows[0][projetid].ToString().Trim();
                    // Repeats the delete-and-rename in both the "s" and "l" subfolders of the
                    // project's picture directory.
                    for (int i=0;i < arrySpic.Length; i++)
                    {
                        string pathFilename = LsC.FileMappath() +  "rl\\" + projetid+"\\" + arrySpic[i] + "\\" + filename;
                        string newpath = LsC.FileMappath() + "rl\\" + projetid + "\\" + arrySpic[i] + "\\" + Projectcontentid;
                        //将旧图删除，将新图改名
                        LsC.DelFile("rl\\"+projetid+"\\"+arrySpic[i],aqFilename);
                        // The move runs only when the uploaded file still exists, so a missing
                        // file skips the rename without stopping approval.
                        if (System.IO.File.Exists(pathFilename))
                        {
                            System.IO.FileInfo MyFileInfo = new System.IO.FileInfo(pathFilename);
                            MyFileInfo.MoveTo(newpath);
                        }
                    }
                }
            }

            // The chosen table decides which data-access object records the reviewer, the approval
            // text and the content id.
            if (strtable == "otherinfo")
            {
                trinfo = rl_otherinfoBLL.UpdateChecked(Id, mg.MgLogin, "审核通过", Staffnumber, Projetid, Projectcontentid);
            }
            else
            {
                trinfo = rl_achivaldataBLL.UpdateChecked(Id, mg.MgLogin, "审核通过", Staffnumber, Projetid, Projectcontentid);

            }

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // After a successful update the detail labels are cleared and the panel hidden, so the
            // same record can't be approved twice from stale labels.
            lbStaffnumber.Text = "";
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
        /// Rejection requires a reason. It removes a pending record's picture files through DelPic
        /// and stores the rejection text followed by the reason, with an empty content id.
        /// </summary>
        protected void BtNotCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (!string.IsNullOrWhiteSpace(tbNotChecked.Text))
            {
                DelPic( lbId.Text);

                trinfo = rl_achivaldataBLL.UpdateChecked(lbId.Text, mg.MgLogin, "审核未通过，原因是：" + tbNotChecked.Text.Trim(), lbStaffnumber.Text, lbprojetid.Text,"");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                ViewList(tbStaff.Text.Trim(),ddlDepartment.Text, ddlList.SelectedItem.Text,"未审核");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审核未通过原因。')</script>");
            }
        }

        /// <summary>
        /// Batch approval calls StaffChecked for each checked row with values read from the row's
        /// cells and template controls. A failing row only ends that call, and the loop goes on.
        /// Every alert uses the same type and empty key, so only the first registered in the
        /// request is shown.
        /// </summary>
        protected void BtChecdedClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    Label Label1 = (Label)GridView1.Rows[i].FindControl("Label1");
                    HyperLink HyperLink1 = (HyperLink)GridView1.Rows[i].FindControl("HyperLink1");
                    StaffChecked(GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[10].Text.Trim(), GridView1.Rows[i].Cells[11].Text.Trim(), Label1.Text.Trim() + HyperLink1.Text.Trim(), GridView1.Rows[i].Cells[12].Text.Trim());
                }
            }
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text,"未审核");
        }

        /// <summary>
        /// Batch delete removes picture files and then the record for each checked row. It stops at
        /// the first database error without refreshing the grid.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    DelPic(GridView1.Rows[i].Cells[10].Text.Trim());
                    trinfo = rl_achivaldataBLL.DelEditArchivalData(GridView1.Rows[i].Cells[10].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                    }
                }
            }
            ViewList(tbStaff.Text.Trim(), ddlDepartment.Text, ddlList.SelectedItem.Text,"未审核");
        }

        /// <summary>
        /// Removes picture files from the project's "l" and "s" folders only while the record is
        /// still unreviewed and names a file. Reviewed records keep their files, and the record
        /// itself is not deleted here.
        /// </summary>
        void DelPic(string strId)
        {
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataId(strId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["checked"].ToString().Trim() == "未审核")
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                    {
                        LsC.DelFile("rl\\" + dsinfo.Ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\l", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                        LsC.DelFile("rl\\" + dsinfo.Ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\s", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }
        }

        /// <summary>
        /// The second grid's query reads its own staff box and department list into the shared
        /// fields before listing.
        /// </summary>
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            ViewListChecked();
        }

        /// <summary>
        /// The second grid hides cells 11 and 12 instead of 10–12. Its record id sits in cell 11,
        /// which GridView2RowDeleting and BtDel2Click use.
        /// </summary>
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[11].Visible = false;
            e.Row.Cells[12].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int x = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + x.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Deletes every checked row of the second grid without per-row alerts, then requeries with
        /// the current filters.
        /// </summary>
        protected void BtDel2Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                if (((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked)
                {
                    trinfo = rl_achivaldataBLL.DelEditArchivalData(GridView2.Rows[i].Cells[11].Text.Trim());
                }
            }
            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            ViewListChecked();
        }

        protected void CheckBox4_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView2.HeaderRow.FindControl("CheckBox4")).Checked)
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView2.Rows.Count; i++)
                {
                    ((CheckBox)GridView2.Rows[i].FindControl("CheckBox3")).Checked = false;
                }
            }
        }

        /// <summary>
        /// Always queries every project. The status comes from the radio list rbl1's selected
        /// value, unlike ViewList, which is always passed the unreviewed status.
        /// </summary>
        void ViewListChecked()
        {
            strProject = "所有";
            dsinfo = rl_achivaldataBLL.SelectList(strStaff, strDepartment, strProject, rbl1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // The row count is formatted with the session user's culture from mg.Cu().
            lbRowscountview2.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";
            GridView2.DataSource = dsinfo.Ds;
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

        /// <summary>
        /// Deletes a single record of the second grid by the id in cell 11. The message is shown
        /// only when a row was actually removed.
        /// </summary>
        protected void GridView2RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_achivaldataBLL.DelEditArchivalData(GridView2.Rows[e.RowIndex].Cells[11].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
            }

            strStaff = tbStaff2.Text.Trim();
            strDepartment = ddlDepartment2.Text;
            ViewListChecked();
        }

        /// <summary>
        /// These three link handlers switch between sibling review pages; this one reloads the
        /// current page, which resets both grids.
        /// </summary>
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckArchivalData.aspx");

        }

        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckAssess.aspx");

        }

        protected void LbtJianliClick(object sender, EventArgs e)
        {
            Response.Redirect("LCheckWorkExperience.aspx");

        }

        /// <summary>
        /// Leaves edit mode without saving anything.
        /// </summary>
        protected void GridView1RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            GridView1.EditIndex = -1;
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType==DataControlRowType.DataRow)
            {
                // The previous background colour is kept in a page-level script variable c and
                // restored on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                HyperLink HyperLink1 = (HyperLink)e.Row.FindControl("HyperLink1");
                // Each data row's picture link opens the full-size "l" copy, built from the
                // project id in hidden cell 11 and the link's own text as the file name.
                HyperLink1.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + e.Row.Cells[11].Text.Trim() + "\\l\\" + HyperLink1.Text);
            }
        }

        /// <summary>
        /// The second grid gets only the hover highlight; its rows have no picture links.
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
