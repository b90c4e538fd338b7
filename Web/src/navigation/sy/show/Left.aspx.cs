/*
 * Builds the experiment-area user menu on the first request. Row counts from SYLab for types 实验
 * and 专业 decide m_shiyan and m_zhuangyu. Course-grade rows of types 常规 and 社团 in the semester from
 * GetSemesterName("是") decide m and m_st. Session["OA_projectA"] then picks between the back link
 * and u102/ul03, with ul03 also needing the 教务 permission.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using SY.BLL;

namespace Web.navigation.sy.show
{
    public partial class Left : Page
    {
        GARTATRO.Model.Mg mg = new Mg();
        readonly SY.BLL.SYLab sy_labBLL = new SYLab();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SYCoursegrade();
        readonly SY.BLL.SYSemester sy_semesterBLL = new SYSemester();

        readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument redirect ends the request, so the cast below never sees a
                    // null session entry.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                //加载出一个可以用的一个学期
                string semestername = sy_semesterBLL.GetSemesterName("是");

                // Each item starts hidden and is shown only for a count above zero. For example,
                // RowsLab returning 0 for 实验 keeps m_shiyan hidden.
                m_shiyan.Visible = false;
                m_zhuangyu.Visible = false;

                if (sy_labBLL.RowsLab(mg.MgId, "实验") > 0)
                {
                    m_shiyan.Visible = true;
                }

                if (sy_labBLL.RowsLab(mg.MgId, "专业") > 0)
                {
                    m_zhuangyu.Visible = true;
                }

                // m and m_st are reset before the semester test, so they stay hidden when there is
                // no semester.
                this.m.Visible = false;
                m_st.Visible = false;
                // A null, empty or whitespace-only semester name skips both grade queries.
                if (string.IsNullOrWhiteSpace(semestername) == false)
                {
                    if (sy_coursegradeBLL.Rows(semestername, mg.MgId, "常规") > 0)
                    {
                        this.m.Visible = true;
                    }

                    if (sy_coursegradeBLL.Rows(semestername, mg.MgId, "社团") > 0)
                    {
                        m_st.Visible = true;
                    }
                }


                // back is hidden up front, but u102 and ul03 are only changed when OA_projectA is
                // set.
                back.Visible = false;
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;
                        // ul03 needs both a value other than 数据管理系统 and the 教务 permission.
                        if (lsPBLL.ExistStaff(mg.MgId, "教务"))
                        {
                            ul03.Visible = true;

                        }
                    }
                }
            }
        }
        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();
            // The session is cleared before the client script moves the parent window to
            // /Default.aspx.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
