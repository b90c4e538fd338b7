/*
 * Lets an admin search stock devices, pick one from the grid and submit per-field changes that are
 * either applied at once or queued for review. Page_Load checks the session login and fills the
 * category and location lists on the first request only. TbSubClick and GvShow query storage and
 * cache the result table in Session["dt1"], which BtSearchClick then filters further. Selecting a
 * row copies the device into paired read-only labels and edit controls, and the labels then hold
 * the old values. BtEditClick compares each edit control with its label and writes one edit record
 * per differing field, so a row must be selected before saving.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.sb.admin
{
    public class LStorageEdit : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlCategories;
        protected TextBox tbDevicename;
        protected RadioButtonList rdlState;
        protected CheckBox cb0;
        protected Button tbSub;
        protected Label lbMessage;
        protected HtmlGenericControl divSearch;
        protected TextBox tbSearch;
        protected Button btSearch;
        protected GridView GridView1;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Label lbDevicenumber;
        protected ImageButton imgBt;
        protected FileUpload FileUpload1;
        protected Label lbDevicename;
        protected TextBox tbDevicenameEdit;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RegularExpressionValidator RegularExpressionValidator21;
        protected Label CategoriesName;
        protected Label CategoriesId;
        protected DropDownList ddlCategoriesEdit;
        protected Label lbSn;
        protected TextBox tbSnEdit;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected Label lbInitialinventory;
        protected Label lbUnit;
        protected TextBox tbInitialinventoryEdit;
        protected Label lbUnitEdit;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected RegularExpressionValidator RegularExpressionValidator22;
        protected Label lbType;
        protected TextBox tbTypeEdit;
        protected RegularExpressionValidator RegularExpressionValidator24;
        protected Label lbConfiguration;
        protected Label lbLocation;
        protected Label LbLocationId;
        protected DropDownList ddlLocationEdit;
        protected Label lbState;
        protected RadioButtonList rdlStateEdit;
        protected TextBox tbConfigurationEdit;
        protected RegularExpressionValidator RegularExpressionValidator28;
        protected CheckBox cbEdit;
        protected Button btEdit;
        protected Literal Literal1;

        /// <summary>
        /// ls_class and LsC are separate LsClass instances: ls_class is used only for UploadPic,
        /// and LsC for every other helper call. trinfo and dsinfo are result holders that each
        /// storage call overwrites.
        /// </summary>
        readonly LsClass ls_class = new LsClass();
        readonly SB.BLL.SBLocation locationBLL = new SB.BLL.SBLocation();
        readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();

        /// <summary>
        ///页面初始化
       ///</summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect(string) ends the response, so a request without a login never reaches the
            // cast below.
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The permission check runs on every request, postbacks included, before any handler.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                dsinfo = sb_systemBLL.SelectCategories();
                if (dsinfo.StrException == null)
                {
                    ddlCategories.DataSource = dsinfo.Ds.Tables[0];
                    ddlCategories.DataTextField = "categories";
                    ddlCategories.DataValueField = "number";
                    ddlCategories.DataBind();
                    // The "all" entry is inserted with the same text and value, so it matches no
                    // category number. The edit list gets no such entry, so every choice there is
                    // a real category.
                    ddlCategories.Items.Insert(0, "所有");

                    ddlCategoriesEdit.DataSource = dsinfo.Ds.Tables[0];
                    ddlCategoriesEdit.DataTextField = "categories";
                    ddlCategoriesEdit.DataValueField = "number";
                    ddlCategoriesEdit.DataBind();
                }
                dsinfo = locationBLL.SelectLocation();
                if (dsinfo.StrException == null)
                {
                    ddlLocationEdit.DataSource = dsinfo.Ds.Tables[0];
                    ddlLocationEdit.DataTextField = "locationname";
                    ddlLocationEdit.DataValueField = "locationid";
                    ddlLocationEdit.DataBind();
                }
                // Only a super admin sees the auto-approve box, and it starts checked. For anyone
                // else it is hidden and unchecked, so BtEditClick can only auto-approve when the
                // rank matches and the box is ticked.
                if (mg.MgRank == "超级管理员")
                {
                    cbEdit.Checked = true;
                    cbEdit.Visible = true;
                }
                else
                {
                    cbEdit.Checked = false;
                    cbEdit.Visible = false;
                }
                // Drops the table cached by an earlier visit, so the fuzzy search cannot filter
                // stale results before a new query runs.
                Session.Remove("dt1");
            }
        }
        /// <summary>
       ///查询
       ///</summary>
        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
       ///列表选择跳转
       ///</summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The device number comes from the link button in cell 1, because RowCreated hides
            // cell 0.
            LinkButton lnkDelete = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[1].FindControl("LinkButton1");
            dsinfo = storageBLL.SelectStorageDevicenumber(lnkDelete.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a client call to doSubmit2 that runs once this postback renders.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataTable dt = dsinfo.Ds.Tables[0];
                // Each label keeps the loaded value. BtEditClick compares the trimmed edit value
                // against it, so a field counts as changed only when the text differs.
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();

                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                tbDevicenameEdit.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                tbConfigurationEdit.Text = dt.Rows[0]["configuration"].ToString();

                CategoriesName.Text = dt.Rows[0]["categoriesname"].ToString();
                // CategoriesId keeps the category number as the old value. If FindByValue finds no
                // item with that number, the edit list keeps whatever it had selected before.
                CategoriesId.Text = dt.Rows[0]["categories"].ToString();
                ListItem l = ddlCategoriesEdit.Items.FindByValue(dt.Rows[0]["categories"].ToString());
                if (l != null)
                {
                    ddlCategoriesEdit.ClearSelection();
                    ddlCategoriesEdit.Items[ddlCategoriesEdit.Items.IndexOf(l)].Selected = true;
                }

                lbSn.Text = dt.Rows[0]["sn"].ToString();
                tbSnEdit.Text = dt.Rows[0]["sn"].ToString();

                lbType.Text = dt.Rows[0]["type"].ToString();
                tbTypeEdit.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbUnitEdit.Text = dt.Rows[0]["unit"].ToString();
                // Both the quantity label and its edit box are loaded from the actualinventory
                // column.
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                tbInitialinventoryEdit.Text = dt.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dt.Rows[0]["locationname"].ToString();
                // The location id is kept separately. It is recorded as the old value, while the
                // change test compares location names.
                LbLocationId.Text = dt.Rows[0]["location"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                // The selection is cleared first, so a stored state that is not in the list leaves
                // nothing selected. SelectedValue is then "", which BtEditClick treats as a change
                // unless the stored state was empty.
                rdlStateEdit.ClearSelection();
                ListItem s = rdlStateEdit.Items.FindByValue(dt.Rows[0]["state"].ToString());
                if (s != null) { s.Selected = true; }

                // For example, picurl "A001.jpg" shows the small image at
                // FileMappath()+"sb\s\A001.jpg", URL-encoded into the Img.aspx query.
                // AlternateText keeps the bare file name, which BtEditClick uses as the old
                // picture and ImgBtClick uses for the preview.
                string picurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + picurl);
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    // Resetting the image keeps a previous row's picture from lingering, and an
                    // empty AlternateText tells BtEditClick there is no old picture.
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = picurl;
                }
            }
        }
        /// <summary>
       ///动态GridView
       ///</summary>
        void GvShow()
        {
            bool checksb = false;
            if (cb0.Checked)
            {
                checksb = true;
            }
            // The "all" entry passes its own text as the category value. rdlState.SelectedValue is
            // "" when no state is chosen.
            dsinfo = storageBLL.SelectStorage(ddlCategories.SelectedItem.Value, tbDevicename.Text.Trim(), rdlState.SelectedValue, checksb);
            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            // Caches the full result for BtSearchClick to filter.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
            // Every refresh, including the one after a save, empties the edit text boxes.
            ClearEdit();
        }
        /// <summary>
       ///GridView美化
       ///</summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden in every row type (header, data and footer), so the columns stay
            // aligned.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The width uses integer division and counts the hidden cell. For example, 7 cells
            // give 14% each, 98% in total.
            int w = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
       ///编辑商品
       ///</summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/admin/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            string ReportState;
            string checkedId = "";
            string checkedBy = "";
            // The record is approved at once, with checker id and name filled, only for a super
            // admin with the box ticked. Otherwise it is pending and the checker fields stay
            // empty.
            if (mg.MgRank == "超级管理员" && cbEdit.Checked)
            {
                ReportState = "审核通过"; checkedId = mg.MgId; checkedBy = mg.MgName;
            }
            else { ReportState = "未审核"; }
            // Collects the name of each field that changed, each followed by "、", to choose and
            // build the final message.
            System.Text.StringBuilder updataLog = new System.Text.StringBuilder();
            // Every field uses the same pattern: it compares the trimmed edit value with the label
            // and inserts one old/new record. If one insert fails, the handler alerts and returns,
            // and records already inserted for earlier fields remain.
            if (tbDevicenameEdit.Text.Trim() != lbDevicename.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备名称", lbDevicename.Text, tbDevicenameEdit.Text.Trim(), mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("设备名称、"); }
            }
            //照片
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                string[] picOK;
                // The old picture name is the one stored in AlternateText when the row was
                // selected.
                string imgURL = imgBt.AlternateText;
                // An approved upload passes the bare device number as the name argument. A pending
                // upload appends "_" to it.
                if (ReportState == "审核通过")
                {
                    //插入新照片
                    picOK = ls_class.UploadPic("sb", FileUpload1, lbDevicenumber.Text);
                }
                else
                {
                    picOK = ls_class.UploadPic("sb", FileUpload1, lbDevicenumber.Text + "_");
                }

                // As used here, picOK[0] is "OK" on success, picOK[1] holds the new file name and
                // picOK[3] holds the error text.
                if (picOK[0] != "OK") { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + picOK[3] + "')</script>"); return; }
                string pic_url_new = picOK[1];

                // Unlike the other fields, the picture record always passes the current admin as
                // checker, even when pending.
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备图片", imgURL, pic_url_new, mg.MgName, ReportState, mg.MgId, mg.MgName);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                // The old files in both sb\s and sb\l are deleted only when the change is approved
                // at once, an old name exists and it differs from the new one. A pending change
                // keeps the old files until review.
                if (ReportState == "审核通过" && !string.IsNullOrWhiteSpace(imgURL) && imgURL != pic_url_new)
                { LsC.DelFile("sb\\s", imgURL); LsC.DelFile("sb\\l", imgURL); }//删除原照片
                if (trinfo.SuccessRows > 0) { updataLog.Append("图片、"); }

            }

            // Category is compared and recorded by number, not by display name.
            if (ddlCategoriesEdit.SelectedItem.Value.Trim() != CategoriesId.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备类别", CategoriesId.Text, ddlCategoriesEdit.SelectedItem.Value, mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("设备类别、"); }
            }
            if (tbSnEdit.Text.Trim() != lbSn.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备序列号", lbSn.Text, tbSnEdit.Text.Trim(), mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("设备序列号、"); }
            }
            // The comparison is plain text, so "05" against a stored "5" counts as a change.
            if (tbInitialinventoryEdit.Text.Trim() != lbInitialinventory.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备数量", lbInitialinventory.Text, tbInitialinventoryEdit.Text.Trim(), mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("设备数量、"); }
            }
            if (tbTypeEdit.Text.Trim() != lbType.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "设备型号", lbType.Text, tbTypeEdit.Text.Trim(), mg.MgName, ReportState, checkedId,checkedBy); 
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("设备型号、"); }
            }
            // Location is compared by displayed name, but recorded by id: LbLocationId is the old
            // value and the selected value is the new one.
            if (ddlLocationEdit.SelectedItem.Text.Trim() != lbLocation.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "存放地点", LbLocationId.Text, ddlLocationEdit.SelectedItem.Value, mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("存放地点、"); }
            }
            // State values are compared without trimming.
            if (rdlStateEdit.SelectedValue != lbState.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "库存状态", lbState.Text, rdlStateEdit.SelectedValue, mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("库存状态、"); }
            }
            if (tbConfigurationEdit.Text.Trim() != lbConfiguration.Text)
            {
                trinfo = storageBLL.InsStorageEdit(lbDevicenumber.Text, "详细配置", lbConfiguration.Text, tbConfigurationEdit.Text.Trim(), mg.MgName, ReportState, checkedId, checkedBy);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                if (trinfo.SuccessRows > 0) { updataLog.Append("详细配置、"); }
            }
            // TrimEnd drops the trailing separator, so "设备名称、图片、" is shown as "设备名称、图片".
            if (updataLog.Length > 0)
            {
                if (ReportState == "审核通过")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改完成，" + updataLog.ToString().TrimEnd('、') + "项目被修改，并已审核通过。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + updataLog.ToString().TrimEnd('、') + "项目已提交修改申请，请等待审核。')</script>");
                }
                // The client btnclose call is emitted only when at least one field was recorded.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改。')</script>");
            }
            // Re-runs the query with the current search filters, which also empties the edit boxes
            // through ClearEdit.
            GvShow();
            Page.SetFocus(tbSub);
        }
        /// <summary>
       ///动态清空窗口
       ///</summary>
        void ClearEdit()
        {
            // Only the text boxes are emptied. Dropdowns, the state list and the old-value labels
            // keep their contents.
            tbDevicenameEdit.Text = "";
            tbSnEdit.Text = "";
            tbInitialinventoryEdit.Text = "";
            tbTypeEdit.Text = "";
            tbConfigurationEdit.Text = "";
        }
        /// <summary>
       ///图片预览
       ///</summary>
        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            // The preview opens the large image from sb\l, using the file name kept in
            // AlternateText, in a new window through a script written to the response.
            string url = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + url + "','_blank')</script>");
        }
        /// <summary>
       ///模糊查询
       ///</summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The cached table is replaced by the filtered one, so repeated searches narrow the
            // rows further. A new query through GvShow restores the full result.
            DataTable dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }
        /// <summary>
       ///GridView美化
       ///</summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Row.Parent.Parent is the GridView, so clicking anywhere on a row posts back
                // "Select$<index>" and triggers GridView1SelectedIndexChanging like the select
                // link does.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }
    }
}
