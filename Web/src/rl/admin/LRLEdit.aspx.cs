/*
 * Lets a logged-in administrator search staff records, open one, and edit it across seven panels
 * backed by the RL business classes. Page_Load checks the session user and a permission on every
 * request, and on the first request fills the department and status filters; the query button
 * lists matching staff in GridView1. A row's edit command calls ViewJiben, which loads the record
 * and puts its key into the A1 label, and every other panel, save and delete handler reads
 * A1.Text, so a record must be opened before any tab works. Dictionary fields are saved as ids
 * resolved from typed or picked text, and attachment file names travel between postbacks in link
 * tooltips and in the photo's alternate text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using GARTATRO.Model;
using RL.BLL;

namespace Web.rl.admin
{
    /// <summary>
    /// The page has two areas, tableList for the search and table_edit for the panels, and one of
    /// them is visible at a time. Inside table_edit, the View and link-click methods show exactly
    /// one of seven panel tables and hide the other six.
    /// </summary>
    public class LRLEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Controls declared for the markup page; ASP.NET assigns each field from the control with
        /// the same ID when the page is built, so renaming a field also means renaming that ID in
        /// the markup. Most A-numbered text boxes pair with a ddlA list of the same number: the box
        /// takes a new value and the list offers the values already in that field's dictionary.
        /// </summary>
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
        /// Holds the key of the record being edited. ViewJiben fills it and every other view, save
        /// and delete handler reads it. Its text survives postbacks through view state, so all
        /// panels stay tied to the same record until another one is opened.
        /// </summary>
        protected Label A1;
        /// <summary>
        /// Shows the small copy of the photo. Its AlternateText keeps the stored photo file name
        /// even when the image is hidden, and the save handler and ImgBtClick both read the name
        /// from there.
        /// </summary>
        protected ImageButton imgBt;
        protected FileUpload FileUpload1;
        protected TextBox A2;
        protected TextBox A3;
        protected RegularExpressionValidator RegularExpressionValidator7;
        protected FileUpload upA3A;
        /// <summary>
        /// Each attachment link's ID matches the name of its upload folder under rl, because
        /// LbtClick builds the file path from lb.ID; its ToolTip carries the stored file name.
        /// Renaming a link without renaming the folder breaks opening its file.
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
        /// Receives the other-info column names joined with '|', so the update handler can send
        /// them back in the same order as the edited values it reads.
        /// </summary>
        protected Label lbColumns;
        protected HtmlTableCell allowpage;

        /// <summary>
        /// The session user is copied into mg on every request. mg.Cu() is called from ViewList and
        /// the RowCreated handlers.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Business object for the staff table: the dictionary lists, the search, the per-record
        /// select and the four panel updates all go through it.
        /// </summary>
        RLList rl_listBLL = new RLList();
        /// <summary>
        /// Shared read result, overwritten by each query. Most reads check StrException before
        /// touching Ds, but the dropdown fills in the View methods bind Ds.Tables[0] directly. Each
        /// caller uses the result right after its own call, because the next read replaces it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Result of the last write. In the four panel saves a SuccessRows value above zero is the
        /// only thing that triggers the reload and the success alert.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Two LsClass instances are kept: ls_class does the uploads, while LsC does the permission
        /// check, file deletion and the path prefix used in image links.
        /// </summary>
        LsClass ls_class = new LsClass();
        LsClass LsC = new LsClass();
        /// <summary>
        /// Receives each upload result. Index 0 is compared with "OK", index 1 is used as the
        /// stored file name and index 3 is shown as the error text. The four empty strings it
        /// starts with are replaced before any element is read.
        /// </summary>
        string[] arr = { "", "", "", "" };
        /// <summary>
        /// One business object each for assessments, work history and other info, used by the
        /// kaohe, jianli and qita panels respectively, always keyed by A1.Text.
        /// </summary>
        RLAssess rl_assessBLL = new RLAssess();
        RLWorkExperience rl_workexperienceBLL = new RLWorkExperience();
        RLOtherInfo rl_otherinfoBLL = new RLOtherInfo();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a session user the request is sent to the admin start page.
            // Response.Redirect with only a URL ends the response, so the cast below runs only
            // when a user is stored.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // This is the permission check for the HR module. It runs on every request, postbacks
            // included.
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);

            // The filter lists are bound only on the first request. On postbacks view state
            // restores their items and the user's choice, and rebinding here would reset that
            // choice before BtnQueryClick reads it.
            if (!Page.IsPostBack)
            {
                this.ddlDepartment.Items.Clear();
                // The department filter is fed from the A4 dictionary, the same one the basic
                // panel's ddlA4 uses. Its values are the rows' ids, so the search receives an id
                // rather than a name.
                dsinfo = rl_listBLL.SelectFieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataValueField = "id";
                ddlDepartment.DataBind();
                // Items.Add with a string makes the value equal to the text, so choosing this
                // appended item sends the literal text 所有 as the department value. The status
                // list's matching item is built with value "0".
                this.ddlDepartment.Items.Add("所有");
                // ViewFieldZaizhi may stop early on a read error; by then the department list is
                // already bound, so only the status list is affected.
                ViewFieldZaizhi();
            }
        }

        /// <summary>
        /// Fills the status filter from the A34 dictionary, which ddlA34 on the work panel also
        /// offers, so a value typed into A34 and saved appears here the next time the list is
        /// built. On a read error an alert is registered and the list is left without items.
        /// </summary>
        private void ViewFieldZaizhi()
        {
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            if (dsinfo.StrException != null)
            {
                // Errors are reported by registering a startup alert that runs when the page
                // reaches the browser. Every handler here registers with the same type and an
                // empty key, and ASP.NET keeps only the first script registered under a given type
                // and key during one request.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Binding the DataSet itself uses its first table, the same table the department list
            // binds explicitly through Tables[0].
            this.ddlZaizhi.DataSource = dsinfo.Ds;
            this.ddlZaizhi.DataTextField = "fielditems";
            this.ddlZaizhi.DataValueField = "id";
            this.ddlZaizhi.DataBind();
            // The extra item carries value "0" and is added after the bind, so it ends up last and
            // the list opens on the first dictionary entry rather than on it.
            ListItem li = new ListItem { Text = "所有", Value = "0" };
            this.ddlZaizhi.Items.Add(li);
        }

        /// <summary>
        /// Runs the staff search from the three filters and binds the result to GridView1. The name
        /// text is trimmed first, so a box holding only spaces searches with an empty string.
        /// </summary>
        private void ViewList()
        {
            // The department and status values come from SelectedValue: dictionary ids for real
            // entries, or the values of the appended items.
            dsinfo = rl_listBLL.SelectList(this.tbStaff.Text.Trim(), this.ddlDepartment.SelectedValue, this.ddlZaizhi.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The count comes from the first result table. When the query fails the early return
            // skips this line, so the label keeps the text from the previous search.
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";
            this.GridView1.DataSource = dsinfo.Ds;
            this.GridView1.DataBind();
        }

        // 基本信息
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            // Reloads the basic panel for the record already in A1. When A1 is empty, ViewJiben
            // only refills the dropdown lists and leaves the fields as they are.
            ViewJiben(A1.Text);
        }

        // 学历
        protected void LbtXueliClick(object sender, EventArgs e)
        {
            // Switches to the education panel and reloads it from the record whose key is in A1.
            ViewXueli();
        }

        // 工作
        protected void LbtGongzuoClick(object sender, EventArgs e)
        {
            // Switches to the work panel and reloads it from the record whose key is in A1.
            ViewGongzuo();
        }

        // 职称
        protected void LbtZhichengClick(object sender, EventArgs e)
        {
            // Switches to the title panel and reloads it from the record whose key is in A1.
            ViewZhicheng();
        }

        /// <summary>
        /// Saves the basic panel in three stages: the photo and the two A3 attachments are
        /// uploaded, each dictionary field is turned into an id, and everything is written in one
        /// UpdateJiben call. Any upload error returns before UpdateJiben runs.
        /// </summary>
        protected void BtSaveJibenClick(object sender, EventArgs e)
        {
            // 上传附件照片
            string pic = imgBt.AlternateText;
            // The current attachment names come from the link tooltips that ViewJiben set. They
            // are written back unchanged when no new file is chosen.
            string pica3a = this.pica3a.ToolTip;
            string pica3b = this.pica3b.ToolTip;

            // When a new photo is chosen, both the small (s) and large (l) copies of the old one
            // are removed once the upload has succeeded. The upload routine is expected to produce
            // both sizes under the name it returns in arr[1].
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                // The photo goes through UploadPicRlPhoto into rl\pic, while the attachments below
                // use UploadPic. Each call receives the record key from A1.
                arr = ls_class.UploadPicRlPhoto("rl\\pic", FileUpload1, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                // The old copies are deleted only when a name was stored and differs from the new
                // one; if the upload returned the same name, deleting would remove the file it
                // just wrote. Example: stored "a.jpg" and new "b.jpg" remove a.jpg from rl\pic\s
                // and rl\pic\l.
                if (!string.IsNullOrWhiteSpace(pic) && pic != arr[1])
                {
                    LsC.DelFile("rl\\pic\\s", pic);
                    LsC.DelFile("rl\\pic\\l", pic);
                }
                // From here on pic holds the new name, which UpdateJiben stores and the next
                // ViewJiben shows.
                pic = arr[1];
            }

            // Each attachment follows the same pattern: upload, drop the old s/l copies, then keep
            // the new name. Without a new file, the existing name is saved back unchanged.
            if (!string.IsNullOrWhiteSpace(upA3A.FileName))
            {
                // Same steps as the photo, but with the rl\pica3a folder; the folder name matches
                // the link ID that LbtClick uses to open the file.
                arr = ls_class.UploadPic("rl\\pica3a", upA3A, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica3a) && pica3a != arr[1])
                {
                    LsC.DelFile("rl\\pica3a\\s", pica3a);
                    LsC.DelFile("rl\\pica3a\\l", pica3a);
                }
                pica3a = arr[1];
            }
            if (!string.IsNullOrWhiteSpace(upA3B.FileName))
            {
                // Same steps for the second A3 attachment, in the rl\pica3b folder.
                arr = ls_class.UploadPic("rl\\pica3b", upA3B, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica3b) && pica3b != arr[1])
                {
                    LsC.DelFile("rl\\pica3b\\s", pica3b);
                    LsC.DelFile("rl\\pica3b\\l", pica3b);
                }
                pica3b = arr[1];
            }
            // 上传附件照片

            string A3_Sex = A3.Text.Trim();
            // Each dictionary field is resolved the same way: typed text in the box wins, is added
            // to the field's dictionary and is then looked up; otherwise the list's choice is
            // looked up unless it is the "--" placeholder; otherwise the id stays empty. Example:
            // box " abc " inserts and looks up "abc" and ddlA4 is ignored.
            string A4_1 = "";
            if (!string.IsNullOrWhiteSpace(A4.Text))
            {
                // The insert runs before the lookup so that a new name has an id to return. Both
                // calls use the same trimmed text, so they see the same string.
                rl_listBLL.InsFielddict("A4", this.A4.Text.Trim(), "0");
                A4_1 = rl_listBLL.GetDictId("A4", A4.Text.Trim(), "0");
            }
            else if (ddlA4.Text != "--")
            {
                // ddlA4 is bound with only a text field, so its values equal its texts. ddlA4.Text
                // returns the selected value, which is therefore the displayed name that GetDictId
                // maps back to an id.
                A4_1 = rl_listBLL.GetDictId("A4", this.ddlA4.Text, "0");
            }
            string A5_1 = "";
            // A5 has no free-text box, so it can only take a value already in its dictionary, or
            // stay empty when "--" is chosen.
            if (ddlA5.Text != "--")
            {
                A5_1 = rl_listBLL.GetDictId("A5", ddlA5.Text, "0");
            }
            string A6_1 = "";
            if (!string.IsNullOrWhiteSpace(A6.Text))
            {
                rl_listBLL.InsFielddict("A6", this.A6.Text.Trim(), "0");
                A6_1 = rl_listBLL.GetDictId("A6", A6.Text.Trim(), "0");
            }
            else if (ddlA6.Text != "--")
            {
                A6_1 = rl_listBLL.GetDictId("A6", this.ddlA6.Text, "0");
            }
            // The locals shadow the text-box fields of the same name, which is why the right-hand
            // sides go through this.; the plain text fields are trimmed and saved as typed.
            string A7 = this.A7.Text.Trim();
            string A8 = this.A8.Text.Trim();

            string A9_1 = "";
            if (!string.IsNullOrWhiteSpace(A9.Text))
            {
                rl_listBLL.InsFielddict("A9", this.A9.Text.Trim(), "0");
                A9_1 = rl_listBLL.GetDictId("A9", A9.Text.Trim(), "0");
            }
            else if (ddlA9.Text != "--")
            {
                A9_1 = rl_listBLL.GetDictId("A9", this.ddlA9.Text, "0");
            }
            string A10_1 = "";
            if (!string.IsNullOrWhiteSpace(A10.Text))
            {
                rl_listBLL.InsFielddict("A10", this.A10.Text.Trim(), "0");
                A10_1 = rl_listBLL.GetDictId("A10", A10.Text.Trim(), "0");
            }
            else if (ddlA10.Text != "--")
            {
                A10_1 = rl_listBLL.GetDictId("A10", this.ddlA10.Text, "0");
            }
            string A11_1 = "";
            if (!string.IsNullOrWhiteSpace(A11.Text))
            {
                rl_listBLL.InsFielddict("A11", this.A11.Text.Trim(), "0");
                A11_1 = rl_listBLL.GetDictId("A11", A11.Text.Trim(), "0");
            }
            else if (ddlA11.Text != "--")
            {
                A11_1 = rl_listBLL.GetDictId("A11", this.ddlA11.Text, "0");
            }
            string A12_1 = "";
            if (!string.IsNullOrWhiteSpace(A12.Text))
            {
                rl_listBLL.InsFielddict("A12", this.A12.Text.Trim(), "0");
                A12_1 = rl_listBLL.GetDictId("A12", A12.Text.Trim(), "0");
            }
            else if (ddlA12.Text != "--")
            {
                A12_1 = rl_listBLL.GetDictId("A12", this.ddlA12.Text, "0");
            }
            string A13_1 = "";
            if (!string.IsNullOrWhiteSpace(A13.Text))
            {
                rl_listBLL.InsFielddict("A13", this.A13.Text.Trim(), "0");
                A13_1 = rl_listBLL.GetDictId("A13", A13.Text.Trim(), "0");
            }
            else if (ddlA13.Text != "--")
            {
                A13_1 = rl_listBLL.GetDictId("A13", this.ddlA13.Text, "0");
            }
            string A14_1 = "";
            if (!string.IsNullOrWhiteSpace(A14.Text))
            {
                rl_listBLL.InsFielddict("A14", this.A14.Text.Trim(), "0");
                A14_1 = rl_listBLL.GetDictId("A14", A14.Text.Trim(), "0");
            }
            else if (ddlA14.Text != "--")
            {
                A14_1 = rl_listBLL.GetDictId("A14", this.ddlA14.Text, "0");
            }
            // A15, A16, A18 and A19 are plain text like A7 and A8, trimmed and passed without any
            // dictionary lookup.
            string A15 = this.A15.Text.Trim();
            string A16 = this.A16.Text.Trim();
            string A18 = this.A18.Text.Trim();
            string A19 = this.A19.Text.Trim();

            // The argument between A16 and A18 is sent as an empty string; no control on this page
            // feeds it. The last three arguments are the photo and attachment names, either kept
            // from the tooltips or replaced by new upload names.
            trinfo = rl_listBLL.UpdateJiben(A1.Text, A2.Text.Trim(), A3_Sex, A4_1, A5_1, A6_1, A7, A8, A9_1, A10_1, A11_1, A12_1, A13_1, A14_1, A15, A16, "", A18, A19, pic,pica3a,pica3b);
            // The error alert and the success reload are checked separately. When SuccessRows is
            // zero and no exception is reported, the page returns with no message at all.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            if (trinfo.SuccessRows > 0)
            {
                // Reloading rebinds the lists, so a name just typed into a box is now in its
                // dropdown and, when the stored row returns that name, is selected. ViewJiben does
                // not clear the text boxes, so the typed text stays there.
                ViewJiben(A1.Text);
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
        }

        /// <summary>
        /// Saves the education panel: two attachments in rl\pica20 and rl\pica25, two dictionary
        /// fields and the text fields, written in one UpdateXueli call keyed by A1. It follows the
        /// same upload, resolve and write order as the basic save.
        /// </summary>
        protected void BtSaveXueliClick(object sender, EventArgs e)
        {
            // 上传附件照片
            string pica20 = this.pica20.ToolTip;
            // An empty or blank FileName means nothing was chosen, so the tooltip's stored name is
            // kept as it is.
            if (!string.IsNullOrWhiteSpace(upA20.FileName))
            {
                arr = ls_class.UploadPic("rl\\pica20", upA20, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                // As in the basic save, the old small and large copies are removed only when the
                // returned name differs from the stored one.
                if (!string.IsNullOrWhiteSpace(pica20) && pica20 != arr[1])
                {
                    LsC.DelFile("rl\\pica20\\s", pica20);
                    LsC.DelFile("rl\\pica20\\l", pica20);
                }
                pica20 = arr[1];
            }

            // The second attachment runs only after the first has succeeded, because a failed
            // first upload has already returned.
            string pica25 = this.pica25.ToolTip;
            if (!string.IsNullOrWhiteSpace(upA25.FileName))
            {
                arr = ls_class.UploadPic("rl\\pica25", upA25, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica25) && pica25 != arr[1])
                {
                    LsC.DelFile("rl\\pica25\\s", pica25);
                    LsC.DelFile("rl\\pica25\\l", pica25);
                }
                pica25 = arr[1];
            }

            // 上传附件照片

            string A20 = "";
            // A20_t is the free-text partner of ddlA20; the _t suffix keeps it apart from the
            // local A20, which receives the resolved id.
            if (!string.IsNullOrWhiteSpace(A20_t.Text))
            {
                rl_listBLL.InsFielddict("A20", this.A20_t.Text.Trim(), "0");
                A20 = rl_listBLL.GetDictId("A20", A20_t.Text.Trim(), "0");
            }
            else if (ddlA20.Text != "--")
            {
                A20 = rl_listBLL.GetDictId("A20", this.ddlA20.Text, "0");
            }
            string A21 = this.A21.Text.Trim();
            string A22 = this.A22.Text.Trim();
            string A23 = this.A23.Text.Trim();
            string A24 = this.A24.Text.Trim();
            // A25 is resolved like A20, using the A25_t box and ddlA25.
            string A25 = "";
            if (!string.IsNullOrWhiteSpace(A25_t.Text))
            {
                rl_listBLL.InsFielddict("A25", this.A25_t.Text.Trim(), "0");
                A25 = rl_listBLL.GetDictId("A25", A25_t.Text.Trim(), "0");
            }
            else if (ddlA25.Text != "--")
            {
                A25 = rl_listBLL.GetDictId("A25", this.ddlA25.Text, "0");
            }
            string A26 = this.A26.Text.Trim();
            string A27 = this.A27.Text.Trim();
            string A28 = this.A28.Text.Trim();

            // UpdateXueli receives ids for A20 and A25, raw trimmed text for A21 to A24 and A26 to
            // A28, then the two attachment names.
            trinfo = rl_listBLL.UpdateXueli(A1.Text, A20, A21, A22, A23, A24, A25, A26, A27, A28, pica20, pica25);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            if (trinfo.SuccessRows > 0)
            {
                // On success the panel is rebuilt from the database, which also resets both
                // attachment links from the names now stored.
                ViewXueli();
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
        }

        /// <summary>
        /// Saves the work panel: one attachment in rl\pica35, seven dictionary fields and the
        /// remaining text fields, written in one UpdateGongzuo call keyed by A1.
        /// </summary>
        protected void BtSaveGongzuoClick(object sender, EventArgs e)
        {
            // 上传附件照片
            string pica35 = this.pica35.ToolTip;
            if (!string.IsNullOrWhiteSpace(upA35.FileName))
            {
                // The upload result replaces arr, so arr holds only the outcome of this panel's
                // single upload.
                arr = ls_class.UploadPic("rl\\pica35", upA35, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica35) && pica35 != arr[1])
                {
                    LsC.DelFile("rl\\pica35\\s", pica35);
                    LsC.DelFile("rl\\pica35\\l", pica35);
                }
                pica35 = arr[1];
            }

            // 上传附件照片

            string A29 = this.A29.Text.Trim();
            string A30 = this.A30.Text.Trim();
            string A31 = this.A31.Text.Trim();
            string A32 = "";
            // The local A32 shadows the text-box field, so the box must be reached through
            // this.A32; without the prefix the check would read the empty local string and the
            // typed value would be ignored.
            if (!string.IsNullOrWhiteSpace(this.A32.Text))
            {
                rl_listBLL.InsFielddict("A32", this.A32.Text.Trim(), "0");
                A32 = rl_listBLL.GetDictId("A32", this.A32.Text.Trim(), "0");
            }
            else if (ddlA32.Text != "--")
            {
                A32 = rl_listBLL.GetDictId("A32", this.ddlA32.Text, "0");
            }
            string A33 = "";
            if (!string.IsNullOrWhiteSpace(this.A33.Text))
            {
                rl_listBLL.InsFielddict("A33", this.A33.Text.Trim(), "0");
                A33 = rl_listBLL.GetDictId("A33", this.A33.Text.Trim(), "0");
            }
            else if (ddlA33.Text != "--")
            {
                A33 = rl_listBLL.GetDictId("A33", this.ddlA33.Text, "0");
            }
            string A34 = "";
            // A34 uses the same dictionary as the status filter, so a value typed here becomes a
            // new filter choice when that list is next built on a first request.
            if (!string.IsNullOrWhiteSpace(this.A34.Text))
            {
                rl_listBLL.InsFielddict("A34", this.A34.Text.Trim(), "0");
                A34 = rl_listBLL.GetDictId("A34", this.A34.Text.Trim(), "0");
            }
            else if (ddlA34.Text != "--")
            {
                A34 = rl_listBLL.GetDictId("A34", this.ddlA34.Text, "0");

            }
            string A35 = "";
            // A35 follows the _t naming like A20: A35_t is the box and the local receives the id.
            if (!string.IsNullOrWhiteSpace(A35_t.Text))
            {
                rl_listBLL.InsFielddict("A35", this.A35_t.Text.Trim(), "0");
                A35 = rl_listBLL.GetDictId("A35", A35_t.Text.Trim(), "0");
            }
            else if (ddlA35.Text != "--")
            {
                A35 = rl_listBLL.GetDictId("A35", this.ddlA35.Text, "0");
            }
            string A36 = this.A36.Text.Trim();
            string A37 = this.A37.Text.Trim();
            string A38 = this.A38.Text.Trim();
            string A39 = "";
            if (!string.IsNullOrWhiteSpace(this.A39.Text))
            {
                rl_listBLL.InsFielddict("A39", this.A39.Text.Trim(), "0");
                A39 = rl_listBLL.GetDictId("A39", this.A39.Text.Trim(), "0");
            }
            else if (ddlA39.Text != "--")
            {
                A39 = rl_listBLL.GetDictId("A39", this.ddlA39.Text, "0");
            }
            string A40 = this.A40.Text.Trim();
            string A41 = this.A41.Text.Trim();
            string A42 = "";
            if (!string.IsNullOrWhiteSpace(this.A42.Text))
            {
                rl_listBLL.InsFielddict("A42", this.A42.Text.Trim(), "0");
                A42 = rl_listBLL.GetDictId("A42", this.A42.Text.Trim(), "0");
            }
            else if (ddlA42.Text != "--")
            {
                A42 = rl_listBLL.GetDictId("A42", this.ddlA42.Text, "0");
            }
            string A43 = this.A43.Text.Trim();
            string A44 = "";
            if (!string.IsNullOrWhiteSpace(this.A44.Text))
            {
                rl_listBLL.InsFielddict("A44", this.A44.Text.Trim(), "0");
                A44 = rl_listBLL.GetDictId("A44", this.A44.Text.Trim(), "0");
            }
            else if (ddlA44.Text != "--")
            {
                A44 = rl_listBLL.GetDictId("A44", this.ddlA44.Text, "0");
            }
            string A45 = this.A45.Text.Trim();
            string A46 = this.A46.Text.Trim();

            // Eighteen field values, A29 to A46, follow the key, then the single attachment name.
            trinfo = rl_listBLL.UpdateGongzuo(A1.Text, A29, A30, A31, A32, A33, A34, A35, A36, A37, A38, A39, A40, A41, A42, A43, A44, A45, A46, pica35);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            if (trinfo.SuccessRows > 0)
            {
                // A successful save rebuilds the work panel so the new dictionary entries and the
                // stored attachment name appear.
                ViewGongzuo();
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
        }

        /// <summary>
        /// Saves the title panel: three attachments uploaded in the order pica47, pica52, pica54,
        /// seven dictionary fields and the text fields, written through UpdateZhicheng.
        /// </summary>
        protected void BtSaveZhichengClick(object sender, EventArgs e)
        {
            // 上传附件照片
            string pica47 = this.pica47.ToolTip;
            if (!string.IsNullOrWhiteSpace(upA47.FileName))
            {
                // Each upload failure returns at once, so a later attachment is not tried once an
                // earlier one has failed.
                arr = ls_class.UploadPic("rl\\pica47", upA47, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica47) && pica47 != arr[1])
                {
                    LsC.DelFile("rl\\pica47\\s", pica47);
                    LsC.DelFile("rl\\pica47\\l", pica47);
                }
                pica47 = arr[1];
            }

            // Same steps as pica47, for the rl\pica52 folder.
            string pica52 = this.pica52.ToolTip;
            if (!string.IsNullOrWhiteSpace(upA52.FileName))
            {
                arr = ls_class.UploadPic("rl\\pica52", upA52, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica52) && pica52 != arr[1])
                {
                    LsC.DelFile("rl\\pica52\\s", pica52);
                    LsC.DelFile("rl\\pica52\\l", pica52);
                }
                pica52 = arr[1];
            }

            // Same steps again for the rl\pica54 folder.
            string pica54 = this.pica54.ToolTip;
            if (!string.IsNullOrWhiteSpace(upA54.FileName))
            {
                arr = ls_class.UploadPic("rl\\pica54", upA54, this.A1.Text);
                if (arr[0] != "OK")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + arr[3] + "')</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(pica54) && pica54 != arr[1])
                {
                    LsC.DelFile("rl\\pica54\\s", pica54);
                    LsC.DelFile("rl\\pica54\\l", pica54);
                }
                pica54 = arr[1];
            }
            // 上传附件照片

            string A47 = "";
            // A47, A52 and A54 use _t boxes; A48, A50, A53 and A56 use boxes named like their
            // locals, hence the this. prefix on those.
            if (!string.IsNullOrWhiteSpace(A47_t.Text))
            {
                rl_listBLL.InsFielddict("A47", this.A47_t.Text.Trim(), "0");
                A47 = rl_listBLL.GetDictId("A47", A47_t.Text.Trim(), "0");
            }
            else if (ddlA47.Text != "--")
            {
                A47 = rl_listBLL.GetDictId("A47", this.ddlA47.Text, "0");
            }
            string A48 = "";
            if (!string.IsNullOrWhiteSpace(this.A48.Text))
            {
                rl_listBLL.InsFielddict("A48", this.A48.Text.Trim(), "0");
                A48 = rl_listBLL.GetDictId("A48", this.A48.Text.Trim(), "0");
            }
            else if (ddlA48.Text != "--")
            {
                A48 = rl_listBLL.GetDictId("A48", this.ddlA48.Text, "0");
            }
            string A49 = this.A49.Text.Trim();
            string A50 = "";
            if (!string.IsNullOrWhiteSpace(this.A50.Text))
            {
                rl_listBLL.InsFielddict("A50", this.A50.Text.Trim(), "0");
                A50 = rl_listBLL.GetDictId("A50", this.A50.Text.Trim(), "0");
            }
            else if (ddlA50.Text != "--")
            {
                A50 = rl_listBLL.GetDictId("A50", this.ddlA50.Text, "0");
            }
            string A51 = this.A51.Text.Trim();
            string A52 = "";
            if (!string.IsNullOrWhiteSpace(A52_t.Text))
            {
                rl_listBLL.InsFielddict("A52", this.A52_t.Text.Trim(), "0");
                A52 = rl_listBLL.GetDictId("A52", A52_t.Text.Trim(), "0");
            }
            else if (ddlA52.Text != "--")
            {
                A52 = rl_listBLL.GetDictId("A52", this.ddlA52.Text, "0");
            }
            string A53 = "";
            if (!string.IsNullOrWhiteSpace(this.A53.Text))
            {
                rl_listBLL.InsFielddict("A53", this.A53.Text.Trim(), "0");
                A53 = rl_listBLL.GetDictId("A53", this.A53.Text.Trim(), "0");
            }
            else if (ddlA53.Text != "--")
            {
                A53 = rl_listBLL.GetDictId("A53", this.ddlA53.Text, "0");
            }
            string A54 = "";
            if (!string.IsNullOrWhiteSpace(A54_t.Text))
            {
                rl_listBLL.InsFielddict("A54", this.A54_t.Text.Trim(), "0");
                A54 = rl_listBLL.GetDictId("A54", A54_t.Text.Trim(), "0");
            }
            else if (ddlA54.Text != "--")
            {
                A54 = rl_listBLL.GetDictId("A54", this.ddlA54.Text, "0");
            }
            string A55 = this.A55.Text.Trim();
            string A56 = "";
            if (!string.IsNullOrWhiteSpace(this.A56.Text))
            {
                rl_listBLL.InsFielddict("A56", this.A56.Text.Trim(), "0");
                A56 = rl_listBLL.GetDictId("A56", this.A56.Text.Trim(), "0");
            }
            else if (ddlA56.Text != "--")
            {
                A56 = rl_listBLL.GetDictId("A56", this.ddlA56.Text, "0");
            }
            string A57 = this.A57.Text.Trim();

            // Eleven values, A47 to A57, follow the key, then the three attachment names in upload
            // order.
            trinfo = rl_listBLL.UpdateZhicheng(A1.Text, A47, A48, A49, A50, A51, A52, A53, A54, A55, A56, A57, pica47, pica52, pica54);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            if (trinfo.SuccessRows > 0)
            {
                // A successful save rebuilds the title panel from the stored record.
                ViewZhicheng();
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
            }
        }


        /// <summary>
        /// Shows the basic panel, rebuilds its nine dictionary lists and, when strA1 is not blank,
        /// loads that record into the controls. The lists are rebuilt on every call, so they
        /// include values added by earlier saves.
        /// </summary>
        private void ViewJiben(string strA1)
        {
            // Each view shows one of the seven panels and hides the other six; adding a panel
            // means adding its table to every one of these blocks.
            tablejiben.Visible = true;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;
            tablekaohe.Visible = false;
            tablejianli.Visible = false;
            tbOtherinfo.Visible = false;

            // Only DataTextField is set, so every item's value equals its text, which the save
            // handlers rely on when they pass ddl.Text to GetDictId. The "--" item is added after
            // binding, so it comes last and stands for no choice.
            ddlA4.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A4", "0");
            ddlA4.DataSource = dsinfo.Ds.Tables[0];
            ddlA4.DataTextField = "fielditems";
            ddlA4.DataBind();
            ddlA4.Items.Add("--");
            ddlA5.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A5", "0");
            ddlA5.DataSource = dsinfo.Ds.Tables[0];
            ddlA5.DataTextField = "fielditems";
            ddlA5.DataBind();
            ddlA5.Items.Add("--");
            ddlA6.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A6", "0");
            ddlA6.DataSource = dsinfo.Ds.Tables[0];
            ddlA6.DataTextField = "fielditems";
            ddlA6.DataBind();
            ddlA6.Items.Add("--");
            ddlA9.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A9", "0");
            ddlA9.DataSource = dsinfo.Ds.Tables[0];
            ddlA9.DataTextField = "fielditems";
            ddlA9.DataBind();
            ddlA9.Items.Add("--");
            ddlA10.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A10", "0");
            ddlA10.DataSource = dsinfo.Ds.Tables[0];
            ddlA10.DataTextField = "fielditems";
            ddlA10.DataBind();
            ddlA10.Items.Add("--");
            ddlA11.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A11", "0");
            ddlA11.DataSource = dsinfo.Ds.Tables[0];
            ddlA11.DataTextField = "fielditems";
            ddlA11.DataBind();
            ddlA11.Items.Add("--");
            ddlA12.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A12", "0");
            ddlA12.DataSource = dsinfo.Ds.Tables[0];
            ddlA12.DataTextField = "fielditems";
            ddlA12.DataBind();
            ddlA12.Items.Add("--");
            ddlA13.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A13", "0");
            ddlA13.DataSource = dsinfo.Ds.Tables[0];
            ddlA13.DataTextField = "fielditems";
            ddlA13.DataBind();
            ddlA13.Items.Add("--");
            ddlA14.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A14", "0");
            ddlA14.DataSource = dsinfo.Ds.Tables[0];
            ddlA14.DataTextField = "fielditems";
            ddlA14.DataBind();
            ddlA14.Items.Add("--");

            // A blank key skips the load, leaving every other control with what it already held.
            if (!string.IsNullOrWhiteSpace(strA1))
            {
                // Only the first row of the result is used, and a read error returns after the
                // lists are already rebuilt.
                dsinfo = rl_listBLL.SelectListA1(strA1);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Setting A1 from the row keeps the label in step with the key actually
                    // returned; the other panels read this value.
                    A1.Text = dsinfo.Ds.Tables[0].Rows[0]["A1"].ToString();
                    A2.Text = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString();
                    A3.Text = dsinfo.Ds.Tables[0].Rows[0]["A3"].ToString();

                    // Setting Text to a value that is not in the list throws, so the stored name
                    // is first matched by text and "--" is chosen when no item matches, for
                    // example when the column is empty.
                    if (ddlA4.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString()) != null)
                    {
                        ddlA4.Text = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString();
                    }
                    else
                    {
                        ddlA4.Text = "--";
                    }

                    if (ddlA5.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString()) != null)
                    {
                        ddlA5.Text = dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString();
                    }
                    else
                    {
                        ddlA5.Text = "--";
                    }

                    if (ddlA6.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString()) != null)
                    {
                        ddlA6.Text = dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString();
                    }
                    else
                    {
                        ddlA6.Text = "--";
                    }

                    // Text columns are copied directly; ToString on a DBNull column gives an empty
                    // string, so null columns show as empty boxes.
                    A7.Text = dsinfo.Ds.Tables[0].Rows[0]["A7"].ToString();
                    A8.Text = dsinfo.Ds.Tables[0].Rows[0]["A8"].ToString();

                    if (ddlA9.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString()) != null)
                    {
                        ddlA9.Text = dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString();
                    }
                    else
                    {
                        ddlA9.Text = "--";
                    }

                    if (ddlA10.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString()) != null)
                    {
                        ddlA10.Text = dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString();
                    }
                    else
                    {
                        ddlA10.Text = "--";
                    }

                    if (ddlA11.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString()) != null)
                    {
                        ddlA11.Text = dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString();
                    }
                    else
                    {
                        ddlA11.Text = "--";
                    }

                    if (ddlA12.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString()) != null)
                    {
                        ddlA12.Text = dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString();
                    }
                    else
                    {
                        ddlA12.Text = "--";
                    }

                    if (ddlA13.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString()) != null)
                    {
                        ddlA13.Text = dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString();
                    }
                    else
                    {
                        ddlA13.Text = "--";
                    }

                    if (ddlA14.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString()) != null)
                    {
                        ddlA14.Text = dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString();
                    }
                    else
                    {
                        ddlA14.Text = "--";
                    }

                    A15.Text = dsinfo.Ds.Tables[0].Rows[0]["A15"].ToString();
                    A16.Text = dsinfo.Ds.Tables[0].Rows[0]["A16"].ToString();
                    A18.Text = dsinfo.Ds.Tables[0].Rows[0]["A18"].ToString();
                    A19.Text = dsinfo.Ds.Tables[0].Rows[0]["A19"].ToString();
                    // With a name, the small copy is shown and the name kept in AlternateText.
                    // Without one the image is hidden and AlternateText gets the empty trimmed
                    // name, so a later save sees no old photo to delete.
                    string pic = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(pic))
                    {
                        imgBt.Visible = true;
                        // The imgurl parameter is the FileMappath() prefix plus rl\pic\s\ and the
                        // name, URL-encoded so the backslashes and any spaces survive the query
                        // string.
                        imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\s\\" + pic);
                        imgBt.AlternateText = pic;
                    }
                    else
                    {
                        imgBt.Visible = false;
                        imgBt.ImageUrl = "";
                        imgBt.AlternateText = pic;
                    }
                    //附件
                    string a3a = dsinfo.Ds.Tables[0].Rows[0]["pica3a"].ToString().Trim();
                    // The attachment link is shown only when a name is stored.
                    if (!string.IsNullOrWhiteSpace(a3a))
                    {
                        pica3a.ToolTip = a3a;
                        pica3a.Visible = true;
                    }
                    else
                    {
                        pica3a.ToolTip = "";
                        pica3a.Visible = false;
                    }
                    // The second A3 attachment is handled the same way, with its name kept in the
                    // pica3b tooltip.
                    string a3b = dsinfo.Ds.Tables[0].Rows[0]["pica3b"].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(a3b))
                    {
                        pica3b.ToolTip = a3b;
                        pica3b.Visible = true;
                    }
                    else
                    {
                        pica3b.ToolTip = "";
                        pica3b.Visible = false;
                    }
                    //附件
                }
            }
        }

        /// <summary>
        /// Shows the education panel, rebuilds the A20 and A25 lists and fills the controls from
        /// the record in A1. Unlike ViewJiben it queries even when A1 is empty.
        /// </summary>
        private void ViewXueli()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = true;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;
            tablekaohe.Visible = false;
            tablejianli.Visible = false;
            tbOtherinfo.Visible = false;

            ddlA20.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A20", "0");
            ddlA20.DataSource = dsinfo.Ds.Tables[0];
            ddlA20.DataTextField = "fielditems";
            ddlA20.DataBind();
            ddlA20.Items.Add("--");

            ddlA25.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A25", "0");
            ddlA25.DataSource = dsinfo.Ds.Tables[0];
            ddlA25.DataTextField = "fielditems";
            ddlA25.DataBind();
            ddlA25.Items.Add("--");

            // The key comes from A1.Text rather than a parameter, so this panel shows whichever
            // record ViewJiben last loaded.
            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no row, none of the controls below are changed.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Matched by text before setting, for the same reason as in ViewJiben: an unknown
                // value would throw, so "--" is used instead.
                if (ddlA20.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString()) != null)
                {
                    ddlA20.Text = dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString();
                }
                else
                {
                    ddlA20.Text = "--";
                }
                A21.Text = dsinfo.Ds.Tables[0].Rows[0]["A21"].ToString();
                A22.Text = dsinfo.Ds.Tables[0].Rows[0]["A22"].ToString();
                A23.Text = dsinfo.Ds.Tables[0].Rows[0]["A23"].ToString();
                A24.Text = dsinfo.Ds.Tables[0].Rows[0]["A24"].ToString();
                if (ddlA25.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString()) != null)
                {
                    ddlA25.Text = dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString();
                }
                else
                {
                    ddlA25.Text = "--";
                }
                A26.Text = dsinfo.Ds.Tables[0].Rows[0]["A26"].ToString();
                A27.Text = dsinfo.Ds.Tables[0].Rows[0]["A27"].ToString();
                A28.Text = dsinfo.Ds.Tables[0].Rows[0]["A28"].ToString();
                //附件
                string pic = dsinfo.Ds.Tables[0].Rows[0]["pica20"].ToString().Trim();
                // The tooltip is the only place the stored name lives between requests;
                // BtSaveXueliClick reads it back to decide what to keep or delete.
                if (!string.IsNullOrWhiteSpace(pic))
                {
                    pica20.ToolTip = pic;
                    pica20.Visible = true;
                }
                else
                {
                    pica20.ToolTip = "";
                    pica20.Visible = false;
                }
                string pic2 = dsinfo.Ds.Tables[0].Rows[0]["pica25"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pic2))
                {
                    pica25.ToolTip = pic2;
                    pica25.Visible = true;
                }
                else
                {
                    pica25.ToolTip = "";
                    pica25.Visible = false;
                }
                //附件
            }
        }

        /// <summary>
        /// Shows the work panel, rebuilds seven dictionary lists (A32 to A35, A39, A42 and A44) and
        /// loads the record in A1 into the controls.
        /// </summary>
        private void ViewGongzuo()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = true;
            tablezhicheng.Visible = false;
            tablekaohe.Visible = false;
            tablejianli.Visible = false;
            tbOtherinfo.Visible = false;

            ddlA32.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A32", "0");
            ddlA32.DataSource = dsinfo.Ds.Tables[0];
            ddlA32.DataTextField = "fielditems";
            ddlA32.DataBind();
            ddlA32.Items.Add("--");
            ddlA33.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A33", "0");
            ddlA33.DataSource = dsinfo.Ds.Tables[0];
            ddlA33.DataTextField = "fielditems";
            ddlA33.DataBind();
            ddlA33.Items.Add("--");
            ddlA34.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            ddlA34.DataSource = dsinfo.Ds.Tables[0];
            ddlA34.DataTextField = "fielditems";
            ddlA34.DataBind();
            ddlA34.Items.Add("--");
            ddlA35.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A35", "0");
            ddlA35.DataSource = dsinfo.Ds.Tables[0];
            ddlA35.DataTextField = "fielditems";
            ddlA35.DataBind();
            ddlA35.Items.Add("--");
            ddlA39.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A39", "0");
            ddlA39.DataSource = dsinfo.Ds.Tables[0];
            ddlA39.DataTextField = "fielditems";
            ddlA39.DataBind();
            ddlA39.Items.Add("--");
            ddlA42.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A42", "0");
            ddlA42.DataSource = dsinfo.Ds.Tables[0];
            ddlA42.DataTextField = "fielditems";
            ddlA42.DataBind();
            ddlA42.Items.Add("--");
            ddlA44.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A44", "0");
            ddlA44.DataSource = dsinfo.Ds.Tables[0];
            ddlA44.DataTextField = "fielditems";
            ddlA44.DataBind();
            ddlA44.Items.Add("--");

            // Same single-row read as the other panels, keyed by A1.Text.
            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                A29.Text = dsinfo.Ds.Tables[0].Rows[0]["A29"].ToString();
                A30.Text = dsinfo.Ds.Tables[0].Rows[0]["A30"].ToString();
                A31.Text = dsinfo.Ds.Tables[0].Rows[0]["A31"].ToString();
                // Each dictionary column is matched by text and falls back to "--", which the save
                // handler turns into an empty id.
                if (ddlA32.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString()) != null)
                {
                    ddlA32.Text = dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString();
                }
                else
                {
                    ddlA32.Text = "--";
                }
                if (ddlA33.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString()) != null)
                {
                    ddlA33.Text = dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString();
                }
                else
                {
                    ddlA33.Text = "--";
                }
                if (ddlA34.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString()) != null)
                {
                    ddlA34.Text = dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString();
                }
                else
                {
                    ddlA34.Text = "--";
                }
                if (ddlA35.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString()) != null)
                {
                    ddlA35.Text = dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString();
                }
                else
                {
                    ddlA35.Text = "--";
                }
                A36.Text = dsinfo.Ds.Tables[0].Rows[0]["A36"].ToString();
                A37.Text = dsinfo.Ds.Tables[0].Rows[0]["A37"].ToString();
                A38.Text = dsinfo.Ds.Tables[0].Rows[0]["A38"].ToString();
                if (ddlA39.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString()) != null)
                {
                    ddlA39.Text = dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString();
                }
                else
                {
                    ddlA39.Text = "--";
                }
                A40.Text = dsinfo.Ds.Tables[0].Rows[0]["A40"].ToString();
                A41.Text = dsinfo.Ds.Tables[0].Rows[0]["A41"].ToString();
                if (ddlA42.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString()) != null)
                {
                    ddlA42.Text = dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString();
                }
                else
                {
                    ddlA42.Text = "--";
                }
                A43.Text = dsinfo.Ds.Tables[0].Rows[0]["A43"].ToString();
                if (ddlA44.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString()) != null)
                {
                    ddlA44.Text = dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString();
                }
                else
                {
                    ddlA44.Text = "--";
                }
                A45.Text = dsinfo.Ds.Tables[0].Rows[0]["A45"].ToString();
                A46.Text = dsinfo.Ds.Tables[0].Rows[0]["A46"].ToString();
                //附件
                string pic = dsinfo.Ds.Tables[0].Rows[0]["pica35"].ToString().Trim();
                // This panel has one attachment, stored under rl\pica35; its link is hidden when
                // no name is stored.
                if (!string.IsNullOrWhiteSpace(pic))
                {
                    pica35.ToolTip = pic;
                    pica35.Visible = true;
                }
                else
                {
                    pica35.ToolTip = "";
                    pica35.Visible = false;
                }
                //附件
            }
        }

        /// <summary>
        /// Shows the title panel, rebuilds seven dictionary lists (A47, A48, A50, A52, A53, A54 and
        /// A56) and loads the record in A1.
        /// </summary>
        private void ViewZhicheng()
        {
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = true;
            tablekaohe.Visible = false;
            tablejianli.Visible = false;
            tbOtherinfo.Visible = false;

            ddlA47.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A47", "0");
            ddlA47.DataSource = dsinfo.Ds.Tables[0];
            ddlA47.DataTextField = "fielditems";
            ddlA47.DataBind();
            ddlA47.Items.Add("--");
            ddlA48.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A48", "0");
            ddlA48.DataSource = dsinfo.Ds.Tables[0];
            ddlA48.DataTextField = "fielditems";
            ddlA48.DataBind();
            ddlA48.Items.Add("--");
            ddlA50.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A50", "0");
            ddlA50.DataSource = dsinfo.Ds.Tables[0];
            ddlA50.DataTextField = "fielditems";
            ddlA50.DataBind();
            ddlA50.Items.Add("--");
            ddlA52.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A52", "0");
            ddlA52.DataSource = dsinfo.Ds.Tables[0];
            ddlA52.DataTextField = "fielditems";
            ddlA52.DataBind();
            ddlA52.Items.Add("--");
            ddlA53.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A53", "0");
            ddlA53.DataSource = dsinfo.Ds.Tables[0];
            ddlA53.DataTextField = "fielditems";
            ddlA53.DataBind();
            ddlA53.Items.Add("--");
            ddlA54.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A54", "0");
            ddlA54.DataSource = dsinfo.Ds.Tables[0];
            ddlA54.DataTextField = "fielditems";
            ddlA54.DataBind();
            ddlA54.Items.Add("--");
            ddlA56.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A56", "0");
            ddlA56.DataSource = dsinfo.Ds.Tables[0];
            ddlA56.DataTextField = "fielditems";
            ddlA56.DataBind();
            ddlA56.Items.Add("--");

            // Same single-row read as the other panels, keyed by A1.Text.
            dsinfo = rl_listBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (ddlA47.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString()) != null)
                {
                    ddlA47.Text = dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString();
                }
                else
                {
                    ddlA47.Text = "--";
                }
                if (ddlA48.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString()) != null)
                {
                    ddlA48.Text = dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString();
                }
                else
                {
                    ddlA48.Text = "--";
                }
                A49.Text = dsinfo.Ds.Tables[0].Rows[0]["A49"].ToString();
                if (ddlA50.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString()) != null)
                {
                    ddlA50.Text = dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString();
                }
                else
                {
                    ddlA50.Text = "--";
                }
                A51.Text = dsinfo.Ds.Tables[0].Rows[0]["A51"].ToString();
                if (ddlA52.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString()) != null)
                {
                    ddlA52.Text = dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString();
                }
                else
                {
                    ddlA52.Text = "--";
                }
                if (ddlA53.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString()) != null)
                {
                    ddlA53.Text = dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString();
                }
                else
                {
                    ddlA53.Text = "--";
                }
                if (ddlA54.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString()) != null)
                {
                    ddlA54.Text = dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString();
                }
                else
                {
                    ddlA54.Text = "--";
                }
                A55.Text = dsinfo.Ds.Tables[0].Rows[0]["A55"].ToString();
                if (ddlA56.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString()) != null)
                {
                    ddlA56.Text = dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString();
                }
                else
                {
                    ddlA56.Text = "--";
                }
                A57.Text = dsinfo.Ds.Tables[0].Rows[0]["A57"].ToString();
                //附件
                string pic = dsinfo.Ds.Tables[0].Rows[0]["pica47"].ToString().Trim();
                // The three attachment links are set independently, so any mix of them can be
                // visible.
                if (!string.IsNullOrWhiteSpace(pic))
                {
                    pica47.ToolTip = pic;
                    pica47.Visible = true;
                }
                else
                {
                    pica47.ToolTip = "";
                    pica47.Visible = false;
                }
                string pic2 = dsinfo.Ds.Tables[0].Rows[0]["pica52"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pic2))
                {
                    pica52.ToolTip = pic2;
                    pica52.Visible = true;
                }
                else
                {
                    pica52.ToolTip = "";
                    pica52.Visible = false;
                }
                string pic3 = dsinfo.Ds.Tables[0].Rows[0]["pica54"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(pic3))
                {
                    pica54.ToolTip = pic3;
                    pica54.Visible = true;
                }
                else
                {
                    pica54.ToolTip = "";
                    pica54.Visible = false;
                }
                //附件
            }
        }

        // 其他信息
        protected void LinkQitaClick(object sender, EventArgs e)
        {
            // Shows the other-info panel before binding it. The visibility is set here rather than
            // in ViewQita because the update handler calls ViewQita again while the panel is
            // already showing.
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;
            tablekaohe.Visible = false;
            tablejianli.Visible = false;
            tbOtherinfo.Visible = true;

            ViewQita();
        }
        /// <summary>
        /// Binds the other-info row for A1 into the DetailsView in edit mode and records its column
        /// names. The names are read from a table named dtcolumns in the same DataSet.
        /// </summary>
        private void ViewQita()
        {
            dsinfo = rl_otherinfoBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The table count and the row count are both checked, so an empty result leaves the
            // DetailsView and lbColumns as they were.
            if (dsinfo.Ds.Tables.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    this.dvOtherinfo.DataSource = dsinfo.Ds;
                    this.dvOtherinfo.DataBind();
                    // The mode switch is followed by a second bind because a DetailsView bound
                    // without a data source control only renders the new mode after rebinding.
                    // Edit mode is what puts a TextBox in each value cell, which the update
                    // handler reads.
                    dvOtherinfo.ChangeMode(DetailsViewMode.Edit);
                    this.dvOtherinfo.DataBind();

                    // Example: columns a, b and c build "a|b|c|", and the trim leaves "a|b|c".
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < dsinfo.Ds.Tables["dtcolumns"].Columns.Count; i++)
                    {
                        sb.Append(dsinfo.Ds.Tables["dtcolumns"].Columns[i].ColumnName + "|");
                    }
                    lbColumns.Text = sb.ToString().TrimEnd('|');
                }
            }
        }
        /// <summary>
        /// Reads every edited value from the DetailsView and saves them with the column list.
        /// Values are taken by row position, so data[i] lines up with the i-th name in lbColumns
        /// only while the rows and the dtcolumns table list fields in the same order.
        /// </summary>
        protected void GvOtherInfoItemUpdating(object sender, DetailsViewUpdateEventArgs e)
        {
            // The last row is left out of the array and the loop; with five rows, four values are
            // read from rows 0 to 3.
            string[] data = new string[dvOtherinfo.Rows.Count - 1];
            for (int i = 0; i < dvOtherinfo.Rows.Count - 1; i++)
            {
                // Each value cell's first control is cast to TextBox, which holds only while the
                // view is in edit mode, as ViewQita leaves it.
                TextBox tbdata = (TextBox)dvOtherinfo.Rows[i].Cells[1].Controls[0];
                data[i] = tbdata.Text;
            }
            // The key, the joined column names and the values are passed side by side.
            trinfo = rl_otherinfoBLL.EditOtherInfo(A1.Text, lbColumns.Text, data);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Rebinding after the save shows the stored values again and refreshes lbColumns
            // before the success alert.
            ViewQita();
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>");
        }
        /// <summary>
        /// Left empty: a DetailsView bound without a data source control throws when a mode change
        /// is raised and not handled, and this handler leaves the mode that ViewQita set.
        /// </summary>
        protected void GvOtherInfoModeChanging(object sender, DetailsViewModeEventArgs e)
        {
        }
        /// <summary>
        /// Styles the label and value cells of every row except the last, the same rows the update
        /// handler reads.
        /// </summary>
        protected void GvOtherInfoDataBound(object sender, EventArgs e)
        {
            for (int i = 0; i < dvOtherinfo.Rows.Count - 1; i++)
            {
                dvOtherinfo.Rows[i].Cells[0].Attributes.Add("style", "text-align:right;width:160px;padding-right:5px");
                dvOtherinfo.Rows[i].Cells[1].Attributes.Add("style", "text-align:left;padding-left:5px");
            }
        }

        // 考核
        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            // Shows the assessment panel, refills the year and grade lists and lists the existing
            // assessments for A1.
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;
            tablejianli.Visible = false;
            tablekaohe.Visible = true;
            tbOtherinfo.Visible = false;

            ddlAssessyears.Items.Clear();
            int years = System.DateTime.Now.Year;
            // The year list holds the nine years before the current one, newest first: in year Y
            // the items run from Y-1 down to Y-9, and index 0 selects Y-1. The current year itself
            // is not offered.
            for (int i = 1; i < 10; i++)
            {
                ddlAssessyears.Items.Add((years - i).ToString());
            }
            ddlAssessyears.SelectedIndex = 0;

            ddlasse.Items.Clear();
            // Grades come from the assess dictionary with no "--" item, so an empty dictionary
            // leaves the list empty, which BtAssessClick checks.
            dsinfo = rl_listBLL.SelectFieldName("assess", "0");
            ddlasse.DataSource = dsinfo.Ds.Tables[0];
            ddlasse.DataTextField = "fielditems";
            ddlasse.DataBind();

            ViewAssess();
        }

        /// <summary>
        /// Binds the assessment rows for A1 to gvAssess; it runs after every add and delete so the
        /// grid reflects the stored rows.
        /// </summary>
        private void ViewAssess()
        {
            dsinfo = rl_assessBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvAssess.DataSource = dsinfo.Ds;
            gvAssess.DataBind();
        }

        /// <summary>
        /// The row to delete is identified by the trimmed text of its first cell together with A1.
        /// On an error the grid is not rebound.
        /// </summary>
        protected void GvAssessRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_assessBLL.DelAssess(A1.Text, gvAssess.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewAssess();
        }

        /// <summary>
        /// Adds an assessment for the chosen year and grade. With an empty grade list nothing is
        /// sent and no message is shown.
        /// </summary>
        protected void BtAssessClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(ddlasse.Text))
            {
                // ddlasse is bound with only a text field, so its Text is the grade name itself
                // rather than an id, unlike the panel dropdowns whose names are turned into ids.
                trinfo = rl_assessBLL.InsAssess(A1.Text, ddlAssessyears.Text.Trim(), ddlasse.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                ViewAssess();
            }
        }
        /// <summary>
        /// Gives every cell an equal percentage width using integer division: 3 cells get 33% each
        /// and 7 cells get 14% each, so the total can fall short of 100%.
        /// </summary>
        protected void GvAssessRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int colwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + colwidth.ToString(mg.Cu()) + "%");
            }
        }

        //简历
        protected void LbtJianliClick(object sender, EventArgs e)
        {
            // Shows the resume panel and lists the work-history entries for A1.
            tablejiben.Visible = false;
            tablexueli.Visible = false;
            tablegongzuo.Visible = false;
            tablezhicheng.Visible = false;
            tablejianli.Visible = true;
            tablekaohe.Visible = false;
            tbOtherinfo.Visible = false;

            ViewJianli();
        }

        /// <summary>
        /// Sends the five entry boxes with A1 to UpdateWorkExperience, then relists the entries and
        /// clears the boxes. The boxes are cleared only after a successful call, so after an error
        /// the input stays for another try.
        /// </summary>
        protected void BtJianliClick(object sender, EventArgs e)
        {
            // Only the start date box has a required-field validator in the declared controls; the
            // other boxes are sent as typed, trimmed.
            string B2 = tbDateStar.Text.Trim();
            string B3 = tbDateEnd.Text.Trim();
            string B4 = tbWorkplace.Text.Trim();
            string B5 = tbPost.Text.Trim();
            string B6 = tbRemark.Text.Trim();
            trinfo = rl_workexperienceBLL.UpdateWorkExperience(A1.Text, B2, B3, B4, B5, B6);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewJianli();
            tbDateStar.Text = "";
            tbDateEnd.Text = "";
            tbWorkplace.Text = "";
            tbPost.Text = "";
            tbRemark.Text = "";
        }

        /// <summary>
        /// As with assessments, the entry is identified by the first cell's trimmed text together
        /// with A1, and the grid is relisted only on success.
        /// </summary>
        protected void GvJianliRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = rl_workexperienceBLL.DelWorkExperience(A1.Text, gvjianli.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewJianli();
        }

        /// <summary>
        /// Binds the work-history rows for A1 to gvjianli; it runs after every add and delete.
        /// </summary>
        private void ViewJianli()
        {
            dsinfo = rl_workexperienceBLL.SelectListA1(A1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            gvjianli.DataSource = dsinfo.Ds;
            gvjianli.DataBind();
        }

        /// <summary>
        /// Opens the large copy of the photo in a new window. The name comes from
        /// imgBt.AlternateText, the one loaded by ViewJiben, and Response.Write places the script
        /// ahead of the page markup.
        /// </summary>
        protected void ImgBtClick(object sender, ImageClickEventArgs e)
        {
            string strurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strurl + "','_blank')</script>");
        }
        /// <summary>
        /// One handler serves all attachment links: the folder comes from the clicked link's ID and
        /// the file from its ToolTip. Example: link pica25 with ToolTip x.jpg opens FileMappath() +
        /// rl\pica25\l\x.jpg through imgshow.aspx.
        /// </summary>
        protected void LbtClick(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string strurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + lb.ID + "\\l\\" + lb.ToolTip);
            Response.Write("<script>window.open('" + strurl + "','_blank')</script>");
        }

        /// <summary>
        /// Runs the search with the current filters, which keep their choices because Page_Load
        /// binds them only once.
        /// </summary>
        protected void BtnQueryClick(object sender, System.EventArgs e)
        {
            ViewList();
        }
        /// <summary>
        /// Adds a hover highlight to data rows only. The previous background is kept in the script
        /// variable c and restored on mouse out; header and pager rows get no handlers.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Opens LRLView.aspx in a new window for the row's key, taken from the second cell; the
        /// edit panels are not touched.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            string strurl = "LRLView.aspx?A1=" + Server.UrlEncode(this.GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
            Response.Write("<script>window.open('" + strurl + "','_blank')</script>");
        }
        /// <summary>
        /// Uses the grid's edit command to open the record in the panels instead of editing inline.
        /// The key in the second cell goes to ViewJiben, setting NewEditIndex to -1 keeps the grid
        /// out of edit mode, and the list area is swapped for the edit area.
        /// </summary>
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            ViewJiben(this.GridView1.Rows[e.NewEditIndex].Cells[1].Text);
            e.NewEditIndex = -1;
            this.table_edit.Visible = true;
            this.tableList.Visible = false;
        }
        /// <summary>
        /// Hides the first cell of every row, header included, and sets equal widths. The divisor
        /// counts the hidden cell too: with 6 cells each gets 16%, so the five visible cells fill
        /// 80%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // 设置列宽度一样
            int colwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + colwidth.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Returns to the list by swapping visibility only. No search is run, so values just saved
        /// may not appear in the grid until the query button is pressed again.
        /// </summary>
        protected void LinkbackClick(object sender, System.EventArgs e)
        {
            this.table_edit.Visible = false;
            this.tableList.Visible = true;
        }
    }
}
