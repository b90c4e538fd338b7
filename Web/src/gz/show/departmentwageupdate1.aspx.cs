/*
 * Runs a multi-step wage import from an uploaded Excel sheet into a chosen wage project and unit
 * category. State is carried between postbacks in Session["paper"] (the working DataSet), in
 * Session["mg"], and in the lbsql and lbexcel labels. Page_Load fills the project list from
 * permission lookups, and viewSQLField records the project's expected fields. btLoad1_Click runs
 * viewLoad, which parses the file, previews it and looks up every staff number; numbers with no
 * record lead either to a new-staff export (btStaffNext_Click) or to blanking them
 * (btNoStaff_Click). checkDiaodong then lists staff whose stored category or unit differs from the
 * sheet, and viewLoad2 strips blank rows, fills name, unit and date, and compares sheet columns
 * with the expected fields. Matching sheets go to loadin; otherwise btLoadf1_Click registers the
 * sheet's columns as fields or btLoadf2_Click maps them by hand, and rejected rows can be exported
 * with btExcel_Click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Security.Cryptography;

namespace Web.gz.show
{
public class departmentwageupdate1 : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.HtmlControls.HtmlForm fom;
    protected Label lbMessage;
    protected Panel Panel1;
    protected RadioButtonList rblProjectA;
    protected DropDownList ddlIndustry;
    protected TextBox date1;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RegularExpressionValidator RegularExpressionValidator1;
    protected FileUpload FileUpload1;
    protected Button btLoad1;
    protected ImageButton ImageButton1;
    protected Label lbRowsNum1;
    protected GridView GridView1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divViewStaff1;
    protected Label lbNoStaff;
    protected Button btAddStaff;
    protected Button btNoStaff;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divViewStaff2;
    protected DropDownList ddlName;
    protected DropDownList ddlDepartment;
    protected Label lbIndustry;
    protected Button btStaffNext;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divDiaodong;
    protected Button btNoDoaodong;
    protected DropDownList ddlDoaodongName;
    protected DropDownList ddlDiaodongDepartment;
    protected Label lbIndustry_diaodong;
    protected Button btDiaodong;
    protected Button btDiaodongNext;
    protected Button btDownDiaodong;
    protected GridView GridView3;
    protected Button btExcel;
    /// <summary>
    /// Holds "人员编号" followed by the expected fields of the chosen project and unit category,
    /// comma-separated; viewSQLField and btLoadf2_Click write it, and viewLoad2, btLoadf1_Click and
    /// the GridView2 mapping read it on later postbacks.
    /// </summary>
    protected Label lbsql;
    /// <summary>
    /// Holds the sheet's own column names without 姓名, 单位类别, 单位 and 日期, comma-separated, as set by
    /// viewLoad2 or btLoadf2_Click; it supplies the choices in each mapping dropdown.
    /// </summary>
    protected Label lbexcel;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divloadt;
    protected Button btLoadt;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divloadf;
    protected Button btLoadf1;
    protected GridView GridView2;
    protected Button btLoadf2;

    GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
    GZ.BLL.GZ_Permission gzpermissionBLL = new GZ.BLL.GZ_Permission();
    GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
    GARTATRO.BLL.LS_Departmentandpost departmetnBLL = new GARTATRO.BLL.LS_Departmentandpost();
    GZ.BLL.GZ_ProjectB projectB_BLL = new GZ.BLL.GZ_ProjectB();
    GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
    GZ.BLL.GZ_Project projectA_BLL = new GZ.BLL.GZ_Project();

    /// <summary>
    /// Shared result holders: each BLL call replaces dsinfo or trinfo, and each caller checks
    /// strException before reading ds, so a value here belongs to the most recent call only.
    /// </summary>
    GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
    GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
    GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
    lspublic lspub = new lspublic();
    GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
    /// <summary>
    /// Cap on preview rows shown in GridView1; it starts at 10 on every request and viewLoad or
    /// viewLoad2 lowers it when the sheet is shorter.
    /// </summary>
    int rowsNum = 10;

    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything below runs only on the first request; later postbacks rely on the radio list,
        // dropdown and labels the page restores.
        if (!this.Page.IsPostBack)
        {
            // Response.Redirect with one argument ends the response, so the cast of Session["mg"]
            // below only runs when the session holds it; mgid, mgrank, mgind and mgdep are read
            // from it across the page.
            if (Session["mg"] == null) Response.Redirect("../../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Runs the two ProjectB updates first; a failure only raises an alert and loading
            // continues.
            upIndustry();//更新单位为空的单位

            dsinfo = projectBLL.selecttree();//选择０层　所有工资项目
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The project table is kept in dt before the loop because dsinfo is
                    // overwritten by every permission lookup inside it.
                    DataTable dt = dsinfo.ds.Tables[0];//工资项目 列表
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A project is offered only when selectpermission returns at least one row
                        // for the mgid and that project name.
                        dsinfo = gzpermissionBLL.selectpermission(mg.mgid, dt.Rows[i]["project"].ToString().Trim());//　选择工资项目　权限
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0) rblProjectA.Items.Add(dt.Rows[i]["project"].ToString().Trim());//　个人有权限　工资项目添加列表

                    }
                    // Explicit-permission branch: the first project is preselected and ddlIndustry
                    // is bound to the 单位类别 values of its permission rows, so the unit categories
                    // offered are exactly those rows.
                    if (rblProjectA.Items.Count > 0)
                    {
                        rblProjectA.Items[0].Selected = true;
                        dsinfo = gzpermissionBLL.selectpermission(mg.mgid, rblProjectA.SelectedValue);//　选择工资项目　权限
                        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)//服务器限制该工资项目单位范围
                        {
                            ddlIndustry.DataSource = dsinfo.ds.Tables[0];//查询个人类别　用于显示
                            ddlIndustry.DataTextField = "单位类别";
                            ddlIndustry.DataBind();
                            Panel1.Visible = true;
                        }
                    }
                    else
                    {
                        // Fallback when no project had permission rows: only when mgrank is "单位管理"
                        // are projects whose management column is "单位" offered, with mgind as the
                        // single unit category. btNoDoaodong starts hidden here; viewLoad shows it
                        // again later.
                        btNoDoaodong.Visible = false;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (mg.mgrank == "单位管理" && dt.Rows[i]["management"].ToString().Trim() == "单位") rblProjectA.Items.Add(dt.Rows[i]["project"].ToString().Trim());//　个人有权限　工资项目添加列表
                        }
                        if (rblProjectA.Items.Count > 0)
                        {
                            rblProjectA.Items[0].Selected = true;
                            ddlIndustry.Items.Add(mg.mgind);
                            Panel1.Visible = true;
                        }
                        else Panel1.Visible = false;
                    }
                }
                else
                {
                    
                    Panel1.Visible = false;
                    // This alert and the one registered just below use the same type and an empty
                    // key; ClientScriptManager keeps only the first script for a type and key
                    // pair, so a single alert-and-redirect reaches the browser.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.parent.location.href='../../navigation/yw/main.aspx'</script>");
                }
                // A hidden Panel1 means no project was offered; otherwise viewSQLField fills lbsql
                // for the preselected project and unit category.
                if (!Panel1.Visible)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.parent.location.href='../../navigation/yw/main.aspx'</script>");
                }else viewSQLField();

            }
           
        }
    }
    //字段列表的样本print
    private void viewSQLField()
    {
        if (Session["mg"] == null) Response.Redirect("../../default.aspx");
        mg = (GARTATRO.Model.mg)Session["mg"];
        // Reads the linked fields for the selected project and unit category; the first column of
        // each row is taken as a field name. On error lbsql keeps its previous text.
        dsinfo = projectB_BLL.selectFieldAndDepartment(rblProjectA.Text, ddlIndustry.Text);
        if (dsinfo.strException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
        }
        else
        {
            StringBuilder sbfield = new StringBuilder();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Example: rows 基本工资 and 奖金 give ",基本工资,奖金", and the prefix makes "人员编号,基本工资,奖金";
                // with no rows lbsql is just "人员编号".
                sbfield.Append("," + dsinfo.ds.Tables[0].Rows[i][0].ToString());
            }
            lbsql.Text = "人员编号" + sbfield.ToString();


        }
    }
    //空的jt_gz_djTable 更新
    private void upIndustry()
    {
        // The two updates run in fixed order; a failure in the first alerts and skips the second,
        // a failure in the second only alerts.
        trinfo = projectB_BLL.UpdateProjectB_Industry();
        if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
        trinfo = projectB_BLL.UpdateProjectB_ProjectA();
        if (trinfo.strException != null) Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");

    }
    //生成初始密码
    private static string NewPassword()
    {
        const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghjkmnpqrstuvwxyz23456789";
        byte[] data = new byte[10];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) rng.GetBytes(data);
        StringBuilder sb = new StringBuilder();
        // Each of the 10 random bytes picks one character by remainder, so the result always has
        // 10 characters; e.g. byte 200 gives 200 % 55 = 35, index 11 of the lowercase run, which
        // is 'n'.
        foreach (byte b in data) sb.Append(chars[b % chars.Length]);
        return sb.ToString();
    }
    //选择档案初始表
    private void viewLoad()
    {
        // Clearing both grids and hiding the export and movement buttons first means an upload
        // that fails later leaves no preview or action from an earlier file.
        GridView1.DataSource = null; GridView1.DataBind();
        GridView2.DataSource = null; GridView2.DataBind();
        btExcel.Visible = false;
        btDiaodongNext.Visible = false;
        btDownDiaodong.Visible = false;
        string extension = "";                          //确定上传文件的类型           
        string fileStr = FileUpload1.FileName;        //确定上传的文件名                     
        //先判定是否选中文件,然后再决定是否确认上传
        if (fileStr == "") Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>");
        else
        {
            // The extension is taken from the last dot and lower-cased, so "a.XLSX" passes; a name
            // with no dot skips the check and is saved with no extension.
            int dot = fileStr.LastIndexOf(".");
            if (dot >= 0)
            {
                extension = fileStr.Substring(dot).ToLower();
                if (extension != ".xls" && extension != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            string path = lspub.filemappath() + "temp";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The saved file is named by the current time as "hhmmss" plus the extension, inside
            // the temp folder created above if missing.
            string fileName = path + "\\" + System.DateTime.Now.ToString("hhmmss") + extension;
            FileUpload1.SaveAs(fileName);
            // uploadfile_xls parses the saved file; everything below expects the result to hold a
            // table named "all".
            dsinfo = xlsBLL.uploadfile_xls(fileName);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
            else
            {
                DataSet paper = dsinfo.ds;
                // The whole parsed DataSet becomes the working copy in Session["paper"] that every
                // later step of the import reads and rewrites.
                Session["paper"] = paper;
                DataTable dt = paper.Tables["all"].Clone();
                // Example: a 7-row sheet sets rowsNum to 7, while a 25-row sheet keeps the preview
                // at 10; values are copied as strings into a clone with the same columns.
                if (paper.Tables["all"].Rows.Count < 10) rowsNum = paper.Tables["all"].Rows.Count;
                for (int i = 0; i < rowsNum; i++)
                {
                    DataRow dr = dt.NewRow();
                    for (int j = 0; j < paper.Tables["all"].Columns.Count; j++)
                        dr[j] = paper.Tables["all"].Rows[i][j].ToString();
                    dt.Rows.Add(dr);

                }
                GridView1.DataSource = dt;
                GridView1.DataBind();
                //列表添加进下拉列表
                if (!paper.Tables["all"].Columns.Contains("人员编号"))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查导入数据中是否存在“人员编号”列。')</script>");
                }
                else
                {
                    // All four column dropdowns are rebuilt from the sheet's column names plus
                    // "无", which lets the user mark that no column supplies the name or the unit.
                    ddlName.Items.Clear();
                    ddlDepartment.Items.Clear();
                    ddlDoaodongName.Items.Clear();
                    ddlDiaodongDepartment.Items.Clear();
                    for (int i = 0; i < paper.Tables["all"].Columns.Count; i++)
                    {
                        ddlName.Items.Add(paper.Tables["all"].Columns[i].ColumnName);
                        ddlDepartment.Items.Add(paper.Tables["all"].Columns[i].ColumnName);
                        ddlDoaodongName.Items.Add(paper.Tables["all"].Columns[i].ColumnName);
                        ddlDiaodongDepartment.Items.Add(paper.Tables["all"].Columns[i].ColumnName);
                    }
                    ddlName.Items.Add("无");
                    ddlDepartment.Items.Add("无");
                    ddlDoaodongName.Items.Add("无");
                    ddlDiaodongDepartment.Items.Add("无");
                    // Both name dropdowns preselect the first column whose name contains "姓名", and
                    // the unit dropdowns below do the same for "单位"; with no match a dropdown
                    // stays on its first item.
                    for (int i = 0; i < paper.Tables["all"].Columns.Count; i++)
                    {
                        if (paper.Tables["all"].Columns[i].ColumnName.Contains("姓名"))
                        {
                            ddlName.Text = paper.Tables["all"].Columns[i].ColumnName;
                            ddlDoaodongName.Text = paper.Tables["all"].Columns[i].ColumnName;
                            break;
                        }
                    }
                    for (int i = 0; i < paper.Tables["all"].Columns.Count; i++)
                    {
                        if (paper.Tables["all"].Columns[i].ColumnName.Contains("单位"))
                        {
                            ddlDepartment.Text = paper.Tables["all"].Columns[i].ColumnName;
                            ddlDiaodongDepartment.Text = paper.Tables["all"].Columns[i].ColumnName;
                            break;
                        }
                    }
                    // Both labels copy the unit category now, so checkDiaodong and the new-staff
                    // export use the category chosen at upload even if ddlIndustry changes later.
                    lbIndustry.Text = ddlIndustry.Text;//单位类别表里　添加了数据
                    lbIndustry_diaodong.Text = ddlIndustry.Text;

                    // Each non-blank 人员编号 is looked up; the first one with no staff record shows
                    // divViewStaff1 and stops, so viewLoad only shows divDiaodong when every
                    // number was found. Blank numbers are skipped.
                    for (int i = 0; i < paper.Tables["all"].Rows.Count; i++)
                    {
                        if (paper.Tables["all"].Rows[i]["人员编号"].ToString().Trim() != "")
                        {
                            dsinfo = staffBLL.selectstaff_zhengjian(paper.Tables["all"].Rows[i]["人员编号"].ToString());
                            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                            if (dsinfo.ds.Tables[0].Rows.Count == 0)
                            {
                                divViewStaff1.Visible = true; return;
                            }
                        }
                    }
                    divDiaodong.Visible = true;
                    btNoDoaodong.Visible = true;
                    btDiaodong.Visible = true;
                    ddlDoaodongName.Enabled = true;
                    ddlDiaodongDepartment.Enabled = true;

                }


            }
        }
    }
    /// <summary>
    /// 调动人员统计
    /// </summary>
    private void checkDiaodong()
    {
        // The movement check needs a unit column; "无" in the unit dropdown only raises the alert
        // at the end.
        if (ddlDiaodongDepartment.Text != "无")
        {
            // Disabling both dropdowns and hiding btNoDoaodong fixes the choices for this run.
            divViewStaff2.Visible = false;
            btNoDoaodong.Visible = false;
            ddlDoaodongName.Enabled = false;
            ddlDiaodongDepartment.Enabled = false;
            DataTable importdt = ((DataSet)Session["paper"]).Tables["all"];
            string nameN = ddlDoaodongName.Text;
            string Departmentn = ddlDiaodongDepartment.Text;
            string industry = lbIndustry_diaodong.Text;
            // Output list with 8 columns; 登录名, 电话 and 邮箱 are left empty, the rest are filled per
            // listed staff member.
            DataTable dt = new DataTable();
            dt.TableName = "all";
            dt.Columns.Add("人员编号");
            dt.Columns.Add("密码");
            dt.Columns.Add("姓名");
            dt.Columns.Add("单位类别");
            dt.Columns.Add("单位");
            dt.Columns.Add("登录名");
            dt.Columns.Add("电话");
            dt.Columns.Add("邮箱");
            if (Session["mg"] == null) Response.Redirect("../../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = gzpermissionBLL.selectpermission(mg.mgid, rblProjectA.SelectedValue);//　选择工资项目　权限
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // Explicit-permission branch: any permission row for the mgid and selected project
                // chooses the two-condition test below.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)//服务器限制该工资项目单位范围
                {
                    for (int i = 0; i < importdt.Rows.Count; i++)
                    {
                        if (importdt.Rows[i]["人员编号"].ToString().Trim() != "")
                        {
                            dsinfo = staffBLL.selectstaff_zhengjian(importdt.Rows[i]["人员编号"].ToString());
                            if (dsinfo.strException != null)
                            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                            // Rows[0] is read without a count check; the flow only shows
                            // divDiaodong after viewLoad found every number or btNoStaff_Click
                            // blanked the missing ones. A staff member is listed when the stored
                            // 单位类别 differs from the category captured at upload, or the stored 单位
                            // differs from that row's cell in the chosen unit column.
                            if (dsinfo.ds.Tables[0].Rows[0]["单位类别"].ToString() != industry ||
                               dsinfo.ds.Tables[0].Rows[0]["单位"].ToString() != importdt.Rows[i][Departmentn].ToString())
                            {
                                // The inner scan over rows already added keeps one entry per 人员编号,
                                // taken from its first occurrence in the sheet.
                                bool ischong = false;
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    if (dt.Rows[j]["人员编号"].ToString() == importdt.Rows[i]["人员编号"].ToString())
                                    {
                                        ischong = true; break;
                                    }
                                }
                                if (!ischong)
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["人员编号"] = importdt.Rows[i]["人员编号"].ToString();
                                    // Each listed person gets a new NewPassword value; 单位类别 comes
                                    // from lbIndustry, which viewLoad set to the same text as
                                    // lbIndustry_diaodong.
                                    dr["密码"] = NewPassword();
                                    if (nameN == "无") dr["姓名"] = ""; else dr["姓名"] = importdt.Rows[i][nameN].ToString().Trim();
                                    dr["单位类别"] = lbIndustry.Text;
                                    dr["单位"] = importdt.Rows[i][Departmentn].ToString().Trim();
                                    dt.Rows.Add(dr);
                                }
                            }
                          
                        }

                    }
                }
                else
                {
                    // Without permission rows a third condition also lists anyone whose stored 单位
                    // differs from mgdep, even when category and unit cell both match.
                    for (int i = 0; i < importdt.Rows.Count; i++)
                    {
                        if (importdt.Rows[i]["人员编号"].ToString().Trim() != "")
                        {
                            dsinfo = staffBLL.selectstaff_zhengjian(importdt.Rows[i]["人员编号"].ToString());
                            if (dsinfo.strException != null)
                            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                            if (dsinfo.ds.Tables[0].Rows[0]["单位类别"].ToString() != industry ||
                                dsinfo.ds.Tables[0].Rows[0]["单位"].ToString() != importdt.Rows[i][Departmentn].ToString() ||
                                dsinfo.ds.Tables[0].Rows[0]["单位"].ToString() != mg.mgdep)
                            {
                                bool ischong = false;
                                for (int j = 0; j < dt.Rows.Count; j++)
                                {
                                    if (dt.Rows[j]["人员编号"].ToString() == importdt.Rows[i]["人员编号"].ToString())
                                    {
                                        ischong = true; break;
                                    }
                                }
                                if (!ischong)
                                {
                                    DataRow dr = dt.NewRow();
                                    dr["人员编号"] = importdt.Rows[i]["人员编号"].ToString();
                                    dr["密码"] = NewPassword();
                                    if (nameN == "无") dr["姓名"] = ""; else dr["姓名"] = importdt.Rows[i][nameN].ToString().Trim();
                                    dr["单位类别"] = lbIndustry.Text;
                                    dr["单位"] = importdt.Rows[i][Departmentn].ToString().Trim();
                                    dt.Rows.Add(dr);
                                }
                            }
                        }
                    }
                }
                btDiaodong.Visible = false;
                // When someone is listed, Session["paper"] is replaced by a one-table DataSet
                // holding only this list for btDownDiaodong_Click, and btDiaodongNext stays
                // hidden; when nobody is listed the sheet stays in session and btDiaodongNext
                // leads on to viewLoad2.
                if (dt.Rows.Count > 0)
                {

                    DataSet ds1 = new DataSet(); ds1.Tables.Add(dt);
                    Session["paper"] = ds1;
                    btDiaodongNext.Visible = false;
                    btDownDiaodong.Visible = true;
                }
                else
                {
                    btDiaodongNext.Visible = true;
                    btDownDiaodong.Visible = false;
                }
            }
        }
        else Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中没有单位选项，无法统计调动人员。')</script>");
        
    }
    //选择档案二级表
    private void viewLoad2()//去除人员编号为空的
    {
        // Works on the sheet in Session["paper"] as viewLoad left it, after btNoStaff_Click may
        // have blanked unknown numbers.
        DataSet paper = (DataSet)Session["paper"];
        for (int i = 0; i < paper.Tables[0].Rows.Count; i++)
        {
            // After RemoveAt the next row shifts into slot i, so i-- rechecks that slot; rows
            // blanked by btNoStaff_Click are dropped here too.
            if (paper.Tables["all"].Rows[i]["人员编号"].ToString().Trim() == "")
            {
                paper.Tables[0].Rows.RemoveAt(i);
                i--;
            }
        }
        if (paper.Tables["all"].Rows.Count > 0)
        {
            // The four derived columns are removed so that lbexcel lists only the sheet's own
            // columns; e.g. 人员编号,姓名,基本工资 gives lbexcel "人员编号,基本工资".
            if (paper.Tables[0].Columns.Contains("姓名")) paper.Tables[0].Columns.Remove("姓名");
            if (paper.Tables[0].Columns.Contains("单位类别")) paper.Tables[0].Columns.Remove("单位类别");
            if (paper.Tables[0].Columns.Contains("单位")) paper.Tables[0].Columns.Remove("单位");
            if (paper.Tables[0].Columns.Contains("日期")) paper.Tables[0].Columns.Remove("日期");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < paper.Tables[0].Columns.Count; i++)
                sb.Append("," + paper.Tables[0].Columns[i].ToString());
            lbexcel.Text = sb.ToString().TrimStart(',');
            string[] txt = lbexcel.Text.Trim().Split(',');//设置excel列表
            DataTable dt = paper.Tables["all"].Clone();
            if (paper.Tables["all"].Rows.Count < 10) rowsNum = paper.Tables["all"].Rows.Count;
            for (int i = 0; i < rowsNum; i++)
            {
                DataRow dr = dt.NewRow();
                for (int j = 0; j < paper.Tables["all"].Columns.Count; j++)
                    dr[j] = paper.Tables["all"].Rows[i][j].ToString();
                dt.Rows.Add(dr);

            }
            GridView1.DataSource = dt;
            GridView1.DataBind();//显示excel数据前10个

            // The four columns are added back empty only after the preview is bound, so the
            // preview shows only the sheet's own columns.
            paper.Tables["all"].Columns.Add("姓名");
            paper.Tables["all"].Columns.Add("单位类别");
            paper.Tables["all"].Columns.Add("单位");
            paper.Tables["all"].Columns.Add("日期");

            

            divloadf.Visible = false;
            divloadt.Visible = false;
            string[] sqlFiled = lbsql.Text.Trim().Split(',');//sql字段　sqlFiled

            // For each non-blank number with a staff record, 姓名, 单位类别 and 单位 come from that record
            // and 日期 from date1; rows without a record keep these columns empty.
            for (int i = 0; i < paper.Tables["all"].Rows.Count; i++)
            {
                if (paper.Tables["all"].Rows[i]["人员编号"].ToString().Trim() != "")
                {
                    dsinfo = staffBLL.selectstaff_zhengjian(paper.Tables["all"].Rows[i]["人员编号"].ToString());
                    if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        paper.Tables["all"].Rows[i]["姓名"] = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                        paper.Tables["all"].Rows[i]["单位类别"] = dsinfo.ds.Tables[0].Rows[0]["单位类别"].ToString();
                        paper.Tables["all"].Rows[i]["单位"] = dsinfo.ds.Tables[0].Rows[0]["单位"].ToString();
                        paper.Tables["all"].Rows[i]["日期"] = date1.Text.Trim();
                    }
                }
            }

            // Direct import needs equal counts and every sheet name present among the expected
            // fields, in any order; e.g. lbsql "人员编号,基本工资,奖金" against lbexcel "人员编号,奖金,基本工资" gives
            // 3 = 3 with all found, so divloadt shows. An extra or differently named column shows
            // divloadf instead.
            if (sqlFiled.Count() == txt.Count())
            {
                divloadf.Visible = false;
                divloadt.Visible = true;
                for (int i = 0; i < txt.Count(); i++)
                {
                    if (!sqlFiled.Contains(txt[i]))
                    {
                        divloadf.Visible = true;
                        divloadt.Visible = false;
                        break;
                    }
                }
            }
            else
            {
                divloadf.Visible = true;
                divloadt.Visible = false;
            }
            if (divloadf.Visible)
            {
                // One mapping row per expected field; GridView2_RowDataBound fills each row's
                // dropdown with the sheet's columns.
                GridView2.DataSource = lbsql.Text.Split(',');
                GridView2.DataBind();//工资项目人员 与excel　进行对比　选择excel中名称
            }
            lbRowsNum1.Text = "EXCEL文件中共有 " + paper.Tables["all"].Rows.Count + " 行数据。";
            // The sheet with filled columns goes back into the session for loadin or
            // btLoadf2_Click.
            Session["paper"] = paper;

        }
        else Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导入数据中不存在有效数据。')</script>");

    }
    //选择文件
    protected void btLoad1_Click(object sender, EventArgs e)
    {
        // Step panels from an earlier file are hidden before viewLoad decides which one to show.
        divViewStaff1.Visible = false;
        divloadf.Visible = false;
        divloadt.Visible = false;
        viewLoad();
        // This alert uses the same type and empty key as viewLoad's alerts, so when viewLoad
        // already registered one in this request, this one is not sent.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次导入工资日期为：" + HttpUtility.JavaScriptStringEncode(date1.Text) + "')</script>");
        
    }
    
    //excel列表选择下拉列表
    protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Holds the sheet column names from lbexcel, despite the variable name.
            string[] sqlFiled = lbexcel.Text.Split(',');//excel　字段集合
            DropDownList ddl1 = (DropDownList)e.Row.FindControl("ddl1");
            ddl1.DataSource = sqlFiled;
            ddl1.DataBind();
            ddl1.Items.Add("无数据");
            // The second control of the first cell is taken as the label with the expected field
            // name; a sheet column with the same name is preselected, otherwise the dropdown stays
            // on its first item and turns red.
            Label lb = (Label)e.Row.Cells[0].Controls[1];
            //在控件里显示记录　第0行　第ｂ列；
            if (ddl1.Items.FindByText(lb.Text.Trim()) != null) ddl1.Text = lb.Text.Trim();
            else
                ddl1.Attributes.Add("style", "color :Red ");
        }
    }
    //表一行颜色变色
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The previous background is saved in the page-global script variable c on mouseover
            // and restored from it on mouseout.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            //当鼠标离开的时候 
            //还原背景颜色 
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
    }
    //导出excel　文件
    protected void btExcel_Click(object sender, EventArgs e)
    {
        // The stored result set is taken and removed from the session, so each set of rejected
        // rows is exported once.
        DataSet ds1 = (DataSet)Session["paper"];
        Session.Remove("paper");
        string path = lspub.filemappath() + "temp";
        if (!Directory.Exists(path))//判断是否有Excel临时文件夹没有则生成一个新的
        {
            Directory.CreateDirectory(path);
        }
        // File name is a yyyyMMddHHmmss timestamp plus a random number from 0 to 9998, which makes
        // clashes between exports in the same second unlikely.
        string fileName2 = path + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";
        try
        {
            trinfo = xlsBLL.Write_excel(ds1, fileName2);
            if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            // The whole file is read into a buffer of fs.Length bytes; Response.End ends the
            // request by raising ThreadAbortException, so disposal of the stream comes from the
            // using block.
            using (FileStream fs = new FileStream(fileName2, FileMode.OpenOrCreate))
            {
                Response.Clear();
                Response.Buffer = true;
                Response.Charset = "GB2312";
                // UrlEncode with UTF-8 puts the Chinese download name into the header.
                Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("错误工资数据列表", System.Text.Encoding.UTF8) + ".xls");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.ContentType = "application/ms-excel";
                byte[] buff = new byte[fs.Length];
                fs.Read(buff, 0, (int)fs.Length);
                Response.BinaryWrite(buff);
                Response.Flush();
                Response.End();
                fs.Close();
                fs.Dispose();
            }
        }
        catch { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>"); }
    }
    ////工资样表设置导出excel
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["mg"] == null) Response.Redirect("../../default.aspx");
        mg = (GARTATRO.Model.mg)Session["mg"];
        // Same field lookup as viewSQLField, for the selected project and unit category.
        dsinfo = projectB_BLL.selectFieldAndDepartment(rblProjectA.Text, ddlIndustry.Text);
        if (dsinfo.strException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
        }
        else
        {
            // With linked fields a template is generated for them; with none the browser is sent
            // to the static gongzi.xls.
            if (dsinfo.ds.Tables[0].Rows.Count>0)
            {
                string path = lspub.filemappath() + "temp";
                if (!Directory.Exists(path))//判断是否有Excel临时文件夹没有则生成一个新的
                {
                     Directory.CreateDirectory(path);
                }
                string fileName2 = path+"\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";
                xlsBLL.Write_xls_wageexample(dsinfo.ds, fileName2,ddlIndustry.Text);
                using (FileStream fs = new FileStream(fileName2, FileMode.OpenOrCreate))
                {
                    System.Web.HttpContext.Current.Response.Clear();
                    System.Web.HttpContext.Current.Response.Buffer = true;
                    System.Web.HttpContext.Current.Response.Charset = "GB2312";
                    // The download name joins the unit category, the project name and a fixed
                    // suffix.
                    System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(ddlIndustry.Text + rblProjectA.Text + "数据导入样表", System.Text.Encoding.UTF8) + ".xls");
                    System.Web.HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    System.Web.HttpContext.Current.Response.ContentType = "application/ms-excel";
                    byte[] buff = new byte[fs.Length];
                    fs.Read(buff, 0, (int)fs.Length);
                    Response.BinaryWrite(buff);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            else Response.Redirect("../../share/gongzi.xls");//下载指定单位工资模板　 
        }
    }
    //录入excel文件
    protected void btLoadt_Click(object sender, EventArgs e)
    {       
        loadin();
    }
    //上传函数
    private void loadin()
    {
        // Uploads the whole Session["paper"] set, which viewLoad2 left with filled columns;
        // reached from btLoadt_Click or from btLoadf1_Click once the fields match.
        DataSet ds1 = (DataSet)Session["paper"];//导入的数据 datatable.
        dsinfo = wageBLL.upload(ds1, ddlIndustry.Text, rblProjectA.Text);
        // On failure the session copy is dropped, so the sheet has to be uploaded again.
        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); Session.Remove("paper"); }
        else
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            // Tables[0] of the returned set holds rejected rows; they are shown and stored back in
            // Session["paper"] for btExcel_Click.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.ds;  //检索要求的数据保存在DataSet　
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.ds;
            }
            else
            {
                lbRowsNum1.Text = "";
            }


        }
    }
    //excel字段设置确定
    protected void btLoadf1_Click(object sender, EventArgs e)
    {

        if (Session["mg"] == null) Response.Redirect("../../default.aspx");
        mg = (GARTATRO.Model.mg)Session["mg"];
        // Permission is checked again; with no permission rows the session copy is dropped and
        // nothing is changed.
        dsinfo = gzpermissionBLL.selectpermission(mg.mgid, rblProjectA.SelectedValue);//　选择工资项目　权限
        if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
        else
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有更新工资项目的权限。')</script>");
                Session.Remove("paper");
            }
            else//获取人员信息　查　大小写无法区分　配合　返回的相等
            {
                string[] sqlFiled = lbexcel.Text.Split(',');//excel　字段集合　
                //字段名称服务器判断
                dsinfo = projectB_BLL.selectFieldList(rblProjectA.Text);
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
                string sqlfield = "";
                StringBuilder sb = new StringBuilder();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        sb.Append(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString() + ",");
                    }
                }
                sqlfield = sb.ToString().TrimEnd(',');

                string[] sqlFiled2 = sqlfield.Split(',');

                for (int i = 0; i < sqlFiled.Count(); i++)
                {
                    // Each sheet column name must be 2 to 24 characters long; e.g. "奖金" passes and
                    // "A" stops the method, although fields added earlier in this loop stay added.
                    if (sqlFiled[i].ToString().Length > 1 && sqlFiled[i].ToString().Length < 25)
                    {
                        if (sqlFiled[i].ToString() != "人员编号")
                        {
                            if (!sqlFiled2.Contains(sqlFiled[i].ToString()))
                            {
                                // An unknown name is added to the project with insField, and
                                // upField runs after each addition.
                                trinfo = projectB_BLL.insField(rblProjectA.Text.Trim(), sqlFiled[i].ToString());
                                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                                trinfo = projectB_BLL.upField();
                                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

                            }
                        }
                    }
                    else { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('字段" + HttpUtility.JavaScriptStringEncode(sqlFiled[i].ToString()) + "字数请控制在2-25之间。')</script>"); return; }

                }
                //清除关联　所有字段为０
                trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text, ddlIndustry.Text, "0");
                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                // Links are set by position: the name at index i gets i + 1, so for lbexcel
                // "人员编号,奖金,补贴", 奖金 gets 2 and 补贴 gets 3; 人员编号 is never linked.
                for (int i = 0; i < sqlFiled.Count(); i++)
                {
                    if (sqlFiled[i].ToString() != "人员编号")
                    {
                        trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text.Trim(), sqlFiled[i].ToString(), ddlIndustry.Text.Trim(), (i + 1).ToString());

                        if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

                    }
                }
                trinfo = projectB_BLL.upField();
                // viewSQLField rebuilds lbsql from the new links, then the same
                // count-and-containment test as viewLoad2 decides whether loadin runs; alert 1
                // means a name is missing, alert 2 means the counts differ.
                viewSQLField();
                //显示字段　检查是否一致
                string[] sqlfield1 = lbsql.Text.Trim().Split(',');//人员编号，字段集合
                string[] excelfield1 = lbexcel.Text.Trim().Split(',');
                bool ischeck = true;
                if (sqlfield1.Count() == excelfield1.Count())
                {
                    for (int i = 0; i < excelfield1.Count(); i++)
                    {
                        if (!sqlfield1.Contains(excelfield1[i]))
                        {
                            ischeck = false;
                            break;
                        }

                    }
                    if (ischeck) loadin(); else Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新项目异常，请重试1。')</script>");
                }
                else
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新项目异常，请重试2。')</script>"); }


            }

    }
    //excel字段确定　重构表
    protected void btLoadf2_Click(object sender, EventArgs e)
    {
        //选择下拉列表　下拉中必不能出现重复的项
        DropDownList ddl1;
        StringBuilder sbtxt = new StringBuilder();
        StringBuilder sbfield = new StringBuilder();
        // Grid rows are read in order: each label holds an expected field from lbsql and each
        // dropdown the chosen sheet column or "无数据"; e.g. labels 人员编号,基本工资,奖金 with choices
        // 人员编号,工资,无数据.
        for (int i = 0; i < GridView2.Rows.Count; i++)
        {
            ddl1 = (DropDownList)GridView2.Rows[i].Cells[1].FindControl("ddl1");
            Label lb = (Label)GridView2.Rows[i].Cells[0].Controls[1];
            //在控件里显示记录　第0行　第ｂ列；
            sbtxt.Append("," + ddl1.Text);
            sbfield.Append("," + lb.Text);

        }
        // Both labels are overwritten with the mapping as submitted, in matching positions.
        lbsql.Text = sbfield.ToString().TrimStart(',');//保存触发前　表头
        lbexcel.Text = sbtxt.ToString().TrimStart(',');//保存触发前　表头
        string[] text = sbtxt.ToString().TrimStart(',').Split(',');//保存提交后　数据字段名
        string[] text2 = sbfield.ToString().TrimStart(',').Split(',');//保存提交后　数据字段名

        DataSet ds1 = (DataSet)Session["paper"];
        // Each real choice is compared with every later one; a sheet column chosen twice raises an
        // alert and stops before the table is changed, while several "无数据" choices are allowed.
        for (int i = 0; i < (text.Length - 1); i++)
        {
            if (text[i] != "无数据")
            {
                for (int j = i + 1; j < text.Length; j++)
                {
                    if (text[i] == text[j])
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(text[i]) + "有重复。')</script>");
                        return;
                    }
                }
            }
        }
        //更改列名
        for (int i = 0; i < text.Length; i++)
        {
            // Each chosen column is first renamed to a temporary lscol name, and each "无数据" gets a
            // new empty column under one; renaming straight to field names could clash with
            // another sheet column, e.g. when 基本工资 and 奖金 are mapped to each other.
            Random ran1 = new Random();
            // If "lscol" plus the index already exists, a number from 10 to 10009 is appended
            // until the name is free; e.g. draws 456 and 7 give 457 * 10 + 7 = 4577 and
            // "lscol04577".
            string excol1 = "lscol" + i.ToString();
            //检索　可能重置名字有重复的问题
            while (ds1.Tables["all"].Columns.Contains(excol1))
                excol1 += ((ran1.Next(1000) + 1) * 10 + ran1.Next(10)).ToString();
            if (text[i] != "无数据")
                ds1.Tables["all"].Columns[text[i]].ColumnName = excol1;
            else
                ds1.Tables["all"].Columns.Add(excol1);
            // From here on text holds the temporary names, in the same positions as text2.
            text[i] = excol1;
        }
        //删除没有匹配的项
        for (int i = 0; i < ds1.Tables["all"].Columns.Count; i++)
        {
            // Removing a column shifts the next one into slot i, so i-- rechecks it; unchosen
            // sheet columns such as a notes column are dropped, while the temporary columns and
            // the four filled columns stay.
            if (!text.Contains(ds1.Tables["all"].Columns[i].ColumnName) && ds1.Tables["all"].Columns[i].ColumnName != "人员编号" &&
                ds1.Tables["all"].Columns[i].ColumnName != "姓名" && ds1.Tables["all"].Columns[i].ColumnName != "单位类别" &&
                ds1.Tables["all"].Columns[i].ColumnName != "单位" && ds1.Tables["all"].Columns[i].ColumnName != "日期")
            {
                ds1.Tables["all"].Columns.Remove(ds1.Tables["all"].Columns[i].ColumnName);
                i--;
            }
        }
        //更改列名为数据库的值
        for (int i = 0; i < text2.Length; i++)
        {
            // Each temporary column takes the expected field name from its label, so the table
            // ends with lbsql's fields plus 姓名, 单位类别, 单位 and 日期.
            if (text2[i] != text[i])
                ds1.Tables["all"].Columns[text[i]].ColumnName = text2[i];
        }
        // This upload also passes the mapped field list from lbsql.
        dsinfo = wageBLL.upload(ds1, ddlIndustry.Text,rblProjectA.Text, lbsql.Text);
        if (dsinfo.strException != null) 
        { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
        Session.Remove("paper");
        }
        else
        {
            // After a successful upload date1 is cleared, so the next import needs a new date.
            date1.Text = "";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            // Rejected rows are read from the "all" table of the result and kept in the session
            // for btExcel_Click.
            if (dsinfo.ds.Tables["all"].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables["all"].Rows.Count + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.ds;  //检索要求的数据保存在DataSet　
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.ds;
            }
            else
                lbRowsNum1.Text = "";

        }
    }
    //工资项目改变后　更新单位　字段　检查 及显示样例inport(selecteIndexChange)
    protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing project refreshes lbsql for the current unit category and clears the preview
        // and the error export; Session["paper"] is left as it was.
        viewSQLField();
        GridView1.DataSource = null; GridView1.DataBind();
        lbRowsNum1.Text = "";
        btExcel.Visible = false;
    }

    protected void btAddStaff_Click(object sender, EventArgs e)
    {
        // Leads to divViewStaff2, where the name and unit columns for the new-staff export are
        // chosen.
        divViewStaff1.Visible = false;
        divViewStaff2.Visible = true;
    }
    protected void btNoStaff_Click(object sender, EventArgs e)
    {
        divViewStaff1.Visible = false;
        DataSet ds1 = (DataSet)Session["paper"];
        // Numbers with no staff record are blanked in the session sheet, so viewLoad2 later drops
        // those rows; then the movement step is shown.
        for (int j = 0; j < ds1.Tables["all"].Rows.Count; j++)//统计人员不存在情况
        {
           if (ds1.Tables["all"].Rows[j]["人员编号"].ToString().Trim() != "")
           {
               dsinfo = staffBLL.selectstaff_zhengjian(ds1.Tables["all"].Rows[j]["人员编号"].ToString());
               if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
               if (dsinfo.ds.Tables[0].Rows.Count == 0) ds1.Tables["all"].Rows[j]["人员编号"] = "";
           }
        }
        divDiaodong.Visible = true;
        btNoDoaodong.Visible = true;
        btDiaodong.Visible = true;
        ddlDoaodongName.Enabled = true;
        ddlDiaodongDepartment.Enabled = true;
    }


    /// <summary>
    /// 导出工资中无效人员　excel数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btStaffNext_Click(object sender, EventArgs e)
    {
        divViewStaff2.Visible = false;
        DataTable importdt = ((DataSet)Session["paper"]).Tables["all"];
        DataTable dt = new DataTable();
        dt.TableName = "all";
        dt.Columns.Add("人员编号");
        dt.Columns.Add("密码");
        dt.Columns.Add("姓名");
        dt.Columns.Add("单位类别");
        dt.Columns.Add("单位");
        dt.Columns.Add("登录名");
        dt.Columns.Add("电话");
        dt.Columns.Add("邮箱");
        // All staff ids are loaded once, and each sheet row is tested against them by its trimmed
        // 人员编号.
        dsinfo = staffBLL.selectstaffid();
        if (dsinfo.strException != null)
        { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); }
        else
        {
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] staffidtxt = new string[dsinfo.ds.Tables[0].Rows.Count];
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) staffidtxt[i] = dsinfo.ds.Tables[0].Rows[i][0].ToString();

                for (int i = 0; i < importdt.Rows.Count; i++)
                {
                    if (importdt.Rows[i]["人员编号"].ToString().Trim() != "")
                    {
                        if (!staffidtxt.Contains(importdt.Rows[i]["人员编号"].ToString().Trim()))
                        {
                            bool ischong = false;
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                if (dt.Rows[j]["人员编号"].ToString() == importdt.Rows[i]["人员编号"].ToString())
                                {
                                    ischong = true; break;
                                }
                            }
                            if (!ischong)
                            {
                                DataRow dr = dt.NewRow();
                                dr["人员编号"] = importdt.Rows[i]["人员编号"].ToString();
                                dr["密码"] = NewPassword();
                                // Name and unit come from the columns chosen in ddlName and
                                // ddlDepartment; "无" leaves them empty.
                                if (ddlName.Text == "无") dr["姓名"] = ""; else dr["姓名"] = importdt.Rows[i][ddlName.Text].ToString().Trim();
                                dr["单位类别"] = lbIndustry.Text;
                                if (ddlDepartment.Text == "无") dr["单位"] = ""; else dr["单位"] = importdt.Rows[i][ddlDepartment.Text].ToString().Trim();
                                dt.Rows.Add(dr);
                            }
                        }

                    }
                }
            }
            else
            {
                // With no staff ids at all, every non-blank number is listed once.
                for (int i = 0; i < importdt.Rows.Count; i++)
                {
                    if (importdt.Rows[i]["人员编号"].ToString().Trim() != "")
                    {
                        bool ischong = false;
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            if (dt.Rows[j]["人员编号"].ToString() == importdt.Rows[i]["人员编号"].ToString())
                            {
                                ischong = true; break;
                            }
                        }
                        if (!ischong)
                        {
                            DataRow dr = dt.NewRow();
                            dr["人员编号"] = importdt.Rows[i]["人员编号"].ToString();
                            dr["密码"] = NewPassword();
                            if (ddlName.Text == "无") dr["姓名"] = ""; else dr["姓名"] = importdt.Rows[i][ddlName.Text].ToString().Trim();
                            dr["单位类别"] = lbIndustry.Text;
                            if (ddlDepartment.Text == "无") dr["单位"] = ""; else dr["单位"] = importdt.Rows[i][ddlDepartment.Text].ToString().Trim();
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
            DataSet ds1 = new DataSet(); ds1.Tables.Add(dt);
            string path = lspub.filemappath() + "temp";
            if (!Directory.Exists(path))//判断是否有Excel临时文件夹没有则生成一个新的
            {
                Directory.CreateDirectory(path);
            }
            // The list is written to a temp .xls named by timestamp and a random number and sent
            // as "新人员列表"; Session["paper"] is not changed, so the sheet stays available.
            string fileName2 = path + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls"; ;
            try
            {
                trinfo = xlsBLL.Write_excel(ds1, fileName2);
                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                using (FileStream fs = new FileStream(fileName2, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("新人员列表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    byte[] buff = new byte[fs.Length];
                    fs.Read(buff, 0, (int)fs.Length);
                    Response.BinaryWrite(buff);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>"); }
        }
    }

    /// <summary>
    /// 调动人员统计
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btDownDiaodong_Click(object sender, EventArgs e)
    {
        divViewStaff2.Visible = false;
        // Exports the list that checkDiaodong stored in Session["paper"]; the session entry is
        // kept after the download.
        DataSet ds1 = (DataSet)Session["paper"];
        string path = lspub.filemappath() + "temp";
        if (!Directory.Exists(path))//判断是否有Excel临时文件夹没有则生成一个新的
        {
            Directory.CreateDirectory(path);
        }
        string fileName2 = path + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls"; ;
        try
        {
            trinfo = xlsBLL.Write_excel(ds1, fileName2);
            if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
            using (FileStream fs = new FileStream(fileName2, FileMode.OpenOrCreate))
            {
                Response.Clear();
                Response.Buffer = true;
                Response.Charset = "GB2312";
                Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("人员变动列表", System.Text.Encoding.UTF8) + ".xls");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.ContentType = "application/ms-excel";
                byte[] buff = new byte[fs.Length];
                fs.Read(buff, 0, (int)fs.Length);
                Response.BinaryWrite(buff);
                Response.Flush();
                Response.End();
                fs.Close();
                fs.Dispose();
            }
        }
        catch { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>"); }
    }
    protected void btDiaodong_Click(object sender, EventArgs e)
    {
        // Lists staff whose category or unit differs and switches the buttons to either the
        // download or the next step.
        checkDiaodong();
    }
    protected void btDiaodongNext_Click(object sender, EventArgs e)
    {
        // Both this handler and btNoDoaodong_Click end the movement step and go on to viewLoad2
        // with the sheet still in session; this button is only shown when checkDiaodong listed
        // nobody.
        divDiaodong.Visible = false;
        viewLoad2();
    }
    protected void btNoDoaodong_Click(object sender, EventArgs e)
    {
        // Skips the movement check; it is hidden once checkDiaodong has run, so the sheet it
        // passes on is the one from viewLoad.
        divDiaodong.Visible = false;
        viewLoad2();
    }
}
}
