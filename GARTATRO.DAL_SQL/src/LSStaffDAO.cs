using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 人员 ls_staff（人员登录日志 ls_stafflog 见 LSStaffLogDAO）
    /// </summary>
    public class LSStaffDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// 帐号状态：正常/禁用/锁定；在职状态：在职/退休/调出/辞职/辞退/交流出/其他；权限：无（普通人员）、其他（维修人员）等。
        /// 密码标记 "0" 表示下次登录须修改密码，"" 表示已修改；找回码为 "验证码|时间"；错误次数为连续输错密码的次数。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_staff] ([id] int IDENTITY(1,1) PRIMARY KEY, [人员编号] nvarchar(50) NOT NULL, [登录名] nvarchar(50) NULL, [密码] nvarchar(100) NULL, [智能卡] nvarchar(50) NULL, [姓名] nvarchar(50) NULL, [所属机构] nvarchar(100) NULL, [权限] nvarchar(50) NULL DEFAULT N'无', [电话] nvarchar(50) NULL, [邮箱] nvarchar(100) NULL, [帐号状态] nvarchar(10) NULL DEFAULT N'正常', [在职状态] nvarchar(10) NULL DEFAULT N'在职', [unionid] nvarchar(100) NULL, [openid] nvarchar(100) NULL, [wxopenid] nvarchar(100) NULL, [密码标记] nvarchar(10) NULL DEFAULT N'0', [找回码] nvarchar(100) NULL, [错误次数] int NULL DEFAULT 0)",
            "CREATE TABLE [ls_stafflog] ([id] int IDENTITY(1,1) PRIMARY KEY, [人员编号] nvarchar(50) NULL, [姓名] nvarchar(50) NULL, [登录方式] nvarchar(50) NULL, [登录IP] nvarchar(50) NULL, [登录时间] datetime NULL)"
        };

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 列表所取的列：id 在第 0 列（列表页面隐藏或据此编辑、删除），人员编号在第 1 列，权限在第 6 列。
        /// </summary>
        private const string ListColumns = "id, [人员编号], [登录名], [智能卡], [姓名], [所属机构], [权限], [电话], [邮箱], [帐号状态], [在职状态]";

        /// <summary>
        /// 一个人员的全部信息（不含找回码与错误次数）。
        /// </summary>
        private const string FullColumns = "id, [人员编号], [登录名], [密码], [智能卡], [姓名], [所属机构], [权限], [电话], [邮箱], [帐号状态], [在职状态], [unionid], [openid], [wxopenid], [密码标记]";

        #region 查询

        /// <summary>
        /// 按登录名或人员编号取人员编号；登录名优先。没有则返回空字符串。
        /// </summary>
        public string GetStaffId(string strLogin)
        {
            if (string.IsNullOrWhiteSpace(strLogin)) return string.Empty;
            object obj = Scalar("LSStaffDAO.cs GetStaffId",
                "SELECT [人员编号] FROM ls_staff WHERE ([登录名]=@v AND [登录名]<>N'') OR [人员编号]=@v ORDER BY CASE WHEN [登录名]=@v THEN 0 ELSE 1 END, id",
                "@v", strLogin.Trim());
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 登录校验所需的信息：人员编号、姓名、权限、所属机构、密码、帐号状态、错误次数。
        /// </summary>
        public DataSetInfo GetLoginInfo(string strStaffId)
        {
            return Query("LSStaffDAO.cs GetLoginInfo", "查询人员异常。",
                "SELECT [人员编号], [姓名], [权限], [所属机构], [密码], [帐号状态], ISNULL([错误次数], 0) AS [错误次数] FROM ls_staff WHERE [人员编号]=@staffid",
                "@staffid", strStaffId ?? string.Empty);
        }

        /// <summary>
        /// 按人员编号取一个字段（姓名、电话、密码、密码标记、找回码等），没有则返回空字符串。
        /// </summary>
        public string GetField(string strStaffId, string strField)
        {
            string column;
            switch (strField)
            {
                case "姓名":
                case "所属机构":
                case "电话":
                case "邮箱":
                case "密码":
                case "密码标记":
                case "openid":
                case "unionid":
                case "登录名":
                case "找回码":
                    column = "[" + strField + "]";
                    break;
                default:
                    return string.Empty;
            }
            if (string.IsNullOrWhiteSpace(strStaffId)) return string.Empty;
            object obj = Scalar("LSStaffDAO.cs GetField", "SELECT " + column + " FROM ls_staff WHERE [人员编号]=@staffid", "@staffid", strStaffId.Trim());
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 人员姓名。
        /// </summary>
        public string GetStaffName(string strStaffId)
        {
            return GetField(strStaffId, "姓名");
        }

        /// <summary>
        /// 按人员编号查询一个人员的全部信息。
        /// </summary>
        public DataSetInfo GetStaffStaffId(string strStaffId)
        {
            return Query("LSStaffDAO.cs GetStaffStaffId", "查询人员异常。",
                "SELECT " + FullColumns + " FROM ls_staff WHERE [人员编号]=@staffid",
                "@staffid", (strStaffId ?? string.Empty).Trim());
        }

        /// <summary>
        /// 按人员编号查询一个人员（列表列，含所属机构）。
        /// </summary>
        public DataSetInfo GetLogin(string strStaffId)
        {
            return Query("LSStaffDAO.cs GetLogin", "查询人员异常。",
                "SELECT " + ListColumns + " FROM ls_staff WHERE [人员编号]=@staffid",
                "@staffid", (strStaffId ?? string.Empty).Trim());
        }

        /// <summary>
        /// 按记录 id 查询一个人员的全部信息。
        /// </summary>
        public DataSetInfo GetStaff(string strId)
        {
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            return Query("LSStaffDAO.cs GetStaff(id)", "查询人员异常。",
                "SELECT " + FullColumns + " FROM ls_staff WHERE id=@id", "@id", id);
        }

        /// <summary>
        /// 全部人员。
        /// </summary>
        public DataSetInfo GetStaff()
        {
            return Query("LSStaffDAO.cs GetStaff", "查询人员异常。", "SELECT " + ListColumns + " FROM ls_staff ORDER BY id");
        }

        /// <summary>
        /// 某机构的全部人员。
        /// </summary>
        public DataSetInfo GetStaffDepartment(string strDepartment)
        {
            return Query("LSStaffDAO.cs GetStaffDepartment", "查询人员异常。",
                "SELECT " + ListColumns + " FROM ls_staff WHERE [所属机构]=@dep ORDER BY id", "@dep", strDepartment ?? string.Empty);
        }

        /// <summary>
        /// 按人员编号、登录名、姓名或智能卡精确查找人员。
        /// </summary>
        public DataSetInfo GetStaffA(string strKey)
        {
            return Query("LSStaffDAO.cs GetStaffA", "查询人员异常。",
                "SELECT " + ListColumns + " FROM ls_staff WHERE [人员编号]=@key OR ([登录名]=@key AND [登录名]<>N'') OR [姓名]=@key OR ([智能卡]=@key AND [智能卡]<>N'') ORDER BY id",
                "@key", (strKey ?? string.Empty).Trim());
        }

        /// <summary>
        /// 按机构和关键字（人员编号、登录名相同或姓名含有）查询人员；机构为空或“所有”时不限机构。
        /// </summary>
        public DataSetInfo GetStaff(string strDepartment, string strKey)
        {
            List<object> p = new List<object>();
            string where = KeyWhere(strDepartment, strKey, p);
            return Query("LSStaffDAO.cs GetStaff(dep,key)", "查询人员异常。",
                "SELECT " + ListColumns + " FROM ls_staff WHERE " + where + " ORDER BY id", p.ToArray());
        }

        /// <summary>
        /// 按机构和关键字分页查询人员；DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo GetStaffDepartment(string strKey, string strDepartment, int nPage, int nRows)
        {
            List<object> p = new List<object>();
            string where = KeyWhere(strDepartment, strKey, p);
            return Page("LSStaffDAO.cs GetStaffDepartment", where, nPage, nRows, p.ToArray());
        }

        /// <summary>
        /// 按机构和关键字统计人员数。
        /// </summary>
        public int RowsDepartment(string strKey, string strDepartment)
        {
            List<object> p = new List<object>();
            string where = KeyWhere(strDepartment, strKey, p);
            object obj = Scalar("LSStaffDAO.cs RowsDepartment", "SELECT COUNT(*) FROM ls_staff WHERE " + where, p.ToArray());
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按机构、权限、帐号状态、在职状态分页查询；条件为空或“所有”“全部”时不限。DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo Select(int nRows, int nPage, string strDepartment, string strPost, string strState, string strLoginState)
        {
            List<object> p = new List<object>();
            string where = FilterWhere(strDepartment, strPost, strState, strLoginState, p);
            return Page("LSStaffDAO.cs Select", where, nPage, nRows, p.ToArray());
        }

        /// <summary>
        /// 按机构、权限、帐号状态、在职状态查询全部（导出、打印）。
        /// </summary>
        public DataSetInfo Select(string strDepartment, string strPost, string strState, string strLoginState)
        {
            List<object> p = new List<object>();
            string where = FilterWhere(strDepartment, strPost, strState, strLoginState, p);
            return Query("LSStaffDAO.cs Select", "查询人员异常。", "SELECT " + ListColumns + " FROM ls_staff WHERE " + where + " ORDER BY id", p.ToArray());
        }

        /// <summary>
        /// 按某列精确查询人员（智能卡、unionid、电话、邮箱）；onlyNormal 为 true 时只取帐号状态正常的人员。
        /// </summary>
        public DataSetInfo SelectBy(string strField, string strValue, bool onlyNormal)
        {
            string column;
            switch (strField)
            {
                case "智能卡":
                case "unionid":
                case "电话":
                case "邮箱":
                    column = "[" + strField + "]";
                    break;
                default:
                    throw new ArgumentException(strField);
            }
            return Query("LSStaffDAO.cs SelectBy " + strField, "查询人员异常。",
                "SELECT " + ListColumns + " FROM ls_staff WHERE " + column + "=@v AND " + column + "<>N''" + (onlyNormal ? " AND [帐号状态]=N'正常'" : "") + " ORDER BY id",
                "@v", (strValue ?? string.Empty).Trim());
        }

        /// <summary>
        /// 全部人员编号。
        /// </summary>
        public string[] SelectStaffId()
        {
            DataSetInfo info = Query("LSStaffDAO.cs SelectStaffId", "查询人员异常。", "SELECT [人员编号] FROM ls_staff ORDER BY id");
            if (info.StrException != null) return new string[0];
            string[] arr = new string[info.Ds.Tables[0].Rows.Count];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = info.Ds.Tables[0].Rows[i][0].ToString().Trim();
            }
            return arr;
        }

        /// <summary>
        /// 下一个人员编号：现有纯数字编号的最大值加 1（保持位数），没有时为 1001。
        /// </summary>
        public string GetStaffid()
        {
            string[] ids = SelectStaffId();
            long max = 0;
            int width = 0;
            foreach (string s in ids)
            {
                long n;
                if (s.Length > 0 && s.Length < 19 && IsDigits(s) && long.TryParse(s, out n) && n >= max)
                {
                    max = n;
                    width = s.Length;
                }
            }
            if (width == 0) return "1001";
            return (max + 1).ToString().PadLeft(width, '0');
        }

        /// <summary>
        /// 是否存在值重复的其他人员：人员编号、登录名、智能卡（空值不比较）；登录名也不得与他人的人员编号相同。
        /// </summary>
        public int RowsDuplicate(int nExceptId, string strStaffId, string strLogin, string strCardId)
        {
            object obj = Scalar("LSStaffDAO.cs RowsDuplicate",
                "SELECT COUNT(*) FROM ls_staff WHERE id<>@id AND ((@staffid<>N'' AND [人员编号]=@staffid) OR (@login<>N'' AND ([登录名]=@login OR [人员编号]=@login)) OR (@staffid<>N'' AND [登录名]=@staffid) OR (@card<>N'' AND [智能卡]=@card))",
                "@id", nExceptId, "@staffid", (strStaffId ?? string.Empty).Trim(), "@login", (strLogin ?? string.Empty).Trim(), "@card", (strCardId ?? string.Empty).Trim());
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按记录 id 取人员编号。
        /// </summary>
        public string GetStaffIdById(string strId)
        {
            int id;
            if (!int.TryParse((strId ?? string.Empty).Trim(), out id)) return string.Empty;
            object obj = Scalar("LSStaffDAO.cs GetStaffIdById", "SELECT [人员编号] FROM ls_staff WHERE id=@id", "@id", id);
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 系统设置 ls_information 中的整数项（logerrnum 密码错误次数、stafflognum 人员日志保留天数），读不到时返回 nDefault。
        /// </summary>
        public int GetInformation(string strColumn, int nDefault)
        {
            if (strColumn != "logerrnum" && strColumn != "stafflognum") return nDefault;
            object obj = Scalar("LSStaffDAO.cs GetInformation", "SELECT " + strColumn + " FROM ls_information");
            int n;
            if (obj != null && int.TryParse(obj.ToString().Trim(), out n)) return n;
            return nDefault;
        }

        #endregion

        #region 修改

        /// <summary>
        /// 添加人员（须改密码标记 "0"）。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strLogin, string strPsd, string strCardId, string strName, string strDepartment, string strPost, string strTel, string strEmail)
        {
            return Execute("LSStaffDAO.cs Ins", "添加人员异常。",
                "INSERT INTO ls_staff ([人员编号], [登录名], [密码], [智能卡], [姓名], [所属机构], [权限], [电话], [邮箱], [帐号状态], [在职状态], [unionid], [openid], [wxopenid], [密码标记], [找回码], [错误次数]) " +
                "VALUES (@staffid, @login, @psd, @card, @name, @dep, @post, @tel, @email, N'正常', N'在职', N'', N'', N'', N'0', N'', 0)",
                "@staffid", Str(strStaffId), "@login", Str(strLogin), "@psd", Str(strPsd), "@card", Str(strCardId), "@name", Str(strName),
                "@dep", Str(strDepartment), "@post", string.IsNullOrWhiteSpace(strPost) ? "无" : strPost.Trim(), "@tel", Str(strTel), "@email", Str(strEmail));
        }

        /// <summary>
        /// 修改人员全部信息（按记录 id）；帐号状态改为正常时清零错误次数。
        /// </summary>
        public TransitInfo UpdateStaff(int nId, string strStaffId, string strLogin, string strCardId, string strUnionid, string strOpenid, string strWxOpenid, string strName, string strDepartment, string strPost, string strTel, string strEmail, string strZhuangtai, string strZaizhi)
        {
            return Execute("LSStaffDAO.cs UpdateStaff", "修改人员异常。",
                "UPDATE ls_staff SET [人员编号]=@staffid, [登录名]=@login, [智能卡]=@card, [unionid]=@unionid, [openid]=@openid, [wxopenid]=@wxopenid, [姓名]=@name, [所属机构]=@dep, [权限]=@post, [电话]=@tel, [邮箱]=@email, [帐号状态]=@zt, [在职状态]=@zz, " +
                "[错误次数]=CASE WHEN @zt=N'正常' THEN 0 ELSE ISNULL([错误次数], 0) END WHERE id=@id",
                "@staffid", Str(strStaffId), "@login", Str(strLogin), "@card", Str(strCardId), "@unionid", Str(strUnionid), "@openid", Str(strOpenid), "@wxopenid", Str(strWxOpenid),
                "@name", Str(strName), "@dep", Str(strDepartment), "@post", Str(strPost), "@tel", Str(strTel), "@email", Str(strEmail), "@zt", Str(strZhuangtai), "@zz", Str(strZaizhi), "@id", nId);
        }

        /// <summary>
        /// 本人修改登录名、电话、邮箱（按记录 id）。
        /// </summary>
        public TransitInfo UpdateStaff(int nId, string strLogin, string strTel, string strEmail)
        {
            return Execute("LSStaffDAO.cs UpdateStaff(4)", "修改人员信息异常。",
                "UPDATE ls_staff SET [登录名]=@login, [电话]=@tel, [邮箱]=@email WHERE id=@id",
                "@login", Str(strLogin), "@tel", Str(strTel), "@email", Str(strEmail), "@id", nId);
        }

        /// <summary>
        /// 修改密码（按人员编号）并设置须改密码标记，清零错误次数。
        /// </summary>
        public TransitInfo UpStaffPsd(string strStaffId, string strPsd, string strTag)
        {
            return Execute("LSStaffDAO.cs UpStaffPsd", "修改密码异常。",
                "UPDATE ls_staff SET [密码]=@psd, [密码标记]=@tag, [错误次数]=0 WHERE [人员编号]=@staffid",
                "@psd", Str(strPsd), "@tag", Str(strTag), "@staffid", Str(strStaffId));
        }

        /// <summary>
        /// 按人员编号修改一个字段（登录名以外的简单字段：unionid、openid、找回码）。
        /// </summary>
        public TransitInfo UpdateField(string strStaffId, string strField, string strValue)
        {
            string column;
            switch (strField)
            {
                case "unionid":
                case "openid":
                case "找回码":
                    column = "[" + strField + "]";
                    break;
                default:
                    throw new ArgumentException(strField);
            }
            return Execute("LSStaffDAO.cs UpdateField " + strField, "修改人员信息异常。",
                "UPDATE ls_staff SET " + column + "=@v WHERE [人员编号]=@staffid", "@v", Str(strValue), "@staffid", Str(strStaffId));
        }

        /// <summary>
        /// 按记录 id 修改所属机构、帐号状态或在职状态；帐号状态改为正常时清零错误次数。
        /// </summary>
        public TransitInfo UpdateFieldById(string strId, string strField, string strValue)
        {
            string sql;
            switch (strField)
            {
                case "所属机构":
                    sql = "UPDATE ls_staff SET [所属机构]=@v WHERE id=@id";
                    break;
                case "帐号状态":
                    sql = "UPDATE ls_staff SET [帐号状态]=@v, [错误次数]=CASE WHEN @v=N'正常' THEN 0 ELSE ISNULL([错误次数], 0) END WHERE id=@id";
                    break;
                case "在职状态":
                    sql = "UPDATE ls_staff SET [在职状态]=@v WHERE id=@id";
                    break;
                default:
                    throw new ArgumentException(strField);
            }
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            return Execute("LSStaffDAO.cs UpdateFieldById " + strField, "修改人员异常。", sql, "@v", Str(strValue), "@id", id);
        }

        /// <summary>
        /// 记下连续输错密码的次数；bLock 为 true 时同时锁定帐号。
        /// </summary>
        public TransitInfo SetLoginError(string strStaffId, int nErrors, bool bLock)
        {
            return Execute("LSStaffDAO.cs SetLoginError", "记录登录错误异常。",
                "UPDATE ls_staff SET [错误次数]=@n" + (bLock ? ", [帐号状态]=N'锁定'" : "") + " WHERE [人员编号]=@staffid",
                "@n", nErrors, "@staffid", Str(strStaffId));
        }

        /// <summary>
        /// 用找回码重设密码：同时清除找回码、须改密码标记和错误次数，锁定的帐号恢复正常（禁用的不变）。
        /// </summary>
        public TransitInfo ForgetReset(string strStaffId, string strPsd)
        {
            return Execute("LSStaffDAO.cs ForgetReset", "重设密码异常。",
                "UPDATE ls_staff SET [密码]=@psd, [找回码]=N'', [密码标记]=N'', [错误次数]=0, [帐号状态]=CASE WHEN [帐号状态]=N'锁定' THEN N'正常' ELSE [帐号状态] END WHERE [人员编号]=@staffid",
                "@psd", Str(strPsd), "@staffid", Str(strStaffId));
        }

        /// <summary>
        /// 删除人员（按记录 id），同时删除其管理权限。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            TransitInfo trinfo = new TransitInfo();
            int id;
            int.TryParse((strId ?? string.Empty).Trim(), out id);
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandText = "DELETE FROM ls_permission WHERE staffid IN (SELECT [人员编号] FROM ls_staff WHERE id=@id)";
                cmd1.Parameters.AddWithValue("@id", id);
                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandText = "DELETE FROM ls_staff WHERE id=@id";
                cmd2.Parameters.AddWithValue("@id", id);
                SqlTransaction transaction = null;
                try
                {
                    conn.Open();
                    transaction = conn.BeginTransaction();
                    cmd1.Transaction = transaction;
                    cmd2.Transaction = transaction;
                    cmd1.ExecuteNonQuery();
                    trinfo.SuccessRows = cmd2.ExecuteNonQuery();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    if (transaction != null)
                    {
                        try { transaction.Rollback(); } catch (Exception) { }
                    }
                    exlog.InsException("LSStaffDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除人员异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 导入人员：Tables["all"] 中人员编号、登录名或智能卡与已有人员（或前面已导入的行）重复的行不导入，放回返回数据集的 "all" 表；
        /// 全空的行跳过。DsRowsCount 为导入的行数。没有“密码”列时密码为空，须由管理员重设。
        /// </summary>
        public DataSetInfo InsStaff(DataSet ds)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            DataTable all = ds.Tables["all"];
            DataTable dup = all.Clone();
            dup.TableName = "all";
            int inserted = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    conn.Open();
                    for (int i = 0; i < all.Rows.Count; i++)
                    {
                        DataRow row = all.Rows[i];
                        if (IsEmptyRow(row)) continue;
                        string staffid = Cell(row, "人员编号");
                        string login = Cell(row, "登录名");
                        string card = Cell(row, "智能卡");
                        SqlCommand cmdDup = conn.CreateCommand();
                        cmdDup.CommandText = "SELECT COUNT(*) FROM ls_staff WHERE [人员编号]=@staffid OR (@login<>N'' AND ([登录名]=@login OR [人员编号]=@login)) OR [登录名]=@staffid OR (@card<>N'' AND [智能卡]=@card)";
                        cmdDup.Parameters.AddWithValue("@staffid", staffid);
                        cmdDup.Parameters.AddWithValue("@login", login);
                        cmdDup.Parameters.AddWithValue("@card", card);
                        if (Convert.ToInt32(cmdDup.ExecuteScalar()) > 0)
                        {
                            dup.ImportRow(row);
                            continue;
                        }
                        string post = Cell(row, "权限");
                        SqlCommand cmd = conn.CreateCommand();
                        cmd.CommandText = "INSERT INTO ls_staff ([人员编号], [登录名], [密码], [智能卡], [姓名], [所属机构], [权限], [电话], [邮箱], [帐号状态], [在职状态], [unionid], [openid], [wxopenid], [密码标记], [找回码], [错误次数]) " +
                            "VALUES (@staffid, @login, @psd, @card, @name, @dep, @post, @tel, @email, N'正常', N'在职', N'', N'', N'', N'0', N'', 0)";
                        cmd.Parameters.AddWithValue("@staffid", staffid);
                        cmd.Parameters.AddWithValue("@login", login);
                        cmd.Parameters.AddWithValue("@psd", Cell(row, "密码"));
                        cmd.Parameters.AddWithValue("@card", card);
                        cmd.Parameters.AddWithValue("@name", Cell(row, "姓名"));
                        cmd.Parameters.AddWithValue("@dep", Cell(row, "所属机构"));
                        cmd.Parameters.AddWithValue("@post", post.Length == 0 ? "无" : post);
                        cmd.Parameters.AddWithValue("@tel", Cell(row, "电话"));
                        cmd.Parameters.AddWithValue("@email", Cell(row, "邮箱"));
                        inserted += cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("LSStaffDAO.cs InsStaff", ex.Message);
                    dsinfo.StrException = "导入人员异常，已导入 " + inserted.ToString() + " 行。";
                    return dsinfo;
                }
            }
            DataSet result = new DataSet();
            result.Tables.Add(dup);
            dsinfo.Ds = result;
            dsinfo.DsRowsCount = inserted;
            return dsinfo;
        }

        #endregion

        #region 内部

        private static string Str(string s)
        {
            return s == null ? string.Empty : s.Trim();
        }

        private static bool IsDigits(string s)
        {
            foreach (char c in s)
            {
                if (c < '0' || c > '9') return false;
            }
            return true;
        }

        private static string Cell(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value) return string.Empty;
            return row[column].ToString().Trim();
        }

        private static bool IsEmptyRow(DataRow row)
        {
            foreach (object o in row.ItemArray)
            {
                if (o != null && o != DBNull.Value && o.ToString().Trim().Length > 0) return false;
            }
            return true;
        }

        /// <summary>
        /// 值为空或“所有”“全部”时不作为条件。
        /// </summary>
        internal static bool IsAll(string s)
        {
            return string.IsNullOrWhiteSpace(s) || s.Trim() == "所有" || s.Trim() == "全部" || s.Trim() == "所有机构";
        }

        private static string FilterWhere(string strDepartment, string strPost, string strState, string strLoginState, List<object> p)
        {
            string where = "1=1";
            if (!IsAll(strDepartment)) { where += " AND [所属机构]=@dep"; p.Add("@dep"); p.Add(strDepartment.Trim()); }
            if (!IsAll(strPost)) { where += " AND [权限]=@post"; p.Add("@post"); p.Add(strPost.Trim()); }
            if (!IsAll(strState)) { where += " AND [帐号状态]=@state"; p.Add("@state"); p.Add(strState.Trim()); }
            if (!IsAll(strLoginState)) { where += " AND [在职状态]=@sel"; p.Add("@sel"); p.Add(strLoginState.Trim()); }
            return where;
        }

        private static string KeyWhere(string strDepartment, string strKey, List<object> p)
        {
            string where = "1=1";
            if (!IsAll(strDepartment)) { where += " AND [所属机构]=@dep"; p.Add("@dep"); p.Add(strDepartment.Trim()); }
            if (!string.IsNullOrWhiteSpace(strKey))
            {
                where += " AND ([人员编号]=@key OR [登录名]=@key OR [姓名] LIKE @like)";
                p.Add("@key"); p.Add(strKey.Trim());
                p.Add("@like"); p.Add("%" + strKey.Trim() + "%");
            }
            return where;
        }

        private DataSetInfo Page(string source, string strWhere, int nPage, int nRows, params object[] nameValues)
        {
            if (nRows < 1) nRows = 20;
            if (nPage < 1) nPage = 1;
            int nStar = (nPage - 1) * nRows;
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP " + nRows.ToString() + " " + ListColumns + " FROM ls_staff WHERE " + strWhere +
                        " AND (id NOT IN (SELECT TOP " + nStar.ToString() + " id FROM ls_staff WHERE " + strWhere + " ORDER BY id)) ORDER BY id";
                    AddParameters(cmd, nameValues);
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM ls_staff WHERE " + strWhere;
                    AddParameters(cmdCount, nameValues);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    conn.Open();
                    dsinfo.DsRowsCount = Convert.ToInt32(cmdCount.ExecuteScalar());
                    dsinfo.Ds = ds;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                dsinfo.StrException = "查询人员异常。";
            }
            return dsinfo;
        }

        private DataSetInfo Query(string source, string strError, string sql, params object[] nameValues)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    AddParameters(cmd, nameValues);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                dsinfo.StrException = strError;
            }
            return dsinfo;
        }

        private TransitInfo Execute(string source, string strError, string sql, params object[] nameValues)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    AddParameters(cmd, nameValues);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                trinfo.StrException = strError;
            }
            return trinfo;
        }

        private object Scalar(string source, string sql, params object[] nameValues)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    AddParameters(cmd, nameValues);
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == DBNull.Value ? null : obj;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                return null;
            }
        }

        internal static void AddParameters(SqlCommand cmd, object[] nameValues)
        {
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
        }

        #endregion
    }
}
