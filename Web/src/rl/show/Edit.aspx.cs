/*
 * Lets the signed-in user, whose Session["mg"] object supplies the id, view their stored record in
 * four sections and submit changes as edit requests with status "未审核", instead of writing the
 * record directly. On the first request Page_Load copies the MgId into A1 and shows the basic
 * section. Each View method shows one table, fills its dropdowns from field-item lists, and copies
 * the stored row into labels (the old values) and textboxes (the editable copies). Each save
 * handler lines up parallel arrays per field, passes each entry to SaveInfo and each chosen upload
 * to SavePic, and turns the returned three-slot arrays into one alert. The labels a View method
 * fills are the baseline the save compares against, so a section's save only detects real changes
 * after that section has been viewed.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using RL.BLL;

namespace Web.rl.show
{
    public partial class Edit : Page
    {
        /// <summary>
        /// Edit-request store: looks up pending requests by user, status and field id, and inserts
        /// new ones. Only SavePic and SaveInfo use it.
        /// </summary>
        readonly RLAchivalData rl_achivaldataBLL = new RLAchivalData();
        /// <summary>
        /// Used only to store uploaded pictures in SavePic. LsC below is a second instance, used
        /// only to build picture paths.
        /// </summary>
        readonly LsClass ls_class = new LsClass();
        //1 下面这些对象存放返回的结果
        private DataSetInfo dsinfo = new DataSetInfo();           //存放对象的数据记录


        //2 下面这些对象、对象组存放传递参数
        private TransitInfo trinfo = new TransitInfo();   //存放对象的参数信息

        //3 下面这些对象用于记录传递进来的数据，主要用于信息传递
        private readonly RLList rl_listBLL = new RLList();
        /// <summary>
        /// Holds the object read from Session["mg"]. ASP.NET builds a new page instance for each
        /// request, so every method that needs it reads the session again rather than relying on
        /// this field.
        /// </summary>
        private Mg mg = new Mg();
        /// <summary>
        /// Supplies FileMappath(), the base prefix of every picture path built by ViewJiben,
        /// ImgBtClick and LbtClick.
        /// </summary>
        readonly LsClass LsC = new LsClass();

        //以下是函数
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block. The handlers then read A1.Text as it comes back with the
            // page and do not re-read the session for the key.
            if (!Page.IsPostBack)
            {
                // With no session object the user goes to the start page. The one-argument
                // Response.Redirect ends the request, so the cast below is not reached.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                // From here on A1 carries the MgId. SaveInfo, SavePic and every View method pass
                // A1.Text as the user key.
                mg = (Mg)Session["mg"];
                A1.Text = mg.MgId;

                // The basic section is the one shown by default.
                ViewJiben();
            }
        }

        /// <summary>
        /// Each section link re-reads the stored row through its View method. Any typed but unsaved
        /// values in that section's textboxes are replaced by the stored ones.
        /// </summary>
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            ViewJiben();
        }

        protected void LbtXueliClick(object sender, EventArgs e)
        {
            ViewXueli();
        }

        protected void LbtGongzuoClick(object sender, EventArgs e)
        {
            ViewGongzuo();
        }

        protected void LbtZhichengClick(object sender, EventArgs e)
        {
            ViewZhicheng();
        }

        /// <summary>
        /// Submits one uploaded picture as a pending edit for field projetid. Exactly one result
        /// slot is set on every return path. The pending-request check runs before the upload, so a
        /// repeat submission writes no file.
        /// </summary>
        private string[] SavePic(string projet, string projetid, FileUpload fu)
        {
            // Slot 0 holds the title of a newly submitted item, slot 1 the title of an item
            // already awaiting review, and slot 2 "err". Callers test slot 2 first, then 0, then
            // 1.
            string[] result = { "", "", "" };
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // mg supplies the MgId, MgName and MgdDep written into the request, and the MgId
            // suffix passed to the upload.
            mg = (Mg)Session["mg"];

            // Looks for a request by this user for this field that still has status "未审核". While
            // one exists, no new request is inserted for that field.
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataStaff(A1.Text, "未审核", projetid);
            // A non-null StrException marks a failed query. It is reported only as "err"; the
            // message itself is not passed on.
            if (dsinfo.StrException != null)
            {
                result[2] = "err";
                return result;
            }

            // Any pending row reports the picture as a repeat. Nothing is uploaded or inserted.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                result[1] = projet;
                return result;
            }

            // Callers already skip empty upload controls, so the else branch is reached only if
            // this is called with no file.
            if (!string.IsNullOrWhiteSpace(fu.FileName))
            {
                // The file goes under "rl\\" plus the field id, e.g. rl\pica3a, which is the
                // folder LbtClick reads from. a[0] must be "OK", and a[1] is the stored file name.
                string[] a = ls_class.UploadPicRlPhoto("rl\\" + projetid, fu, "_" + mg.MgId);
                if (!string.Equals(a[0], "OK", StringComparison.Ordinal))
                {
                    result[2] = "err";
                    return result;
                }

                string pic = a[1];
                // Picture requests carry the file name in the picture argument and leave content
                // and contentid empty.
                trinfo = rl_achivaldataBLL.InsEditArchivalData(mg.MgId, mg.MgName, mg.MgdDep, projet, projetid, "", "", pic, "未审核");
                if (trinfo.StrException != null)
                {
                    result[2] = "err";
                    return result;
                }
                result[0] = projet;
            }
            else
            {
                result[2] = "err";
            }
            return result;
        }

        /// <summary>
        /// Decides whether one field changed and, if so, submits it as a pending edit, returning
        /// the same three-slot array as SavePic. newcontent is the textbox value; content and
        /// contentid are the dropdown text and value ("" for fields without a dropdown); oldcontent
        /// is the label text written at load. The pending check runs only after a change is found,
        /// so unchanged fields are never reported as repeats.
        /// </summary>
        private string[] SaveInfo(string projet, string projetid, string content, string contentid, string newcontent, string oldcontent)
        {
            string[] result = { "", "", "" };
            bool issave = true;
            // A non-empty textbox takes precedence over the dropdown. Example: textbox "北京" with
            // old "上海" sets content to "北京" and saves; a textbox equal to the old value skips.
            if (!string.IsNullOrWhiteSpace(newcontent))
            {
                if (!string.Equals(newcontent, oldcontent, StringComparison.Ordinal))
                {
                    // Only the text is replaced. contentid is passed on as received, so a field
                    // with both inputs sends the dropdown's id alongside the typed text.
                    content = newcontent;
                }
                else
                {
                    issave = false;
                }
            }
            else
            {
                // With an empty textbox the dropdown text decides: dropdown "已婚" with old "已婚"
                // skips. For textbox-only fields content is "". An empty box over an empty old
                // value skips, while an empty box over a stored value submits an empty content.
                if (string.Equals(content, oldcontent, StringComparison.Ordinal))
                {
                    issave = false;
                }
            }

            // When issave is false the method returns an all-empty array, which callers treat as
            // no change.
            if (issave)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                // Same pending check as in SavePic, keyed by A1.Text, status "未审核" and the field
                // id.
                dsinfo = rl_achivaldataBLL.SelectEditArchivalDataStaff(A1.Text, "未审核", projetid);
                if (dsinfo.StrException != null)
                {
                    result[2] = "err";
                    return result;
                }

                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    result[1] = projet;
                    return result;
                }

                // Text requests leave the picture argument empty and carry the chosen text and id.
                trinfo = rl_achivaldataBLL.InsEditArchivalData(mg.MgId, mg.MgName, mg.MgdDep, projet, projetid, content, contentid, "", "未审核");

                if (trinfo.StrException != null)
                {
                    result[2] = "err";
                    return result;
                }
                result[0] = projet;
            }
            return result;
        }

        /// <summary>
        /// Saves the basic section. The six arrays below are indexed together, 17 entries each, so
        /// an entry added to one must go at the same position in all of them. Fields are processed
        /// first, then the optional pictures. The first "err" shows a generic alert and stops, and
        /// requests already inserted before it remain.
        /// </summary>
        protected void BtSaveJibenClick(object sender, EventArgs e)
        {
            StringBuilder oksb = new StringBuilder();
            StringBuilder oldsb = new StringBuilder();
            // Index 3 (A5) is "" because that field has only a dropdown. Indexes 0, 1, 5, 6 and 13
            // to 16 have only textboxes, and the rest have both.
            string[] list = { A2.Text.Trim(), A3.Text.Trim(), A4.Text.Trim(), "", A6.Text.Trim(), A7.Text.Trim(), A8.Text.Trim(), A9.Text.Trim(), A10.Text.Trim(), A11.Text.Trim(), A12.Text.Trim(), A13.Text.Trim(), A14.Text.Trim(), A15.Text.Trim(), A16.Text.Trim(), A18.Text.Trim(), A19.Text.Trim() };
            string[] listContent = { "", "", ddlA4.SelectedItem.Text, ddlA5.SelectedItem.Text, ddlA6.SelectedItem.Text, "", "", ddlA9.SelectedItem.Text, ddlA10.SelectedItem.Text, ddlA11.SelectedItem.Text, ddlA12.SelectedItem.Text, ddlA13.SelectedItem.Text, ddlA14.SelectedItem.Text, "", "", "", "" };
            string[] listContentId = { "", "", ddlA4.SelectedValue, ddlA5.SelectedValue, ddlA6.SelectedValue, "", "", ddlA9.SelectedValue, ddlA10.SelectedValue, ddlA11.SelectedValue, ddlA12.SelectedValue, ddlA13.SelectedValue, ddlA14.SelectedValue, "", "", "", "" };
            // These label texts were written by ViewJiben and are the values each field is
            // compared against.
            string[] listOldContent = { lbA2.Text.Trim(), lbA3.Text.Trim(), lbA4.Text.Trim(), lbA5.Text.Trim(), lbA6.Text.Trim(), lbA7.Text.Trim(), lbA8.Text.Trim(), lbA9.Text.Trim(), lbA10.Text.Trim(), lbA11.Text.Trim(), lbA12.Text.Trim(), lbA13.Text.Trim(), lbA14.Text.Trim(), lbA15.Text.Trim(), lbA16.Text.Trim(), lbA18.Text.Trim(), lbA19.Text.Trim() };
            string[] listProjet = { "姓名", "身份证号", "所属机构", "性别", "民族", "籍贯", "出生日期", "健康状况", "婚姻状况", "人员性质", "外语语种", "外语水平", "宗教信仰", "住址", "邮编", "移动电话", "电子信箱" };
            string[] listProjetId = { "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9", "A10", "A11", "A12", "A13", "A14", "A15", "A16", "A18", "A19" };

            // The "--" item the View methods append has "--" as both text and value. Choosing it
            // becomes empty content and id, so it is compared and stored as an empty value.
            for (int i = 0; i < listContentId.Length; i++)
            {
                if (string.Equals(listContentId[i], "--", StringComparison.Ordinal))
                {
                    listContentId[i] = "";
                    listContent[i] = "";
                }
            }

            for (int i = 0; i < listProjet.Length; i++)
            {
                string[] a = SaveInfo(listProjet[i], listProjetId[i], listContent[i], listContentId[i], list[i], listOldContent[i]);
                if (!string.IsNullOrWhiteSpace(a[2]))
                {
                    // One generic message is used for any failure. Earlier items in this loop have
                    // already been submitted.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(a[0]))
                {
                    // Each title is prefixed with "、", and the leading separator is trimmed when
                    // the message is built.
                    oksb.Append("、" + a[0]);
                }
                else if (!string.IsNullOrWhiteSpace(a[1]))
                {
                    oldsb.Append("、" + a[1]);
                }
            }

            string[] listPicProjet = { "照片", "身份证正面图片", "身份证背面图片" };
            string[] listPicProjetId = { "pic", "pica3a", "pica3b" };
            // Title, field id (also the storage folder) and upload control are paired by index. A
            // picture is sent only when a file was chosen.
            FileUpload[] listPic = { FileUpload1, upA3A, upA3B };
            for (int i = 0; i < listPicProjet.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(listPic[i].FileName))
                {
                    string[] a = SavePic(listPicProjet[i], listPicProjetId[i], listPic[i]);
                    if (!string.IsNullOrWhiteSpace(a[2]))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(a[0]))
                    {
                        oksb.Append("、" + a[0]);
                    }
                    else if (!string.IsNullOrWhiteSpace(a[1]))
                    {
                        oldsb.Append("、" + a[1]);
                    }
                }
            }

            string strok = "";
            string strold = "";
            if (!string.IsNullOrWhiteSpace(oksb.ToString()))
            {
                // Example: oksb "、姓名、民族" trims to "姓名、民族", giving "成功提交修改的项目有姓名、民族". Any repeat
                // list and "，详情请查看修改记录" follow.
                strok = "成功提交修改的项目有" + oksb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(oldsb.ToString()))
            {
                strold = "重复提交的项目有" + oldsb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(strok + strold))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strok + strold + "，详情请查看修改记录')</script>");
                return;
            }
            // Both lists are empty only when every field matched its label and no file was chosen.
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改')</script>");
        }

        /// <summary>
        /// Same flow as BtSaveJibenClick for the education section, with nine fields. A20 and A25
        /// pair a textbox (A20_t, A25_t) with a dropdown whose text counts only when the textbox is
        /// empty; the rest are textbox-only. Two certificate pictures follow.
        /// </summary>
        protected void BtSaveXueliClick(object sender, EventArgs e)
        {
            StringBuilder oksb = new StringBuilder();
            StringBuilder oldsb = new StringBuilder();
            string[] list = { A20_t.Text.Trim(), A21.Text.Trim(), A22.Text.Trim(), A23.Text.Trim(), A24.Text.Trim(), A25_t.Text.Trim(), A26.Text.Trim(), A27.Text.Trim(), A28.Text.Trim() };
            string[] listContent = { ddlA20.SelectedItem.Text, "", "", "", "", ddlA25.SelectedItem.Text, "", "", "" };
            string[] listContentId = { ddlA20.SelectedValue, "", "", "", "", ddlA25.SelectedValue, "", "", "" };
            string[] listOldContent = { lbA20.Text.Trim(), lbA21.Text.Trim(), lbA22.Text.Trim(), lbA23.Text.Trim(), lbA24.Text.Trim(), lbA25.Text.Trim(), lbA26.Text.Trim(), lbA27.Text.Trim(), lbA28.Text.Trim() };
            string[] listProjet = { "最高学历", "最高学历学校", "最高学历专业", "最高学历时间", "最高学位", "第一学历", "第一学历学校", "第一学历专业", "第一学历时间" };
            string[] listProjetId = { "A20", "A21", "A22", "A23", "A24", "A25", "A26", "A27", "A28" };

            // Turns the "--" placeholder in ddlA20 or ddlA25 into an empty text and id.
            for (int i = 0; i < listContentId.Length; i++)
            {
                if (string.Equals(listContentId[i], "--", StringComparison.Ordinal))
                {
                    listContentId[i] = "";
                    listContent[i] = "";
                }
            }

            for (int i = 0; i < listProjet.Length; i++)
            {
                // Stops at the first "err". Titles otherwise go to the submitted or repeat list.
                string[] a = SaveInfo(listProjet[i], listProjetId[i], listContent[i], listContentId[i], list[i], listOldContent[i]);
                if (!string.IsNullOrWhiteSpace(a[2]))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(a[0]))
                {
                    oksb.Append("、" + a[0]);
                }
                else if (!string.IsNullOrWhiteSpace(a[1]))
                {
                    oldsb.Append("、" + a[1]);
                }
            }

            string[] listPicProjet = { "最高学历图片", "第一学历图片" };
            // pica20 and pica25 are both request field ids and folder names under rl\, the same
            // names ViewXueli's links and LbtClick use.
            string[] listPicProjetId = { "pica20", "pica25" };
            FileUpload[] listPic = { upA20, upA25 };
            for (int i = 0; i < listPicProjet.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(listPic[i].FileName))
                {
                    string[] a = SavePic(listPicProjet[i], listPicProjetId[i], listPic[i]);
                    if (!string.IsNullOrWhiteSpace(a[2]))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(a[0]))
                    {
                        oksb.Append("、" + a[0]);
                    }
                    else if (!string.IsNullOrWhiteSpace(a[1]))
                    {
                        oldsb.Append("、" + a[1]);
                    }
                }
            }

            string strok = "";
            string strold = "";
            if (!string.IsNullOrWhiteSpace(oksb.ToString()))
            {
                strok = "成功提交修改的项目有" + oksb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(oldsb.ToString()))
            {
                strold = "重复提交的项目有" + oldsb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(strok + strold))
            {
                // The combined alert lists submitted and repeat items together.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strok + strold + "，详情请查看修改记录')</script>");
                return;
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改')</script>");
        }

        /// <summary>
        /// Same flow for the work section, with 18 fields. Every field has a textbox, and seven
        /// (A32 to A35, A39, A42, A44) also have a dropdown whose text is used only when the
        /// textbox is empty. One certificate picture follows.
        /// </summary>
        protected void BtSaveGongzuoClick(object sender, EventArgs e)
        {
            StringBuilder oksb = new StringBuilder();
            StringBuilder oldsb = new StringBuilder();
            string[] list = { A29.Text.Trim(), A30.Text.Trim(), A31.Text.Trim(), A32.Text.Trim(), A33.Text.Trim(), A34.Text.Trim(), A35_t.Text.Trim(), A36.Text.Trim(), A37.Text.Trim(), A38.Text.Trim(), A39.Text.Trim(), A40.Text.Trim(), A41.Text.Trim(), A42.Text.Trim(), A43.Text.Trim(), A44.Text.Trim(), A45.Text.Trim(), A46.Text.Trim() };
            string[] listContent = { "", "", "", ddlA32.SelectedItem.Text, ddlA33.SelectedItem.Text, ddlA34.SelectedItem.Text, ddlA35.SelectedItem.Text, "", "", "", ddlA39.SelectedItem.Text, "", "", ddlA42.SelectedItem.Text, "", ddlA44.SelectedItem.Text, "", "" };
            string[] listContentId = { "", "", "", ddlA32.SelectedValue, ddlA33.SelectedValue, ddlA34.SelectedValue, ddlA35.SelectedValue, "", "", "", ddlA39.SelectedValue, "", "", ddlA42.SelectedValue, "", ddlA44.SelectedValue, "", "" };
            string[] listOldContent = { lbA29.Text.Trim(), lbA30.Text.Trim(), lbA31.Text.Trim(), lbA32.Text.Trim(), lbA33.Text.Trim(), lbA34.Text.Trim(), lbA35.Text.Trim(), lbA36.Text.Trim(), lbA37.Text.Trim(), lbA38.Text.Trim(), lbA39.Text.Trim(), lbA40.Text.Trim(), lbA41.Text.Trim(), lbA42.Text.Trim(), lbA43.Text.Trim(), lbA44.Text.Trim(), lbA45.Text.Trim(), lbA46.Text.Trim() };
            string[] listProjet = { "参加工作年月", "工龄", "进入本单位时间", "进入方式", "现任职务", "在职情况", "职业资格", "职业资格证书编号", "职业资格证书颁发日期", "职业资格认定机构", "行政职务", "行政职务任职年月", "行政职务任命单位", "党派", "参加党派时间", "党内职务", "党内职务任职年月", "党内职务任命单位" };
            string[] listProjetId = { "A29", "A30", "A31", "A32", "A33", "A34", "A35", "A36", "A37", "A38", "A39", "A40", "A41", "A42", "A43", "A44", "A45", "A46" };

            // Turns "--" selections in any of the seven dropdowns into empty values before
            // comparison.
            for (int i = 0; i < listContentId.Length; i++)
            {
                if (string.Equals(listContentId[i], "--", StringComparison.Ordinal))
                {
                    listContentId[i] = "";
                    listContent[i] = "";
                }
            }

            for (int i = 0; i < listProjet.Length; i++)
            {
                string[] a = SaveInfo(listProjet[i], listProjetId[i], listContent[i], listContentId[i], list[i], listOldContent[i]);
                if (!string.IsNullOrWhiteSpace(a[2]))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(a[0]))
                {
                    oksb.Append("、" + a[0]);
                }
                else if (!string.IsNullOrWhiteSpace(a[1]))
                {
                    oldsb.Append("、" + a[1]);
                }
            }

            string[] listPicProjet = { "职业资格证书图片" };
            // A single picture, stored under rl\pica35.
            string[] listPicProjetId = { "pica35" };
            FileUpload[] listPic = { upA35 };
            for (int i = 0; i < listPicProjet.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(listPic[i].FileName))
                {
                    string[] a = SavePic(listPicProjet[i], listPicProjetId[i], listPic[i]);
                    if (!string.IsNullOrWhiteSpace(a[2]))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(a[0]))
                    {
                        oksb.Append("、" + a[0]);
                    }
                    else if (!string.IsNullOrWhiteSpace(a[1]))
                    {
                        oldsb.Append("、" + a[1]);
                    }
                }
            }

            string strok = "";
            string strold = "";
            if (!string.IsNullOrWhiteSpace(oksb.ToString()))
            {
                strok = "成功提交修改的项目有" + oksb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(oldsb.ToString()))
            {
                strold = "重复提交的项目有" + oldsb.ToString().Trim(new char[] { '、' });
            }
            // Reports both lists, or the no-change alert below.
            if (!string.IsNullOrWhiteSpace(strok + strold))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strok + strold + "，详情请查看修改记录')</script>");
                return;
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改')</script>");
        }

        /// <summary>
        /// Same flow for the title section, with 11 fields. Every field has a textbox; A47, A48,
        /// A50, A52, A53, A54 and A56 also have dropdowns. Three pictures follow.
        /// </summary>
        protected void BtSaveZhichengClick(object sender, EventArgs e)
        {
            StringBuilder oksb = new StringBuilder();
            StringBuilder oldsb = new StringBuilder();
            string[] list = { A47_t.Text.Trim(), A48.Text.Trim(), A49.Text.Trim(), A50.Text.Trim(), A51.Text.Trim(), A52_t.Text.Trim(), A53.Text.Trim(), A54_t.Text.Trim(), A55.Text.Trim(), A56.Text.Trim(), A57.Text.Trim() };
            string[] listContent = { ddlA47.SelectedItem.Text, ddlA48.SelectedItem.Text, "", ddlA50.SelectedItem.Text, "", ddlA52.SelectedItem.Text, ddlA53.SelectedItem.Text, ddlA54.SelectedItem.Text, "", ddlA56.SelectedItem.Text, "" };
            string[] listContentId = { ddlA47.SelectedValue, ddlA48.SelectedValue, "", ddlA50.SelectedValue, "", ddlA52.SelectedValue, ddlA53.SelectedValue, ddlA54.SelectedValue, "", ddlA56.SelectedValue, "" };
            string[] listOldContent = { lbA47.Text.Trim(), lbA48.Text.Trim(), lbA49.Text.Trim(), lbA50.Text.Trim(), lbA51.Text.Trim(), lbA52.Text.Trim(), lbA53.Text.Trim(), lbA54.Text.Trim(), lbA55.Text.Trim(), lbA56.Text.Trim(), lbA57.Text.Trim() };
            string[] listProjet = { "主技术职称", "主专业技术职称级别", "主专业技术职称取得时间", "聘任职称", "聘任日期", "其他专业技术职称", "其他专业技术职称级别", "工人技术等级", "工人技术等级取得时间", "工人技术等级聘任职务", "工人技术等级聘任时间" };
            string[] listProjetId = { "A47", "A48", "A49", "A50", "A51", "A52", "A53", "A54", "A55", "A56", "A57" };

            // Turns "--" selections into empty content and id, as in the other handlers.
            for (int i = 0; i < listContentId.Length; i++)
            {
                if (string.Equals(listContentId[i], "--", StringComparison.Ordinal))
                {
                    listContentId[i] = "";
                    listContent[i] = "";
                }
            }

            for (int i = 0; i < listProjet.Length; i++)
            {
                string[] a = SaveInfo(listProjet[i], listProjetId[i], listContent[i], listContentId[i], list[i], listOldContent[i]);
                if (!string.IsNullOrWhiteSpace(a[2]))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(a[0]))
                {
                    oksb.Append("、" + a[0]);
                }
                else if (!string.IsNullOrWhiteSpace(a[1]))
                {
                    oldsb.Append("、" + a[1]);
                }
            }

            // Three pictures, each stored in a folder named by its field id.
            string[] listPicProjet = { "主技术职称图片", "其他专业技术职称图片", "工人技术等级图片" };
            string[] listPicProjetId = { "pica47", "pica52", "pica54" };
            FileUpload[] listPic = { upA47, upA52, upA54 };
            for (int i = 0; i < listPicProjet.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(listPic[i].FileName))
                {
                    string[] a = SavePic(listPicProjet[i], listPicProjetId[i], listPic[i]);
                    if (!string.IsNullOrWhiteSpace(a[2]))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(a[0]))
                    {
                        oksb.Append("、" + a[0]);
                    }
                    else if (!string.IsNullOrWhiteSpace(a[1]))
                    {
                        oldsb.Append("、" + a[1]);
                    }
                }
            }

            string strok = "";
            string strold = "";
            if (!string.IsNullOrWhiteSpace(oksb.ToString()))
            {
                strok = "成功提交修改的项目有" + oksb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(oldsb.ToString()))
            {
                strold = "重复提交的项目有" + oldsb.ToString().Trim(new char[] { '、' });
            }
            if (!string.IsNullOrWhiteSpace(strok + strold))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strok + strold + "，详情请查看修改记录')</script>");
                return;
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改')</script>");
        }

        /// <summary>
        /// Shows the basic table and hides the other three. It then fills nine dropdowns and copies
        /// the stored row into labels, textboxes, dropdown selections and picture controls. The
        /// labels hold the stored values BtSaveJibenClick compares against.
        /// </summary>
        private void ViewJiben()
        {
            tablejiben.Visible = true;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;

            // Label, dropdown and field id at the same index belong to the same field.
            Label[] listdd = { lbA4, lbA5, lbA6, lbA9, lbA10, lbA11, lbA12, lbA13, lbA14 };
            DropDownList[] listddl = { ddlA4, ddlA5, ddlA6, ddlA9, ddlA10, ddlA11, ddlA12, ddlA13, ddlA14 };
            string[] listddlid = { "A4", "A5", "A6", "A9", "A10", "A11", "A12", "A13", "A14" };

            for (int i = 0; i < listdd.Length; i++)
            {
                // Clearing before binding keeps repeated visits from stacking duplicate options.
                listddl[i].Items.Clear();
                // Options for one field id, with column id as the value and fielditems as the
                // text. "--" is appended last as the no-choice entry.
                dsinfo = rl_listBLL.SelectFieldName(listddlid[i], "0");
                listddl[i].DataSource = dsinfo.Ds.Tables[0];
                listddl[i].DataValueField = "id";
                listddl[i].DataTextField = "fielditems";
                listddl[i].DataBind();
                listddl[i].Items.Add("--");
            }

            // Reads the stored row for the user in A1; only row 0 is used.
            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // With no row nothing below runs, so labels and textboxes keep their previous text.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < listdd.Length; i++)
                {
                    listdd[i].Text = dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString();

                    // Matches by displayed text, because the stored value is compared with option
                    // text on save. A stored value with no matching option selects "--".
                    ListItem li = listddl[i].Items.FindByText(dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString());
                    if (li != null)
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(li);
                    }
                    else
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(listddl[i].Items.FindByText("--"));
                    }
                }

                Label[] lb = { lbA2, lbA3, lbA7, lbA8, lbA15, lbA16, lbA18, lbA19 };
                TextBox[] list = { A2, A3, A7, A8, A15, A16, A18, A19 };
                string[] listid = { "A2", "A3", "A7", "A8", "A15", "A16", "A18", "A19" };
                for (int i = 0; i < lb.Length; i++)
                {
                    // Label and textbox start equal, so an untouched textbox compares as unchanged
                    // on save.
                    lb[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                    list[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                }

                // The portrait is shown from the small variant under rl\pic\s\. AlternateText
                // keeps the bare file name for ImgBtClick.
                string pic = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pic))
                {
                    imgBt.Visible = true;
                    // The full file path is URL-encoded into the imgurl query parameter of
                    // /share/img.aspx.
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\s\\" + pic);
                    imgBt.AlternateText = pic;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    // An empty name is still written, so ImgBtClick does not reuse an earlier file
                    // name.
                    imgBt.AlternateText = pic;
                }

                // The ID-card pictures are link buttons: the ID names the folder and the ToolTip
                // holds the file name, both read by LbtClick. A hidden link means no stored
                // picture.
                string pica3aName = dsinfo.Ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica3aName))
                {
                    pica3a.ToolTip = pica3aName;
                    pica3a.Visible = true;
                }
                else
                {
                    pica3a.Visible = false;
                }

                string pica3bName = dsinfo.Ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica3bName))
                {
                    pica3b.ToolTip = pica3bName;
                    pica3b.Visible = true;
                }
                else
                {
                    pica3b.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same steps as ViewJiben for the education table: two dropdowns, seven text fields and
        /// two certificate links, with no portrait image.
        /// </summary>
        private void ViewXueli()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = true;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;

            Label[] listdd = { lbA20, lbA25 };
            DropDownList[] listddl = { ddlA20, ddlA25 };
            string[] listddlid = { "A20", "A25" };

            for (int i = 0; i < listdd.Length; i++)
            {
                listddl[i].Items.Clear();
                dsinfo = rl_listBLL.SelectFieldName(listddlid[i], "0");
                listddl[i].DataSource = dsinfo.Ds.Tables[0];
                listddl[i].DataTextField = "fielditems";
                listddl[i].DataValueField = "id";
                listddl[i].DataBind();
                listddl[i].Items.Add("--");
            }

            // Re-reads the user's row after binding, so selections match the freshly built option
            // lists.
            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < listdd.Length; i++)
                {
                    listdd[i].Text = dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString();

                    ListItem li = listddl[i].Items.FindByText(dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString());
                    if (li != null)
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(li);
                    }
                    else
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(listddl[i].Items.FindByText("--"));
                    }
                }

                Label[] lb = { lbA21, lbA22, lbA23, lbA24, lbA26, lbA27, lbA28 };
                TextBox[] list = { A21, A22, A23, A24, A26, A27, A28 };
                string[] listid = { "A21", "A22", "A23", "A24", "A26", "A27", "A28" };
                for (int i = 0; i < lb.Length; i++)
                {
                    lb[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                    list[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                }

                // The ToolTip stores the file name LbtClick opens from rl\pica20\l\.
                string pica20Name = dsinfo.Ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica20Name))
                {
                    pica20.ToolTip = pica20Name;
                    pica20.Visible = true;
                }
                else
                {
                    pica20.Visible = false;
                }

                string pica25Name = dsinfo.Ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica25Name))
                {
                    pica25.ToolTip = pica25Name;
                    pica25.Visible = true;
                }
                else
                {
                    pica25.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same steps for the work table: seven dropdowns, eleven text fields and one certificate
        /// link.
        /// </summary>
        private void ViewGongzuo()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = true;
            tablezhicheng.Visible = false;

            Label[] listdd = { lbA32, lbA33, lbA34, lbA35, lbA39, lbA42, lbA44 };
            DropDownList[] listddl = { ddlA32, ddlA33, ddlA34, ddlA35, ddlA39, ddlA42, ddlA44 };
            string[] listddlid = { "A32", "A33", "A34", "A35", "A39", "A42", "A44" };

            for (int i = 0; i < listdd.Length; i++)
            {
                listddl[i].Items.Clear();
                dsinfo = rl_listBLL.SelectFieldName(listddlid[i], "0");
                listddl[i].DataSource = dsinfo.Ds.Tables[0];
                listddl[i].DataTextField = "fielditems";
                listddl[i].DataValueField = "id";
                listddl[i].DataBind();
                listddl[i].Items.Add("--");
            }

            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < listdd.Length; i++)
                {
                    listdd[i].Text = dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString();

                    ListItem li = listddl[i].Items.FindByText(dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString());
                    if (li != null)
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(li);
                    }
                    else
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(listddl[i].Items.FindByText("--"));
                    }
                }

                Label[] lb = { lbA29, lbA30, lbA31, lbA36, lbA37, lbA38, lbA40, lbA41, lbA43, lbA45, lbA46 };
                TextBox[] list = { A29, A30, A31, A36, A37, A38, A40, A41, A43, A45, A46 };
                string[] listid = { "A29", "A30", "A31", "A36", "A37", "A38", "A40", "A41", "A43", "A45", "A46" };
                for (int i = 0; i < lb.Length; i++)
                {
                    lb[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                    list[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                }

                // Shows the certificate link only when a file name is stored.
                string pica35Name = dsinfo.Ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica35Name))
                {
                    pica35.ToolTip = pica35Name;
                    pica35.Visible = true;
                }
                else
                {
                    pica35.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same steps for the title table: seven dropdowns, four text fields and three certificate
        /// links.
        /// </summary>
        private void ViewZhicheng()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = true;

            Label[] listdd = { lbA47, lbA48, lbA50, lbA52, lbA53, lbA54, lbA56 };
            DropDownList[] listddl = { ddlA47, ddlA48, ddlA50, ddlA52, ddlA53, ddlA54, ddlA56 };
            string[] listddlid = { "A47", "A48", "A50", "A52", "A53", "A54", "A56" };

            for (int i = 0; i < listdd.Length; i++)
            {
                listddl[i].Items.Clear();
                dsinfo = rl_listBLL.SelectFieldName(listddlid[i], "0");
                listddl[i].DataSource = dsinfo.Ds.Tables[0];
                listddl[i].DataTextField = "fielditems";
                listddl[i].DataValueField = "id";
                listddl[i].DataBind();
                listddl[i].Items.Add("--");
            }

            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < listdd.Length; i++)
                {
                    listdd[i].Text = dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString();

                    ListItem li = listddl[i].Items.FindByText(dsinfo.Ds.Tables[0].Rows[0][listddlid[i]].ToString());
                    if (li != null)
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(li);
                    }
                    else
                    {
                        listddl[i].SelectedIndex = listddl[i].Items.IndexOf(listddl[i].Items.FindByText("--"));
                    }
                }

                // Only these four fields lack a dropdown in this section.
                Label[] lb = { lbA49, lbA51, lbA55, lbA57 };
                TextBox[] list = { A49, A51, A55, A57 };
                string[] listid = { "A49", "A51", "A55", "A57" };
                for (int i = 0; i < lb.Length; i++)
                {
                    lb[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                    list[i].Text = dsinfo.Ds.Tables[0].Rows[0][listid[i]].ToString();
                }

                string pica47Name = dsinfo.Ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica47Name))
                {
                    pica47.ToolTip = pica47Name;
                    pica47.Visible = true;
                }
                else
                {
                    pica47.Visible = false;
                }

                string pica52Name = dsinfo.Ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica52Name))
                {
                    pica52.ToolTip = pica52Name;
                    pica52.Visible = true;
                }
                else
                {
                    pica52.Visible = false;
                }

                // The third link follows the same ID-as-folder, ToolTip-as-file convention.
                string pica54Name = dsinfo.Ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pica54Name))
                {
                    pica54.ToolTip = pica54Name;
                    pica54.Visible = true;
                }
                else
                {
                    pica54.Visible = false;
                }
            }
        }

        /// <summary>
        /// Opens the large variant under rl\pic\l\ in a new window through /share/imgshow.aspx. The
        /// file name comes from AlternateText, set in ViewJiben.
        /// </summary>
        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            string imgurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\l\\" + imgBt.AlternateText);
            // The script is written straight into the response, so the window opens when the
            // browser runs the returned page.
            Response.Write("<script>window.open('" + imgurl + "','_blank')</script>");
        }

        /// <summary>
        /// Serves any link button whose ID is a picture field id and whose ToolTip is a file name.
        /// Example: ID pica47 and ToolTip x.jpg build rl\pica47\l\x.jpg, the folder SavePic stores
        /// that field's uploads in.
        /// </summary>
        protected void LbtClick(object sender, EventArgs e)
        {
            LinkButton lbt = (LinkButton)sender;
            string imgurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + lbt.ID + "\\l\\" + lbt.ToolTip);
            Response.Write("<script>window.open('" + imgurl + "','_blank')</script>");
        }
    }
}
