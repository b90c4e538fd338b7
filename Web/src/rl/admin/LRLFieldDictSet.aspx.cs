/*
 * Lets an admin maintain the selectable values of a field dictionary: lbList picks a dictionary,
 * ViewField loads its items into lbField, and the add, edit and delete handlers change those items
 * through RLList. Each change shows any business-layer error in a browser alert and otherwise
 * reloads lbField through ViewField. The add and edit buttons only switch which of divAdd and
 * divEdit is visible, and the matching submit handlers do the work. Page_Load requires a session
 * admin and checks that admin's permission before any handler runs.
 */
using LS;
using GARTATRO.Model;
using RL.BLL;
using System;
using System.Linq;
using System.Web;

namespace Web.rl.admin {

    public partial class LRLFieldDictSet : System.Web.UI.Page {

        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSPublic ls_publicBLL = new GARTATRO.BLL.LSPublic();

        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly RLList rl_listBLL = new RLList();

        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// Item texts that delete and edit refuse to change; the check compares the displayed text
        /// of the selected lbField item, not its id.
        /// </summary>
        private readonly string[] arrA34 = new string[] { "在职", "退休", "调出", "辞职", "辞退", "交流出", "其他" };

        protected void Page_Load(object sender, System.EventArgs e) {
            // Response.Redirect with no second argument ends the response, so the cast below runs
            // only when a session admin exists.
            if (Session["mg"] == null) Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
        }

        protected void LbListSelectedIndexChanged(object sender, System.EventArgs e) {
            ViewField();
        }

        protected void BtDelClick(object sender, System.EventArgs e) {
            if (!string.IsNullOrWhiteSpace(lbField.SelectedValue)) {
                if (arrA34.Contains(lbField.SelectedItem.Text)) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(lbField.SelectedItem.Text) + "为内置项目，不能删除。')</script>");
                    return;
                }

                // Starts at -1 so that a list value whose first character is neither "A" nor "a"
                // counts as in use and the delete is refused.
                int irows = -1;
                // The first character of the list value picks where usage is counted: "A" lists
                // check rl_archivaldata under the list's own value, "a" lists check rl_assess
                // under "assess".
                switch (lbList.SelectedValue.Substring(0, 1)) {
                    case "A":
                        irows = ls_publicBLL.Rows("rl_archivaldata", lbList.SelectedValue, lbField.SelectedValue);
                        break;
                    case "a":
                        irows = ls_publicBLL.Rows("rl_assess", "assess", lbField.SelectedValue);
                        break;
                }

                // Only a usage count of exactly zero allows deletion; for example 3 rows using the
                // value, or the -1 default, lead to the already-used alert.
                if (irows == 0) {
                    trinfo = rl_listBLL.DelFieldId(lbField.SelectedValue);
                    if (trinfo.StrException != null) {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }

                    // The list is reloaded only when a row was actually removed.
                    if (trinfo.RowsCount > 0)
                        ViewField();
                } else {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(lbList.SelectedItem.Text) + "的值“" + HttpUtility.JavaScriptStringEncode(lbField.SelectedItem.Text) + "”已经使用，不可删除。')</script>");
                    return;
                }
            } else {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先选择项目。')</script>");
                return;
            }
        }

        protected void BtEditClick(object sender, System.EventArgs e) {
            divAdd.Visible = false;
            divEdit.Visible = true;
        }

        protected void BtAddClick(object sender, System.EventArgs e) {
            divAdd.Visible = true;
            divEdit.Visible = false;
        }

        private void ViewField() {
            string strRlPublic = lbList.SelectedValue;

            // Passes "0" along with the selected list value, the same literal BtAddSubClick stores
            // with new items.
            dsinfo = rl_listBLL.SelectFieldName(strRlPublic, "0");
            if (dsinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            lbField.DataSource = dsinfo.Ds;

            lbField.DataTextField = "fielditems";
            lbField.DataValueField = "id";
            lbField.DataBind();

            // Preselecting the first item gives delete and edit a selected value right after a
            // reload; an empty dictionary leaves nothing selected, so those buttons show the
            // choose-an-item alert.
            if (lbField.Items.Count > 0)
                lbField.Items[0].Selected = true;
        }

        protected void BtEditSubClick(object sender, System.EventArgs e) {
            if (!string.IsNullOrWhiteSpace(lbField.SelectedValue)) {
                if (arrA34.Contains(lbField.SelectedItem.Text)) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(lbField.SelectedItem.Text) + "为内置项目，不能更改。')</script>");
                    return;
                }

                // Both the id and the new text are trimmed, and the text is not checked for being
                // empty here.
                trinfo = rl_listBLL.UpdateField(lbField.SelectedValue.Trim(), tbEdit.Text.Trim());
                if (trinfo.StrException != null) {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                if (trinfo.RowsCount > 0)
                    ViewField();
                // The edit box is cleared even when no row changed.
                tbEdit.Text = "";
            } else
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先选择项目。')</script>");
        }

        protected void BtAddSubClick(object sender, System.EventArgs e) {
            // Adds to whichever list is selected; unlike edit and delete, this handler checks
            // neither for a selection nor against the built-in items.
            trinfo = rl_listBLL.InsFielddict(lbList.SelectedValue, tbAdd.Text.Trim(), "0");

            if (trinfo.StrException != null) {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            // Success is read from SuccessRows here, whereas delete and edit read RowsCount.
            if (trinfo.SuccessRows > 0)
                ViewField();

            tbAdd.Text = "";
        }
    }
}
