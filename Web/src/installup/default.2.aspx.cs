/*
 * Upgrades an existing database schema from a single button handler. When LS_OA01 reports the
 * "pub" component, it adds missing columns to the repair tables and rl_contract, passes the old
 * repair-person columns with the new manager columns to Repair_fieldupdate, drops the duration
 * columns, renames a staff column and adds permission columns. Presence is checked with
 * SelectProject: a result below 1 is treated as absent, and above 0 as present. Each step stops at
 * the first failure, shows a browser alert and leaves the later steps undone. When the "pub" block
 * finishes, or is skipped, the installup folder is deleted and the success label and Button1 are
 * shown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using WX.BLL;
using SB.BLL;

namespace Web.installup
{
    public partial class _default : System.Web.UI.Page
    {
        /// <summary>
        /// trinfo receives each call's result, and a non-null strException marks a failure.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        LS_Public publicBLL = new LS_Public();
        LS_OA01 lsoa01BLL = new LS_OA01();
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void install2_Click(object sender, EventArgs e)
        {
            // Every schema change depends on the component list containing "pub". Without it, the
            // handler goes straight to removing installup and reporting success.
            if (lsoa01BLL.componentsBL().Contains("pub"))
            {
                // The managerid column must exist before Repair_fieldupdate runs, because that
                // call names it as its second argument.
                if (publicBLL.SelectProject("wx_repair", "managerid") < 1)
                {
                    string ziduan = "[managerid]  nvarchar(50)";
                    trinfo = publicBLL.insField("[wx_repair]", ziduan);
                    if (trinfo.strException != null)
                    {
                        // The exception message is shown in an alert and the handler returns, so
                        // none of the remaining steps run on this click.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                WX_Repair wxrepairBLL = new WX_Repair();
                trinfo = wxrepairBLL.Repair_fieldupdate("repairmanid", "managerid");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                if (publicBLL.SelectProject("wx_repair", "managername") < 1)
                {
                    string ziduan1 = "[managername]  nvarchar(50)";
                    trinfo = publicBLL.insField("[wx_repair]", ziduan1);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                // The same add-then-update order is used for managername, which is paired with
                // repairman.
                trinfo = wxrepairBLL.Repair_fieldupdate("repairman", "managername");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }



                // folder, an nvarchar(50) column, and attachment, an nvarchar(200) column, are
                // added to both wx_repair and wx_repairdetails. editAdddefault with an empty value
                // follows each check even when the column already existed.
                if (publicBLL.SelectProject("wx_repair", "folder") < 1)
                {
                    string ziduan = "[folder]  nvarchar(50)";
                    trinfo = publicBLL.insField("[wx_repair]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.editAdddefault("wx_repair", "folder", "");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                if (publicBLL.SelectProject("wx_repair", "attachment") < 1)
                {
                    string ziduan = "[attachment]  nvarchar(200)";
                    trinfo = publicBLL.insField("[wx_repair]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.editAdddefault("wx_repair", "attachment", "");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                if (publicBLL.SelectProject("wx_repairdetails", "folder") < 1)
                {
                    string ziduan = "[folder]  nvarchar(50)";
                    trinfo = publicBLL.insField("[wx_repairdetails]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.editAdddefault("wx_repairdetails", "folder", "");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                if (publicBLL.SelectProject("wx_repairdetails", "attachment") < 1)
                {
                    string ziduan = "[attachment]  nvarchar(200)";
                    trinfo = publicBLL.insField("[wx_repairdetails]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                trinfo = publicBLL.editAdddefault("wx_repairdetails", "attachment", "");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }


                // Each duration column is dropped only while it is still present, so running the
                // handler again does not fail here.
                if(publicBLL.SelectProject("wx_repair", "duration")>0)
                {
                    trinfo = publicBLL.delField("wx_repair", "duration");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }

                if (publicBLL.SelectProject("wx_repairdetails", "duration") > 0)
                {
                    trinfo = publicBLL.delField("wx_repairdetails", "duration");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }

                // For rl_contract, editAdddefault runs only inside the add branch, so a year or
                // filename column that already exists is left as it is.
                if(publicBLL.SelectProject("rl_contract", "year") < 1)
                {
                    string ziduan = "[year]  nvarchar(50)";
                    trinfo = publicBLL.insField("[rl_contract]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = publicBLL.editAdddefault("rl_contract", "year", "");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                if (publicBLL.SelectProject("rl_contract", "filename") < 1)
                {
                    string ziduan = "[filename]  nvarchar(50)";
                    trinfo = publicBLL.insField("[rl_contract]", ziduan);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = publicBLL.editAdddefault("rl_contract", "filename", "");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
                // The rename runs only while the old column name still exists. Once it has run,
                // the check is false, so the rename and the "在职" default on the new name are
                // applied once.
                if(publicBLL.SelectProject("ls_staff", "登录选择") > 0)
                {
                    trinfo = publicBLL.RenameField("ls_staff", "登录选择", "在职状态");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = publicBLL.editAdddefault("ls_staff", "在职状态", "在职");
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }

                // Seven nvarchar(50) columns with an empty default go to ls_permission. AddField
                // reports failure as a negative number instead of through trinfo. A failure on,
                // say, the fourth name aborts the loop after the first three have been processed.
                string[] strZiduan = new string[] { "staffid", "staff", "role", "managedepartment", "A1", "A2", "A3" };
                for (int i = 0; i < strZiduan.Length; i++)
                {
                    int n = publicBLL.AddField("ls_permission", strZiduan[i], "nvarchar(50)", "");
                    if (n < 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新失败_permission。')</script>");
                        return;
                    }
                }
            }
            // This removal is reached whether or not the "pub" block ran, and it happens before
            // the success label is set.
            if (System.IO.Directory.Exists(Server.MapPath("//installup")))
            {
                System.IO.Directory.Delete(Server.MapPath("//installup"), true);
            }
            Label1.Text = "更新成功。";
            Button1.Visible = true;
        }
    }
}
