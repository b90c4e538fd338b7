/*
 * Fills a printable staff record for the employee number in the A1 query string. On the first
 * request it checks login, company and the 人力资源 admin permission, then checks the staff record
 * through LSStaff. It loads the main row from RLList into labels and a photo. If that row exists,
 * four helpers fill the assessment, work history, other-info and contract views. Each data call
 * returns a DataSetInfo whose non-null StrException is shown in an alert and ends that step.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using RL.BLL;
namespace Web.rl.admin
{
    /// <summary>
    /// 【作用】 员工信息打印 
    /// 【功能】 得到员工各类信息后打印
    /// </summary>
    public partial class LRlViewPrint : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by Page_Load and every helper. Each call overwrites it, so after a helper runs it
        /// no longer holds the main staff row.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();
        private readonly RL.BLL.RLWorkExperience RL_WorkexperienceBLL = new RL.BLL.RLWorkExperience();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        private readonly RL.BLL.RLContract contractBLL = new RL.BLL.RLContract();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds the URL-decoded A1 query value.
        /// </summary>
        private string strA1 = "";
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //登录验证
                if (Session["mg"] == null || Session["company"] == null)
                {
                    // Both keys are needed: mg for the permission check and company for the title.
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
                // Without A1 nothing is loaded and the empty template renders.
                if (Request.QueryString["A1"] != null)
                {
                    lbTitle.Text = Session["company"].ToString() + "员工信息表";
                    //取得数据
                    strA1 = Server.UrlDecode(Request.QueryString["A1"]);
                    // Blank or whitespace-only values skip all loading.
                    if (!String.IsNullOrWhiteSpace(strA1))
                    {
                        // This lookup gets the trimmed value; SelectListA1 below gets strA1 as
                        // decoded, without Trim.
                        GARTATRO.Model.DataSetInfo d = staffBLL.GetStaffStaffId(strA1.Trim());
                        // A non-null StrException means the lookup failed. The message is alerted
                        // and Page_Load returns before the main record is read.
                        if (d.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + d.StrException + "')</script>");
                            return;
                        }
                        else
                        {
                            // When StrStaffNum differs from this fixed string, the session is
                            // emptied and the parent frame is sent to /share/quit.htm.
                            if (d.StrStaffNum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                            {
                                Session.RemoveAll();
                                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                            }
                        }
                        dsinfo = this.rl_listBLL.SelectListA1(strA1);
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        else
                        {
                            // Only the first row of the first table is used. With no rows the
                            // labels stay empty, no photo is set and none of the four detail views
                            // is loaded.
                            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                            {
                                // Columns map one-to-one to labels of the same name. A17 is not
                                // read, and A20, A25, A35, A47, A52 and A54 go to labels with a _t
                                // suffix. A DBNull value prints as an empty string.
                                this.A1.Text = dsinfo.Ds.Tables[0].Rows[0]["A1"].ToString();
                                this.A2.Text = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString();
                                this.A3.Text = dsinfo.Ds.Tables[0].Rows[0]["A3"].ToString();
                                this.A4.Text = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString();
                                this.A5.Text = dsinfo.Ds.Tables[0].Rows[0]["A5"].ToString();
                                this.A6.Text = dsinfo.Ds.Tables[0].Rows[0]["A6"].ToString();
                                this.A7.Text = dsinfo.Ds.Tables[0].Rows[0]["A7"].ToString();
                                this.A8.Text = dsinfo.Ds.Tables[0].Rows[0]["A8"].ToString();
                                this.A9.Text = dsinfo.Ds.Tables[0].Rows[0]["A9"].ToString();
                                this.A10.Text = dsinfo.Ds.Tables[0].Rows[0]["A10"].ToString();
                                this.A11.Text = dsinfo.Ds.Tables[0].Rows[0]["A11"].ToString();
                                this.A12.Text = dsinfo.Ds.Tables[0].Rows[0]["A12"].ToString();
                                this.A13.Text = dsinfo.Ds.Tables[0].Rows[0]["A13"].ToString();
                                this.A14.Text = dsinfo.Ds.Tables[0].Rows[0]["A14"].ToString();
                                this.A15.Text = dsinfo.Ds.Tables[0].Rows[0]["A15"].ToString();
                                this.A16.Text = dsinfo.Ds.Tables[0].Rows[0]["A16"].ToString();
                                this.A18.Text = dsinfo.Ds.Tables[0].Rows[0]["A18"].ToString();
                                this.A19.Text = dsinfo.Ds.Tables[0].Rows[0]["A19"].ToString();
                                this.A20_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A20"].ToString();
                                this.A21.Text = dsinfo.Ds.Tables[0].Rows[0]["A21"].ToString();
                                this.A22.Text = dsinfo.Ds.Tables[0].Rows[0]["A22"].ToString();
                                this.A23.Text = dsinfo.Ds.Tables[0].Rows[0]["A23"].ToString();
                                this.A24.Text = dsinfo.Ds.Tables[0].Rows[0]["A24"].ToString();
                                this.A25_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A25"].ToString();
                                this.A26.Text = dsinfo.Ds.Tables[0].Rows[0]["A26"].ToString();
                                this.A27.Text = dsinfo.Ds.Tables[0].Rows[0]["A27"].ToString();
                                this.A28.Text = dsinfo.Ds.Tables[0].Rows[0]["A28"].ToString();
                                this.A29.Text = dsinfo.Ds.Tables[0].Rows[0]["A29"].ToString();
                                this.A30.Text = dsinfo.Ds.Tables[0].Rows[0]["A30"].ToString();
                                this.A31.Text = dsinfo.Ds.Tables[0].Rows[0]["A31"].ToString();
                                this.A32.Text = dsinfo.Ds.Tables[0].Rows[0]["A32"].ToString();
                                this.A33.Text = dsinfo.Ds.Tables[0].Rows[0]["A33"].ToString();
                                this.A34.Text = dsinfo.Ds.Tables[0].Rows[0]["A34"].ToString();
                                this.A35_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A35"].ToString();
                                this.A36.Text = dsinfo.Ds.Tables[0].Rows[0]["A36"].ToString();
                                this.A37.Text = dsinfo.Ds.Tables[0].Rows[0]["A37"].ToString();
                                this.A38.Text = dsinfo.Ds.Tables[0].Rows[0]["A38"].ToString();
                                this.A39.Text = dsinfo.Ds.Tables[0].Rows[0]["A39"].ToString();
                                this.A40.Text = dsinfo.Ds.Tables[0].Rows[0]["A40"].ToString();
                                this.A41.Text = dsinfo.Ds.Tables[0].Rows[0]["A41"].ToString();
                                this.A42.Text = dsinfo.Ds.Tables[0].Rows[0]["A42"].ToString();
                                this.A43.Text = dsinfo.Ds.Tables[0].Rows[0]["A43"].ToString();
                                this.A44.Text = dsinfo.Ds.Tables[0].Rows[0]["A44"].ToString();
                                this.A45.Text = dsinfo.Ds.Tables[0].Rows[0]["A45"].ToString();
                                this.A46.Text = dsinfo.Ds.Tables[0].Rows[0]["A46"].ToString();
                                this.A47_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A47"].ToString();
                                this.A48.Text = dsinfo.Ds.Tables[0].Rows[0]["A48"].ToString();
                                this.A49.Text = dsinfo.Ds.Tables[0].Rows[0]["A49"].ToString();
                                this.A50.Text = dsinfo.Ds.Tables[0].Rows[0]["A50"].ToString();
                                this.A51.Text = dsinfo.Ds.Tables[0].Rows[0]["A51"].ToString();
                                this.A52_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A52"].ToString();
                                this.A53.Text = dsinfo.Ds.Tables[0].Rows[0]["A53"].ToString();
                                this.A54_t.Text = dsinfo.Ds.Tables[0].Rows[0]["A54"].ToString();
                                this.A55.Text = dsinfo.Ds.Tables[0].Rows[0]["A55"].ToString();
                                this.A56.Text = dsinfo.Ds.Tables[0].Rows[0]["A56"].ToString();
                                this.A57.Text = dsinfo.Ds.Tables[0].Rows[0]["A57"].ToString();
                                #region 显示图片
                                string strimgName = dsinfo.Ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                                if (!String.IsNullOrWhiteSpace(strimgName))
                                {
                                    // The photo is served through /share/img.aspx with the full
                                    // physical path URL-encoded in imgurl. For example, pic a.jpg
                                    // becomes FileMappath() + rl\pic\s\a.jpg.
                                    img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\pic\\s\\" + strimgName);
                                }
                                else
                                {
                                    // A blank pic column gives an empty image URL.
                                    img.ImageUrl = "";
                                }
                                #endregion
                                // The helpers key on the trimmed A1 label text, the number stored
                                // in the row, not on the raw query value. Each helper alerts and
                                // returns on its own error, so one failure does not stop the
                                // others.
                                this.ViewAssess(A1.Text.Trim());
                                this.ViewJianli(A1.Text.Trim());
                                this.ViewQita(A1.Text.Trim());
                                this.ViewContract(A1.Text.Trim());
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 显示考核
        /// </summary>
        /// <param name="strA1_">员工编号</param>
        private void ViewAssess(string strA1_)
        {
            // The whole DataSet is bound. With no DataMember set, the GridView shows its first
            // table.
            this.dsinfo = this.rl_assessBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.gvAssess.DataSource = dsinfo.Ds;
            this.gvAssess.DataBind();
        }
        /// <summary>
        /// 显示简历
        /// </summary>
        /// <param name="strA1_">员工编号</param>
        private void ViewJianli(string strA1_)
        {
            // Same pattern as ViewAssess, for the work-history grid.
            dsinfo = this.RL_WorkexperienceBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.gvJianli.DataSource = dsinfo.Ds;
            this.gvJianli.DataBind();
        }
        /// <summary>
        /// 其它
        /// </summary>
        /// <param name="strA1_">员工编号</param>
        private void ViewQita(string strA1_)
        {
            this.dsinfo = this.rl_otherinfoBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // A DetailsView shows one record at a time, the first row by default.
            this.dvOtherinfo.DataSource = dsinfo.Ds;
            this.dvOtherinfo.DataBind();
            // Forces read-only mode, so the other-info block is displayed without edit controls.
            this.dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);
        }
        /// <summary>
        /// 合同
        /// </summary>
        /// <param name="strA1_">员工编号</param>
        private void ViewContract(string strA1_)
        {
            // Same pattern as ViewAssess, for the contract grid.
            this.dsinfo = this.contractBLL.SelectListA1(strA1_);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            this.gvcontract.DataSource = dsinfo.Ds;
            this.gvcontract.DataBind();
        }
        /// <summary>
        /// 表格列宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvAssessRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives every cell an equal share. For example, 4 cells get width:25%
            // each, but 3 cells get 33%, totalling 99%. The handler runs for every created row,
            // header included, so all rows get the same widths.
            int A = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + A.ToString(mg.Cu()) + "%");
            }
        }
    }
}
