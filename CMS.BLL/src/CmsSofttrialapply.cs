/*
 * Business logic for software trial applications in cms_softtrialapply, plus a login check that
 * locks an account and IP pair after repeated failures. Yangzheng compares the account's stored
 * authorization code with the one entered. It uses UnLock to honour or lift an existing lock,
 * ErrLoginLog to record a failure and lock once the count is too high, and ErrNum to count
 * consecutive failures in the login log. Unknown accounts are tracked per IP under the shared
 * account name "any". The remaining methods pass through to CmsSofttrialapplyDAO, with one paged
 * read.
 */
using System;

using GARTATRO.Model;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using CMS.DAL_SQL;

namespace CMS.BLL
{
    public class CMSSofttrialapply
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly CmsIpLockDAO CmsIpLockDAO = new CmsIpLockDAO();
        private readonly CmsLoginLogDAO CmsLoginLogDAO = new CmsLoginLogDAO();
        private readonly CmsSofttrialapplyDAO CmsSofttrialapplyDAO = new CmsSofttrialapplyDAO();
        /// <summary>
        /// Reused by ErrNum and by the paged Select, each of which overwrites it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        public string Ins(string Type, string Contact, string AuthorizationCode)
        {
            return CmsSofttrialapplyDAO.Ins(Type, Contact, AuthorizationCode);
        }
        public int Rows(string Contact)
        {
            return CmsSofttrialapplyDAO.Rows(Contact);
        }
        public int Rows(string Id, string AuthorizationCode)
        {
            return CmsSofttrialapplyDAO.Rows( Id,  AuthorizationCode);
        }
        /// <summary>
        /// 申请试用成功，然后修改相关数据
        /// </summary>
        public TransitInfo UpTrialInfo(string Id, string State, int Days, string TrialAdd, string TrialPsd, string MgName, string MgId)
        {
            return CmsSofttrialapplyDAO.UpTrialInfo(Id, State,Days, TrialAdd, TrialPsd, MgName, MgId);
        }
        public TransitInfo UpTrialInfo(string Id, string State, string MgName, string MgId)
        {
            return CmsSofttrialapplyDAO.UpTrialInfo(Id,State, MgName, MgId);
        }

        public TransitInfo Up(string Id, string SoftName, string Days, string Company, string Contacts, string Remarks)
        {
            return CmsSofttrialapplyDAO.Up(Id, SoftName, Days, Company, Contacts, Remarks);
        }
        /// <summary>
        /// 输入授权码验证
        /// </summary>
        public DataSetInfo Select(string Contact, string InputAuthorizationCode)
        {
            return CmsSofttrialapplyDAO.Select(Contact, InputAuthorizationCode);
        }

        #region 验证登录
        /// <summary>
        /// 验证登录
        /// </summary>
        private string UnLock(string Account, string Ip)
        {
            // An empty result means no active lock. That includes the cases where no lock row
            // exists or its unlock time reads back as null.
            string ret = string.Empty;
            //被锁不可登录
            if (CmsIpLockDAO.Rows(Account, Ip) > 0)
            {
                object obj = CmsIpLockDAO.UnLockTime(Account, Ip);
                if (obj != null)
                {
                    DateTime dt = Convert.ToDateTime(obj);
                    // If the lock has expired, Del is called and a "reset" entry is logged. ErrNum
                    // stops at any state other than "err", so this entry starts the failure count
                    // again from zero.
                    if (DateTime.Now > dt)//超过设定时间节删除->修改计数||新建->修改计数
                    {
                        CmsIpLockDAO.Del();
                        CmsLoginLogDAO.Ins(Account, Ip, "reset");
                    }
                    else
                    {
                        // While still locked, each attempt pushes the unlock time out by 2 minutes
                        // plus twice the minutes left. E.g. an unlock time of 10:05 checked at
                        // 10:00 leaves 5 minutes, so the new time is 10:17. TimeSpan.Minutes is
                        // only the minutes component (0 to 59), so a lock with 1 h 5 min left also
                        // adds 12 minutes.
                        dt = dt.AddMinutes(2 + (dt - DateTime.Now).Minutes * 2);
                        CmsIpLockDAO.Up(Account, Ip, dt);//延长锁定时间

                        ret = "该账号已经锁定，解锁时间为：" + dt.ToString() + "，请解锁后再登录。";
                    }
                }
            }
            return ret;
        }


        //登录失败时调用
        private string ErrLoginLog(string Account, string Ip)
        {
            string ret = string.Empty;
            // The failure is logged before counting, so errNum includes this attempt.
            CmsLoginLogDAO.Ins(Account, Ip, "err");
            int errNum = ErrNum(Account, Ip);
            object obj;
            // The lock is created on the 11th consecutive failure. The message stays empty if no
            // unlock time can be read back.
            if (errNum > 10)
            {
                CmsIpLockDAO.Ins(Account, Ip, "Lock");
                obj = CmsIpLockDAO.UnLockTime(Account, Ip);
                if (obj != null)
                {
                    ret = "该账号已经锁定，解锁时间为：" + obj.ToString() + "，请解锁后再登录。";
                }
            }
            else
            {
                // E.g. the first failure gives errNum 1 and "9" tries left. The tenth gives 0, and
                // the next one locks.
                ret = "登录失败。你还可以尝试" + (10 - errNum) + "次";
            }
            return ret;
        }
        /// <summary>
        /// 对登录的账号、IP进行验证
        /// </summary>
        /// <param name="Account">登录账号</param>
        /// <param name="InputAuthorizationCode">登录密码</param>
        /// <param name="Ip">登录IP</param>
        public string Yangzheng(string Account, string InputAuthorizationCode, string Ip)
        {
            string ret;
            // A blank code means the account is unknown.
            string AuthorizationCode = CmsSofttrialapplyDAO.GetAuthorizationCode(Account);
            //账号为空
            if (string.IsNullOrWhiteSpace(AuthorizationCode))
            {
                // Unknown accounts share one lock and one failure count under "any" for this IP,
                // so repeated wrong account names also lead to a lock.
                ret = UnLock("any", Ip);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    return ret;
                }
                // A failure is logged only when no lock row remains. If a lock row exists but gave
                // no message (null unlock time), an empty string is returned.
                if (CmsIpLockDAO.Rows("any", Ip) == 0)
                {
                    ret = ErrLoginLog("any", Ip);
                }
                return ret;
            }
            ret = UnLock(Account, Ip);
            if (!string.IsNullOrWhiteSpace(ret))
            {
                return ret;
            }
            // The code is checked only when no lock row exists. If a lock row remains after UnLock
            // returned empty, the method returns an empty string, which is neither "ok" nor an
            // error message.
            if (CmsIpLockDAO.Rows(Account, Ip) == 0)
            {
                //成功
                if (string.Equals(AuthorizationCode, InputAuthorizationCode))
                {
                    CmsLoginLogDAO.Ins(Account, Ip, "ok");
                    return "ok";
                }
                //失败
                ret = ErrLoginLog(Account, Ip);
            }
            return ret;
        }
        //计算失败次数，寻找最近的日志，第一个是 ok 时，就不再寻找，然后返回已经失败的次数
        private int ErrNum(string Account, string Ip)
        {
            // Counts the leading "err" states in the order the log rows come back, stopping at the
            // first other state such as "ok" or "reset". E.g. err, err, ok, err gives 2. A DAO
            // error gives 0.
            int num = 0;
            dsinfo = CmsLoginLogDAO.Select(Account, Ip);
            if (dsinfo.StrException == null)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)//降序，开始为 ok，不计算
                {
                    if (!string.Equals(dsinfo.Ds.Tables[0].Rows[i]["state"].ToString(), "err"))
                    {
                        break;
                    }
                    num = i + 1;
                }
            }
            return num;
        }
        #endregion
        /// <summary>
        /// 分页读取
        /// </summary>
        public DataSetInfo Select(int PageRows, int nPage)
        {
            // The total row count feeds both the start row from GetStarRows and DsRowsCount, so
            // the caller gets one page plus the total needed for paging.
            int rows = LSPublicClassDAO.Rows("cms_softtrialapply");
            dsinfo = CmsSofttrialapplyDAO.SelectA(LSPublicBLL.GetStarRows(rows, PageRows, nPage), PageRows);
            dsinfo.DsRowsCount = rows;
            return dsinfo;
        }
        public DataSetInfo Select(string Id)
        {
            return CmsSofttrialapplyDAO.Select(Id);
        }
        public TransitInfo Del(string Id)
        {
            return CmsSofttrialapplyDAO.Del(Id);
        }
        /// <summary>
        /// Initialized before any constructor runs, so the paged Select above can use it even
        /// though it is declared last.
        /// </summary>
        private readonly LSPublicClassDAO LSPublicClassDAO = new LSPublicClassDAO();
        }
}
