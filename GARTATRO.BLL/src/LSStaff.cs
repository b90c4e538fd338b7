using System;
using System.Data;
using System.Globalization;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 人员：登录、资料、密码、导入、登录日志
    /// </summary>
    public class LSStaff
    {
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();
        private readonly LSStaffLogDAO stafflogDAO = new LSStaffLogDAO();

        /// <summary>
        /// 未设置（或设为 0 以下）时的密码错误次数上限。
        /// </summary>
        private const int DefaultLogErrNum = 5;

        /// <summary>
        /// 找回码的有效分钟数。
        /// </summary>
        private const int ForgetMinutes = 30;

        #region 登录

        /// <summary>
        /// 按登录名或人员编号取人员编号（即 Mg.MgId）；没有则返回空字符串。
        /// </summary>
        public string GetStaffId(string strLogin)
        {
            return staffDAO.GetStaffId(strLogin);
        }

        /// <summary>
        /// 人员登录。返回 [0] 结果（"0" 成功，"1" 无此人员，"2" 密码错误，"3" 帐号禁用或锁定），[1] 人员编号，[2] 姓名，[3] 权限，[4] 所属机构，[5] 还可输错的次数。
        /// 连续输错达到 ls_information.logerrnum 次时帐号锁定（帐号状态 锁定）；成功时清零并写登录日志。
        /// </summary>
        public string[] Login(string strStaffId, string strPsd, string strIp)
        {
            string[] result = { "1", "", "", "", "", "" };
            DataSetInfo dsinfo = staffDAO.GetLoginInfo(strStaffId);
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            DataRow row = dsinfo.Ds.Tables[0].Rows[0];
            int limit = staffDAO.GetInformation("logerrnum", DefaultLogErrNum);
            if (limit <= 0) limit = DefaultLogErrNum;
            if (!string.Equals(row["帐号状态"].ToString().Trim(), "正常", StringComparison.Ordinal))
            {
                result[0] = "3";
                return result;
            }
            string stored = row["密码"].ToString().Trim();
            if (stored.Length > 0 && string.Equals(stored, (strPsd ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                staffDAO.SetLoginError(row["人员编号"].ToString(), 0, false);
                stafflogDAO.Ins(row["人员编号"].ToString(), "密码", row["姓名"].ToString(), strIp);
                result[0] = "0";
                result[1] = row["人员编号"].ToString();
                result[2] = row["姓名"].ToString();
                result[3] = row["权限"].ToString();
                result[4] = row["所属机构"].ToString();
                result[5] = limit.ToString(CultureInfo.InvariantCulture);
                return result;
            }
            int errors = Convert.ToInt32(row["错误次数"], CultureInfo.InvariantCulture) + 1;
            if (errors >= limit)
            {
                staffDAO.SetLoginError(row["人员编号"].ToString(), errors, true);
                result[0] = "3";
                return result;
            }
            staffDAO.SetLoginError(row["人员编号"].ToString(), errors, false);
            result[0] = "2";
            result[5] = (limit - errors).ToString(CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>
        /// 须改密码标记："0" 表示下次登录须修改密码。
        /// </summary>
        public string GetPsdTag(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "密码标记");
        }

        /// <summary>
        /// 密码散列值，没有则返回空字符串。
        /// </summary>
        public string GetPsd(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "密码");
        }

        #endregion

        #region 查询

        /// <summary>
        /// 按人员编号查询一个人员的全部信息（id、人员编号、登录名、密码、智能卡、姓名、所属机构、权限、电话、邮箱、帐号状态、在职状态、unionid、openid、wxopenid）。
        /// </summary>
        public DataSetInfo GetStaffStaffId(string strStaffId)
        {
            return staffDAO.GetStaffStaffId(strStaffId);
        }

        /// <summary>
        /// 全部人员（列：id、人员编号、登录名、智能卡、姓名、所属机构、权限、电话、邮箱、帐号状态、在职状态）。
        /// </summary>
        public DataSetInfo GetStaff()
        {
            return staffDAO.GetStaff();
        }

        /// <summary>
        /// 按记录 id 查询一个人员的全部信息。
        /// </summary>
        public DataSetInfo GetStaff(string strId)
        {
            return staffDAO.GetStaff(strId);
        }

        /// <summary>
        /// 按机构（空或“所有”不限）和关键字（人员编号、登录名相同或姓名含有）查询人员。
        /// </summary>
        public DataSetInfo GetStaff(string strDepartment, string strKey)
        {
            return staffDAO.GetStaff(strDepartment, strKey);
        }

        /// <summary>
        /// GetStaff(机构, 关键字) 的分页；nPage 从 1 起（0 也作第 1 页）。
        /// </summary>
        public DataSetInfo GetStaffDepartment(string strKey, string strDepartment, int nPage, int nRows)
        {
            return staffDAO.GetStaffDepartment(strKey, strDepartment, nPage, nRows);
        }

        /// <summary>
        /// GetStaff(机构, 关键字) 的总条数。
        /// </summary>
        public int RowsDepartment(string strKey, string strDepartment)
        {
            return staffDAO.RowsDepartment(strKey, strDepartment);
        }

        /// <summary>
        /// 按人员编号、登录名、姓名或智能卡精确查找人员。
        /// </summary>
        public DataSetInfo GetStaffA(string strKey)
        {
            return staffDAO.GetStaffA(strKey);
        }

        /// <summary>
        /// 查找人员（同 GetStaffA）。
        /// </summary>
        public DataSetInfo SelectStaff(string strKey)
        {
            return staffDAO.GetStaffA(strKey);
        }

        /// <summary>
        /// 按机构、权限、帐号状态、在职状态分页查询（空或“所有”“全部”不限）；nPage 从 1 起（0 也作第 1 页），DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo Select(int nRows, int nPage, string strDepartment, string strPost, string strState, string strLoginState)
        {
            return staffDAO.Select(nRows, nPage, strDepartment, strPost, strState, strLoginState);
        }

        /// <summary>
        /// 按机构、权限、帐号状态、在职状态查询全部（导出、打印）。
        /// </summary>
        public DataSetInfo Select(string strDepartment, string strPost, string strState, string strLoginState)
        {
            return staffDAO.Select(strDepartment, strPost, strState, strLoginState);
        }

        /// <summary>
        /// 下一个人员编号。
        /// </summary>
        public string GetStaffid()
        {
            return staffDAO.GetStaffid();
        }

        /// <summary>
        /// 全部人员编号。
        /// </summary>
        public string[] SelectStaffId()
        {
            return staffDAO.SelectStaffId();
        }

        /// <summary>
        /// 姓名，没有则返回空字符串。
        /// </summary>
        public string GetStaffName(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "姓名");
        }

        /// <summary>
        /// 所属机构，没有则返回空字符串。
        /// </summary>
        public string GetStaffDep(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "所属机构");
        }

        /// <summary>
        /// 电话，没有则返回空字符串。
        /// </summary>
        public string GetTel(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "电话");
        }

        /// <summary>
        /// 公众号 openid，没有则返回空字符串。
        /// </summary>
        public string GetOpenId(string strStaffId)
        {
            return staffDAO.GetField(strStaffId, "openid");
        }

        /// <summary>
        /// 按智能卡查找帐号状态正常的人员（IC 登录）。
        /// </summary>
        public DataSetInfo SelectCardId(string strCardId)
        {
            return staffDAO.SelectBy("智能卡", strCardId, true);
        }

        /// <summary>
        /// 按 unionid 查找帐号状态正常的人员（微信扫码登录）。
        /// </summary>
        public DataSetInfo SelectStaffUnIonid(string strUnionid)
        {
            return staffDAO.SelectBy("unionid", strUnionid, true);
        }

        /// <summary>
        /// 按电话查找人员（找回密码）。
        /// </summary>
        public DataSetInfo SelectMobile(string strMobile)
        {
            return staffDAO.SelectBy("电话", strMobile, false);
        }

        /// <summary>
        /// 按邮箱查找人员（找回密码）。
        /// </summary>
        public DataSetInfo SelectEmail(string strEmail)
        {
            return staffDAO.SelectBy("邮箱", strEmail, false);
        }

        #endregion

        #region 添加、修改、删除

        /// <summary>
        /// 添加人员（下次登录须修改密码）。RowsCount>0 表示人员编号、登录名或智能卡已存在，未添加。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strLogin, string strPsd, string strCardId, string strName, string strDepartment, string strPost, string strTel, string strEmail)
        {
            TransitInfo trinfo = new TransitInfo();
            if (string.IsNullOrWhiteSpace(strStaffId))
            {
                trinfo.StrException = "请填写人员编号。";
                return trinfo;
            }
            trinfo.RowsCount = staffDAO.RowsDuplicate(0, strStaffId, strLogin, strCardId);
            if (trinfo.RowsCount > 0) return trinfo;
            return staffDAO.Ins(strStaffId, strLogin, strPsd, strCardId, strName, strDepartment, strPost, strTel, strEmail);
        }

        /// <summary>
        /// 写一条登录日志（IC、微信 等登录方式）。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strWay, string strName, string strIp)
        {
            return stafflogDAO.Ins(strStaffId, strWay, strName, strIp);
        }

        /// <summary>
        /// 修改人员全部信息（按记录 id）。RowsCount>0 表示人员编号、登录名或智能卡与他人重复，未修改。
        /// </summary>
        public TransitInfo UpdateStaff(string strId, string strStaffId, string strLogin, string strCardId, string strUnionid, string strOpenid, string strWxOpenid, string strName, string strDepartment, string strPost, string strTel, string strEmail, string strZhuangtai, string strZaizhi)
        {
            TransitInfo trinfo = new TransitInfo();
            int id;
            if (!int.TryParse((strId ?? string.Empty).Trim(), out id) || string.IsNullOrWhiteSpace(strStaffId))
            {
                return trinfo;
            }
            trinfo.RowsCount = staffDAO.RowsDuplicate(id, strStaffId, strLogin, strCardId);
            if (trinfo.RowsCount > 0) return trinfo;
            return staffDAO.UpdateStaff(id, strStaffId, strLogin, strCardId, strUnionid, strOpenid, strWxOpenid, strName, strDepartment, strPost, strTel, strEmail, strZhuangtai, strZaizhi);
        }

        /// <summary>
        /// 本人修改登录名、电话、邮箱（按记录 id）。RowsCount>0 表示登录名与他人重复，未修改。
        /// </summary>
        public TransitInfo UpdateStaff(string strId, string strLogin, string strTel, string strEmail)
        {
            TransitInfo trinfo = new TransitInfo();
            int id;
            if (!int.TryParse((strId ?? string.Empty).Trim(), out id))
            {
                return trinfo;
            }
            trinfo.RowsCount = staffDAO.RowsDuplicate(id, string.Empty, strLogin, string.Empty);
            if (trinfo.RowsCount > 0) return trinfo;
            return staffDAO.UpdateStaff(id, strLogin, strTel, strEmail);
        }

        /// <summary>
        /// 修改密码（按人员编号）。strTag 为 "0" 时下次登录须修改密码，为 "" 时清除。
        /// </summary>
        public TransitInfo UpStaffPsd(string strStaffId, string strPsd, string strTag)
        {
            return staffDAO.UpStaffPsd(strStaffId, strPsd, strTag);
        }

        /// <summary>
        /// 删除人员（按记录 id）及其管理权限。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            return staffDAO.Del(strId);
        }

        /// <summary>
        /// 修改所属机构（按记录 id）。
        /// </summary>
        public TransitInfo EditDepartment(string strId, string strDepartment)
        {
            return staffDAO.UpdateFieldById(strId, "所属机构", strDepartment);
        }

        /// <summary>
        /// 修改帐号状态（按记录 id）：正常、禁用、锁定。改为正常时清零密码错误次数。
        /// </summary>
        public TransitInfo SetStaffZhuangtai(string strId, string strZhuangtai)
        {
            return staffDAO.UpdateFieldById(strId, "帐号状态", strZhuangtai);
        }

        /// <summary>
        /// 修改在职状态（按记录 id）。
        /// </summary>
        public TransitInfo EditStaffZaizhi(string strId, string strZaizhi)
        {
            return staffDAO.UpdateFieldById(strId, "在职状态", strZaizhi);
        }

        /// <summary>
        /// 绑定微信开放平台 unionid（按人员编号）。
        /// </summary>
        public TransitInfo UpdateUnIonid(string strStaffId, string strUnionid)
        {
            return staffDAO.UpdateField(strStaffId, "unionid", strUnionid);
        }

        /// <summary>
        /// 绑定公众号 openid（按人员编号）。
        /// </summary>
        public TransitInfo UpdateOpenid(string strStaffId, string strOpenid)
        {
            return staffDAO.UpdateField(strStaffId, "openid", strOpenid);
        }

        #endregion

        #region 找回密码

        /// <summary>
        /// 记下找回码，格式 "验证码|时间"。
        /// </summary>
        public TransitInfo UpdateForget(string strStaffId, string strForget)
        {
            return staffDAO.UpdateField(strStaffId, "找回码", strForget);
        }

        /// <summary>
        /// 人员是否存在；strCode 非空时还须找回码相符且未过期。
        /// </summary>
        public bool ExistValue(string strStaffId, string strCode)
        {
            if (string.IsNullOrWhiteSpace(strStaffId)) return false;
            if (string.IsNullOrEmpty(strCode))
            {
                return staffDAO.GetStaffStaffId(strStaffId).DsRowsCount > 0;
            }
            return ForgetViewReset(strStaffId, strCode) == "OK";
        }

        /// <summary>
        /// 核对找回码：相符且在有效时间内返回 "OK"，否则返回提示文字。
        /// </summary>
        public string ForgetViewReset(string strStaffId, string strCode)
        {
            if (string.IsNullOrWhiteSpace(strStaffId) || string.IsNullOrWhiteSpace(strCode)) return "请输入验证码。";
            string stored = staffDAO.GetField(strStaffId, "找回码");
            return CheckForget(stored, strCode);
        }

        /// <summary>
        /// 核对找回码后重设密码；同时清除找回码和须改密码标记，锁定的帐号恢复正常。
        /// </summary>
        public TransitInfo ForgetViewReset(string strStaffId, string strCode, string strPsd)
        {
            TransitInfo trinfo = new TransitInfo();
            string check = ForgetViewReset(strStaffId, strCode);
            if (check != "OK")
            {
                trinfo.StrException = check;
                return trinfo;
            }
            trinfo = staffDAO.ForgetReset(strStaffId, strPsd);
            if (trinfo.StrException == null && trinfo.SuccessRows == 0)
            {
                trinfo.StrException = "重设密码失败。";
            }
            return trinfo;
        }

        private static string CheckForget(string strStored, string strCode)
        {
            if (string.IsNullOrWhiteSpace(strStored)) return "验证码无效，请重新获取。";
            string[] parts = strStored.Split('|');
            if (parts.Length < 2 || !string.Equals(parts[0].Trim(), strCode.Trim(), StringComparison.Ordinal)) return "验证码错误。";
            DateTime dt;
            if (!DateTime.TryParse(parts[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) && !DateTime.TryParse(parts[1], out dt))
            {
                return "验证码无效，请重新获取。";
            }
            if (DateTime.Now > dt.AddMinutes(ForgetMinutes) || DateTime.Now < dt.AddMinutes(-1)) return "验证码已过期，请重新获取。";
            return "OK";
        }

        #endregion

        #region 导入

        /// <summary>
        /// 修正导入数据集 Tables["all"] 中不合规范的密码：为空、少于 8 位或少于 3 类字符（小写、大写、数字、符号）的改为 "L@" + 当天日期 yyyyMMdd；
        /// 已是 32 位散列值的不动。DsRowsCount 为修正的行数。
        /// </summary>
        public DataSetInfo DsFormant(DataSet ds)
        {
            DataSetInfo dsinfo = new DataSetInfo { Ds = ds };
            if (ds == null || ds.Tables["all"] == null || !ds.Tables["all"].Columns.Contains("密码"))
            {
                return dsinfo;
            }
            string fix = "L@" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            int fixedRows = 0;
            foreach (DataRow row in ds.Tables["all"].Rows)
            {
                string psd = row["密码"] == DBNull.Value ? string.Empty : row["密码"].ToString().Trim();
                if (IsHash(psd) || !IsWeak(psd)) continue;
                if (IsEmptyRow(row)) continue;
                row["密码"] = fix;
                fixedRows++;
            }
            dsinfo.DsRowsCount = fixedRows;
            return dsinfo;
        }

        /// <summary>
        /// 导入人员（Tables["all"]）。DsRowsCount 为导入的行数；返回的 Ds.Tables["all"] 为重复（人员编号、登录名或智能卡已存在）未导入的行。
        /// </summary>
        public DataSetInfo InsStaff(DataSet ds)
        {
            if (ds == null || ds.Tables["all"] == null)
            {
                return new DataSetInfo { StrException = "没有导入的数据。" };
            }
            return staffDAO.InsStaff(ds);
        }

        private static bool IsHash(string s)
        {
            if (s.Length != 32) return false;
            foreach (char c in s)
            {
                if (!Uri.IsHexDigit(c)) return false;
            }
            return true;
        }

        private static bool IsWeak(string s)
        {
            if (s.Length < 8) return true;
            bool lower = false, upper = false, digit = false, other = false;
            foreach (char c in s)
            {
                if (c >= 'a' && c <= 'z') lower = true;
                else if (c >= 'A' && c <= 'Z') upper = true;
                else if (c >= '0' && c <= '9') digit = true;
                else other = true;
            }
            int kinds = (lower ? 1 : 0) + (upper ? 1 : 0) + (digit ? 1 : 0) + (other ? 1 : 0);
            return kinds < 3;
        }

        private static bool IsEmptyRow(DataRow row)
        {
            foreach (object o in row.ItemArray)
            {
                if (o != null && o != DBNull.Value && o.ToString().Trim().Length > 0) return false;
            }
            return true;
        }

        #endregion

        #region 登录日志

        /// <summary>
        /// 全部登录日志分页（每页 20 条，新的在前）；nPage 从 1 起（0 也作第 1 页），DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectStaffLog(int nPage)
        {
            return stafflogDAO.SelectStaffLog(nPage, 20);
        }

        /// <summary>
        /// 某人员的登录日志（新的在前，id 在第 0 列）。
        /// </summary>
        public DataSetInfo SelectStaffLog(string strStaffId)
        {
            return stafflogDAO.SelectStaffLog(strStaffId);
        }

        /// <summary>
        /// 删除某人员超过保留天数（ls_information.stafflognum，0 或未设置时不删）的登录日志。
        /// </summary>
        public TransitInfo ClearStaffLog(string strStaffId)
        {
            int days = staffDAO.GetInformation("stafflognum", 0);
            if (days <= 0) return new TransitInfo();
            return stafflogDAO.ClearStaffLog(strStaffId, days);
        }

        #endregion
    }
}
