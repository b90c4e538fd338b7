/*
 * Runs a multi-step install wizard in which panels div_setup0 to div_setup3 are shown one at a
 * time by the link-button handlers. The database step tests the connection through LS_Install. If
 * the test fails, or no "crystring" entry exists, it collects server, database and login details,
 * encrypts the built connection string into the "lsstring" entry, optionally stores an encrypted
 * "crystring" entry, and asks the user to test again. The module step offers a checkbox only for
 * each component that LS_OA01 reports, and it preselects the modules whose marker table has no
 * rows. btStar_Click then creates the tables of each checked module in list order and stops at the
 * first failure, and btDel_Click removes the setup folders and redirects to the admin area.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using KH.BLL;
using KQ.BLL;
using CG.BLL;
using DC.BLL;
using RL.BLL;
using GZ.BLL;
using GARTATRO.BLL;
using WX.BLL;
using SB.BLL;
using SY.BLL;
using YS.BLL;

namespace Web.install
{
    public partial class _default : System.Web.UI.Page
    {
        /// <summary>
        /// Per-module installers: each has a create-tables call, and most also have a sample-data
        /// insert. btStar_Click picks the installer by the text of the checked item.
        /// </summary>
        LS_Install installBLL = new LS_Install();
        SB_Install sbinstallBLL = new SB_Install();
        WX_Install wxinstallBLL = new WX_Install();
        GZ_Install gzinstallBLL = new GZ_Install();
        /// <summary>
        /// Result holder reused by every BLL call on this page. A non-null strException means the
        /// call failed, and rowsnum is the row count returned by selectTable. Each call overwrites
        /// it, so it must be read right after the call it belongs to.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        KQ_Install kqinstallBLL = new KQ_Install();
        RL_Install rlinstallBLL = new RL_Install();
        KH_Install khinstallBLL = new KH_Install();
        DC_Install dcinstallBLL = new DC_Install();
        CG_Install cginstallBLL = new CG_Install();
        SY_Install syinstallBLL = new SY_Install();
        YS_Install ysinstallBLL = new YS_Install();
        LS_Public publicBLL = new LS_Public();
        LS_System systemBLL = new LS_System();
        password psd = new password();
        /// <summary>
        /// Page_Load has no postback check, so every request reloads the agreement text into xieyi
        /// and bolds the first step link.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            lbt_Setup0.Enabled = true;
            lbt_Setup0.Font.Bold = true;
            xieyi.InnerHtml = systemBLL.Xieyi();
        }

        /// <summary>
        /// Each step handler shows exactly one of the four panels and only changes the enabled and
        /// bold state of its own link.
        /// </summary>
        protected void lbt_Setup0_Click(object sender, EventArgs e)
        {
            div_setup0.Visible = true;
            div_setup1.Visible = false;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup0.Enabled = true;
            lbt_Setup0.Font.Bold = true;
        }

        protected void lbt_Setup1_Click(object sender, EventArgs e)
        {
            div_setup0.Visible = false;
            div_setup1.Visible = true;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup1.Enabled = true;
            lbt_Setup1.Font.Bold = true;
        }

        protected void lbt_Setup2_Click(object sender, EventArgs e)
        {
            div_setup0.Visible = false;
            div_setup1.Visible = false;
            div_setup2.Visible = true;
            // strtable gathers the names of modules whose marker table already holds rows.
            // headerLength records the length of the fixed prefix so the code can later tell
            // whether any name was appended.
            System.Text.StringBuilder strtable = new System.Text.StringBuilder();
            strtable.Append("数据库中已经存在的模块：");
            int headerLength = strtable.Length;
            // The list is cleared first because this handler runs again whenever the step is
            // revisited, and Items.Add would otherwise add duplicate entries.
            cbProject.Items.Clear();
            // A module gets a checkbox only if its code is in this array, and the order of the
            // list follows the order of the if-blocks below, not the order of the array.
            string[] Components = new LS_OA01().componentsBL();
            // Every block follows the same pattern: add the entry, count the rows of one table of
            // that module, and check the entry only when that table is empty. For example, if
            // ls_information has 3 rows, the management-center name is added to the warning text
            // and its box is left unchecked.
            if (Components.Contains("pub"))
            {
                cbProject.Items.Add("管理中心");
                trinfo = publicBLL.selectTable("ls_information");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("<span style =\" color:Red \">管理中心");
                    // The item is found by its display text, so this literal must match the Add
                    // call above and the case label in btStar_Click.
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("管理中心"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("管理中心"))].Selected = true;
            }
            if (Components.Contains("gz"))
            {
                cbProject.Items.Add("工资查询系统");
                trinfo = publicBLL.selectTable("gz_info");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、工资查询系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("工资查询系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("工资查询系统"))].Selected = true;
            }
            if (Components.Contains("sb"))
            {
                cbProject.Items.Add("设备借还系统");
                trinfo = publicBLL.selectTable("sb_system");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、设备借还系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("设备借还系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("设备借还系统"))].Selected = true;
            }
            if (Components.Contains("wx"))
            {
                cbProject.Items.Add("网络报修系统");
                trinfo = publicBLL.selectTable("wx_repair");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、网络报修系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("网络报修系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("网络报修系统"))].Selected = true;
            }
            if (Components.Contains("kq"))
            {
                cbProject.Items.Add("网络考勤系统");
                trinfo = publicBLL.selectTable("kq_project_b");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、网络考勤系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("网络考勤系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("网络考勤系统"))].Selected = true;
            }
            if (Components.Contains("rl"))
            {
                cbProject.Items.Add("人力资源管理系统");
                trinfo = publicBLL.selectTable("rl_archivaldata");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、人力资源管理系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("人力资源管理系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("人力资源管理系统"))].Selected = true;
            }
            if (Components.Contains("kh"))
            {
                cbProject.Items.Add("考核查询系统");
                trinfo = publicBLL.selectTable("kh_info");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、考核查询系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("考核查询系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("考核查询系统"))].Selected = true;
            }
            if (Components.Contains("dc"))
            {
                cbProject.Items.Add("问卷调查系统");
                trinfo = publicBLL.selectTable("dc_list");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、问卷调查系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("问卷调查系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("问卷调查系统"))].Selected = true;
            }
            if (Components.Contains("cg"))
            {
                cbProject.Items.Add("采购管理系统");
                trinfo = publicBLL.selectTable("cg_check");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、采购管理系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("采购管理系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("采购管理系统"))].Selected = true;
            }
            if (Components.Contains("sy"))
            {
                cbProject.Items.Add("授课管理系统");
                trinfo = publicBLL.selectTable("sy_plan");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、授课管理系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("授课管理系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("授课管理系统"))].Selected = true;
            }
            if (Components.Contains("ys"))
            {
                cbProject.Items.Add("印刷管理系统");
                trinfo = publicBLL.selectTable("ys_application");
                if (trinfo.rowsnum > 0)
                {
                    strtable.Append("、印刷管理系统");
                    cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("印刷管理系统"))].Selected = false;
                }
                else cbProject.Items[cbProject.Items.IndexOf(cbProject.Items.FindByText("印刷管理系统"))].Selected = true;
            }
            // The warning, including the note that installing clears existing data, appears only
            // when at least one module already has rows. Otherwise the label is blanked.
            if (strtable.Length > headerLength)
            {
                strtable.Append("<br /><br />选中的模块如已存在数据，安装后数据将会被清空。<br /><br />请选择要安装的模块：<br />");
                lbProject.Text = strtable.ToString();
            }
            else lbProject.Text = "";
            div_setup3.Visible = false;
            lbt_Setup2.Enabled = true;
            lbt_Setup2.Font.Bold = true;
        }

        /// <summary>
        /// Shows the final panel and enables and bolds both of the last two step links.
        /// </summary>
        protected void lbt_Setup3_Click(object sender, EventArgs e)
        {
            div_setup0.Visible = false;
            div_setup1.Visible = false;
            div_setup2.Visible = false;
            div_setup3.Visible = true;
            lbt_Setup3.Enabled = true;
            lbt_Setup3.Font.Bold = true;
            lbt_Setup4.Enabled = true;
            lbt_Setup4.Font.Bold = true;
        }

        /// <summary>
        /// Opens the database step and decides whether the connection form is needed. The form is
        /// shown when testConn reports an exception, or when the connection works but there is no
        /// non-empty "crystring" entry.
        /// </summary>
        protected void btStarSetSQL_Click(object sender, EventArgs e)
        {
            div_setup0.Visible = false;
            div_setup1.Visible = true;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup1.Enabled = true;
            lbt_Setup1.Font.Bold = true;

            trinfo = installBLL.testConn();
            if(trinfo.strException!=null)
            {
                // When a crystring value is already stored, only the encryption-password area is
                // hidden and a note says it is not needed. The connection form is still shown.
                if(System.Configuration.ConfigurationManager.ConnectionStrings["crystring"] != null && System.Configuration.ConfigurationManager.ConnectionStrings["crystring"].ConnectionString != "")
                {
                    lbpassdstring.Text = "系统中存在数据加密密码，无需设置。";
                    divpassstring.Visible = false;
                }
                tb_setSQL.Visible = true;
                btSetconfig.Visible = true;
                btSetconfig.Visible = true;
            }
            else
            {
                // The user can go straight to the next step through divNext1 only when the
                // connection works and crystring exists.
                if (System.Configuration.ConfigurationManager.ConnectionStrings["crystring"] != null && System.Configuration.ConfigurationManager.ConnectionStrings["crystring"].ConnectionString != "")
                {
                    lb_SetSQL.Text = "数据库连接成功。";
                    divNext1.Visible = true;
                }
                else
                {
                    tb_setSQL.Visible = true;
                    btSetconfig.Visible = true;
                    btSetconfig.Visible = true;
                }
            }
        }

        /// <summary>
        /// Tests the connection again after the config has been written. Success hides the form and
        /// shows the next-step link. Failure shows the write button again so the details can be
        /// re-entered.
        /// </summary>
        protected void btconnSQL_Click(object sender, EventArgs e)
        {
            trinfo = installBLL.testConn();
            if (trinfo.strException == null)
            {
                lb_SetSQL.Text = "数据库连接成功。";
                divNext1.Visible = true;
                tb_setSQL.Visible = false;
                btconnSQL.Visible = false;
            }
            else
            {
                btSetconfig.Visible = true;
                btconnSQL.Visible = false;
                lb_SetSQL.Text = "数据库信息填写有误，请重填。";
            }

        }

        protected void btSetconfig_Click(object sender, EventArgs e)
        {
            // Builds a SQL Server connection string from the four text boxes, each trimmed, and
            // passes it through Encryplsstring before saving it under the name "lsstring". For
            // example, server "db1" and database "oa" give "Data Source =db1 ;Initial Catalog =oa
            // ; ..." before encryption.
            string s = publicBLL.Encryplsstring("Data Source =" + tbdizhi.Text.Trim() + " ;Initial Catalog =" + tbshujuming.Text.Trim() + " ; Persist Security Info = True ; user ID = " + tbuserid.Text.Trim() + " ; Password = " + tbpd.Text.Trim());
            string d = "lsstring";
            ConfigurationOperator m = new ConfigurationOperator();
            m.SetConnectionString(d, s);
            m.Save();

            // crystring is written only if it does not exist yet and a value was typed. An
            // existing value is never overwritten here, and an empty box leaves the entry absent.
            if (System.Configuration.ConfigurationManager.ConnectionStrings["crystring"] == null || System.Configuration.ConfigurationManager.ConnectionStrings["crystring"].ConnectionString == "")
            {
                if (tbPassString.Text.Trim() != "")
                {
                    string str1 = publicBLL.Encryppassting(tbPassString.Text.Trim());
                    string d1 = "crystring";
                    ConfigurationOperator m1 = new ConfigurationOperator();
                    m1.SetConnectionString(d1, str1);
                    m1.Save();
                }
            }
            // Writing the config does not test it. The user must press btconnSQL, which runs
            // btconnSQL_Click.
            lb_SetSQL.Text = "写入配置文件完成，请连接数据库。";
            btSetconfig.Visible = false;
            btconnSQL.Visible = true;
            tb_setSQL.Visible = false;
        }

        /// <summary>
        /// Installs every checked module in list order and writes a success or failure line for
        /// each into tbcreattable.
        /// </summary>
        protected void btStar_Click(object sender, EventArgs e)
        {
            // If ls_information is empty and the item at index 0 is unchecked, that item is
            // checked again and a browser alert says the module is mandatory. The
            // management-center entry is the one expected at index 0, because its block is the
            // first to add an item.
            trinfo = publicBLL.selectTable("ls_information");
            if(trinfo.rowsnum==0 && cbProject.Items[0].Selected==false)
            {
                cbProject.Items[0].Selected = true;
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据库中不存在管理中心模块，此模块必选。')</script>");
            }
            // The admin credential string is computed once, before the loop, from a fixed MD5 hash
            // passed through psd.strPassword_m. Only createTabel_LS receives it.
            string mimaString = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile("admin888", "MD5");
            string str = psd.strPassword_m("admin", mimaString);
            // c counts failed modules, and strtable collects the result lines that are shown.
            Int32 c = 0;
            System.Text.StringBuilder strtable = new System.Text.StringBuilder();
            for (Int32 i = 0; i < cbProject.Items.Count; i++)
            {
                if (cbProject.Items[i].Selected == true)
                {
                    string str1 = cbProject.Items[i].Text;
                    // The case labels must equal the texts added in lbt_Setup2_Click. A text with
                    // no matching case leaves trinfo holding its previous result, which is then
                    // reported for this item.
                    switch (str1)
                    {
                        case"管理中心":
                            trinfo= installBLL.createTabel_LS(str);
                            // Sample data is inserted only when table creation succeeded and
                            // cbExample is ticked. The insert's result replaces trinfo, so a
                            // failed insert also marks the module as failed.
                            if (trinfo.strException == null && cbExample.Checked==true)
                            {
                                string mimaString1 = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile("123456", "MD5");
                                // Two sample accounts share one hashed password and differ only in
                                // the first argument passed to psd.strPassword.
                                string str4 = psd.strPassword("123", mimaString1);
                                string str5 = psd.strPassword("999", mimaString1);
                                trinfo = installBLL.insexample(str4, str5);
                            }///管理员
                            break;
                        case "工资查询系统":
                            trinfo= gzinstallBLL.createTable_GZ();
                            if (trinfo.strException == null && cbExample.Checked == true)
                            {
                                trinfo = gzinstallBLL.insexample();
                            }///工资
                            break;
                        case"设备借还系统":
                            trinfo = sbinstallBLL.createTable_SB();
                            if (trinfo.strException == null && cbExample.Checked == true)
                            {
                                trinfo = sbinstallBLL.insexample();
                            }///设备借还
                            break;
                        case "网络报修系统":
                            trinfo= wxinstallBLL.createTable_WX();
                            if (trinfo.strException == null && cbExample.Checked == true)
                            {
                                trinfo = wxinstallBLL.insexample();
                            }///网络报修
                            break;
                        // The attendance, procurement, printing and teaching modules have no
                        // sample-data step.
                        case "网络考勤系统":
                            trinfo= kqinstallBLL.createTable_KQ();///网络考勤
                            break;
                        case "人力资源管理系统":
                            trinfo = rlinstallBLL.createTable_rl();///人力资源
                            if(trinfo.strException==null&&cbExample.Checked==true)
                            {
                                trinfo = rlinstallBLL.insexample();
                            }
                            break;
                        case "考核查询系统":
                            trinfo = khinstallBLL.createTable_KH();///考核查询
                            if(trinfo.strException==null&&cbExample.Checked==true)
                            {
                                trinfo = khinstallBLL.insexample();
                            }
                            break;
                        case "问卷调查系统":
                            trinfo = dcinstallBLL.createTable_DC();///问卷调查
                            if(trinfo.strException==null&&cbExample.Checked==true)
                            {
                                trinfo = dcinstallBLL.insexample();
                            }
                            break;
                        case "采购管理系统":
                            trinfo = cginstallBLL.createTable_CG();
                            break;
                        case "印刷管理系统":
                            trinfo = ysinstallBLL.createTable_YS();
                            break;
                        case "授课管理系统":
                            trinfo = syinstallBLL.createTable_SY();
                            break;
                    }
                    strtable.Append(cbProject.Items[i].Text + "安装");
                    // On the first failure, the text gathered so far is shown and the handler
                    // returns. Later checked modules are not attempted, and btNext2 stays hidden.
                    if (trinfo.strException != null)
                    {
                        c++;
                        strtable.Append("失败；</br>");
                        strtable.Append("<br />请检查确认数据库正常后重试。");
                        tbcreattable.InnerHtml = strtable.ToString();
                        return;
                    }
                    else
                    {
                        strtable.Append("成功；</br>");
                    }
                }
            }
            // An empty strtable means no box was checked, so no table was created.
            if (strtable.Length==0)
            {
                strtable.Append("没有进行任何安装，原系统正常使用。");
            }
            else
            {
                strtable.Append("<br />后台管理用户名：admin 密码：admin888 为了系统安全，请进入管理后台后立即修改密码。");
            }
            tbcreattable.InnerHtml = strtable.ToString();
            // Only a run with no failures shows the next-step button and hides the install panel.
            if (c == 0)
            {
                btNext2.Visible = true;
                anzhuang.Visible = false;
            }
        }

        /// <summary>
        /// Recursively deletes the install, installup and managerset folders under the site root if
        /// they exist, then redirects to /admin/default.aspx. Response.Redirect ends the response,
        /// so the panel changes made just before it are not rendered.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            
            if (System.IO.Directory.Exists(Server.MapPath("//install")))
            {
                System.IO.Directory.Delete(Server.MapPath("//install"), true);
            }
            if (System.IO.Directory.Exists(Server.MapPath("//installup")))
            {
                System.IO.Directory.Delete(Server.MapPath("//installup"), true);
            }
            if (System.IO.Directory.Exists(Server.MapPath("//managerset")))
            {
                System.IO.Directory.Delete(Server.MapPath("//managerset"), true);
            }
            div_setup0.Visible = false;
            div_setup1.Visible = false;
            div_setup2.Visible = false;
            div_setup3.Visible = true;
            lbt_Setup3.Enabled = true;
            lbt_Setup3.Font.Bold = true;
            lbt_Setup4.Enabled = true;
            lbt_Setup4.Font.Bold = true;
            Response.Redirect("/admin/default.aspx");
        }
    }
}
