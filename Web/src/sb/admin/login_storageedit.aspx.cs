/*
 * Lets a user search stored devices, open one record, and submit changes to it field by field.
 * Page_Load lets the request through only when Session["mg"] is set and its mgrank contains
 * "超级管理员" or "设备管理员", and on first load it fills the category and location lists. tbSub_Click runs
 * gvshow, which fills GridView1 in Panel1. Selecting a row loads that device into labels holding
 * the old values and edit controls in Panel2. btEdit_Click compares each edit control with its
 * label and writes one InsStorageEdit record per changed field, so a row must be selected first or
 * the labels hold nothing to compare against.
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
    public partial class login_storageedit : System.Web.UI.Page
    {
        /// <summary>
        /// A new instance of each field is created on every request, and dsinfo and trinfo are
        /// reused by each handler to hold the result of the last call.
        /// </summary>
        ls_class ls_class = new ls_class();
        SB_Location locationBLL = new SB_Location();
        SB_System sb_systemBLL = new SB_System();
        SB_Storage storageBLL = new SB_Storage();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the request, so the cast below only runs when the
            // session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains is a substring test, so an mgrank holding either role string passes;
            // Response.End stops the page after the alert script is written.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            // The lists are bound only on the first request; on postbacks their items and
            // selection come back from view state, which btEdit_Click relies on.
            if (!Page.IsPostBack)
            {
                ////设备类别
                dsinfo = sb_systemBLL.selectCategories();
                // When strException is set, the category lists stay empty and no message is shown.
                if (dsinfo.strException == null)
                {
                    ddlCategories.DataSource = dsinfo.ds.Tables[0];
                    ddlCategories.DataTextField = "categories";
                    ddlCategories.DataBind();
                    // "所有" is added only to the search list, so gvshow can pass it as the category
                    // filter, while the edit list never offers it; Items.Insert(int, string) gives
                    // the item the same text and value.
                    ddlCategories.Items.Insert(0, "所有");
                    ddlCategoriesEdit.DataSource = dsinfo.ds.Tables[0];
                    ddlCategoriesEdit.DataTextField = "categories";
                    ddlCategoriesEdit.DataBind();
                }
                ////地点
                dsinfo = locationBLL.selectLocation();
                if (dsinfo.strException == null)
                {
                    ddlLocationEdit.DataSource = dsinfo.ds.Tables[0];
                    ddlLocationEdit.DataTextField = "locationname";
                    // Location items show locationname but carry locationid as their value; the
                    // select handler restores the selection by matching the text.
                    ddlLocationEdit.DataValueField = "locationid";
                    ddlLocationEdit.DataBind();
                }
                //管理员
                if (mg.mgrank.Contains("超级管理员"))
                {
                    // The approval checkbox is shown and pre-checked only for "超级管理员";
                    // btEdit_Click checks the role again, so a checked box alone does not approve
                    // a change.
                    cbEdit.Checked = true;
                    cbEdit.Visible = true;
                }
                else
                {
                    cbEdit.Checked = false;
                    cbEdit.Visible = false;
                }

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
            // Cell 0 is hidden by GridView1_RowCreated, so the device number is read from the
            // LinkButton1 text in cell 1 of the selected row.
            LinkButton gvrlinkbutton = (LinkButton)GridView1.Rows[e.NewSelectedIndex].Cells[1].FindControl("LinkButton1");
            dsinfo = storageBLL.select_storage_Devicenumber(gvrlinkbutton.Text);
            if (dsinfo.strException != null)
            {
                // On a lookup error the alert is shown and both panels keep their current
                // visibility.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first row returned for the device number is used.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel2.Visible = true;
                Panel1.Visible = false;
                DataTable dt = dsinfo.ds.Tables[0];
                // Each column goes to a label, which keeps the old value for btEdit_Click to
                // compare against, and, where editable, to an edit control pre-filled with the
                // same value.
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                tbDevicenameEdit.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                tbConfigurationEdit.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                // The match is found by text but set through Text, which selects by value; this
                // works because the edit list binds no value field, so value equals text. Without
                // the guard, an unknown category would raise an error.
                if (ddlCategoriesEdit.Items.FindByText(dt.Rows[0]["categories"].ToString()) != null)
                {

                    ddlCategoriesEdit.Text = dt.Rows[0]["categories"].ToString();
                }
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                tbSnEdit.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                tbTypeEdit.Text = dt.Rows[0]["type"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbUnitEdit.Text = dt.Rows[0]["unit"].ToString();
                // The inventory label and box are filled from the "actualinventory" column.
                lbInitialinventory.Text = dt.Rows[0]["actualinventory"].ToString();
                tbInitialinventoryEdit.Text = dt.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dt.Rows[0]["location"].ToString();
                if (ddlLocationEdit.Items.FindByText(dt.Rows[0]["location"].ToString()) != null)
                {
                    // If the stored location name is not in the list, the previous selection
                    // stays.
                    ddlLocationEdit.SelectedIndex = ddlLocationEdit.Items.IndexOf(ddlLocationEdit.Items.FindByText(dt.Rows[0]["location"].ToString()));
                }
                lbState.Text = dt.Rows[0]["state"].ToString();
                // Clearing first means an unknown state leaves nothing selected, so SelectedValue
                // is "" at submit and counts as a change unless the stored state is also empty.
                rdlStateEdit.ClearSelection();
                if (rdlStateEdit.Items.FindByValue(dt.Rows[0]["state"].ToString()) != null) { rdlStateEdit.Items.FindByValue(dt.Rows[0]["state"].ToString()).Selected = true; }//全部|仓库|领用 
                //图片
                string picurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(picurl))
                {
                    imgBt.Visible = true;
                    // The thumbnail comes from the "sb\s\" folder, and the full path is
                    // URL-encoded into the query string. AlternateText keeps the bare file name,
                    // which btEdit_Click and imgBt_Click later read to find the current picture.
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + picurl);
                    imgBt.AlternateText = picurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = picurl;
                }
            }
            else
            {
                Panel2.Visible = false;
                Panel1.Visible = true;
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
            Panel1.Visible = true;
            // Only the edit text boxes are cleared; the labels, lists and picture from the last
            // selected row stay as they were.
            clearEdit();
            Page.SetFocus(tbSub);
        }
        /// <summary>
        /// 查询方法
        /// </summary>
        private void gvshow()
        {
            bool quxiao = false;
            // When cb0 is checked, true is passed as the last filter argument.
            if (cb0.Checked)
            {
                quxiao = true;
            }
            // The filters are the category list value (which may be "所有"), the trimmed name text
            // and the state radio value.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().SelectStorage(ddlCategories.SelectedValue, tbDevicename.Text.Trim(), rdlState.SelectedValue, quxiao));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                // The row count is formatted with the provider returned by mg.cu(); for example, 3
                // rows gives "共查到3件设备。".
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu()) + "件设备。";
            }
            else
            {
                Panel1.Visible = false;
                lbMessage.Text = "没有查到数据。";
            }
            // The grid is bound even with zero rows, in which case Panel1 is hidden and only the
            // message shows.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Each search closes the edit panel and clears its text boxes, including the search
            // run after a submit.
            Panel2.Visible = false;
            clearEdit();
        }
        /// <summary>
        /// 隐藏选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for header, data and footer rows alike, so the first column is
            // hidden in every row.
            e.Row.Cells[0].Visible = false;
        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btEdit_Click(object sender, EventArgs e)
        {
            // The session is read again here because the submit is a separate postback.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strChecked = "";
            string strCheckederid = "";
            string strCheckedername = "";
            // A change is approved only when the role matches and cbEdit is checked. Otherwise the
            // checker id and name stay empty strings and the status is "未审核".
            if (mg.mgrank.Contains("超级管理员") && cbEdit.Checked)
            {
                strChecked = "审核通过";
                strCheckederid = mg.mgid;
                strCheckedername = mg.mgname;
            }
            else
            {
                strChecked = "未审核";
            }

            StringBuilder builder = new StringBuilder();
            //设备名称
            if (tbDevicenameEdit.Text.Trim() != lbDevicename.Text)
            {
                // The arguments are the device number, field name, old value, new value, submitter
                // name, status and checker id and name. An error returns at once, and records
                // already written for earlier fields are not undone here.
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备名称", lbDevicename.Text, tbDevicenameEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                // Each field written adds its name and a "、" separator; the trailing separator is
                // trimmed when the message is built.
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("设备名称、");
                }
            }
            //图片
            string[] uploadresult = new string[] { "", "", "", "" };
            // The picture step runs only when a file was chosen, and the old file name is taken
            // from imgBt.AlternateText set at selection.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                string originalpicurl = imgBt.AlternateText;
                // On approval, the old small ("sb\s\") and large ("sb\l\") files are deleted and
                // the upload is named with the device number. Otherwise the upload is named with
                // the device number plus "_", so the existing files stay.
                if (strChecked == "审核通过")
                {
                    //先删除图片
                    if (!string.IsNullOrWhiteSpace(imgBt.AlternateText))
                    {
                        string fsname = lspub.filemappath() + "sb\\s\\" + originalpicurl;
                        string fmname = lspub.filemappath() + "sb\\l\\" + originalpicurl;
                        if (System.IO.File.Exists(fsname))
                        {
                            System.IO.File.Delete(fsname);
                        }
                        if (System.IO.File.Exists(fmname))
                        {
                            System.IO.File.Delete(fmname);
                        }
                    }
                    uploadresult = ls_class.uploadpic("sb", FileUpload1, lbDevicenumber.Text);
                }
                else
                {
                    uploadresult = ls_class.uploadpic("sb", FileUpload1, lbDevicenumber.Text + "_");
                }
                // uploadpic returns a four-element array: element 0 must be exactly "OK", element
                // 3 holds the error text and element 1 the new file name recorded as the new
                // value.
                if (!string.Equals(uploadresult[0], "OK", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(uploadresult[3]) + "')</script>");
                    return;
                }
                string presentpicurl = uploadresult[1];
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备图片", originalpicurl, presentpicurl, mg.mgname, strChecked, mg.mgid, mg.mgname));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("图片、");
                }
            }
            //设备类别
            if (ddlCategoriesEdit.Text.Trim() != lbCategories.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备类别", lbCategories.Text, ddlCategoriesEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("设备类别、");
                }
            }
            if (tbSnEdit.Text.Trim() != lbSn.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备序列号", lbSn.Text, tbSnEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("设备序列号、");
                }
            }
            //初始数量
            if (tbInitialinventoryEdit.Text.Trim() != lbInitialinventory.Text)
            {
                // The change is logged as "设备数量" against the value loaded from "actualinventory".
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备数量", lbInitialinventory.Text, tbInitialinventoryEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("设备数量、");
                }
            }
            if (tbTypeEdit.Text.Trim() != lbType.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "设备型号", lbType.Text, tbTypeEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("设备型号、");
                }
            }
            //地点
            if (ddlLocationEdit.SelectedItem.Text.Trim() != lbLocation.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "存放地点", lbLocation.Text, ddlLocationEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("存放地点、");
                }
            }
            //库存状态
            if (rdlStateEdit.SelectedValue != lbState.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "库存状态", lbState.Text, rdlStateEdit.SelectedValue, mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("库存状态、");
                }
            }
            //详细配置
            if (tbConfigurationEdit.Text.Trim() != lbConfiguration.Text)
            {
                trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBStorage().InsStorageEdit(lbDevicenumber.Text, "详细配置", lbConfiguration.Text, tbConfigurationEdit.Text.Trim(), mg.mgname, strChecked, strCheckederid, strCheckedername));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                if (trinfo.rowsnum > 0)
                {
                    builder.Append("详细配置、");
                }
            }

            // An empty builder means no field differed or no insert reported affected rows, and
            // both cases show "未作任何修改。".
            if (builder.Length > 0)
            {
                if (strChecked == "审核通过")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改完成，" + builder.ToString().TrimEnd('、') + "项目被修改，并已审核通过。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + builder.ToString().TrimEnd('、') + "项目已提交修改申请，请等待审核。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改。')</script>");
            }
            // The search reruns with the current filters to refresh the grid. Panel1 is then
            // forced visible even when gvshow hid it for an empty result.
            gvshow();
            Panel2.Visible = false;
            Panel1.Visible = true;
            Page.SetFocus(tbSub);
        }
        /// <summary>
        /// 清空修改
        /// </summary>
        private void clearEdit()
        {
            // Only these five text boxes are reset; the lists, radio list, labels and picture keep
            // their values.
            tbDevicenameEdit.Text = "";
            tbSnEdit.Text = "";
            tbInitialinventoryEdit.Text = "";
            tbTypeEdit.Text = "";
            tbConfigurationEdit.Text = "";
        }
        /// <summary>
        /// 显示大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // The large image comes from the "sb\l\" folder. The URL-encoded address is also
            // encoded as a JavaScript string, and Response.Write emits the script ahead of the
            // page markup.
            string imgshowurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + HttpUtility.JavaScriptStringEncode(imgshowurl) + "','_blank')</script>");
        }

    }
}
