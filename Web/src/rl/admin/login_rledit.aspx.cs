/*
 * Serves an administrators' staff-records page with two panels: a searchable list in tableList and
 * a tabbed editor in table_edit. Page_Load turns away users who have no session or lack both
 * administrator roles, then on first load fills the department and employment-status filters that
 * viewList uses. Choosing Edit on a list row loads that record's key into A1 through viewjiben,
 * and every later tab, save, assessment, work-history and extra-field action reads A1.Text to know
 * which record it works on. Save handlers upload optional attachments, turn dropdown or free-text
 * choices into dictionary ids, call one business-layer update and then reload the tab. Stored
 * attachment names travel between requests in the ImageButton's AlternateText and the LinkButtons'
 * ToolTip.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Text;
using System.IO;


using GARTATRO.Model;
using RL.BLL;

namespace Web.rl.admin
{
/// <summary>
/// Code-behind whose control fields are matched to the markup by ID. The seven tab tables below are
/// shown one at a time: every view method and tab handler sets one of them visible and the other
/// six hidden.
/// </summary>
public class login_rledit : System.Web.UI.Page
{
  protected HtmlHead Head1;
  protected HtmlForm form1;
  protected HtmlTable tableList;
  protected DropDownList ddlZaizhi;
  protected DropDownList ddlDepartment;
  protected TextBox tbStaff;
  protected Button btQuery1;
  protected Label lbRowscountview;
  protected RegularExpressionValidator RegularExpressionValidator6;
  protected GridView GridView1;
  protected HtmlTable table_edit;
  protected LinkButton lbtjiben;
  protected LinkButton lbtxueli;
  protected LinkButton lbtgongzuo;
  protected LinkButton lbtzhicheng;
  protected LinkButton lbtkaohe;
  protected LinkButton linkjianli;
  protected LinkButton linkqita;
  protected LinkButton linkback;
  protected HtmlTable tablejiben;
  /// <summary>
  /// Holds the key of the record being edited. viewjiben copies it from the record, and every other
  /// tab and save handler passes A1.Text to the business layer, so those handlers only make sense
  /// after viewjiben has set it.
  /// </summary>
  protected Label A1;
  /// <summary>
  /// Its AlternateText doubles as the stored photo file name between requests. viewjiben writes it,
  /// btsavejiben reads it as the old name, and imgBt_Click builds the large-image path from it.
  /// </summary>
  protected ImageButton imgBt;
  protected FileUpload FileUpload1;
  protected TextBox A2;
  protected TextBox A3;
  protected RegularExpressionValidator RegularExpressionValidator7;
  protected FileUpload upA3A;
  /// <summary>
  /// Each pica* LinkButton keeps the stored attachment name in ToolTip, and its ID must equal its
  /// upload folder under rl, because lbt_Click rebuilds the file path from the ID.
  /// </summary>
  protected LinkButton pica3a;
  protected FileUpload upA3B;
  protected LinkButton pica3b;
  protected DropDownList ddlA4;
  protected TextBox A4;
  protected DropDownList ddlA5;
  protected DropDownList ddlA6;
  protected TextBox A6;
  protected TextBox A7;
  protected TextBox A8;
  protected RegularExpressionValidator RegularExpressionValidator20;
  protected DropDownList ddlA9;
  protected TextBox A9;
  protected DropDownList ddlA10;
  protected TextBox A10;
  protected DropDownList ddlA11;
  protected TextBox A11;
  protected DropDownList ddlA12;
  protected TextBox A12;
  protected DropDownList ddlA13;
  protected TextBox A13;
  protected DropDownList ddlA14;
  protected TextBox A14;
  protected TextBox A15;
  protected TextBox A16;
  protected RegularExpressionValidator RegularExpressionValidator3;
  protected TextBox A18;
  protected RegularExpressionValidator RegularExpressionValidator4;
  protected TextBox A19;
  protected RegularExpressionValidator RegularExpressionValidator5;
  protected Button btsavejiben;
  protected HtmlTable tablexueli;
  protected DropDownList ddlA20;
  protected TextBox A20_t;
  protected TextBox A21;
  protected TextBox A22;
  protected TextBox A23;
  protected RegularExpressionValidator RegularExpressionValidator9;
  protected FileUpload upA20;
  protected LinkButton pica20;
  protected TextBox A24;
  protected DropDownList ddlA25;
  protected TextBox A25_t;
  protected TextBox A26;
  protected TextBox A27;
  protected TextBox A28;
  protected RegularExpressionValidator RegularExpressionValidator8;
  protected FileUpload upA25;
  protected LinkButton pica25;
  protected Button btsavexueli;
  protected HtmlTable tablegongzuo;
  protected TextBox A29;
  protected RegularExpressionValidator RegularExpressionValidator10;
  protected TextBox A30;
  protected TextBox A31;
  protected RegularExpressionValidator RegularExpressionValidator11;
  protected DropDownList ddlA32;
  protected TextBox A32;
  protected DropDownList ddlA33;
  protected TextBox A33;
  protected DropDownList ddlA34;
  protected TextBox A34;
  protected DropDownList ddlA35;
  protected TextBox A35_t;
  protected TextBox A36;
  protected TextBox A38;
  protected TextBox A37;
  protected RegularExpressionValidator RegularExpressionValidator12;
  protected FileUpload upA35;
  protected LinkButton pica35;
  protected DropDownList ddlA39;
  protected TextBox A39;
  protected TextBox A41;
  protected TextBox A40;
  protected RegularExpressionValidator RegularExpressionValidator15;
  protected DropDownList ddlA42;
  protected TextBox A42;
  protected TextBox A43;
  protected RegularExpressionValidator RegularExpressionValidator13;
  protected DropDownList ddlA44;
  protected TextBox A44;
  protected TextBox A46;
  protected TextBox A45;
  protected RegularExpressionValidator RegularExpressionValidator14;
  protected Button btsavegongzuo;
  protected HtmlTable tablezhicheng;
  protected DropDownList ddlA47;
  protected TextBox A47_t;
  protected DropDownList ddlA48;
  protected TextBox A48;
  protected TextBox A49;
  protected RegularExpressionValidator RegularExpressionValidator19;
  protected DropDownList ddlA50;
  protected TextBox A50;
  protected TextBox A51;
  protected RegularExpressionValidator RegularExpressionValidator16;
  protected FileUpload upA47;
  protected LinkButton pica47;
  protected DropDownList ddlA52;
  protected TextBox A52_t;
  protected DropDownList ddlA53;
  protected TextBox A53;
  protected FileUpload upA52;
  protected LinkButton pica52;
  protected DropDownList ddlA54;
  protected TextBox A54_t;
  protected TextBox A55;
  protected RegularExpressionValidator RegularExpressionValidator17;
  protected DropDownList ddlA56;
  protected TextBox A56;
  protected TextBox A57;
  protected RegularExpressionValidator RegularExpressionValidator18;
  protected FileUpload upA54;
  protected LinkButton pica54;
  protected Button btsavezhicheng;
  protected HtmlTable tablekaohe;
  protected GridView gvAssess;
  protected DropDownList ddlAssessyears;
  protected DropDownList ddlasse;
  protected Button btAssess;
  protected HtmlTable tablejianli;
  protected GridView gvjianli;
  protected TextBox tbDateStar;
  protected RequiredFieldValidator RequiredFieldValidator1;
  protected RegularExpressionValidator RegularExpressionValidator1;
  protected TextBox tbDateEnd;
  protected RegularExpressionValidator RegularExpressionValidator2;
  protected TextBox tbWorkplace;
  protected TextBox tbPost;
  protected TextBox tbRemark;
  protected Button btjianli;
  protected HtmlTable tbOtherinfo;
  protected DetailsView dvOtherinfo;
  /// <summary>
  /// Carries the '|'-joined column names from viewqita to dvOtherinfo_ItemUpdating across the
  /// postback, so the saved values can be paired with their columns.
  /// </summary>
  protected Label lbColumns;
  protected HtmlTableCell allowpage;

  /// <summary>
  /// Upload helper. Its upload methods return the four-element string array that is kept in arr.
  /// </summary>
  ls_class ls_class = new ls_class();
  /// <summary>
  /// Shared query result holder that every query reassigns. Each method reads ds and strException
  /// right after its own call, before a later call replaces them.
  /// </summary>
  GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
  /// <summary>
  /// Shared result of inserts, updates and deletes: strException holds an error message and
  /// rowscount the number of rows touched, which the save handlers test before showing the success
  /// alert.
  /// </summary>
  GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
  /// <summary>
  /// Business-layer objects for the main record, assessments and extra fields. They are created
  /// fresh for each request along with the page.
  /// </summary>
  RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
  RL.BLL.RL_Assess rl_assessBLL = new RL.BLL.RL_Assess();
  RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();

  /// <summary>
  /// Replaced on every request by the object in Session["mg"]; its mgrank text decides whether the
  /// page may be used.
  /// </summary>
  GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
  RL.BLL.RL_Workexperience rl_workexperienceBLL = new RL.BLL.RL_Workexperience();

  lspublic lspub = new lspublic();
  /// <summary>
  /// Upload result buffer. The code treats arr[0] == "OK" as success, arr[1] as the stored file
  /// name and arr[3] as the error text, and each upload overwrites the whole array.
  /// </summary>
  string[] arr = new string[] {"", "", "", "" };


  /// <summary>
  /// Runs the access checks on every request, postbacks included, before any control event handler
  /// of the page runs.
  /// </summary>
  protected void Page_Load(object sender, EventArgs e)
  {
    // Response.Redirect with one argument ends the response, so the cast below is never reached
    // without a session object.
    if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
    mg = (GARTATRO.Model.mg)Session["mg"];
    // Access needs the rank text to contain either the super-administrator or the HR-administrator
    // role name. A rank with neither gets an alert, and the parent frame is sent to the admin main
    // page.
    if (mg.mgrank.Contains("超级管理员") == false & mg.mgrank.Contains("人力资源管理员") == false)
    {
      Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
      // Response.End stops processing here, so no postback event of this page runs for a user
      // without a matching role.
      Response.End();
      return;
    }

    // First load only. On later postbacks the filter lists and their selections come back from
    // view state, and rebinding them here would reset the user's choices.
    if (!IsPostBack == true)
    {
      //权限验证

      ddlDepartment.Items.Clear();
      // Departments come from the A4 dictionary, with the id as the item value.
      dsinfo = rl_listBLL.select_FieldName("A4", "0");
      ddlDepartment.DataSource = dsinfo.ds.Tables[0];
      ddlDepartment.DataTextField = "fielditems";
      ddlDepartment.DataValueField = "id";
      ddlDepartment.DataBind();
      // Items.Add with a string makes "所有" both text and value, and that string is what selectList
      // receives when no department is chosen. It is added after DataBind, which clears the list
      // first.
      ddlDepartment.Items.Add("所有");

      viewField_zaizhi();
    }

  }


  /// <summary>
  /// Fills the employment-status filter from the A34 dictionary, the same dictionary the work tab
  /// edits, and appends an "all" item whose value is "0" instead of the text used by the department
  /// filter.
  /// </summary>
  private void viewField_zaizhi()
  {
    dsinfo = rl_listBLL.select_FieldName("A34", "0");
    // On a query error the alert is registered and the list is left unbound, without the "all"
    // item.
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    // Bound to the DataSet itself; with no DataMember the list reads the first table.
    ddlZaizhi.DataSource = dsinfo.ds;
    ddlZaizhi.DataTextField = "fielditems";
    ddlZaizhi.DataValueField = "id";
    ddlZaizhi.DataBind();

    ListItem lstTem4 = new ListItem();
    lstTem4.Text = "所有";
    lstTem4.Value = "0";
    ddlZaizhi.Items.Add(lstTem4);
  }

  /// <summary>
  /// Searches with the trimmed staff text plus the two filter values, then shows the row count
  /// before binding the grid.
  /// </summary>
  private void viewList()
  {

    dsinfo = rl_listBLL.selectList(tbStaff.Text.Trim(), ddlDepartment.SelectedValue, ddlZaizhi.SelectedValue);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    // Example: three matching rows show "共查到 3 行数据。".
    lbRowscountview.Text = "共查到 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行数据。";
    GridView1.DataSource = dsinfo.ds;
    GridView1.DataBind();

  }


  /// <summary>
  /// 基本信息
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  protected void lbtjiben_Click(object sender, EventArgs e)
  {
    // Reloads the basic tab from the stored record, which discards unsaved edits on it. A1.Text is
    // the record key set when the row was chosen.
    viewjiben(A1.Text);
  }

  /// <summary>
  /// Tab handlers for education, work and qualifications reload their tab from the store, keyed by
  /// A1.Text.
  /// </summary>
  protected void lbtxueli_Click(object sender, EventArgs e)
  {
    viewxueli();
  }

  protected void lbtgongzuo_Click(object sender, EventArgs e)
  {
    viewgongzuo();
  }
  protected void lbtzhicheng_Click(object sender, EventArgs e)
  {
    viewzhicheng();
  }

  /// <summary>
  /// Saves the basic tab in a fixed order: the optional photo upload and two attachment uploads,
  /// then dictionary lookups for the coded fields, then one update_jiben call, then a reload of the
  /// tab when rows were affected.
  /// </summary>
  protected void btsavejiben_Click(object sender, EventArgs e)
  {
    // The current stored names come from the controls that viewjiben filled. They are kept unless
    // a new upload replaces them.
    string pic = imgBt.AlternateText;
    string strC3 = pica3a.ToolTip;
    string strC4 = pica3b.ToolTip;
    //上传照片
    if (!String.IsNullOrWhiteSpace(FileUpload1.FileName))
    {
      // Photos use their own upload method and folder. The record key is passed along with the
      // control.
      arr = ls_class.uploadpic_rl_photo("rl\\pic", FileUpload1, A1.Text);
      // A failed upload stops the save before any dictionary insert or record update, and the
      // alert shows arr[3].
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(pic) && pic != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pic\\s\\" + pic;
        // Both the small (s) and the large (l) copy are removed. For stored name a.jpg replaced by
        // b.jpg, the code deletes rl\pic\s\a.jpg and rl\pic\l\a.jpg under filemappath().
        string largebefor = lspub.filemappath() + "rl\\pic\\l\\" + pic;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      // From here on, pic carries the new name into update_jiben.
      pic = arr[1];
    }

    //上传附加文件
    if (!String.IsNullOrWhiteSpace(upA3A.FileName))
    {
      // Attachments go through uploadpic with one folder per field, followed by the same
      // replace-and-remove steps as the photo.
      arr = ls_class.uploadpic("rl\\pica3a", upA3A, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strC3) && strC3 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica3a\\s\\" + strC3;
        string largebefor = lspub.filemappath() + "rl\\pica3a\\l\\" + strC3;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strC3 = arr[1];
    }

    if (!String.IsNullOrWhiteSpace(upA3B.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica3b", upA3B, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strC4) && strC4 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica3b\\s\\" + strC4;
        string largebefor = lspub.filemappath() + "rl\\pica3b\\l\\" + strC4;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strC4 = arr[1];
    }

    // A4单位
    string StrtempA4 = "";
    // Coded fields follow one rule. Non-blank free text wins over the dropdown: it is added to the
    // field's dictionary and then looked up for its id. Otherwise a dropdown choice other than
    // "--" is looked up. Otherwise the field is saved as an empty string.
    if (!string.IsNullOrWhiteSpace(A4.Text))
    {
      // ins_fielddict runs before GetDictId so that a value typed for the first time has an id to
      // look up.
      trinfo = rl_listBLL.ins_fielddict("A4", A4.Text.Trim(), "0");
      // Example: typing a unit name stores that name's A4 id, whatever ddlA4 shows.
      StrtempA4 = rl_listBLL.GetDictId("A4", A4.Text.Trim(), "0");
    }
    else if (ddlA4.Text != "--")
    {
      StrtempA4 = rl_listBLL.GetDictId("A4", ddlA4.Text, "0");
    }

    // A5部门
    string StrtempA5 = "";
    // A5 has no free-text box, so only a dropdown choice can set it.
    if (ddlA5.Text != "--")
    {
      StrtempA5 = rl_listBLL.GetDictId("A5", ddlA5.Text, "0");
    }

    // A6班组
    string StrtempA6 = "";
    if (!string.IsNullOrWhiteSpace(A6.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A6", A6.Text.Trim(), "0");
      StrtempA6 = rl_listBLL.GetDictId("A6", A6.Text.Trim(), "0");
    }
    else if (ddlA6.Text != "--")
    {
      StrtempA6 = rl_listBLL.GetDictId("A6", ddlA6.Text, "0");
    }

    // A9民族
    string StrtempA9 = "";
    if (!string.IsNullOrWhiteSpace(A9.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A9", A9.Text.Trim(), "0");
      StrtempA9 = rl_listBLL.GetDictId("A9", A9.Text.Trim(), "0");
    }
    else if (ddlA9.Text != "--")
    {
      StrtempA9 = rl_listBLL.GetDictId("A9", ddlA9.Text, "0");
    }

    // A10政治面貌
    string StrtempA10 = "";
    if (!string.IsNullOrWhiteSpace(A10.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A10", A10.Text.Trim(), "0");
      StrtempA10 = rl_listBLL.GetDictId("A10", A10.Text.Trim(), "0");
    }
    else if (ddlA10.Text != "--")
    {
      StrtempA10 = rl_listBLL.GetDictId("A10", ddlA10.Text, "0");
    }

    // A11籍贯
    string StrtempA11 = "";
    if (!string.IsNullOrWhiteSpace(A11.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A11", A11.Text.Trim(), "0");
      StrtempA11 = rl_listBLL.GetDictId("A11", A11.Text.Trim(), "0");
    }
    else if (ddlA11.Text != "--")
    {
      StrtempA11 = rl_listBLL.GetDictId("A11", ddlA11.Text, "0");
    }

    // A12出生地
    string StrtempA12 = "";
    if (!string.IsNullOrWhiteSpace(A12.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A12", A12.Text.Trim(), "0");
      StrtempA12 = rl_listBLL.GetDictId("A12", A12.Text.Trim(), "0");
    }
    else if (ddlA12.Text != "--")
    {
      StrtempA12 = rl_listBLL.GetDictId("A12", ddlA12.Text, "0");
    }

    // A13婚姻状态
    string StrtempA13 = "";
    if (!string.IsNullOrWhiteSpace(A13.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A13", A13.Text.Trim(), "0");
      StrtempA13 = rl_listBLL.GetDictId("A13", A13.Text.Trim(), "0");
    }
    else if (ddlA13.Text != "--")
    {
      StrtempA13 = rl_listBLL.GetDictId("A13", ddlA13.Text, "0");
    }

    // A14家庭住址
    string StrtempA14 = "";
    // Same text-over-dropdown rule as A4, with the typed address added to the A14 dictionary
    // first.
    if (!string.IsNullOrWhiteSpace(A14.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A14", A14.Text.Trim(), "0");
      StrtempA14 = rl_listBLL.GetDictId("A14", A14.Text.Trim(), "0");
    }
    else if (ddlA14.Text != "--")
    {
      StrtempA14 = rl_listBLL.GetDictId("A14", ddlA14.Text, "0");
    }

    //保存基本信息
    trinfo = rl_listBLL.update_jiben(A1.Text, A2.Text.Trim(), A3.Text.Trim(),
        StrtempA4, StrtempA5, StrtempA6, A7.Text.Trim(), A8.Text.Trim(),
        StrtempA9, StrtempA10, StrtempA11, StrtempA12, StrtempA13, StrtempA14,
        A15.Text.Trim(), A16.Text.Trim(), "", A18.Text.Trim(), A19.Text.Trim(), pic, strC3, strC4);

    // update_jiben takes A1 through A19 in column order, with an empty string in the A17 slot,
    // followed by the three file names. An error alert does not stop the rowscount check below.
    if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); }
    // Success is judged by rows affected. Reloading through viewjiben rebuilds the dropdowns, so
    // entries added during this save appear in the lists.
    if (trinfo.rowscount > 0)
    {
      viewjiben(A1.Text);
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
    }
  }
  /// <summary>
  /// Saves the education tab with the same upload, dictionary and update steps as the basic tab,
  /// for two attachments and two coded fields.
  /// </summary>
  protected void btsavexueli_Click(object sender, EventArgs e)
  {
    // strB20 and strB25 start as the stored names that viewxueli put in the ToolTips.
    string strB20 = pica20.ToolTip;
    string strB25 = pica25.ToolTip;

    //上传附件
    if (!String.IsNullOrWhiteSpace(upA20.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica20", upA20, A1.Text);
      // A failed upload returns before any dictionary insert or update_xueli call.
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strB20) && strB20 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica20\\s\\" + strB20;
        string largebefor = lspub.filemappath() + "rl\\pica20\\l\\" + strB20;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strB20 = arr[1];
    }
    if (!String.IsNullOrWhiteSpace(upA25.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica25", upA25, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strB25) && strB25 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica25\\s\\" + strB25;
        string largebefor = lspub.filemappath() + "rl\\pica25\\l\\" + strB25;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strB25 = arr[1];
    }

    // A20学历类型
    string StrtempA20 = "";
    // A20 and A25 read their free text from the _t boxes, not from boxes named like the field.
    if (!string.IsNullOrWhiteSpace(A20_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A20", A20_t.Text.Trim(), "0");
      StrtempA20 = rl_listBLL.GetDictId("A20", A20_t.Text.Trim(), "0");
    }
    else if (ddlA20.Text != "--")
    {
      StrtempA20 = rl_listBLL.GetDictId("A20", ddlA20.Text, "0");
    }

    // A25学位
    string StrtempA25 = "";
    if (!string.IsNullOrWhiteSpace(A25_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A25", A25_t.Text.Trim(), "0");
      StrtempA25 = rl_listBLL.GetDictId("A25", A25_t.Text.Trim(), "0");
    }
    else if (ddlA25.Text != "--")
    {
      StrtempA25 = rl_listBLL.GetDictId("A25", ddlA25.Text, "0");
    }

    //保存学历信息
    trinfo = rl_listBLL.update_xueli(A1.Text, StrtempA20, A21.Text.Trim(), A22.Text.Trim(),
        A23.Text.Trim(), A24.Text.Trim(), StrtempA25, A26.Text.Trim(), A27.Text.Trim(),
        A28.Text.Trim(), strB20, strB25);

    // update_xueli receives A1, fields A20 to A28 in column order (coded fields as ids), then the
    // two attachment names.
    if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); }
    if (trinfo.rowscount > 0)
    {
      viewxueli();
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
    }
  }
  /// <summary>
  /// Saves the work tab: one attachment, seven coded fields and the remaining fields as trimmed
  /// text, all through update_gongzuo.
  /// </summary>
  protected void btsavegongzuo_Click(object sender, EventArgs e)
  {
    // The stored name comes from pica35's ToolTip, which viewgongzuo sets.
    string strC35 = pica35.ToolTip;
    //上传附加文件
    if (!String.IsNullOrWhiteSpace(upA35.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica35", upA35, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strC35) && strC35 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica35\\s\\" + strC35;
        string largebefor = lspub.filemappath() + "rl\\pica35\\l\\" + strC35;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strC35 = arr[1];
    }

    // A32操作类型
    string StrtempA32 = "";
    if (!string.IsNullOrWhiteSpace(A32.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A32", A32.Text.Trim(), "0");
      StrtempA32 = rl_listBLL.GetDictId("A32", A32.Text.Trim(), "0");
    }
    else if (ddlA32.Text != "--")
    {
      StrtempA32 = rl_listBLL.GetDictId("A32", ddlA32.Text, "0");
    }

    // A33工种
    string StrtempA33 = "";
    if (!string.IsNullOrWhiteSpace(A33.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A33", A33.Text.Trim(), "0");
      StrtempA33 = rl_listBLL.GetDictId("A33", A33.Text.Trim(), "0");
    }
    else if (ddlA33.Text != "--")
    {
      StrtempA33 = rl_listBLL.GetDictId("A33", ddlA33.Text, "0");
    }

    // A34在职状态
    string StrtempA34 = "";
    // A34 is the dictionary that also feeds the employment-status filter, so a status typed here
    // becomes a search choice the next time that filter is built on a first load.
    if (!string.IsNullOrWhiteSpace(A34.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A34", A34.Text.Trim(), "0");
      StrtempA34 = rl_listBLL.GetDictId("A34", A34.Text.Trim(), "0");
    }
    else if (ddlA34.Text != "--")
    {
      StrtempA34 = rl_listBLL.GetDictId("A34", ddlA34.Text, "0");
    }

    // A35用工类型
    string StrtempA35 = "";
    if (!string.IsNullOrWhiteSpace(A35_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A35", A35_t.Text.Trim(), "0");
      StrtempA35 = rl_listBLL.GetDictId("A35", A35_t.Text.Trim(), "0");
    }
    else if (ddlA35.Text != "--")
    {
      StrtempA35 = rl_listBLL.GetDictId("A35", ddlA35.Text, "0");
    }

    // A39外聘类别
    string StrtempA39 = "";
    if (!string.IsNullOrWhiteSpace(A39.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A39", A39.Text.Trim(), "0");
      StrtempA39 = rl_listBLL.GetDictId("A39", A39.Text.Trim(), "0");
    }
    else if (ddlA39.Text != "--")
    {
      StrtempA39 = rl_listBLL.GetDictId("A39", ddlA39.Text, "0");
    }

    // A42聘用类别
    string StrtempA42 = "";
    if (!string.IsNullOrWhiteSpace(A42.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A42", A42.Text.Trim(), "0");
      StrtempA42 = rl_listBLL.GetDictId("A42", A42.Text.Trim(), "0");
    }
    else if (ddlA42.Text != "--")
    {
      StrtempA42 = rl_listBLL.GetDictId("A42", ddlA42.Text, "0");
    }

    // A44人员层级
    string StrtempA44 = "";
    if (!string.IsNullOrWhiteSpace(A44.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A44", A44.Text.Trim(), "0");
      StrtempA44 = rl_listBLL.GetDictId("A44", A44.Text.Trim(), "0");
    }
    else if (ddlA44.Text != "--")
    {
      StrtempA44 = rl_listBLL.GetDictId("A44", ddlA44.Text, "0");
    }

    //保存相关信息
    trinfo = rl_listBLL.update_gongzuo(A1.Text, A29.Text.Trim(), A30.Text.Trim(), A31.Text.Trim(),
        StrtempA32, StrtempA33, StrtempA34, StrtempA35, A36.Text.Trim(),
        A37.Text.Trim(), A38.Text.Trim(), StrtempA39, A40.Text.Trim(), A41.Text.Trim(), StrtempA42,
        A43.Text.Trim(), StrtempA44, A45.Text.Trim(), A46.Text.Trim(), strC35);

    // Arguments follow column order A29 to A46, coded ones as ids, and end with the attachment
    // name.
    if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); }
    if (trinfo.rowscount > 0)
    {
      viewgongzuo();
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
    }
  }
  /// <summary>
  /// Saves the qualification tab: three attachments, seven coded fields and the remaining text, all
  /// through update_zhicheng.
  /// </summary>
  protected void btsavezhicheng_Click(object sender, EventArgs e)
  {
    // The three stored names come from the ToolTips that viewzhicheng sets.
    string strD47 = pica47.ToolTip;
    string strD52 = pica52.ToolTip;
    string strD54 = pica54.ToolTip;

    //上传附加文件
    if (!String.IsNullOrWhiteSpace(upA47.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica47", upA47, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strD47) && strD47 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica47\\s\\" + strD47;
        string largebefor = lspub.filemappath() + "rl\\pica47\\l\\" + strD47;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strD47 = arr[1];
    }
    if (!String.IsNullOrWhiteSpace(upA52.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica52", upA52, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strD52) && strD52 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica52\\s\\" + strD52;
        string largebefor = lspub.filemappath() + "rl\\pica52\\l\\" + strD52;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strD52 = arr[1];
    }
    if (!String.IsNullOrWhiteSpace(upA54.FileName))
    {
      arr = ls_class.uploadpic("rl\\pica54", upA54, A1.Text);
      if (arr[0] != "OK") { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + arr[3] + "')</script>"); return; }

      //判断表中有无附加文件,如有删除
      if (!String.IsNullOrWhiteSpace(strD54) && strD54 != arr[1])
      {
        //保存原文件名下大小图名称
        string smallbefor = lspub.filemappath() + "rl\\pica54\\s\\" + strD54;
        string largebefor = lspub.filemappath() + "rl\\pica54\\l\\" + strD54;

        //判断原文件是否存在
        if (System.IO.File.Exists(smallbefor)) { System.IO.File.Delete(smallbefor); }
        if (System.IO.File.Exists(largebefor)) { System.IO.File.Delete(largebefor); }
      }
      strD54 = arr[1];
    }

    // A47职称
    string StrtempA47 = "";
    // A47, A52 and A54 take free text from _t boxes; the other coded fields use boxes named like
    // the field.
    if (!string.IsNullOrWhiteSpace(A47_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A47", A47_t.Text.Trim(), "0");
      StrtempA47 = rl_listBLL.GetDictId("A47", A47_t.Text.Trim(), "0");
    }
    else if (ddlA47.Text != "--")
    {
      StrtempA47 = rl_listBLL.GetDictId("A47", ddlA47.Text, "0");
    }

    // A48职称等级
    string StrtempA48 = "";
    if (!string.IsNullOrWhiteSpace(A48.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A48", A48.Text.Trim(), "0");
      StrtempA48 = rl_listBLL.GetDictId("A48", A48.Text.Trim(), "0");
    }
    else if (ddlA48.Text != "--")
    {
      StrtempA48 = rl_listBLL.GetDictId("A48", ddlA48.Text, "0");
    }

    // A50执业状态
    string StrtempA50 = "";
    if (!string.IsNullOrWhiteSpace(A50.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A50", A50.Text.Trim(), "0");
      StrtempA50 = rl_listBLL.GetDictId("A50", A50.Text.Trim(), "0");
    }
    else if (ddlA50.Text != "--")
    {
      StrtempA50 = rl_listBLL.GetDictId("A50", ddlA50.Text, "0");
    }

    // A52执业证类型
    string StrtempA52 = "";
    if (!string.IsNullOrWhiteSpace(A52_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A52", A52_t.Text.Trim(), "0");
      StrtempA52 = rl_listBLL.GetDictId("A52", A52_t.Text.Trim(), "0");
    }
    else if (ddlA52.Text != "--")
    {
      StrtempA52 = rl_listBLL.GetDictId("A52", ddlA52.Text, "0");
    }

    // A53执业药师类型
    string StrtempA53 = "";
    if (!string.IsNullOrWhiteSpace(A53.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A53", A53.Text.Trim(), "0");
      StrtempA53 = rl_listBLL.GetDictId("A53", A53.Text.Trim(), "0");
    }
    else if (ddlA53.Text != "--")
    {
      StrtempA53 = rl_listBLL.GetDictId("A53", ddlA53.Text, "0");
    }

    // A54注册护士
    string StrtempA54 = "";
    if (!string.IsNullOrWhiteSpace(A54_t.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A54", A54_t.Text.Trim(), "0");
      StrtempA54 = rl_listBLL.GetDictId("A54", A54_t.Text.Trim(), "0");
    }
    else if (ddlA54.Text != "--")
    {
      StrtempA54 = rl_listBLL.GetDictId("A54", ddlA54.Text, "0");
    }

    // A56证照
    string StrtempA56 = "";
    if (!string.IsNullOrWhiteSpace(A56.Text))
    {
      trinfo = rl_listBLL.ins_fielddict("A56", A56.Text.Trim(), "0");
      StrtempA56 = rl_listBLL.GetDictId("A56", A56.Text.Trim(), "0");
    }
    else if (ddlA56.Text != "--")
    {
      StrtempA56 = rl_listBLL.GetDictId("A56", ddlA56.Text, "0");
    }

    //保存相关信息
    trinfo = rl_listBLL.update_zhicheng(A1.Text, StrtempA47, StrtempA48, A49.Text.Trim(),
       StrtempA50, A51.Text.Trim(), StrtempA52, StrtempA53, StrtempA54, A55.Text.Trim(),
        StrtempA56, A57.Text.Trim(), strD47, strD52, strD54);

    // update_zhicheng gets A1, fields A47 to A57 in column order (coded ones as ids), then the
    // three attachment names.
    if (trinfo.strException != null) { this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); }
    if (trinfo.rowscount > 0)
    {
      viewzhicheng();
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('保存成功。')</script>");
    }
  }



  /// <summary>
  /// view_jiben
  /// </summary>
  /// <param name="strA1"></param>
  private void viewjiben(string strA1)
  {
    // Shows only the basic tab, rebuilds its nine dropdowns and, when strA1 is not blank, fills
    // the tab from that record.
    tablejiben.Visible = true;
    tablexueli.Visible = false;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = false;
    tablekaohe.Visible = false;
    tablejianli.Visible = false;
    tbOtherinfo.Visible = false;

    // A4单位
    ddlA4.Items.Clear();
    // These lists bind text only, so each item's value equals its text. "--" is added last as the
    // no-choice entry that the save handlers test for.
    dsinfo = rl_listBLL.select_FieldName("A4", "0");
    ddlA4.DataSource = dsinfo.ds.Tables[0];
    ddlA4.DataTextField = "fielditems";
    // Clearing before binding and adding after keeps exactly one "--", even when the tab is
    // reloaded many times.
    ddlA4.DataBind();
    ddlA4.Items.Add("--");

    // A5部门
    ddlA5.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A5", "0");
    ddlA5.DataSource = dsinfo.ds.Tables[0];
    ddlA5.DataTextField = "fielditems";
    ddlA5.DataBind();
    ddlA5.Items.Add("--");

    // A6班组
    ddlA6.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A6", "0");
    ddlA6.DataSource = dsinfo.ds.Tables[0];
    ddlA6.DataTextField = "fielditems";
    ddlA6.DataBind();
    ddlA6.Items.Add("--");

    // A9民族
    ddlA9.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A9", "0");
    ddlA9.DataSource = dsinfo.ds.Tables[0];
    ddlA9.DataTextField = "fielditems";
    ddlA9.DataBind();
    ddlA9.Items.Add("--");

    // A10政治面貌
    ddlA10.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A10", "0");
    ddlA10.DataSource = dsinfo.ds.Tables[0];
    ddlA10.DataTextField = "fielditems";
    ddlA10.DataBind();
    ddlA10.Items.Add("--");

    // A11籍贯
    ddlA11.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A11", "0");
    ddlA11.DataSource = dsinfo.ds.Tables[0];
    ddlA11.DataTextField = "fielditems";
    ddlA11.DataBind();
    ddlA11.Items.Add("--");

    // A12出生地
    ddlA12.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A12", "0");
    ddlA12.DataSource = dsinfo.ds.Tables[0];
    ddlA12.DataTextField = "fielditems";
    ddlA12.DataBind();
    ddlA12.Items.Add("--");

    // A13婚姻状态
    ddlA13.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A13", "0");
    ddlA13.DataSource = dsinfo.ds.Tables[0];
    ddlA13.DataTextField = "fielditems";
    ddlA13.DataBind();
    ddlA13.Items.Add("--");

    // A14家庭住址
    ddlA14.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A14", "0");
    ddlA14.DataSource = dsinfo.ds.Tables[0];
    ddlA14.DataTextField = "fielditems";
    ddlA14.DataBind();
    ddlA14.Items.Add("--");

    // With a blank key only the lists are rebuilt, and the text boxes keep whatever they held.
    if (!string.IsNullOrWhiteSpace(strA1))
    {
      // selectListA1 looks up the record by key, and only its first row is read.
      dsinfo = rl_listBLL.selectListA1(strA1);
      if (dsinfo.strException != null)
      {
        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
        return;
      }

      // When no row matches, every field stays as it was.
      if (dsinfo.ds.Tables[0].Rows.Count > 0)
      {
        A1.Text = dsinfo.ds.Tables[0].Rows[0]["A1"].ToString();
        A2.Text = dsinfo.ds.Tables[0].Rows[0]["A2"].ToString();
        A3.Text = dsinfo.ds.Tables[0].Rows[0]["A3"].ToString();
        // Setting Text selects by value, and ListControl throws when no item has that value. Each
        // coded field is therefore checked with FindByText first and falls back to "--" when the
        // stored text is not in the dictionary.
        if (ddlA4.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A4"].ToString()) != null)
        {
          ddlA4.Text = dsinfo.ds.Tables[0].Rows[0]["A4"].ToString();
        }
        else
        {
          ddlA4.Text = "--";
        }

        if (ddlA5.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A5"].ToString()) != null)
        {
          ddlA5.Text = dsinfo.ds.Tables[0].Rows[0]["A5"].ToString();
        }
        else
        {
          ddlA5.Text = "--";
        }

        if (ddlA6.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A6"].ToString()) != null)
        {
          ddlA6.Text = dsinfo.ds.Tables[0].Rows[0]["A6"].ToString();
        }
        else
        {
          ddlA6.Text = "--";
        }

        A7.Text = dsinfo.ds.Tables[0].Rows[0]["A7"].ToString();
        A8.Text = dsinfo.ds.Tables[0].Rows[0]["A8"].ToString();

        if (ddlA9.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A9"].ToString()) != null)
        {
          ddlA9.Text = dsinfo.ds.Tables[0].Rows[0]["A9"].ToString();
        }
        else
        {
          ddlA9.Text = "--";
        }

        if (ddlA10.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A10"].ToString()) != null)
        {
          ddlA10.Text = dsinfo.ds.Tables[0].Rows[0]["A10"].ToString();
        }
        else
        {
          ddlA10.Text = "--";
        }

        if (ddlA11.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A11"].ToString()) != null)
        {
          ddlA11.Text = dsinfo.ds.Tables[0].Rows[0]["A11"].ToString();
        }
        else
        {
          ddlA11.Text = "--";
        }

        if (ddlA12.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A12"].ToString()) != null)
        {
          ddlA12.Text = dsinfo.ds.Tables[0].Rows[0]["A12"].ToString();
        }
        else
        {
          ddlA12.Text = "--";
        }

        if (ddlA13.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A13"].ToString()) != null)
        {
          ddlA13.Text = dsinfo.ds.Tables[0].Rows[0]["A13"].ToString();
        }
        else
        {
          ddlA13.Text = "--";
        }

        if (ddlA14.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A14"].ToString()) != null)
        {
          ddlA14.Text = dsinfo.ds.Tables[0].Rows[0]["A14"].ToString();
        }
        else
        {
          ddlA14.Text = "--";
        }

        A15.Text = dsinfo.ds.Tables[0].Rows[0]["A15"].ToString();
        A16.Text = dsinfo.ds.Tables[0].Rows[0]["A16"].ToString();
        A18.Text = dsinfo.ds.Tables[0].Rows[0]["A18"].ToString();
        A19.Text = dsinfo.ds.Tables[0].Rows[0]["A19"].ToString();

        // The stored photo name drives both the thumbnail and AlternateText. An empty name hides
        // the button and clears the URL, so an earlier record's photo is not shown.
        string pic = dsinfo.ds.Tables[0].Rows[0]["pic"].ToString().Trim();
        if (!String.IsNullOrWhiteSpace(pic))
        {
          imgBt.Visible = true;
          // The thumbnail is served by /share/img.aspx from the small copy, with the full physical
          // path URL-encoded into imgurl.
          imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pic\\s\\" + pic);
          imgBt.AlternateText = pic;
        }
        else
        {
          imgBt.Visible = false;
          imgBt.ImageUrl = "";
          imgBt.AlternateText = pic;
        }

        // An attachment link shows only when a name is stored. Otherwise ToolTip is cleared, so a
        // save without a new upload passes an empty name.
        string strC3 = dsinfo.ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
        if (!string.IsNullOrWhiteSpace(strC3))
        {
          pica3a.ToolTip = strC3;
          pica3a.Visible = true;
        }
        else
        {
          pica3a.ToolTip = "";
          pica3a.Visible = false;
        }

        string strC4 = dsinfo.ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
        if (!string.IsNullOrWhiteSpace(strC4))
        {
          pica3b.ToolTip = strC4;
          pica3b.Visible = true;
        }
        else
        {
          pica3b.ToolTip = "";
          pica3b.Visible = false;
        }

      }
    }

  }
  private void viewxueli()
  {
    // Shows the education tab, rebuilds the A20 and A25 lists and fills the tab from the record in
    // A1.Text. Unlike viewjiben, it queries even when A1.Text is blank.
    tablejiben.Visible = false;
    tablexueli.Visible = true;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = false;
    tablekaohe.Visible = false;
    tablejianli.Visible = false;
    tbOtherinfo.Visible = false;

    // A20 学历类型
    ddlA20.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A20", "0");
    ddlA20.DataSource = dsinfo.ds.Tables[0];
    ddlA20.DataTextField = "fielditems";
    ddlA20.DataBind();
    ddlA20.Items.Add("--");

    // A25 学位
    ddlA25.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A25", "0");
    ddlA25.DataSource = dsinfo.ds.Tables[0];
    ddlA25.DataTextField = "fielditems";
    ddlA25.DataBind();
    ddlA25.Items.Add("--");

    // Re-reads the whole record instead of reusing earlier results, so values saved just before
    // are shown.
    dsinfo = rl_listBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    if (dsinfo.ds.Tables[0].Rows.Count > 0)
    {
      if (ddlA20.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A20"].ToString()) != null)
      {
        ddlA20.Text = dsinfo.ds.Tables[0].Rows[0]["A20"].ToString();
      }
      else
      {
        ddlA20.Text = "--";
      }

      A21.Text = dsinfo.ds.Tables[0].Rows[0]["A21"].ToString();
      A22.Text = dsinfo.ds.Tables[0].Rows[0]["A22"].ToString();
      A23.Text = dsinfo.ds.Tables[0].Rows[0]["A23"].ToString();
      A24.Text = dsinfo.ds.Tables[0].Rows[0]["A24"].ToString();

      if (ddlA25.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A25"].ToString()) != null)
      {
        ddlA25.Text = dsinfo.ds.Tables[0].Rows[0]["A25"].ToString();
      }
      else
      {
        ddlA25.Text = "--";
      }

      A26.Text = dsinfo.ds.Tables[0].Rows[0]["A26"].ToString();
      A27.Text = dsinfo.ds.Tables[0].Rows[0]["A27"].ToString();
      A28.Text = dsinfo.ds.Tables[0].Rows[0]["A28"].ToString();

      //附加文件
      string strB20 = dsinfo.ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
      // Same rule as the basic tab: a blank name hides the link and clears its ToolTip.
      if (!string.IsNullOrWhiteSpace(strB20))
      {
        pica20.ToolTip = strB20;
        pica20.Visible = true;
      }
      else
      {
        pica20.ToolTip = "";
        pica20.Visible = false;
      }

      string strB25 = dsinfo.ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
      if (!string.IsNullOrWhiteSpace(strB25))
      {
        pica25.ToolTip = strB25;
        pica25.Visible = true;
      }
      else
      {
        pica25.ToolTip = "";
        pica25.Visible = false;
      }
    }
  }
  private void viewgongzuo()
  {
    // Shows the work tab and rebuilds its seven dropdowns before selecting stored values, with the
    // same FindByText fallback to "--" for each one.
    tablejiben.Visible = false;
    tablexueli.Visible = false;
    tablegongzuo.Visible = true;
    tablezhicheng.Visible = false;
    tablekaohe.Visible = false;
    tablejianli.Visible = false;
    tbOtherinfo.Visible = false;

    // A32操作类型
    ddlA32.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A32", "0");
    ddlA32.DataSource = dsinfo.ds.Tables[0];
    ddlA32.DataTextField = "fielditems";
    ddlA32.DataBind();
    ddlA32.Items.Add("--");

    // A33工种
    ddlA33.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A33", "0");
    ddlA33.DataSource = dsinfo.ds.Tables[0];
    ddlA33.DataTextField = "fielditems";
    ddlA33.DataBind();
    ddlA33.Items.Add("--");

    // A34 在职状态
    ddlA34.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A34", "0");
    ddlA34.DataSource = dsinfo.ds.Tables[0];
    ddlA34.DataTextField = "fielditems";
    ddlA34.DataBind();
    ddlA34.Items.Add("--");

    // A35 用工类型
    ddlA35.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A35", "0");
    ddlA35.DataSource = dsinfo.ds.Tables[0];
    ddlA35.DataTextField = "fielditems";
    ddlA35.DataBind();
    ddlA35.Items.Add("--");

    // A39外聘类别
    ddlA39.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A39", "0");
    ddlA39.DataSource = dsinfo.ds.Tables[0];
    ddlA39.DataTextField = "fielditems";
    ddlA39.DataBind();
    ddlA39.Items.Add("--");

    // A42聘用类别
    ddlA42.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A42", "0");
    ddlA42.DataSource = dsinfo.ds.Tables[0];
    ddlA42.DataTextField = "fielditems";
    ddlA42.DataBind();
    ddlA42.Items.Add("--");

    // A44人员层级
    ddlA44.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A44", "0");
    ddlA44.DataSource = dsinfo.ds.Tables[0];
    ddlA44.DataTextField = "fielditems";
    ddlA44.DataBind();
    ddlA44.Items.Add("--");

    // The record is read after the lists are rebuilt, because selection needs the items to exist.
    dsinfo = rl_listBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    if (dsinfo.ds.Tables[0].Rows.Count > 0)
    {
      A29.Text = dsinfo.ds.Tables[0].Rows[0]["A29"].ToString();
      A30.Text = dsinfo.ds.Tables[0].Rows[0]["A30"].ToString();
      A31.Text = dsinfo.ds.Tables[0].Rows[0]["A31"].ToString();

      if (ddlA32.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A32"].ToString()) != null)
      {
        ddlA32.Text = dsinfo.ds.Tables[0].Rows[0]["A32"].ToString();
      }
      else
      {
        ddlA32.Text = "--";
      }

      if (ddlA33.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A33"].ToString()) != null)
      {
        ddlA33.Text = dsinfo.ds.Tables[0].Rows[0]["A33"].ToString();
      }
      else
      {
        ddlA33.Text = "--";
      }

      if (ddlA34.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A34"].ToString()) != null)
      {
        ddlA34.Text = dsinfo.ds.Tables[0].Rows[0]["A34"].ToString();
      }
      else
      {
        ddlA34.Text = "--";
      }

      if (ddlA35.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A35"].ToString()) != null)
      {
        ddlA35.Text = dsinfo.ds.Tables[0].Rows[0]["A35"].ToString();
      }
      else
      {
        ddlA35.Text = "--";
      }

      A36.Text = dsinfo.ds.Tables[0].Rows[0]["A36"].ToString();
      A37.Text = dsinfo.ds.Tables[0].Rows[0]["A37"].ToString();
      A38.Text = dsinfo.ds.Tables[0].Rows[0]["A38"].ToString();

      if (ddlA39.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A39"].ToString()) != null)
      {
        ddlA39.Text = dsinfo.ds.Tables[0].Rows[0]["A39"].ToString();
      }
      else
      {
        ddlA39.Text = "--";
      }

      A40.Text = dsinfo.ds.Tables[0].Rows[0]["A40"].ToString();
      A41.Text = dsinfo.ds.Tables[0].Rows[0]["A41"].ToString();

      if (ddlA42.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A42"].ToString()) != null)
      {
        ddlA42.Text = dsinfo.ds.Tables[0].Rows[0]["A42"].ToString();
      }
      else
      {
        ddlA42.Text = "--";
      }

      A43.Text = dsinfo.ds.Tables[0].Rows[0]["A43"].ToString();

      if (ddlA44.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A44"].ToString()) != null)
      {
        ddlA44.Text = dsinfo.ds.Tables[0].Rows[0]["A44"].ToString();
      }
      else
      {
        ddlA44.Text = "--";
      }

      A45.Text = dsinfo.ds.Tables[0].Rows[0]["A45"].ToString();
      A46.Text = dsinfo.ds.Tables[0].Rows[0]["A46"].ToString();

      //附加文件
      string strC35 = dsinfo.ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
      if (!string.IsNullOrWhiteSpace(strC35))
      {
        pica35.ToolTip = strC35;
        pica35.Visible = true;
      }
      else
      {
        pica35.ToolTip = "";
        pica35.Visible = false;
      }
    }

  }
  private void viewzhicheng()
  {
    // Shows the qualification tab, rebuilds its seven dropdowns and fills text, coded fields and
    // three attachment links from the record in A1.Text.
    tablejiben.Visible = false;
    tablexueli.Visible = false;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = true;
    tablekaohe.Visible = false;
    tablejianli.Visible = false;
    tbOtherinfo.Visible = false;

    // A47职称
    ddlA47.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A47", "0");
    ddlA47.DataSource = dsinfo.ds.Tables[0];
    ddlA47.DataTextField = "fielditems";
    ddlA47.DataBind();
    ddlA47.Items.Add("--");

    // A48职称等级
    ddlA48.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A48", "0");
    ddlA48.DataSource = dsinfo.ds.Tables[0];
    ddlA48.DataTextField = "fielditems";
    ddlA48.DataBind();
    ddlA48.Items.Add("--");

    // A50执业状态
    ddlA50.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A50", "0");
    ddlA50.DataSource = dsinfo.ds.Tables[0];
    ddlA50.DataTextField = "fielditems";
    ddlA50.DataBind();
    ddlA50.Items.Add("--");

    // A52执业证类型
    ddlA52.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A52", "0");
    ddlA52.DataSource = dsinfo.ds.Tables[0];
    ddlA52.DataTextField = "fielditems";
    ddlA52.DataBind();
    ddlA52.Items.Add("--");

    // A53执业药师类型
    ddlA53.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A53", "0");
    ddlA53.DataSource = dsinfo.ds.Tables[0];
    ddlA53.DataTextField = "fielditems";
    ddlA53.DataBind();
    ddlA53.Items.Add("--");

    // A54注册护士
    ddlA54.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A54", "0");
    ddlA54.DataSource = dsinfo.ds.Tables[0];
    ddlA54.DataTextField = "fielditems";
    ddlA54.DataBind();
    ddlA54.Items.Add("--");

    // A56证照
    ddlA56.Items.Clear();
    dsinfo = rl_listBLL.select_FieldName("A56", "0");
    ddlA56.DataSource = dsinfo.ds.Tables[0];
    ddlA56.DataTextField = "fielditems";
    ddlA56.DataBind();
    ddlA56.Items.Add("--");

    // Queried after all lists are bound, for the same reason as the other tabs: FindByText can
    // only match items that already exist.
    dsinfo = rl_listBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    if (dsinfo.ds.Tables[0].Rows.Count > 0)
    {
      if (ddlA47.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A47"].ToString()) != null)
      {
        ddlA47.Text = dsinfo.ds.Tables[0].Rows[0]["A47"].ToString();
      }
      else
      {
        ddlA47.Text = "--";
      }

      if (ddlA48.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A48"].ToString()) != null)
      {
        ddlA48.Text = dsinfo.ds.Tables[0].Rows[0]["A48"].ToString();
      }
      else
      {
        ddlA48.Text = "--";
      }

      A49.Text = dsinfo.ds.Tables[0].Rows[0]["A49"].ToString();

      if (ddlA50.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A50"].ToString()) != null)
      {
        ddlA50.Text = dsinfo.ds.Tables[0].Rows[0]["A50"].ToString();
      }
      else
      {
        ddlA50.Text = "--";
      }

      A51.Text = dsinfo.ds.Tables[0].Rows[0]["A51"].ToString();

      if (ddlA52.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A52"].ToString()) != null)
      {
        ddlA52.Text = dsinfo.ds.Tables[0].Rows[0]["A52"].ToString();
      }
      else
      {
        ddlA52.Text = "--";
      }

      if (ddlA53.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A53"].ToString()) != null)
      {
        ddlA53.Text = dsinfo.ds.Tables[0].Rows[0]["A53"].ToString();
      }
      else
      {
        ddlA53.Text = "--";
      }

      if (ddlA54.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A54"].ToString()) != null)
      {
        ddlA54.Text = dsinfo.ds.Tables[0].Rows[0]["A54"].ToString();
      }
      else
      {
        ddlA54.Text = "--";
      }

      A55.Text = dsinfo.ds.Tables[0].Rows[0]["A55"].ToString();

      if (ddlA56.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["A56"].ToString()) != null)
      {
        ddlA56.Text = dsinfo.ds.Tables[0].Rows[0]["A56"].ToString();
      }
      else
      {
        ddlA56.Text = "--";
      }

      A57.Text = dsinfo.ds.Tables[0].Rows[0]["A57"].ToString();

      string strD47 = dsinfo.ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
      if (!string.IsNullOrWhiteSpace(strD47))
      {
        pica47.ToolTip = strD47;
        pica47.Visible = true;
      }
      else
      {
        pica47.ToolTip = "";
        pica47.Visible = false;
      }

      string strD52 = dsinfo.ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
      if (!string.IsNullOrWhiteSpace(strD52))
      {
        pica52.ToolTip = strD52;
        pica52.Visible = true;
      }
      else
      {
        pica52.ToolTip = "";
        pica52.Visible = false;
      }

      string strD54 = dsinfo.ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
      if (!string.IsNullOrWhiteSpace(strD54))
      {
        pica54.ToolTip = strD54;
        pica54.Visible = true;
      }
      else
      {
        pica54.ToolTip = "";
        pica54.Visible = false;
      }
    }
  }

  /// <summary>
  /// 考核信息
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  protected void lbtkaohe_Click(object sender, EventArgs e)
  {
    // Opens the assessment tab: fills the year list, binds the result choices from the assess
    // dictionary and shows the record's assessments.
    tablejiben.Visible = false;
    tablexueli.Visible = false;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = false;
    tablejianli.Visible = false;
    tablekaohe.Visible = true;
    tbOtherinfo.Visible = false;
    //年度
    ddlAssessyears.Items.Clear();
    // Years run back from last year. For current year Y the nine items are Y-1 down to Y-9, index
    // 0 (Y-1) is preselected, and the current year itself is not offered.
    int curryear = DateTime.Now.Year;
    for (int i = 1; i < 10; i++)
    {
      ddlAssessyears.Items.Add((curryear - i).ToString());
    }
    ddlAssessyears.SelectedIndex = 0;
    //考核结果
    ddlasse.Items.Clear();
    // No "--" entry is added, so the first dictionary item is selected by default. An empty
    // dictionary leaves ddlasse.Text empty, which btAssess_Click treats as nothing to add.
    dsinfo = rl_listBLL.select_FieldName("assess", "0");
    ddlasse.DataSource = dsinfo.ds.Tables[0];
    ddlasse.DataTextField = "fielditems";
    ddlasse.DataBind();

    viewassess();

  }

  /// <summary>
  /// Both branches bind the same data set. An empty table still binds, so the grid drops rows left
  /// from an earlier bind.
  /// </summary>
  private void viewassess()
  {
    dsinfo = rl_assessBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    if (dsinfo.ds.Tables[0].Rows.Count > 0)
    {
      gvAssess.DataSource = dsinfo.ds;
      gvAssess.DataBind();
    }
    else
    {
      gvAssess.DataSource = dsinfo.ds;
      gvAssess.DataBind();
    }

  }

  /// <summary>
  /// Deletes by record key plus the clicked row's first-cell text, then reloads the grid from the
  /// store instead of removing the row locally.
  /// </summary>
  protected void gvAssess_RowDeleting(object sender, GridViewDeleteEventArgs e)
  {
    // Cells[0] must hold the assessment's key. Its rendered text is trimmed before use.
    trinfo = rl_assessBLL.delassess(A1.Text, gvAssess.Rows[e.RowIndex].Cells[0].Text.Trim());


    if (trinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
    }

    viewassess();


  }


  /// <summary>
  /// Adds one assessment with the selected year and result text for the record in A1.Text, and
  /// rebinds the grid when no error comes back.
  /// </summary>
  protected void btAssess_Click(object sender, EventArgs e)
  {
    if (!String.IsNullOrWhiteSpace(ddlasse.Text))
    {
      trinfo = rl_assessBLL.ins_assess(A1.Text, ddlAssessyears.Text.Trim(), ddlasse.Text.Trim());
      if (trinfo.strException != null)
      {
        this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
      }

      viewassess();

    }
  }



  /// <summary>
  /// 简历信息
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  protected void lbtjianli_Click(object sender, EventArgs e)
  {
    // Shows the work-history tab and binds its grid for the current record.
    tablejiben.Visible = false;
    tablexueli.Visible = false;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = false;
    tablejianli.Visible = true;
    tablekaohe.Visible = false;
    tbOtherinfo.Visible = false;

    viewjianli();
  }

  /// <summary>
  /// Adds one work-history entry. The input boxes are cleared only after the store reports no
  /// error, so a rejected entry stays on screen for correction.
  /// </summary>
  protected void btJianli_Click(object sender, EventArgs e)
  {
    string start = tbDateStar.Text.Trim();
    string end = tbDateEnd.Text.Trim();
    string place = tbWorkplace.Text.Trim();
    string post = tbPost.Text.Trim();
    string remark = tbRemark.Text.Trim();

    // Dates are passed as the trimmed text the user typed; this method does not parse them.
    trinfo = rl_workexperienceBLL.updateWorkexperience(A1.Text, start, end, place, post, remark);
    if (trinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
        return;
    }
    viewjianli();


    // Cleared after viewjianli so the next entry starts empty.
    tbDateStar.Text = "";
    tbDateEnd.Text = "";
    tbWorkplace.Text = "";
    tbPost.Text = "";
    tbRemark.Text = "";
  }

  /// <summary>
  /// Same delete pattern as assessments: the row's Cells[0] text is the entry key, and the grid is
  /// then reloaded.
  /// </summary>
  protected void gvJianli_RowDeleting(object sender, GridViewDeleteEventArgs e)
  {
    trinfo = rl_workexperienceBLL.delworkexperience(A1.Text, gvjianli.Rows[e.RowIndex].Cells[0].Text.Trim());


    if (trinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
    }

    viewjianli();
  }

  /// <summary>
  /// Both branches bind the same result, so an empty history also refreshes the grid.
  /// </summary>
  private void viewjianli()
  {
    dsinfo = rl_workexperienceBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }

    if (dsinfo.ds.Tables[0].Rows.Count > 0)
    {
      gvjianli.DataSource = dsinfo.ds;
      gvjianli.DataBind();
    }
    else
    {
      gvjianli.DataSource = dsinfo.ds;
      gvjianli.DataBind();
    }
  }

  /// <summary>
  /// 其他信息
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  protected void linkqita_Click(object sender, EventArgs e)
  {
    // Shows the extra-fields tab and loads its edit view.
    tablejiben.Visible = false;
    tablexueli.Visible = false;
    tablegongzuo.Visible = false;
    tablezhicheng.Visible = false;
    tablejianli.Visible = false;
    tablekaohe.Visible = false;
    tbOtherinfo.Visible = true;

    viewqita();
  }
  /// <summary>
  /// Binds the record's extra fields into dvOtherinfo in edit mode and stores the column names that
  /// the save needs.
  /// </summary>
  private void viewqita()
  {
    dsinfo = rl_otherinfoBLL.selectListA1(A1.Text);
    if (dsinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
      return;
    }
    // A result with no tables or no rows leaves the view and lbColumns as they were.
    if (dsinfo.ds.Tables.Count > 0)
    {
      if (dsinfo.ds.Tables[0].Rows.Count > 0)
      {
        dvOtherinfo.DataSource = dsinfo.ds;
        dvOtherinfo.DataBind();
        // ChangeMode does not rebind, so a second DataBind is needed for the rows to render as
        // edit text boxes.
        dvOtherinfo.ChangeMode(DetailsViewMode.Edit);
        dvOtherinfo.DataBind();

        StringBuilder columns = new StringBuilder();
        // Column names come from a separate table named dtcolumns. Example: columns X and Y build
        // "X|Y|", and TrimEnd yields "X|Y".
        for (int i = 0; i < dsinfo.ds.Tables["dtcolumns"].Columns.Count; i++)
        {
          columns.Append(dsinfo.ds.Tables["dtcolumns"].Columns[i].ColumnName + "|");
        }
        lbColumns.Text = columns.ToString().TrimEnd(new char[] { '|' });
      }
    }
  }

  /// <summary>
  /// Collects the edited values from the view's text boxes in row order and saves them with the
  /// column list; the i-th value pairs with the i-th name in lbColumns.
  /// </summary>
  protected void dvOtherinfo_ItemUpdating(object sender, DetailsViewUpdateEventArgs e)
  {
    // The last row is left out, as in dvOtherinfo_DataBound. With four rows, three values are
    // read.
    string[] strR = new string[dvOtherinfo.Rows.Count - 1];
    for (int i = 0; i < dvOtherinfo.Rows.Count - 1; i++)
    {
      // In edit mode, the first control of the value cell is cast to TextBox. A row rendering
      // anything else there would throw InvalidCastException.
      strR[i] = ((TextBox)dvOtherinfo.Rows[i].Cells[1].Controls[0]).Text;
    }
    trinfo = rl_otherinfoBLL.editOtherinfo(A1.Text, lbColumns.Text, strR);
    if (trinfo.strException != null)
    {
      this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
      return;
    }
    // Reloading rebinds the view from the store, so it shows what was actually saved.
    viewqita();

    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改成功。')</script>");
  }
  /// <summary>
  /// Left empty. A DetailsView that is not bound to a data source control throws if a mode-change
  /// command has no handler, and this one leaves the mode as it is.
  /// </summary>
  protected void dvOtherinfo_ModeChanging(object sender, DetailsViewModeEventArgs e)
  {
    
  }
  /// <summary>
  /// After each bind, styles the label and value cells of every row except the last.
  /// </summary>
  protected void dvOtherinfo_DataBound(object sender, EventArgs e)
  {
    for (int i = 0; i < dvOtherinfo.Rows.Count - 1; i++)
    {
      dvOtherinfo.Rows[i].Cells[0].Attributes.Add("style", "text-align:right;width:160px;padding-right:5px");
      dvOtherinfo.Rows[i].Cells[1].Attributes.Add("style", "text-align:left;padding-left:5px");
    }
  }






  protected void imgBt_Click(object sender, ImageClickEventArgs e)
  {
    // Opens the large copy of the photo named in AlternateText in a new window by writing a script
    // into the response.
    string strTemp = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pic\\l\\" + imgBt.AlternateText);
    Response.Write("<script>window.open('" + strTemp + "','_blank')</script>");
  }

  protected void lbt_Click(object sender, EventArgs e)
  {
    // Shared by the attachment links: the sender's ID names the folder and its ToolTip the file.
    // For pica20 with ToolTip b.jpg, the path ends in rl\pica20\l\b.jpg.
    LinkButton lbttemp = (LinkButton)sender;
    string strTemp = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\" + lbttemp.ID + "\\l\\" + lbttemp.ToolTip);
    Response.Write("<script>window.open('" + strTemp + "','_blank')</script>");
  }


  protected void btnQuery_Click(object sender, EventArgs e)
  {
    // Runs the search with the current filter values; nothing is cached between searches.
    viewList();
  }
  protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
  {
    //当鼠标停留时更改背景色
    if (e.Row.RowType == DataControlRowType.DataRow)
    {
      // The original color is kept in the page-level script variable c and restored on mouseout.
      e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");//当鼠标放上去时
      e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");//当鼠标离开时
    }
  }

  protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
  {
    // Select opens login_rlview.aspx for the row's key in Cells[1] in a new window, so Cells[1]
    // must stay the A1 column.
    string strHref = "login_rlview.aspx?A1=" + Server.UrlEncode(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
    Response.Write("<script>window.open('" + strHref + "','_blank')</script>");
  }

  protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
  {
    // Loads the row's key from Cells[1] into the editor. NewEditIndex is reset to -1 so the grid
    // stays in normal mode while the edit panel replaces the list.
    viewjiben(GridView1.Rows[e.NewEditIndex].Cells[1].Text);
    e.NewEditIndex = -1;
    table_edit.Visible = true;
    tableList.Visible = false;
  }
  protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
  {
    // Runs for every row, header included, so the id column is hidden throughout while its cell
    // stays in the Cells collection.
    e.Row.Cells[0].Visible = false;//隐藏id
  }
  protected void linkback_Click(object sender, EventArgs e)
  {
    // Only swaps the panels. The list keeps its last bound rows from view state and is not queried
    // again.
    table_edit.Visible = false;
    tableList.Visible = true;
  }
  

}
}
