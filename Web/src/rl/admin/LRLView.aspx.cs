/*
 * Shows a read-only record for one person, identified by the A1 query-string value, to a logged-in
 * admin. Page_Load checks the session user and permissions, then looks A1 up through the staff and
 * list business objects. It copies the first list row's columns into same-named labels, builds
 * links for stored pictures, and then fills four related lists: assessments, work experience,
 * other info and contracts. The shared dsinfo field is overwritten by each of those lookups, so
 * later steps key on A1.Text rather than on the list row. Postback handlers stream a contract
 * file, redirect to a print page and style grid rows.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.rl.admin;

public partial class LRLView : System.Web.UI.Page {
  /// <summary>
  /// Holds whichever result was fetched last; Page_Load and each View method reassign it, so what
  /// it contains depends on the order of calls.
  /// </summary>
  private DataSetInfo dsinfo = new();
  readonly RL.BLL.RLList rl_listBLL = new();
  readonly LSStaff staffBLL = new();
  readonly RL.BLL.RLAssess rl_assessBLL = new();
  readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new();
  readonly RL.BLL.RLContract contractBLL = new();
  readonly LsClass LsC = new();
  /// <summary>
  /// Replaced in Page_Load by the Mg stored in Session["mg"]; its MgLogin and MgRank feed the
  /// permission check, and GvAssessRowCreated passes its Cu() result to ToString.
  /// </summary>
  Mg mg = new();
  readonly RL.BLL.RLWorkExperience RL_WorkexperienceBLL = new();

  protected void Page_Load(object sender, System.EventArgs e) {
    // Without an Mg in session, the user is sent to the admin entry page before any lookup.
    if (Session["mg"] == null) {
      Response.Redirect("/admin/Default.aspx");
    }

    mg = (Mg)Session["mg"];
    // Runs on every request, postbacks included, before any data is read.
    LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
    // Data is looked up and bound only on the first request, not on postbacks.
    if (!Page.IsPostBack) {
      if (Request.QueryString["A1"] != null) {
        // The value is URL-decoded here and, after the blank check, trimmed only for the staff
        // lookup; SelectListA1 below receives it untrimmed.
        string strA1 = System.Web.HttpContext.Current.Server.UrlDecode(Request.QueryString["A1"]);
        if (!string.IsNullOrWhiteSpace(strA1)) {
          DataSetInfo dsstaff = staffBLL.GetStaffStaffId(strA1.Trim());
          // A non-null StrException marks a failed lookup; its text is JavaScript-encoded into an
          // alert and the rest of the load is skipped.
          if (dsstaff.StrException != null) {
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsstaff.StrException) + "')</script>");
            return;
          }

          // When the staff number returned for A1 differs from this fixed value, the whole session
          // is cleared and a startup script sends the parent window to the quit page.
          if (dsstaff.StrStaffNum != "STAFF_KEY_PLACEHOLDER") {
            Session.RemoveAll();
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
          }

          // dsinfo now holds the list result, and only row 0 of Tables[0] is used below.
          dsinfo = rl_listBLL.SelectListA1(strA1);
          if (dsinfo.StrException != null) {
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
            return;
          }

          // With no matching row, no label is filled and none of the four related lists is loaded.
          if (dsinfo.Ds.Tables[0].Rows.Count > 0) {
            // Each label gets the column of the same number; ToString turns a DBNull column into
            // an empty string.
            A1.Text = dsinfo.Ds.Tables[0].Rows[0]["A1"].ToString();
            A2.Text = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString();
            A3.Text = dsinfo.Ds.Tables[0].Rows[0]["A3"].ToString();
            A4.Text = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString();
            A5.Text = dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString();
            A6.Text = dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString();
            A7.Text = dsinfo.Ds.Tables[0].Rows[0]["A7"].ToString();
            A8.Text = dsinfo.Ds.Tables[0].Rows[0]["A8"].ToString();
            A9.Text = dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString();
            A10.Text = dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString();
            A11.Text = dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString();
            A12.Text = dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString();
            A13.Text = dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString();
            A14.Text = dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString();
            A15.Text = dsinfo.Ds.Tables[0].Rows[0]["A15"].ToString();
            A16.Text = dsinfo.Ds.Tables[0].Rows[0]["A16"].ToString();
            A18.Text = dsinfo.Ds.Tables[0].Rows[0]["A18"].ToString();
            A19.Text = dsinfo.Ds.Tables[0].Rows[0]["A19"].ToString();
            A20_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString();
            A21.Text = dsinfo.Ds.Tables[0].Rows[0]["A21"].ToString();
            A22.Text = dsinfo.Ds.Tables[0].Rows[0]["A22"].ToString();
            A23.Text = dsinfo.Ds.Tables[0].Rows[0]["A23"].ToString();
            A24.Text = dsinfo.Ds.Tables[0].Rows[0]["A24"].ToString();
            A25_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString();
            A26.Text = dsinfo.Ds.Tables[0].Rows[0]["A26"].ToString();
            A27.Text = dsinfo.Ds.Tables[0].Rows[0]["A27"].ToString();
            A28.Text = dsinfo.Ds.Tables[0].Rows[0]["A28"].ToString();
            A29.Text = dsinfo.Ds.Tables[0].Rows[0]["A29"].ToString();
            A30.Text = dsinfo.Ds.Tables[0].Rows[0]["A30"].ToString();
            A31.Text = dsinfo.Ds.Tables[0].Rows[0]["A31"].ToString();
            A32.Text = dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString();
            A33.Text = dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString();
            A34.Text = dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString();
            A35_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString();
            A36.Text = dsinfo.Ds.Tables[0].Rows[0]["A36"].ToString();
            A37.Text = dsinfo.Ds.Tables[0].Rows[0]["A37"].ToString();
            A38.Text = dsinfo.Ds.Tables[0].Rows[0]["A38"].ToString();
            A39.Text = dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString();
            A40.Text = dsinfo.Ds.Tables[0].Rows[0]["A40"].ToString();
            A41.Text = dsinfo.Ds.Tables[0].Rows[0]["A41"].ToString();
            A42.Text = dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString();
            A43.Text = dsinfo.Ds.Tables[0].Rows[0]["A43"].ToString();
            A44.Text = dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString();
            A45.Text = dsinfo.Ds.Tables[0].Rows[0]["A45"].ToString();
            A46.Text = dsinfo.Ds.Tables[0].Rows[0]["A46"].ToString();
            A47_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString();
            A48.Text = dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString();
            A49.Text = dsinfo.Ds.Tables[0].Rows[0]["A49"].ToString();
            A50.Text = dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString();
            A51.Text = dsinfo.Ds.Tables[0].Rows[0]["A51"].ToString();
            A52_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString();
            A53.Text = dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString();
            A54_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString();
            A55.Text = dsinfo.Ds.Tables[0].Rows[0]["A55"].ToString();
            A56.Text = dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString();
            A57.Text = dsinfo.Ds.Tables[0].Rows[0]["A57"].ToString();

            // Picture names are trimmed, and a blank name clears both the thumbnail and its link.
            string strP = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strP)) {
              // The thumbnail reads from the s folder and the link from the l folder under
              // LsC.FileMappath() plus rl\pic; the whole path is URL-encoded into the imgurl
              // parameter, so a name a.jpg gives a path ending rl\pic\s\a.jpg.
              img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\s\\" + strP);
              hlimg.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\l\\" + strP);
            }
            else {
              img.ImageUrl = "";
              hlimg.NavigateUrl = "";
            }

            // Each remaining picture column follows one pattern: the file sits in the l folder
            // under rl and the column's own name, and the link gets a caption only when a file
            // name is present.
            string strA3A = dsinfo.Ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA3A)) {
              hla3a.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica3a\\l\\" + strA3A);
              hla3a.Text = "人像面图片";
            }
            else {
              hla3a.Text = "";
            }

            string strA3B = dsinfo.Ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA3B)) {
              hla3b.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica3b\\l\\" + strA3B);
              hla3b.Text = "国徽面图片";
            }
            else {
              hla3b.Text = "";
            }

            string strA20 = dsinfo.Ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA20)) {
              hla20.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica20\\l\\" + strA20);
              hla20.Text = "图片";
            }
            else {
              hla20.Text = "";
            }

            string strA25 = dsinfo.Ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA25)) {
              hla25.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica25\\l\\" + strA25);
              hla25.Text = "图片";
            }
            else {
              hla25.Text = "";
            }

            string strA35 = dsinfo.Ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA35)) {
              hla35.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica35\\l\\" + strA35);
              hla35.Text = "图片";
            }
            else {
              hla35.Text = "";
            }

            string strA47 = dsinfo.Ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA47)) {
              hla47.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica47\\l\\" + strA47);
              hla47.Text = "图片";
            }
            else {
              hla47.Text = "";
            }

            string strA52 = dsinfo.Ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA52)) {
              hla52.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica52\\l\\" + strA52);
              hla52.Text = "图片";
            }
            else {
              hla52.Text = "";
            }

            string strA54 = dsinfo.Ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
            if (!string.IsNullOrWhiteSpace(strA54)) {
              hla54.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pica54\\l\\" + strA54);
              hla54.Text = "图片";
            }
            else {
              hla54.Text = "";
            }

            // A1.Text is used as the key because each View call replaces dsinfo.
            ViewAssess(A1.Text.Trim());
            ViewJianli(A1.Text.Trim());
            ViewQita(A1.Text.Trim());
            ViewContract(A1.Text.Trim());
          }
        }
      }
    }
  }

  /// <summary>
  ///   考核历史记录
  /// </summary>
  private void ViewAssess(string strA1_) {
    // Binds the whole DataSet to gvAssess; on an error the alert is registered and the grid is not
    // bound.
    dsinfo = rl_assessBLL.SelectListA1(strA1_);
    if (dsinfo.StrException != null) {
      Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
      return;
    }

    gvAssess.DataSource = dsinfo.Ds;
    gvAssess.DataBind();
  }


  /// <summary>
  ///   简历
  /// </summary>
  private void ViewJianli(string strA1_) {
    // Same pattern as ViewAssess, reading rows from the work-experience business object into
    // gvJianli.
    dsinfo = RL_WorkexperienceBLL.SelectListA1(strA1_);
    if (dsinfo.StrException != null) {
      Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
      return;
    }

    gvJianli.DataSource = dsinfo.Ds;
    gvJianli.DataBind();
  }


  /// <summary>
  ///   其他
  /// </summary>
  private void ViewQita(string strA1_) {
    dsinfo = rl_otherinfoBLL.SelectListA1(strA1_);
    if (dsinfo.StrException != null) {
      Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
      return;
    }

    dvOtherinfo.DataSource = dsinfo.Ds;
    dvOtherinfo.DataBind();
    // Switches the details view to read-only mode once it is bound.
    dvOtherinfo.ChangeMode(System.Web.UI.WebControls.DetailsViewMode.ReadOnly);
  }

  protected void GvContractRowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
    if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow) {
      // Only data rows get hover colouring; the previous background is kept in a page-global
      // script variable c and restored on mouseout.
      e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
      e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
    }
  }

  private void ViewContract(string strA1_) {
    dsinfo = contractBLL.SelectListA1(strA1_);
    if (dsinfo.StrException != null) {
      Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
      return;
    }

    gvcontract.DataSource = dsinfo.Ds;
    gvcontract.DataBind();
  }

  protected void GvContractSelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e) {
    // The selected row's LinkButton1 carries the file location: its ToolTip is the subfolder and
    // its Text the file name, so ToolTip 001 and Text a.pdf give a path ending
    // rl\contract\001\a.pdf.
    var lbf = (System.Web.UI.WebControls.LinkButton)gvcontract.Rows[e.NewSelectedIndex].FindControl("LinkButton1");
    string strFileName = LsC.FileMappath() + "rl\\contract\\" + lbf.ToolTip + "\\" + lbf.Text;

    try {
      using var sr = new System.IO.FileStream(strFileName, System.IO.FileMode.OpenOrCreate);
      Response.Clear();
      // The buffered response is cleared first so only the file bytes and these headers are sent;
      // the file name in Content-Disposition is URL-encoded.
      Response.Buffer = true;
      Response.Charset = "GB2312";
      Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(lbf.Text));
      Response.ContentEncoding = Encoding.GetEncoding("GB2312");
      Response.ContentType = "application/pdf";

      // The buffer is sized to the file's full length and written out in a single call.
      byte[] buffer = new byte[sr.Length];
      sr.Read(buffer, 0, (int)sr.Length);
      Response.BinaryWrite(buffer);
      Response.Flush();
      Response.SuppressContent = true; // Mono's End() may return without aborting the page
      Response.End();
      sr.Close();
    }
    catch {
      // Any exception while opening, reading or writing ends in a generic download-failure alert
      // instead of an error page.
      Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
    }
  }

  protected void BtPrintViewClick(object sender, System.EventArgs e) {
    // Passes the A1 query-string value on exactly as it was received.
    Response.Redirect("LRlViewPrint.aspx?A1=" + Request.QueryString["A1"]);
  }

  protected void GvAssessRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
    // RowCreated fires for every row type, so header rows get this style and the widths below as
    // well as data rows.
    e.Row.Style.Add("word-break", "overflow-wrap");
    // Splits 100 percent evenly by integer division, so 6 cells give 16% each and the remainder is
    // dropped.
    int intC = 100 / e.Row.Cells.Count;
    for (int i = 0; i < e.Row.Cells.Count; i++) {
      e.Row.Cells[i].Attributes.Add("style", "width:" + intC.ToString(mg.Cu()) + "%");
    }
  }
}
