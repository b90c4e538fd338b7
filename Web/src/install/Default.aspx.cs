/*
 * Runs a multi-step installation wizard in one page: the agreement, database connection setup,
 * module selection with table creation, and removal of the setup folders. Each step-navigation
 * handler shows one of four panel divs, hides the rest, and enables and bolds its own step link.
 * Connection details are encrypted and written to the configuration under "lsstring", and
 * optionally "crystring", and are then checked with installBLL.TestConn. The module checklist is
 * built from component keys, and BtStarClick creates tables for each checked module in list order,
 * stopping at the first failure. Each BLL call reports back through the shared trinfo field, where
 * a non-null StrException marks failure.
 */
using System;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.install
{
    public class Default : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected LinkButton lbt_Setup0;
        protected LinkButton lbt_Setup1;
        protected LinkButton lbt_Setup2;
        protected LinkButton lbt_Setup3;
        protected LinkButton lbt_Setup4;
        /// <summary>
        /// div_setup0 to div_setup3 are the wizard panels; every step-navigation handler sets all
        /// four Visible flags so only the current step's panel shows.
        /// </summary>
        protected HtmlGenericControl div_setup0;
        protected HtmlTableCell xieyi;
        protected Button btStarSetSQL;
        protected HtmlGenericControl div_setup1;
        protected Label lb_SetSQL;
        protected HtmlTable tb_setSQL;
        protected TextBox tbdizhi;
        protected TextBox tbshujuming;
        protected TextBox tbuserid;
        protected TextBox tbpd;
        protected HtmlGenericControl divpassstring;
        protected TextBox tbPassString;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected Label lbpassdstring;
        protected Button btSetconfig;
        protected Button btconnSQL;
        protected HtmlGenericControl divNext1;
        protected Button btNext1;
        protected Button Button1;
        protected HtmlGenericControl div_setup2;
        protected HtmlGenericControl anzhuang;
        protected Label lbProject;
        protected CheckBoxList cbProject;
        protected CheckBox cbExample;
        protected Label lbStaffPsd;
        protected Button btSetproject;
        protected HtmlTableCell tbcreattable;
        protected Button btNext2;
        protected HtmlGenericControl div_setup3;
        protected Button btDel;

        readonly CMSClass CMSClass = new CMSClass();
        /// <summary>
        /// One installer object per module; BtStarClick picks one by the checked item's display
        /// text and calls its CreateTable method, then optionally its InsExample method.
        /// </summary>
        readonly GARTATRO.BLL.LSInstall installBLL = new GARTATRO.BLL.LSInstall();
        readonly SB.BLL.SBInstall sbinstallBLL = new SB.BLL.SBInstall();
        readonly WX.BLL.WXInstall wxinstallBLL = new WX.BLL.WXInstall();
        readonly GZ.BLL.GZInstall gzinstallBLL = new GZ.BLL.GZInstall();
        readonly KQ.BLL.KQInstall kqinstallBLL = new KQ.BLL.KQInstall();
        readonly RL.BLL.RLInstall rlinstallBLL = new RL.BLL.RLInstall();
        readonly KH.BLL.KHInstall khinstallBLL = new KH.BLL.KHInstall();
        readonly global::DC.BLL.DCInstall dcinstallBLL = new global::DC.BLL.DCInstall();
        readonly CG.BLL.CGInstall cginstallBLL = new CG.BLL.CGInstall();
        readonly SY.BLL.SYInstall syinstallBLL = new SY.BLL.SYInstall();
        readonly YS.BLL.YSInstall ysinstallBLL = new YS.BLL.YSInstall();
        readonly ZB.BLL.ZBInstall ZBInstallBLL = new ZB.BLL.ZBInstall();
        readonly CMS.BLL.CMSInstall CMSInstallBLL = new CMS.BLL.CMSInstall();
        readonly DEV.BLL.DEVInstall DEVInstallBLL = new DEV.BLL.DEVInstall();
        readonly GARTATRO.BLL.LSPublic publicBLL = new GARTATRO.BLL.LSPublic();
        readonly GARTATRO.BLL.LSSystem systemBLL = new GARTATRO.BLL.LSSystem();
        /// <summary>
        /// Holds the result of the most recent BLL call in the current request; each handler
        /// reassigns it and tests StrException, where null means success.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Derives the stored admin password and the sample-account passwords from the MD5 hash of
        /// the generated password.
        /// </summary>
        readonly Password psd = new Password();

        /// <summary>
        /// Runs on every request, postbacks included, so the agreement HTML and the generated admin
        /// password label are refreshed before any click handler reads them.
        /// </summary>
        [Obsolete]
        protected void Page_Load(object sender, EventArgs e)
        {
            lbt_Setup0.Enabled = true;
            lbt_Setup0.Font.Bold = true;
            xieyi.InnerHtml = systemBLL.Xieyi();
            // The admin password is "L@" followed by the current date as eight digits (yyyyMMdd),
            // formatted with mg.Cu(); BtStarClick hashes this same label text, so the value shown
            // is the value installed.
            lbStaffPsd.Text = "L@" + DateTime.Now.ToString("yyyyMMdd", mg.Cu());
        }
        /// <summary>
        /// 退出安装协议
        /// </summary>
        protected void LbtSetup0Click(object sender, EventArgs e)
        {
            // Returns to the agreement panel.
            div_setup0.Visible = true;
            div_setup1.Visible = false;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup0.Enabled = true;
            lbt_Setup0.Font.Bold = true;
        }
        /// <summary>
        /// 第2步
        /// </summary>
        protected void LbtSetup1Click(object sender, EventArgs e)
        {
            // Shows the database connection panel without testing the connection;
            // BtStarSetSQLClick does the test.
            div_setup0.Visible = false;
            div_setup1.Visible = true;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup1.Enabled = true;
            lbt_Setup1.Font.Bold = true;
        }

        /// <summary>
        /// Rebuilds the module checklist and an HTML notice naming modules that already have data.
        /// </summary>
        protected void LbtSetup2Click(object sender, EventArgs e)
        {
            div_setup0.Visible = false;
            div_setup1.Visible = false;
            div_setup2.Visible = true;

            StringBuilder sb = new StringBuilder();
            sb.Append("数据库中已经存在的模块：");

            // Cleared first so repeated visits do not duplicate entries.
            cbProject.Items.Clear();
            // Component keys available for installation; each block below handles one key and adds
            // one checklist item, in a fixed order starting with "pub".
            string[] str = new GARTATRO.BLL.LSOA01().ComponentsBL();

            // Example: keys {"pub","gz"}, with ls_information present and gz_info absent, give an
            // unchecked 管理中心 item named in the notice and a pre-checked 工资查询系统 item.
            if (str.Contains("pub"))
            {
                this.cbProject.Items.Add("管理中心");
                // A true result from Tables means the module's marker table exists, so the module
                // is listed as existing and left unchecked; a missing table pre-checks the item.
                if (publicBLL.Tables("ls_information"))
                {
                    sb.Append("<span style =\" color:Red \">管理中心");
                    // FindByText and IndexOf resolve to the item added just above, since each
                    // display text is added only once.
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("管理中心"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("管理中心"))].Selected = true;
                }
            }

            if (str.Contains("gz"))
            {
                this.cbProject.Items.Add("工资查询系统");
                if (publicBLL.Tables("gz_info"))
                {
                    sb.Append("、工资查询系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("工资查询系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("工资查询系统"))].Selected = true;
                }
            }
            if (str.Contains("sb"))
            {
                this.cbProject.Items.Add("设备借还系统");
                if (publicBLL.Tables("sb_system"))
                {
                    sb.Append("、设备借还系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("设备借还系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("设备借还系统"))].Selected = true;
                }
            }
            if (str.Contains("wx"))
            {
                this.cbProject.Items.Add("网络报修系统");
                if (publicBLL.Tables("wx_repair"))
                {
                    sb.Append("、网络报修系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("网络报修系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("网络报修系统"))].Selected = true;
                }
            }
            if (str.Contains("kq"))
            {
                this.cbProject.Items.Add("网络考勤系统");
                if (publicBLL.Tables("kq_project_b"))
                {
                    sb.Append("、网络考勤系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("网络考勤系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("网络考勤系统"))].Selected = true;
                }
            }
            if (str.Contains("rl"))
            {
                this.cbProject.Items.Add("人力资源管理系统");
                if (publicBLL.Tables("rl_archivaldata"))
                {
                    sb.Append("、人力资源管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("人力资源管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("人力资源管理系统"))].Selected = true;
                }
            }

            if (str.Contains("kh"))
            {
                this.cbProject.Items.Add("考核查询系统");
                if (publicBLL.Tables("kh_info"))
                {
                    sb.Append("、考核查询系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("考核查询系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("考核查询系统"))].Selected = true;
                }
            }

            if (str.Contains("dc"))
            {
                this.cbProject.Items.Add("问卷调查系统");
                if (publicBLL.Tables("dc_list"))
                {
                    sb.Append("、问卷调查系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("问卷调查系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("问卷调查系统"))].Selected = true;
                }
            }
            if (str.Contains("cg"))
            {
                this.cbProject.Items.Add("采购管理系统");
                if (publicBLL.Tables("cg_check"))
                {
                    sb.Append("、采购管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("采购管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("采购管理系统"))].Selected = true;
                }
            }
            if (str.Contains("zb"))
            {
                this.cbProject.Items.Add("资金指标管理系统");
                if (publicBLL.Tables("zb_quota"))
                {
                    sb.Append("、资金指标管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("资金指标管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("资金指标管理系统"))].Selected = true;
                }
            }
            if (str.Contains("sy"))
            {
                this.cbProject.Items.Add("授课管理系统");
                if (publicBLL.Tables("sy_plan"))
                {
                    sb.Append("、授课管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("授课管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("授课管理系统"))].Selected = true;
                }
            }
            if (str.Contains("ys"))
            {
                this.cbProject.Items.Add("印刷管理系统");
                if (publicBLL.Tables("ys_application"))
                {
                    sb.Append("、印刷管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("印刷管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("印刷管理系统"))].Selected = true;
                }
            }
            if (str.Contains("cms"))
            {
                this.cbProject.Items.Add("CMS管理系统");
                if (publicBLL.Tables("cms_channel"))
                {
                    sb.Append("、CMS管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("CMS管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("CMS管理系统"))].Selected = true;
                }
            }
            if (str.Contains("dev"))
            {
                this.cbProject.Items.Add("DEV管理系统");
                if (publicBLL.Tables("dev_class"))
                {
                    sb.Append("、DEV管理系统");
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("DEV管理系统"))].Selected = false;
                }
                else
                {
                    this.cbProject.Items[this.cbProject.Items.IndexOf(this.cbProject.Items.FindByText("DEV管理系统"))].Selected = true;
                }
            }


            if (sb.Length > 9)
            {
                // Appends the warning that installing a selected module clears its existing data.
                sb.Append("<br /><br />选中的模块如已存在数据，安装后数据将会被清空。<br /><br />请选择要安装的模块：<br />");
                lbProject.Text = sb.ToString();
            }
            else
            {
                lbProject.Text = "";
            }
            // Hides the final panel in case it was shown before.
            div_setup3.Visible = false;
            lbt_Setup2.Enabled = true;
            lbt_Setup2.Font.Bold = true;
        }

        /// <summary>
        /// 开始安装
        /// </summary>
        protected void LbSetup3Click(object sender, EventArgs e)
        {
            // Shows the completion panel, which holds the button that removes the setup folders.
            div_setup0.Visible = false;
            div_setup1.Visible = false;
            div_setup2.Visible = false;
            div_setup3.Visible = true;
            lbt_Setup3.Enabled = true;
            lbt_Setup3.Font.Bold = true;
            // Enables and bolds the last step link together with step 3.
            lbt_Setup4.Enabled = true;
            lbt_Setup4.Font.Bold = true;
        }
        /// <summary>
        /// 连接数据库设置
        /// </summary>
        protected void BtStarSetSQLClick(object sender, EventArgs e)
        {
            // Shows the connection panel, then decides from a live connection test whether the
            // config form is needed.
            div_setup0.Visible = false;
            div_setup1.Visible = true;
            div_setup2.Visible = false;
            div_setup3.Visible = false;
            lbt_Setup1.Enabled = true;
            lbt_Setup1.Font.Bold = true;

            //测试数据库连接
            trinfo = installBLL.TestConn();
            // The connection failed, so the form is shown; the encryption-password entry is hidden
            // when a "crystring" value is already configured.
            if (trinfo.StrException != null)
            {
                if (!string.IsNullOrWhiteSpace(ConfigurationManager.ConnectionStrings["crystring"].ConnectionString))
                {
                    lbpassdstring.Text = "系统中存在数据加密密码，无需设置。";
                    divpassstring.Visible = false;
                }
                tb_setSQL.Visible = true;
                btSetconfig.Visible = true;
                btSetconfig.Visible = true;
            }
            else if (!string.IsNullOrWhiteSpace(ConfigurationManager.ConnectionStrings["crystring"].ConnectionString))
            {
                lb_SetSQL.Text = "数据库连接成功。";
                divNext1.Visible = true;
            }
            else
            {
                // The connection works but no encryption password is configured, so the form is
                // shown so one can be entered.
                tb_setSQL.Visible = true;
                btSetconfig.Visible = true;
                btSetconfig.Visible = true;
            }
        }
        /// <summary>
        /// 连接数据库
        /// </summary>
        protected void BtConnSQLClick(object sender, EventArgs e)
        {
            // Tests again after BtSetConfigClick has written the configuration; on failure it
            // shows the config button again so the details can be re-entered.
            trinfo = installBLL.TestConn();
            if (trinfo.StrException != null)
            {
                btSetconfig.Visible = true;
                btconnSQL.Visible = false;
                lb_SetSQL.Text = "数据库信息填写有误，请重填。";
            }
            else
            {
                // On success it hides the form and connect button and shows the next-step area.
                lb_SetSQL.Text = "数据库连接成功。";
                divNext1.Visible = true;
                tb_setSQL.Visible = false;
                btconnSQL.Visible = false;
            }
        }

        /// <summary>
        /// 设置config
        /// </summary>
        protected void BtSetConfigClick(object sender, EventArgs e)
        {
            // Builds a SQL Server connection string from the four trimmed text boxes and encrypts
            // it with EncryptLsString before storing it.
            string dataSource = publicBLL.EncryptLsString("Data Source =" + tbdizhi.Text.Trim() +
    " ;Initial Catalog =" + tbshujuming.Text.Trim() + " ; Persist Security Info = True ; user ID = " +
    tbuserid.Text.Trim() + " ; Password = " + tbpd.Text.Trim());
            String strConnectionStringKey = "lsstring";
            ConfigurationOperator operat = new ConfigurationOperator();
            // Replaces the "lsstring" entry and saves the configuration.
            operat.SetConnectionString(strConnectionStringKey, dataSource);
            operat.Save();
            // An encryption password is written only when none is configured and one was typed; an
            // existing "crystring" is never replaced here.
            if (string.IsNullOrWhiteSpace(ConfigurationManager.ConnectionStrings["crystring"].ConnectionString) && !string.IsNullOrWhiteSpace(tbPassString.Text))
            {
                string passString = publicBLL.EncryptPassString(tbPassString.Text.Trim());
                String crystringKey = "crystring";
                ConfigurationOperator operatcry = new ConfigurationOperator();
                operatcry.SetConnectionString(crystringKey, passString);
                operatcry.Save();
            }
            // Hides the form and shows the connect button; the user's next step is BtConnSQLClick.
            lb_SetSQL.Text = "写入配置文件完成，请连接数据库。";
            btSetconfig.Visible = false;
            btconnSQL.Visible = true;
            tb_setSQL.Visible = false;
        }

        /// <summary>
        /// 正式开始安装
        /// </summary>
        [Obsolete]
        protected void BtStarClick(object sender, EventArgs e)
        {
            // When the management center tables are missing, its item is forced on. Items[0] is
            // that item when "pub" is among the components, because LbtSetup2Click adds it first.
            // After the alert, installation still continues.
            if (!publicBLL.Tables("ls_information") && !cbProject.Items[0].Selected)
            {
                cbProject.Items[0].Selected = true;
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('数据库中不存在管理中心模块，此模块必选。')</script>");
            }

            // MD5 of the generated password from lbStaffPsd, returned as a hex string.
            string passMD5 = FormsAuthentication.HashPasswordForStoringInConfigFile(lbStaffPsd.Text, "MD5");
            // Stops before any table is created if the hash is shorter than 32 characters.
            if (passMD5.Length < 32)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('密码设置异常。')</script>");
                return;
            }
            // The admin account password passed to CreateTableLS is derived from the user name
            // "admin" and the hash.
            string lsPass = psd.PasswordM("admin", passMD5);
            int insError = 0;
            // Set only when the management center tables are created, and used to decide whether
            // the admin credentials line is printed.
            bool pubInsok = false;
            StringBuilder sb = new StringBuilder();
            // Installs checked items in checklist order. That puts the management center, when
            // present, before every other module.
            for (int i = 0; i < cbProject.Items.Count; i++)
            {
                if (cbProject.Items[i].Selected)
                {
                    // Cases match the exact display texts added in LbtSetup2Click; an item whose
                    // text matches no case installs nothing and is reported as succeeding with the
                    // previous trinfo.
                    switch (cbProject.Items[i].Text)
                    {
                        case "管理中心":
                            trinfo = installBLL.CreateTableLS(lsPass);
                            if (trinfo.StrException == null)
                            {
                                pubInsok = true;
                                if (cbExample.Checked)
                                {
                                    // Sample accounts get passwords derived from "123" and "999"
                                    // combined with the same hash.
                                    string passMD52 = FormsAuthentication.HashPasswordForStoringInConfigFile(lbStaffPsd.Text, "MD5");
                                    string pass123 = psd.Psd("123", passMD52);
                                    string pass999 = psd.Psd("999", passMD52);
                                    // trinfo is overwritten here, so a failed sample insert is
                                    // reported as a failure of the whole module.
                                    trinfo = installBLL.InsExample(pass123, pass999);
                                }
                            }
                            break;
                        case "工资查询系统":
                            trinfo = gzinstallBLL.CreateTableGZ();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = gzinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "设备借还系统":
                            trinfo = sbinstallBLL.CreateTableSB();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = sbinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "网络报修系统":
                            trinfo = wxinstallBLL.CreateTableWX();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = wxinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "网络考勤系统":
                            // This module and the purchasing, printing, fund-quota, DEV and
                            // teaching modules have no sample-data step.
                            trinfo = kqinstallBLL.CreateTableKQ();
                            break;
                        case "人力资源管理系统":
                            trinfo = rlinstallBLL.CreateTableRl();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = rlinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "考核查询系统":
                            trinfo = khinstallBLL.CreateTableKH();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = khinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "问卷调查系统":
                            trinfo = dcinstallBLL.CreateTableDC();
                            if (trinfo.StrException == null)
                            {
                                if (cbExample.Checked)
                                {
                                    trinfo = dcinstallBLL.InsExample();
                                }
                            }
                            break;
                        case "采购管理系统":
                            trinfo = cginstallBLL.CreateTableCG();
                            break;
                        case "印刷管理系统":
                            trinfo = ysinstallBLL.CreateTableYS();
                            break;
                        case "资金指标管理系统":
                            trinfo = ZBInstallBLL.CreateTableZB();
                            break;
                        case "DEV管理系统":
                            trinfo = DEVInstallBLL.CreateTableDEV();
                            break;
                        case "授课管理系统":
                            trinfo = syinstallBLL.CreateTableSY();
                            break;
                        case "CMS管理系统":
                            trinfo = CMSInstallBLL.CreateTableCMS();
                            if (trinfo.StrException == null)
                            {
                                // After the CMS tables are created, three files are saved through
                                // CMSClass.SaveFile, each with an empty third argument.
                                CMSClass.SaveFile("index", "index", string.Empty);
                                CMSClass.SaveFile("channel", "channel", string.Empty);
                                CMSClass.SaveFile("content", "content", string.Empty);
                            }
                            break;
                    }
                    // Each installed module adds a line to the report; the first failure writes
                    // the report and returns, leaving btNext2 hidden and the install panel visible
                    // so the user can retry.
                    sb.Append(cbProject.Items[i].Text + "安装");
                    if (trinfo.StrException != null)
                    {
                        sb.Append("失败；</br>");
                        sb.Append("<br />请检查确认数据库正常后重试。");
                        tbcreattable.InnerHtml = sb.ToString();
                        return;
                    }

                    sb.Append("成功；</br>");
                }
            }
            // The admin user name and the plain generated password are shown only when the
            // management center was installed in this run.
            if (pubInsok)
            {
                sb.Append("<br />后台管理用户名：admin 密码：" + lbStaffPsd.Text + " 为了系统安全，请进入管理后台后立即修改密码。");
            }
            // An empty report means no item was checked, so the existing system is reported as
            // unchanged.
            if (sb.Length == 0)
            {
                sb.Append("没有进行任何安装，原系统正常使用。");
            }
            tbcreattable.InnerHtml = sb.ToString();
            if (insError == 0)
            {
                // Hides the install controls and shows the button for the completion step.
                btNext2.Visible = true;
                anzhuang.Visible = false;
            }
        }
        /// <summary>
        /// 安装完成
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            //删除安装文件
            if (Directory.Exists(Server.MapPath("//install")))
            {
                // Each setup folder is deleted recursively, including subfolders, and only if it
                // exists, so a repeated click does not fail on an already removed folder.
                Directory.Delete(Server.MapPath("//install"), true);
            }

            if (Directory.Exists(Server.MapPath("//installup")))
            {
                Directory.Delete(Server.MapPath("//installup"), true);
            }

            if (Directory.Exists(Server.MapPath("//managerset")))
            {
                Directory.Delete(Server.MapPath("//managerset"), true);
            }
            // Finishes by sending the user to the admin entry page.
            Response.Redirect("/admin/Default.aspx");
        }
    }
}
