/*
 * Code-behind for an admin query page that builds a filter from user-picked conditions, runs it
 * and shows, prints or exports the result. Condition fragments are accumulated as list box items
 * whose Value holds bracketed-column comparisons. BtnQueryClick joins these with AND, adds the A34
 * dropdown filter and the checked column list, and writes both strings into labels. ViewList, the
 * print redirect and the Excel export all read those labels rather than the fields, so each query
 * needs a run of BtnQueryClick first.
 */
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.rl.admin
{
    public class LInquire : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList ddlZaizhi;
        protected System.Web.UI.WebControls.LinkButton lbtjiben;
        protected System.Web.UI.WebControls.LinkButton lbtkaohe;
        protected System.Web.UI.WebControls.LinkButton linkjianli;
        protected System.Web.UI.WebControls.LinkButton linkother;
        protected System.Web.UI.WebControls.LinkButton lbtTiaojian;
        protected System.Web.UI.HtmlControls.HtmlTable tableTiaojian;
        protected DropDownList ddlList;
        protected DropDownList ddlField;
        protected System.Web.UI.WebControls.Button btAddField;
        protected ListBox lbFieldView;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button btClear;
        protected System.Web.UI.WebControls.TextBox tbValue1;
        protected DropDownList ddlList1;
        protected System.Web.UI.WebControls.TextBox tbValue2;
        protected System.Web.UI.WebControls.Button btAddField1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected System.Web.UI.WebControls.LinkButton lbTiaojian0;
        protected System.Web.UI.WebControls.LinkButton lbtXiangmu;
        protected System.Web.UI.HtmlControls.HtmlTable tableXiangmu;
        protected CheckBoxList CheckBoxList1;
        protected System.Web.UI.WebControls.LinkButton lbTiaojian1;
        protected System.Web.UI.WebControls.Button btQuery1;
        protected System.Web.UI.WebControls.Label lbRowscountview;
        protected System.Web.UI.WebControls.Label lbTiaojian;
        protected System.Web.UI.WebControls.Label lbXiangmu;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected System.Web.UI.WebControls.Panel plOutput;
        protected System.Web.UI.WebControls.Button btPrintView;
        protected System.Web.UI.WebControls.Button btExcel;

        /// <summary>
        /// Reassigned by every data call; whichever call ran last owns its contents.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// These two only live for one request; the label texts carry the built strings across
        /// postbacks.
        /// </summary>
        private string strXiangmu = "";
        private string strTiaojian = "";

        /// <summary>
        /// The session check and permission call sit above the postback return so they run on every
        /// request, postbacks included; Response.Redirect ends the response by default, so the cast
        /// below is not reached without a session.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
            // Binding happens only on the first load so that dropdown selections and added list
            // box conditions survive postbacks through view state.
            if (Page.IsPostBack) return;

            lbFieldView.Items.Clear();

            ViewField();
            ViewFieldZaizhi();
        }

        /// <summary>
        /// Fills ddlField with the value choices for whichever list ddlList currently selects,
        /// showing "fielditems" and keeping "id" as the value; on error it alerts and leaves the
        /// dropdown as it was.
        /// </summary>
        private void ViewField()
        {
            string strList = ddlList.SelectedValue;
            dsinfo = rl_listBLL.SelectFieldName(strList, "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlField.DataSource = dsinfo.Ds;
            ddlField.DataTextField = "fielditems";
            ddlField.DataValueField = "id";
            ddlField.DataBind();
        }
        private void ViewFieldZaizhi()
        {
            // Same lookup as ViewField but fixed to the A34 list.
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlZaizhi.DataSource = dsinfo.Ds;
            ddlZaizhi.DataTextField = "fielditems";
            ddlZaizhi.DataValueField = "id";
            ddlZaizhi.DataBind();
            // The "0" item is appended after the bound rows, so the first bound item stays the
            // default; BtnQueryClick reads "0" as no A34 filter.
            ListItem lt = new ListItem { Text = "所有", Value = "0" };
            ddlZaizhi.Items.Add(lt);
        }
        protected void DdlListSelectedIndexChanged(object sender, System.EventArgs e)
        {
            ViewField();
        }
        protected void BtAddFieldClick(object sender, System.EventArgs e)
        {
            // The count is checked before adding, so an item is still added when the list holds
            // exactly 10 and the list can end with 11.
            if (lbFieldView.Items.Count > 10)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询条件不可大于10项。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(ddlField.SelectedValue)) return;
            // Text is what the user sees; Value is the fragment later joined into the condition,
            // e.g. list "A05" and id "3" give [A05]='3'.
            ListItem lt = new ListItem
            {
                Text = ddlList.SelectedItem.Text + " = " + ddlField.SelectedItem.Text,
                Value =
                    "[" + ddlList.SelectedItem.Value + "]='" + ddlField.SelectedItem.Value + "'"
            };
            lbFieldView.Items.Add(lt);
        }
        /// <summary>
        /// Adds up to two range conditions on the ddlList1 column, a lower bound from tbValue1 and
        /// an upper bound from tbValue2; either box may be empty.
        /// </summary>
        protected void BtAddField1Click(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbValue1.Text))
            {
                if (lbFieldView.Items.Count > 10)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询条件太多了。')</script>");
                    return;
                }
                ListItem lt = new ListItem
                {
                    Text = ddlList1.SelectedItem.Text + " ≥ " + tbValue1.Text.Trim(),
                    Value =
                        "[" + ddlList1.SelectedItem.Value + "]>='" + tbValue1.Text.Trim().Replace("'", "''") + "'"
                };
                lbFieldView.Items.Add(lt);
            }
            // If the lower bound was added and the limit is then reached, the upper bound is
            // rejected but the lower one stays.
            if (string.IsNullOrWhiteSpace(tbValue2.Text)) return;
            {
                if (lbFieldView.Items.Count > 10)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询条件太多了。')</script>");
                    return;
                }
                ListItem lt = new ListItem
                {
                    Text = ddlList1.SelectedItem.Text + " ≤ " + tbValue2.Text.Trim(),
                    Value =
                        "[" + ddlList1.SelectedItem.Value + "]<='" + tbValue2.Text.Trim().Replace("'", "''") + "'"
                };
                lbFieldView.Items.Add(lt);
            }
        }
        protected void BtClearClick(object sender, System.EventArgs e)
        {
            lbFieldView.Items.Clear();
        }
        /// <summary>
        /// Builds the column list and the condition, stores them in the labels and runs the query.
        /// </summary>
        protected void BtnQueryClick(object sender, System.EventArgs e)
        {
            StringBuilder sbtiaojian = new StringBuilder();

            for (int i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected)
                {
                    // Each checked value gets a leading comma, so two checked items "A01" and
                    // "A02" give ",A01,A02", passed on as is.
                    sbtiaojian.Append("," + CheckBoxList1.Items[i].Value);
                }
            }
            strXiangmu = sbtiaojian.ToString();
            sbtiaojian.Clear();

            for (int i = 0; i < lbFieldView.Items.Count; i++)
            {
                sbtiaojian.Append(" AND " + lbFieldView.Items[i].Value);
            }
            // Value "0" is the appended all item from ViewFieldZaizhi, which adds no filter.
            if (!string.Equals(ddlZaizhi.SelectedValue, "0"))
            {
                sbtiaojian.Append(" AND A34='" + ddlZaizhi.SelectedValue + "'");
            }

            // Every appended piece starts with " AND " (five characters); cutting four leaves one
            // leading space, e.g. " AND [A05]='3'" (14 characters) becomes " [A05]='3'". With no
            // conditions the string is empty and becomes "1=1".
            if (sbtiaojian.Length > 4)
            {
                strTiaojian = sbtiaojian.ToString().Substring(4, sbtiaojian.Length - 4);
            }
            else
            {
                strTiaojian = sbtiaojian.ToString() + "1=1";
            }

            lbTiaojian.Text = strTiaojian;
            lbXiangmu.Text = strXiangmu;
            ViewList();
        }
        /// <summary>
        /// Data rows only: the current background colour is saved in a page-global variable c on
        /// hover and restored on leave.
        /// </summary>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow) return;
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
        /// <summary>
        /// Queries with the label texts, not the fields, so the last built condition is reused; the
        /// output panel is shown only when the grid has rows.
        /// </summary>
        private void ViewList()
        {
            dsinfo = rl_listBLL.SelectListTiaojian(lbTiaojian.Text, lbXiangmu.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
                return;
            }
            plOutput.Visible = false;
        }
        /// <summary>
        /// Hands the same condition and column list to the print page, URL-encoded, with view=0.
        /// </summary>
        protected void BtPrintViewClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquirePrint.aspx?Tiaojian=" + Server.UrlEncode(lbTiaojian.Text) + "&Xiangmu=" + Server.UrlEncode(lbXiangmu.Text) + "&view=0");
        }
        /// <summary>
        /// Re-runs the last query from the labels and exports its first table; on error it returns
        /// without any message.
        /// </summary>
        protected void BtExcelClick(object sender, System.EventArgs e)
        {
            dsinfo = rl_listBLL.SelectListTiaojian(lbTiaojian.Text, lbXiangmu.Text);
            if (dsinfo.StrException != null) return;

            LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
        }
        /// <summary>
        /// Runs for every row type and gives each cell an equal integer share of the width, e.g. 3
        /// cells get 33% each and the remaining 1% is left unassigned.
        /// </summary>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellsWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void LbtJibenClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquire.aspx");
        }
        protected void LbtKaoheClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireAssess.aspx");
        }
        protected void LbtJianliClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireWorkExperience.aspx");
        }
        protected void LinkOtherClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireOtherInfo.aspx");
        }
        /// <summary>
        /// This pair of handlers and the next pair toggle the condition and column panels and
        /// change the link text to match.
        /// </summary>
        protected void LbTiaojian0Click(object sender, System.EventArgs e)
        {
            tableTiaojian.Visible = false;
            lbtTiaojian.Text = "显示查询条件";
        }
        protected void LbtTiaojianClick(object sender, System.EventArgs e)
        {
            tableTiaojian.Visible = true;
            lbtTiaojian.Text = "设置查询条件";
        }
        protected void LbtXiangmuClick(object sender, System.EventArgs e)
        {
            tableXiangmu.Visible = true;
            lbtXiangmu.Text = "选择查询项目";
        }
        protected void LbTiaojian1Click(object sender, System.EventArgs e)
        {
            tableXiangmu.Visible = false;
            lbtXiangmu.Text = "显示查询项目";
        }
        /// <summary>
        /// Removes the item currently selected in the condition list box.
        /// </summary>
        protected void Button1Click(object sender, System.EventArgs e)
        {
            lbFieldView.Items.Remove(lbFieldView.SelectedItem);
        }
        /// <summary>
        /// Changing the A34 filter unbinds the grid but leaves the output panel, row count and
        /// labels as they were until the next query.
        /// </summary>
        protected void DdlZaizhiSelectedIndexChanged(object sender, System.EventArgs e)
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
    }
}
