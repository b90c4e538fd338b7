/*
 * Manages page templates, each with a database record and a file in a folder named by its type
 * code (index, channel or content). GetList binds the records with a readable type name, and
 * selecting a row loads that template's file into the editor. Hidden grid cells carry the id (cell
 * 0) and the type code (cell 7), which the handlers read back.
 */
using System;
using System.Web.UI.WebControls;
using CMS.BLL;
using GARTATRO.Model;

namespace Web.cms
{
    public partial class LTemplate : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly CMSClass CMSClass = new CMSClass();
        private readonly CmsTemplate CmsTemplateBLL = new CmsTemplate();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        public string InitialContent { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "CMS", mg.MgLogin, mg.MgRank);
            if (Page.IsPostBack) return;
            GetList();
        }

        /// <summary>
        /// Adds a templatetypename column and fills it from templatetype. The column is added only
        /// when there are rows, and with none the loop does not run. Any other type code leaves the
        /// name unset.
        /// </summary>
        private void GetList()
        {
            dsinfo = CmsTemplateBLL.GetList();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                dsinfo.Ds.Tables[0].Columns.Add("templatetypename");
            }

            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                switch (dsinfo.Ds.Tables[0].Rows[i]["templatetype"].ToString())
                {
                    case "index":
                        dsinfo.Ds.Tables[0].Rows[i]["templatetypename"] = "首页模板";
                        break;
                    case "channel":
                        dsinfo.Ds.Tables[0].Rows[i]["templatetypename"] = "栏目模板";
                        break;
                    case "content":
                        dsinfo.Ds.Tables[0].Rows[i]["templatetypename"] = "内容模板";
                        break;
                }
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// Adds a template. Both name and file name are required, and Rows counts any record that
        /// shares the name or the file name. The record is inserted first, and an empty file is
        /// created under the type folder only after the insert succeeds.
        /// </summary>
        protected void BtAddClick(object sender, EventArgs e)
        {
            string strName = TbName.Text.Trim();
            string strFileName = TbFileName.Text.Trim();
            string strType = DdlType.SelectedValue;
            if (string.IsNullOrWhiteSpace(strName) || string.IsNullOrWhiteSpace(strFileName))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('模板名称及文件名均不能为空。')</script>");
                return;
            }

            if (CmsTemplateBLL.Rows(strName, strFileName) > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('模板名称或文件名有重复。')</script>");
                return;
            }

            trinfo = CmsTemplateBLL.Ins(strName, strFileName, strType);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            CMSClass.SaveFile(strType, strFileName, "");
            TbName.Text = "";
            TbFileName.Text = "";
            GetList();
        }

        /// <summary>
        /// The grid's delete command removes no record: it calls UpdateIsDefault with the row's
        /// type code and id, then reloads the list.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            trinfo = CmsTemplateBLL.UpdateIsDefault(GridView1.Rows[e.RowIndex].Cells[7].Text, GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GetList();
        }

        /// <summary>
        /// Hides the id and type code cells on every row; the handlers still read their text.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Cells[7].Visible = false;
        }

        /// <summary>
        /// Loads the chosen template into the edit panel. The delete button is hidden when cell 4
        /// reads 是, so such a template cannot be deleted here. The file is read from the folder
        /// named by the type code in cell 7.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            LbTemplate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            LbFileName.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            LbType.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            LbTypeId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[7].Text;
            if (string.Equals(GridView1.Rows[e.NewSelectedIndex].Cells[4].Text, "是"))
            {
                BtFileDel.Visible = false;
            }
            else
            {
                BtFileDel.Visible = true;
            }
            DivEdit.Visible = true;
            InitialContent = CMSClass.GetIncludeFileContent(LbTypeId.Text, LbFileName.Text);
        }

        /// <summary>
        /// Writes the editor text to the template's file and reads it back into InitialContent.
        /// </summary>
        protected void BtSaveClick(object sender, EventArgs e)
        {
            CMSClass.SaveFile(LbTypeId.Text, LbFileName.Text, HiddenField1.Value);
            InitialContent = CMSClass.GetIncludeFileContent(LbTypeId.Text, LbFileName.Text);
            DivEdit.Visible = false;
        }

        /// <summary>
        /// Removes the record first, then the file under the template root, and reloads the list
        /// afterwards.
        /// </summary>
        protected void BtFileDelClick(object sender, EventArgs e)
        {
            CmsTemplateBLL.DelId(LbId.Text);
            CMSClass.DelFile("template", LbTypeId.Text, LbFileName.Text);
            InitialContent = string.Empty;
            DivEdit.Visible = false;
            GetList();
        }
    }
}
