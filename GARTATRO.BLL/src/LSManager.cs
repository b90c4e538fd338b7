using System;
using System.Data;
using System.Globalization;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 管理员：登录、帐号、等级、日志
    /// </summary>
    public class LSManager
    {
        private readonly LSManagerDAO managerDAO = new LSManagerDAO();

        /// <summary>
        /// 未设置（或设为 0 以下）时的密码错误次数上限。
        /// </summary>
        private const int DefaultLogErrNum = 5;

        /// <summary>
        /// 日志事件。
        /// </summary>
        private const string EventOk = "登录成功", EventWrong = "密码错误", EventLock = "帐号锁定", EventEdit = "帐号修改";

        #region 登录

        /// <summary>
        /// 管理员登录。返回 [0] 结果（"0" 成功，"1" 无此帐号，"2" 密码错误，"3" 帐号禁用或锁定），[1] 姓名，[2] id，[3] 等级（超级管理员或空），[4] 还可输错的次数。
        /// 每次登录记入管理员日志；连续的“密码错误”达到 ls_information.logerrnum 次时帐号锁定。
        /// </summary>
        public string[] Login(string strLogin, string strPsd, string strIp)
        {
            string[] result = { "1", "", "", "", "" };
            DataSetInfo dsinfo = managerDAO.GetLoginInfo(strLogin);
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            DataRow row = dsinfo.Ds.Tables[0].Rows[0];
            if (!string.Equals(row["zhuangtai"].ToString().Trim(), "正常", StringComparison.Ordinal))
            {
                result[0] = "3";
                return result;
            }
            int limit = managerDAO.GetInformation("logerrnum", DefaultLogErrNum);
            if (limit <= 0) limit = DefaultLogErrNum;
            string stored = row["password"].ToString().Trim();
            string now = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            if (stored.Length > 0 && string.Equals(stored, (strPsd ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                managerDAO.InsManagerLog(strLogin, now, strIp, EventOk);
                result[0] = "0";
                result[1] = row["managersname"].ToString();
                result[2] = row["id"].ToString();
                result[3] = row["rank"].ToString();
                result[4] = limit.ToString(CultureInfo.InvariantCulture);
                return result;
            }
            managerDAO.InsManagerLog(strLogin, now, strIp, EventWrong);
            int errors = 0;
            foreach (string ev in managerDAO.SelectLastEvents(strLogin, limit))
            {
                if (ev != EventWrong) break;
                errors++;
            }
            if (errors >= limit)
            {
                managerDAO.SetZhuangtai(strLogin, "锁定");
                managerDAO.InsManagerLog(strLogin, now, strIp, EventLock);
                result[0] = "3";
                return result;
            }
            result[0] = "2";
            result[4] = (limit - errors).ToString(CultureInfo.InvariantCulture);
            return result;
        }

        #endregion

        #region 日志

        /// <summary>
        /// 写管理员日志（登录名、时间、IP、事件，如 密码重置）。
        /// </summary>
        public TransitInfo InsManagerLog(string strLogin, string strTime, string strIp, string strEvent)
        {
            return managerDAO.InsManagerLog(strLogin, strTime, strIp, strEvent);
        }

        /// <summary>
        /// 管理员日志分页（每页 20 条，新的在前；列 登录名、时间、IP、事件）；nPage 从 1 起（0 也作第 1 页），DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectManagerLog(int nPage)
        {
            return managerDAO.SelectManagerLog(nPage, 20);
        }

        /// <summary>
        /// 删除某管理员超过保留天数（ls_information.managerlognum，0 或未设置时不删）的日志。
        /// </summary>
        public TransitInfo ClearManagerLog(string strLogin)
        {
            int days = managerDAO.GetInformation("managerlognum", 0);
            if (days <= 0) return new TransitInfo();
            return managerDAO.ClearManagerLog(strLogin, days);
        }

        #endregion

        #region 查询

        /// <summary>
        /// 全部管理员（列 id、managersloginname、managersname、shenfenzheng、rank、zhuangtai）；非超级管理员的 rank 列显示其模块等级。
        /// </summary>
        public DataSet SelectManagerStaff()
        {
            DataSetInfo dsinfo = managerDAO.SelectManagerStaff();
            if (dsinfo.StrException != null) return null;
            foreach (DataRow row in dsinfo.Ds.Tables[0].Rows)
            {
                if (string.IsNullOrWhiteSpace(row["rank"].ToString()))
                {
                    row["rank"] = string.Join("，", managerDAO.SelectRankArr(row["managersloginname"].ToString()));
                }
            }
            return dsinfo.Ds;
        }

        /// <summary>
        /// 按登录名查询管理员（id、managersloginname、managersname、shenfenzheng、rank、zhuangtai）。
        /// </summary>
        public DataSetInfo SelectManagerLoginName(string strLogin)
        {
            return managerDAO.SelectManagerLoginName(strLogin);
        }

        /// <summary>
        /// 帐号状态正常、拥有某等级（超级管理员或模块等级如 设备管理员）的管理员。
        /// </summary>
        public DataSetInfo SelectRank(string strRank)
        {
            return managerDAO.SelectRank(strRank);
        }

        /// <summary>
        /// 拥有某模块等级的管理员登录名。
        /// </summary>
        public string[] SelectRankM(string strRank)
        {
            return managerDAO.SelectRankM(strRank);
        }

        /// <summary>
        /// 某管理员的模块等级（如 工资管理员）；没有时为空数组。
        /// </summary>
        public string[] SelectRankArr(string strLogin)
        {
            return managerDAO.SelectRankArr(strLogin);
        }

        /// <summary>
        /// 按登录名取 id，没有则返回空字符串。
        /// </summary>
        public string GetId(string strLogin)
        {
            return managerDAO.GetId(strLogin);
        }

        #endregion

        #region 添加、修改、删除

        /// <summary>
        /// 添加管理员。strRank 为“超级管理员”或空（模块等级用 InsRank 记）。登录名已存在时 RowsCount 为 1 并有提示。
        /// </summary>
        public TransitInfo InsManager(string strLogin, string strPsd, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            if (string.IsNullOrWhiteSpace(strLogin))
            {
                return new TransitInfo { StrException = "请填写登录名。" };
            }
            return managerDAO.InsManager(strLogin.Trim(), strPsd, strName, strIdNo, strRank, strZhuangtai);
        }

        /// <summary>
        /// 修改管理员信息（按 id）；修改后该帐号的密码错误计数重新开始。
        /// </summary>
        public TransitInfo UpdateManager(string strId, string strLogin, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            TransitInfo trinfo = managerDAO.UpdateManager(strId, strLogin, strName, strIdNo, strRank, strZhuangtai);
            if (trinfo.StrException == null && trinfo.SuccessRows > 0)
            {
                managerDAO.InsManagerLog(strLogin, DateTime.Now.ToString(CultureInfo.InvariantCulture), string.Empty, EventEdit);
            }
            return trinfo;
        }

        /// <summary>
        /// 修改密码（按 id）。
        /// </summary>
        public TransitInfo UpdateManager(string strId, string strPsd)
        {
            return managerDAO.UpdateManager(strId, strPsd);
        }

        /// <summary>
        /// 删除管理员（按登录名）。
        /// </summary>
        public TransitInfo DelManager(string strLogin)
        {
            return managerDAO.DelManager(strLogin);
        }

        /// <summary>
        /// 删除管理员的全部模块等级。
        /// </summary>
        public TransitInfo DelRank(string strLogin)
        {
            return managerDAO.DelRank(strLogin);
        }

        /// <summary>
        /// 添加管理员的模块等级。
        /// </summary>
        public TransitInfo InsRank(string strLogin, string[] arrRank)
        {
            return managerDAO.InsRank(strLogin, arrRank);
        }

        /// <summary>
        /// 重设管理员的模块等级。
        /// </summary>
        public TransitInfo UpRank(string strLogin, string[] arrRank)
        {
            TransitInfo trinfo = managerDAO.DelRank(strLogin);
            if (trinfo.StrException != null) return trinfo;
            return managerDAO.InsRank(strLogin, arrRank);
        }

        #endregion
    }
}
