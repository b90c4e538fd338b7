/*
 * Sets up two daily background jobs when the application starts and, before each request's handler
 * runs, sends visitors without a login session back to the application's Default.aspx. The gate
 * relies on Session["mg"], which the login page sets on success, and any page named default.aspx
 * in any folder is exempt. Each job's time is fixed when its registry is built at startup.
 */
using System;
using System.Web;
using GARTATRO.BLL;
using FluentScheduler;

namespace Web
{
    public class Global : System.Web.HttpApplication
    {
        /******************************定时任务*************************************/
        protected void Application_Start()
        {
            /******************* 邮件*********************/
            JobManager.Initialize(new Lsup(), new Kqup());
            /******************* 邮件*********************/
        }
       
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            //取得相对路径
            String path = HttpContext.Current.Request.FilePath.Substring(HttpContext.Current.Request.FilePath.LastIndexOf("/") + 1).ToLower();

            // Example: /yw/Main.aspx yields "main.aspx", which ends in .aspx and is not
            // default.aspx, so it is redirected without a session; only the last path segment is
            // compared, and non-.aspx files are never gated.
            if (path.LastIndexOf('.') > 0 && path.Substring(path.LastIndexOf('.')) == ".aspx" && path != "default.aspx" && Session["mg"] == null)
            {
                //得到真实相对路径：当前应用程序绝对虚拟路径：ApplicationPath{ 如果是根目录是“/”,如果是次级是则是“/根目录名” }

                String strUrl = HttpContext.Current.Request.ApplicationPath.ToString().TrimEnd('/') + "/Default.aspx";
                // With ApplicationPath "/" the target is "/Default.aspx"; under "/oa" it is
                // "/oa/Default.aspx".
                Response.Redirect(strUrl);
            }
        }
    }

    #region 定时邮件
    internal class Lsup : Registry
    {
        private readonly GARTATRO.BLL.LSEmail LSEmailBLL= new GARTATRO.BLL.LSEmail();

        public Lsup()
        {
            // The time is read once, so a change takes effect only after the application restarts.
            String time = LSEmailBLL.GetTestTime().Trim();
            int hour = 9;
            int minute = 5;
            // Only a five-character "HH:mm" value is parsed, e.g. "18:30" gives 18 and 30; other
            // lengths or unparsable parts keep the 9:05 default, though an hour parsed before a
            // failing minute is kept.
            if (time.Length == 5)
            {
                try
                {
                    hour = Convert.ToInt16(time.Substring(0, 2));
                    minute = Convert.ToInt16(time.Substring(3, 2));
                }
                catch
                {

                }
            }
            Schedule(() => {
                LSEmailBLL.ToTestEmail();  
            }).ToRunEvery(1).Days().At(hour, minute);
        }
    }
    #endregion

    #region 考勤定时任务
    internal class Kqup : Registry
    {
        public Kqup()
        {
            Schedule(() =>
            {
                // 每天1:10 按登录日志重新计算网络考勤（模块授权且启用网络考勤时）
                if (Array.IndexOf(new LSOA01().ComponentsBL(), "kq") < 0) return;
                GARTATRO.Model.DataSetInfo dsinfo = new KQ.BLL.KQSystem().SelectKqInfo();
                // A load error, an empty table or netatt other than "T" skips the recalculation.
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString() == "T")
                {
                    new KQ.BLL.KQAttendanceDetails().UpData();
                }
            }).ToRunEvery(1).Days().At(1, 10);
        }
    }
    #endregion
}
