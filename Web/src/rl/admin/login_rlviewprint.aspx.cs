/*
 * Renders a print view of one human resources record, selected by the A1 query value, for sessions
 * whose rank contains either administrator label. On first load it checks the session and rank,
 * looks up the staff entry and compares its strstaffnum with a fixed string. It then reads the
 * main record, copies its columns into labels and builds the photo URL. Four helpers bind
 * assessment, work history, other information and contracts, each keyed by the A1 value read back
 * from the bound label. Each query returns a datasetinfo, and when its strException is set it
 * becomes an alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
/// <summary>
/// 人力资源首页*管理员
/// 更新：2018-2-27
/// </summary>

namespace Web.rl.admin
{
    public partial class login_rlviewprint : System.Web.UI.Page
    {
        /// <summary>
        /// dsinfo is shared: the main record and then each helper overwrite it in turn, so the main
        /// row must be fully copied into labels before the helpers run.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        RL.BLL.RL_List rl_listBLL = new RL.BLL.RL_List();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        RL.BLL.RL_Assess rl_assessBLL = new RL.BLL.RL_Assess();//考核
        RL.BLL.RL_Workexperience RL_WorkexperienceBLL = new RL.BLL.RL_Workexperience();//(工作)简历
        RL.BLL.RL_Otherinfo rl_otherinfoBLL = new RL.BLL.RL_Otherinfo();//其它
        RL.BLL.RL_Contract contractBLL = new RL.BLL.RL_Contract();//合同
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Holds the decoded A1 query value for one request only, since each request builds a new
        /// page instance and this starts empty.
        /// </summary>
        string strA1 = "";//学习:传参-假设为简历A1
        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing here runs on postback, so a postback shows only what view state carried over
            // from the first load.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The check passes when the rank contains either label. A failure only alerts and
                // moves the parent window, and the return skips the whole data load.
                if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("人力资源管理员"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }

                if (Request.QueryString["A1"] != null)//学习:传参
                {
                    // Session["company"] must be set, because ToString on a missing entry throws.
                    // The title is set whenever A1 is present, even when its value turns out
                    // blank.
                    lbTitle.Text = Session["company"].ToString() + "员工信息表";//标题显示公司名

                    // QueryString values are already decoded once, so this decodes a second time.
                    // For example, a raw A1=%252B yields %2B from QueryString and + after this
                    // call, so callers must encode a literal % or + twice.
                    strA1 = System.Web.HttpContext.Current.Server.UrlDecode(Request.QueryString["A1"]);//学习:传参
                    if (strA1.Trim() != "")
                    {
                        // The staff lookup uses the trimmed value, while selectListA1 below
                        // receives strA1 untrimmed.
                        GARTATRO.Model.datasetinfo d = staffBLL.selectstaff_zhengjian(strA1.Trim());
                        if (d.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + d.strException + "')</script>");
                            return;
                        }

                        // When the returned staff number differs from the fixed string, every
                        // session entry is dropped and the parent window is sent to
                        // /share/quit.htm.
                        if (d.strstaffnum != "STAFFNUM_KEY_PLACEHOLDER")
                        {
                            Session.RemoveAll();
                            ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                        }

                        dsinfo = rl_listBLL.selectListA1(strA1);//学习: 简历
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // With no matching row, nothing is bound, and the labels, image and grids
                        // keep their markup defaults.
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            //学习: 绑定 ds
                            this.A1.Text = dsinfo.ds.Tables[0].Rows[0]["A1"].ToString();
                            this.A2.Text = dsinfo.ds.Tables[0].Rows[0]["A2"].ToString();
                            A3.Text = dsinfo.ds.Tables[0].Rows[0]["A3"].ToString();
                            A4.Text = dsinfo.ds.Tables[0].Rows[0]["A4"].ToString();
                            A5.Text = dsinfo.ds.Tables[0].Rows[0]["A5"].ToString();
                            A6.Text = dsinfo.ds.Tables[0].Rows[0]["A6"].ToString();
                            A7.Text = dsinfo.ds.Tables[0].Rows[0]["A7"].ToString();
                            A8.Text = dsinfo.ds.Tables[0].Rows[0]["A8"].ToString();
                            A9.Text = dsinfo.ds.Tables[0].Rows[0]["A9"].ToString();
                            A10.Text = dsinfo.ds.Tables[0].Rows[0]["A10"].ToString();
                            A11.Text = dsinfo.ds.Tables[0].Rows[0]["A11"].ToString();
                            A12.Text = dsinfo.ds.Tables[0].Rows[0]["A12"].ToString();
                            A13.Text = dsinfo.ds.Tables[0].Rows[0]["A13"].ToString();
                            A14.Text = dsinfo.ds.Tables[0].Rows[0]["A14"].ToString();
                            A15.Text = dsinfo.ds.Tables[0].Rows[0]["A15"].ToString();
                            A16.Text = dsinfo.ds.Tables[0].Rows[0]["A16"].ToString();
                            // There is no label for A17, so that column is never shown. Columns
                            // A20, A25, A35, A47, A52 and A54 go to labels with a _t suffix, and
                            // hla52 is not set here.
                            A18.Text = dsinfo.ds.Tables[0].Rows[0]["A18"].ToString();
                            A19.Text = dsinfo.ds.Tables[0].Rows[0]["A19"].ToString();
                            A20_t.Text = dsinfo.ds.Tables[0].Rows[0]["A20"].ToString();
                            A21.Text = dsinfo.ds.Tables[0].Rows[0]["A21"].ToString();
                            A22.Text = dsinfo.ds.Tables[0].Rows[0]["A22"].ToString();
                            A23.Text = dsinfo.ds.Tables[0].Rows[0]["A23"].ToString();
                            A24.Text = dsinfo.ds.Tables[0].Rows[0]["A24"].ToString();
                            A25_t.Text = dsinfo.ds.Tables[0].Rows[0]["A25"].ToString();
                            A26.Text = dsinfo.ds.Tables[0].Rows[0]["A26"].ToString();
                            A27.Text = dsinfo.ds.Tables[0].Rows[0]["A27"].ToString();
                            A28.Text = dsinfo.ds.Tables[0].Rows[0]["A28"].ToString();
                            A29.Text = dsinfo.ds.Tables[0].Rows[0]["A29"].ToString();
                            A30.Text = dsinfo.ds.Tables[0].Rows[0]["A30"].ToString();
                            A31.Text = dsinfo.ds.Tables[0].Rows[0]["A31"].ToString();
                            A32.Text = dsinfo.ds.Tables[0].Rows[0]["A32"].ToString();
                            A33.Text = dsinfo.ds.Tables[0].Rows[0]["A33"].ToString();
                            A34.Text = dsinfo.ds.Tables[0].Rows[0]["A34"].ToString();
                            A35_t.Text = dsinfo.ds.Tables[0].Rows[0]["A35"].ToString();
                            A36.Text = dsinfo.ds.Tables[0].Rows[0]["A36"].ToString();
                            A37.Text = dsinfo.ds.Tables[0].Rows[0]["A37"].ToString();
                            A38.Text = dsinfo.ds.Tables[0].Rows[0]["A38"].ToString();
                            A39.Text = dsinfo.ds.Tables[0].Rows[0]["A39"].ToString();
                            A40.Text = dsinfo.ds.Tables[0].Rows[0]["A40"].ToString();
                            A41.Text = dsinfo.ds.Tables[0].Rows[0]["A41"].ToString();
                            A42.Text = dsinfo.ds.Tables[0].Rows[0]["A42"].ToString();
                            A43.Text = dsinfo.ds.Tables[0].Rows[0]["A43"].ToString();
                            A44.Text = dsinfo.ds.Tables[0].Rows[0]["A44"].ToString();
                            A45.Text = dsinfo.ds.Tables[0].Rows[0]["A45"].ToString();
                            A46.Text = dsinfo.ds.Tables[0].Rows[0]["A46"].ToString();
                            A47_t.Text = dsinfo.ds.Tables[0].Rows[0]["A47"].ToString();
                            A48.Text = dsinfo.ds.Tables[0].Rows[0]["A48"].ToString();
                            A49.Text = dsinfo.ds.Tables[0].Rows[0]["A49"].ToString();
                            A50.Text = dsinfo.ds.Tables[0].Rows[0]["A50"].ToString();
                            A51.Text = dsinfo.ds.Tables[0].Rows[0]["A51"].ToString();
                            A52_t.Text = dsinfo.ds.Tables[0].Rows[0]["A52"].ToString();
                            A53.Text = dsinfo.ds.Tables[0].Rows[0]["A53"].ToString();
                            A54_t.Text = dsinfo.ds.Tables[0].Rows[0]["A54"].ToString();
                            A55.Text = dsinfo.ds.Tables[0].Rows[0]["A55"].ToString();
                            A56.Text = dsinfo.ds.Tables[0].Rows[0]["A56"].ToString();
                            A57.Text = dsinfo.ds.Tables[0].Rows[0]["A57"].ToString();
                            #region 加载图片
                            // A name that is empty or only whitespace counts as no picture. For
                            // example, pic "p1.jpg" gives imgurl = UrlEncode(filemappath() +
                            // "rl\pic\s\p1.jpg"), so the backslashes reach /share/img.aspx
                            // percent-encoded.
                            string picname = dsinfo.ds.Tables[0].Rows[0]["pic"].ToString().Trim();
                            if (!string.IsNullOrWhiteSpace(picname))
                            {
                                img.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\pic\\s\\" + picname);
                            }
                            else
                            {
                                img.ImageUrl = "";
                            }
                            #endregion
                            // The helpers take A1.Text, the record's own A1 column, not the query
                            // value, and a failure returns only from that helper, so the next one
                            // still runs. Every alert uses the same type and empty key, and
                            // ClientScriptManager keeps only the first script registered under one
                            // key, so with several failures only the first message appears.
                            viewassess(A1.Text.Trim());//绑定考核
                            viewjianli(A1.Text.Trim());//绑定工作
                            viewqita(A1.Text.Trim());//绑定其他
                            viewcontract(A1.Text.Trim());//绑定合同
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 考核
        /// </summary>
        void viewassess(string strA1_)
        {
            // The DataSet is bound without a DataMember, so the grid shows its first table; on
            // error gvAssess stays unbound.
            dsinfo = rl_assessBLL.selectListA1(strA1_);//学习: 考核
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvAssess.DataSource = dsinfo.ds;
            gvAssess.DataBind();
        }

        /// <summary>
        /// 绑定工作
        /// </summary>
        void viewjianli(string strA1_)
        {
            // Same pattern as viewassess: one query by the A1 value, and on error an alert with
            // gvJianli left unbound.
            dsinfo = RL_WorkexperienceBLL.selectListA1(strA1_);//学习: 工作
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvJianli.DataSource = dsinfo.ds;
            gvJianli.DataBind();

        }

        /// <summary>
        /// 绑定其他
        /// </summary>
        void viewqita(string strA1_)
        {
            // The DetailsView shows one record at a time from the first table of this DataSet.
            dsinfo = rl_otherinfoBLL.selectListA1(strA1_);//学习: 其他
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            dvOtherinfo.DataSource = dsinfo.ds;
            dvOtherinfo.DataBind();
            dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);

        }

        /// <summary>
        ///绑定合同
        /// </summary>
        void viewcontract(string strA1_)
        {
            // This runs last, so after it dsinfo holds the contract data rather than the main
            // record.
            dsinfo = contractBLL.selectListA1(strA1_);//学习: 合同
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvcontract.DataSource = dsinfo.ds;
            gvcontract.DataBind();

        }
    }
}
