/*
 * Install2Click applies a schema update, then deletes the installup folder and reports success.
 * The schema steps run only when ComponentsBL() contains pub. They add missing columns to
 * wx_repair, wx_repairdetails and rl_contract, set defaults and call RepairFieldUpdate for the
 * manager columns. They also drop duration columns, rename a ls_staff column and add seven
 * ls_permission fields. Any step whose TransitInfo carries StrException shows an alert and stops
 * the click before later steps and before the folder deletion. Most column additions check
 * ExistProject first, so a rerun after a partial failure skips columns already added.
 */
using System;
using System.IO;
using System.Linq;

namespace Web.installup
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the latest schema call; only its StrException is inspected.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();                             //提示信息
        private readonly GARTATRO.BLL.LSPublic publicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Install2Click(object sender, EventArgs e)
        {
            // Without pub every schema step is skipped, yet the folder is still deleted and
            // success reported.
            if (lsoa01BLL.ComponentsBL().Contains("pub"))
            {
                //目视化指派方式更改
                if (!publicBLL.ExistProject("wx_repair", "managerid"))
                {
                    // Column definition text for InsField: the bracketed name followed by its SQL
                    // type.
                    string add1 = "[managerid]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[wx_repair]", add1);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }

                WX.BLL.WXRepair bll = new WX.BLL.WXRepair();
                // Called only after managerid is ensured just above; it runs on every click, not
                // only when the column was new.
                trinfo = bll.RepairFieldUpdate("repairmanid", "managerid");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // The same order holds for managername: ensure the column, then call
                // RepairFieldUpdate.
                if (!publicBLL.ExistProject("wx_repair", "managername"))
                {
                    string add1 = "[managername]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[wx_repair]", add1);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                trinfo = bll.RepairFieldUpdate("repairman", "managername");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                if (!publicBLL.ExistProject("wx_repair", "folder"))
                {
                    string add1 = "[folder]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[wx_repair]", add1);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                // Unlike the rl_contract columns, the wx_repair and wx_repairdetails defaults are
                // set on every run, whether or not the column was just added.
                trinfo = publicBLL.SetFieldDefault("wx_repair", "folder", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                if (!publicBLL.ExistProject("wx_repair", "attachment"))
                {
                    // Attachment columns are declared as nvarchar(200), wider than the
                    // nvarchar(50) folder columns.
                    string sql = "[attachment]  nvarchar(200)";
                    trinfo = publicBLL.InsField("[wx_repair]", sql);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.SetFieldDefault("wx_repair", "attachment", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // wx_repairdetails receives the same folder and attachment pair as wx_repair.
                if (!publicBLL.ExistProject("wx_repairdetails", "folder"))
                {
                    string add1 = "[folder]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[wx_repairdetails]", add1);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.SetFieldDefault("wx_repairdetails", "folder", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                if (!publicBLL.ExistProject("wx_repairdetails", "attachment"))
                {
                    string sql = "[attachment]  nvarchar(200)";
                    trinfo = publicBLL.InsField("[wx_repairdetails]", sql);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.SetFieldDefault("wx_repairdetails", "attachment", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                //删除WX_REPAIRum 的 duration
                if (publicBLL.ExistProject("wx_repair", "duration"))
                {
                    // DelField is called only while the column still exists.
                    trinfo = publicBLL.DelField("wx_repair", "duration");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }

                }
                //删除WX_REPAIRDETAILS 的 duration 
                if (publicBLL.ExistProject("wx_repairdetails", "duration"))
                {
                    trinfo = publicBLL.DelField("wx_repairdetails", "duration");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                //合同管理的合同附件上传的年份及名称
                if (!publicBLL.ExistProject("rl_contract", "year"))
                {
                    // The year is stored as text, nvarchar(50).
                    string sql = "[year]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[rl_contract]", sql);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // The default is set only in the same run that adds the column.
                    trinfo = publicBLL.SetFieldDefault("rl_contract", "year", "");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
                    }
                }
                if (!publicBLL.ExistProject("rl_contract", "filename"))
                {
                    string sql = "[filename]  nvarchar(50)";
                    trinfo = publicBLL.InsField("[rl_contract]", sql);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    trinfo = publicBLL.SetFieldDefault("rl_contract", "filename", "");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
                    }
                }

                if (publicBLL.ExistProject("ls_staff", "登录选择"))
                {
                    // The rename and the 在职 default happen only while the 登录选择 column exists, so
                    // after one successful run this block is skipped.
                    trinfo = publicBLL.RenameField("ls_staff", "登录选择", "在职状态");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    trinfo = publicBLL.SetFieldDefault("ls_staff", "在职状态", "在职");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
                // Seven column names go to AddField with nvarchar(50) and an empty last argument;
                // there is no ExistProject check in this loop.
                string[] AddPermission = { "staffid", "staff", "role", "managedepartment", "A1", "A2", "A3" };
                for (int n = 0; n < AddPermission.Length; n++)
                {
                    trinfo = publicBLL.AddField("ls_permission", AddPermission[n], "nvarchar(50)", "");
                    // A failure here shows a fixed message instead of StrException.
                    if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新失败_permission。')</script>"); return; }
                }
            }
            //删除更新其它项目
            if (Directory.Exists(Server.MapPath("//installup"))) Directory.Delete(Server.MapPath("//installup"), true);
            // Reached only when no step set StrException; the installup folder, if present, has
            // just been deleted recursively.
            Label1.Text = "更新成功。";
            Button1.Visible = true;
        }
    }



}
