/*
 * Shows the signed-in staff member's other information read-only and lets them submit a change
 * request for one project picked from ddlList, with the new content in tbJiben1. BtTijiaoClick
 * passes the selected item's text and value to SaveInfo. SaveInfo records the request through
 * rl_achivaldataBLL with the 未审核 status unless a pending request for the same project already
 * exists. It reports the outcome in a three-slot string array, which BtTijiaoClick turns into a
 * single alert. Session["mg"] supplies the staff id, name and department, and a missing value
 * redirects to /Default.aspx.
 */
using System;


using System.Security.Cryptography;
using System.Data;

using System.Net.Sockets;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Web.rl.show
{
    public class EditQita : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected DetailsView dvOtherinfo;
        protected DropDownList ddlList;
        protected TextBox tbJiben1;
        protected Button btTijiao;

        readonly RL.BLL.RLProjectB projectB = new RL.BLL.RLProjectB();
        readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        readonly RL.BLL.RLAchivalData rl_achivaldataBLL = new RL.BLL.RLAchivalData();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                ViewQita();
            }
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        /// <param name="projet"></param>
        /// <param name="projetid"></param>
        /// <param name="newcontent"></param>
        private string[] SaveInfo(string projet,string projetid,string newcontent)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Slot 0 gets the project text after a new insert, slot 1 gets it when a pending
            // request already exists, and slot 2 gets err on an error. Each return fills just one
            // slot.
            string[] returnmsg = new string[3] { "", "", "" };
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //判断数据库是否存在，否则写库
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataStaff(mg.MgId, "未审核", projetid);
            if (dsinfo.StrException != null)
            {
                returnmsg[2] = "err";
                return returnmsg;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                returnmsg[1] = projet;
                return returnmsg;
            }
            //原始表记录存入
            
            trinfo = rl_achivaldataBLL.InsEditArchivalData(mg.MgId, mg.MgName, mg.MgdDep, projet, projetid, newcontent, "", "", "未审核");

            if (trinfo.StrException != null)
            {
                returnmsg[2] = "err";
                return returnmsg;
            }
            returnmsg[0] = projet;
            return returnmsg;
        }

        /// <summary>
        /// 显示其他信息
        /// </summary>
        private void ViewQita()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = rl_otherinfoBLL.SelectListA1(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dvOtherinfo.DataSource = dsinfo.Ds;
            dvOtherinfo.DataBind();
            dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);

            dsinfo = projectB.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlList.DataSource = dsinfo.Ds;
            // The value, columnname, reaches SaveInfo as projetid; the text, project, is what the
            // alerts show.
            ddlList.DataValueField = "columnname";
            ddlList.DataTextField = "project";
            ddlList.DataBind();
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // Any text in slot 2 means an error, which is reported only with a generic alert.
            string[] resultmsg = SaveInfo(ddlList.SelectedItem.Text, ddlList.SelectedItem.Value, tbJiben1.Text.Trim());
            if (!String.IsNullOrWhiteSpace(resultmsg[2]))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改异常')</script>");
                return;
            }
            string msg = "";
            string remsg = "";
            // Example: a first submission returns {Name, "", ""} and the alert shows the success
            // text with Name. Resubmitting the same project returns {"", Name, ""} and shows the
            // duplicate text instead.
            if (!String.IsNullOrWhiteSpace(resultmsg[0]))
            {
                msg = "成功提交修改的项目有" + resultmsg[0];
            }
            else if (!String.IsNullOrWhiteSpace(resultmsg[1]))
            {
                remsg = "重复提交的项目有" + resultmsg[1];
            }
            if (!String.IsNullOrWhiteSpace(msg + remsg))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + msg + remsg + "，详情请查看修改记录')</script>");
                return;
            }
            else
            {
                // Reached only when there was no error and the filled slot is blank, which happens
                // when the selected item's text is blank or white space.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未作任何修改')</script>");
                return;
            }
        }
    }
}
