/*
 * Lets a CMS administrator list, edit, add and delete the shared include files. The file list is
 * rebound from CMSClass.GetFileNameList on every request. The edit panel DivEdit opens on a click
 * on a name or from BtAddClick and closes on save or delete. LbFileName carries the file being
 * edited across postbacks, and LbType marks a new file.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;

namespace Web.cms
{
    public partial class LInclude : System.Web.UI.Page
    {
        readonly CMSClass CMSClass = new CMSClass();
        readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        public string InitialContent { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            // Bound on every request, postbacks included, so the list matches the folder each
            // time.
            BulletedList1.DataSource = CMSClass.GetFileNameList("include");
            BulletedList1.DataBind();
        }

        /// <summary>
        /// Writes the editor text from HiddenField1, then reads the file back into InitialContent.
        /// The list is rebound only for a file added through BtAddClick.
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            CMSClass.SaveFile("include", LbFileName.Text, HiddenField1.Value);
            InitialContent = CMSClass.GetIncludeFileContent("include", LbFileName.Text);
            if (string.Equals(LbType.Text, "Add"))
            {
                BulletedList1.DataSource = CMSClass.GetFileNameList("include");
                BulletedList1.DataBind();
            }
            DivEdit.Visible = false;
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            DivEdit.Visible = true;
            LbFileName.Text = BulletedList1.Items[e.Index].Text;
            // The head and foot files get no delete button.
            if (string.Equals(LbFileName.Text, "head") || string.Equals(LbFileName.Text, "foot"))
            {
                BtFileDel.Visible = false;
            }
            else
            {
                BtFileDel.Visible = true;
            }

            InitialContent = CMSClass.GetIncludeFileContent("include", LbFileName.Text);
        }

        protected void BtFileDelClick(object sender, EventArgs e)
        {
            // Deletion reaches the file through the template root and the include folder, while
            // saving passes include as the folder.
            CMSClass.DelFile("template", "include", LbFileName.Text);
            InitialContent = string.Empty;
            DivEdit.Visible = false;
            BulletedList1.DataSource = CMSClass.GetFileNameList("include");
            BulletedList1.DataBind();
        }

        /// <summary>
        /// Starts a new file. The name must be non-blank and not already listed, by exact
        /// case-sensitive match. Nothing is written until BtSaveClick.
        /// </summary>
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件名不能为空')</script>");
                return;
            }

            LbFileName.Text = TbAdd.Text.Trim();
            if (CMSClass.GetFileNameList("include").Contains(LbFileName.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('模板文件已存在')</script>");
                return;
            }

            DivEdit.Visible = true;
            BtFileDel.Visible = false;
            LbType.Text = "Add";
            InitialContent = string.Empty;
        }
    }
}
