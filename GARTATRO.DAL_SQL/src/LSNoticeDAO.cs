using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 通知公告 ls_notice
    /// </summary>
    public class LSNoticeDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// noticecontent 存 URL 编码后的 HTML；department 为“所有”或以全角逗号“，”连接的部门；attachment 以“|”连接。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_notice] ([id] int IDENTITY(1,1) PRIMARY KEY, [noticetitle] nvarchar(200) NULL, [noticecontent] nvarchar(max) NULL, [department] nvarchar(max) NULL, [noticemanages] nvarchar(50) NULL, [managerid] nvarchar(50) NULL, [noticedate] datetime NULL, [attachment] nvarchar(max) NULL, [noviceview] nvarchar(50) NULL)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        // 列表所取的列：id 在第 0 列（页面隐藏并据此查看）。
        private const string ListColumns = "id, noticetitle, department, CONVERT(varchar(100), noticedate, 20) AS noticedate, noticemanages";

        /// <summary>
        /// 分页查询公告；strDepartment 为空则全部，否则取“所有”及发给该部门的公告。DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo Select(int nPage, int nRows, string strDepartment)
        {
            if (string.IsNullOrWhiteSpace(strDepartment))
            {
                return Page("LSNoticeDAO.cs Select", "1=1", nPage, nRows);
            }
            string strWhere = "(department=N'所有' OR department=@dep OR department LIKE @dep1 OR department LIKE @dep2 OR department LIKE @dep3)";
            string dep = strDepartment.Trim();
            return Page("LSNoticeDAO.cs Select", strWhere, nPage, nRows,
                "@dep", dep, "@dep1", dep + "，%", "@dep2", "%，" + dep, "@dep3", "%，" + dep + "，%");
        }

        /// <summary>
        /// 分页查询某管理员（发布人）的公告。
        /// </summary>
        public DataSetInfo SelectM(int nPage, int nRows, string strManagerId)
        {
            return Page("LSNoticeDAO.cs SelectM", "managerid=@managerid", nPage, nRows, "@managerid", strManagerId ?? string.Empty);
        }

        private DataSetInfo Page(string source, string strWhere, int nPage, int nRows, params object[] nameValues)
        {
            if (nRows < 1) nRows = 20;
            if (nPage < 1) nPage = 1;
            int nStar = (nPage - 1) * nRows;
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP " + nRows.ToString() + " " + ListColumns + " FROM ls_notice WHERE " + strWhere +
                        " AND (id NOT IN (SELECT TOP " + nStar.ToString() + " id FROM ls_notice WHERE " + strWhere + " ORDER BY id DESC)) ORDER BY id DESC";
                    AddParameters(cmd, nameValues);
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM ls_notice WHERE " + strWhere;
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
                dsinfo.StrException = "查询公告异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询一条公告（全部列）。
        /// </summary>
        public DataSetInfo SelectNotice(string strId)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT id, noticetitle, noticecontent, department, noticemanages, managerid, noticedate, attachment, noviceview FROM ls_notice WHERE id=@id";
                    cmd.Parameters.AddWithValue("@id", Convert.ToInt32(strId));
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSNoticeDAO.cs SelectNotice", ex.Message);
                dsinfo.StrException = "查询公告异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加公告，返回新公告的 id；失败返回 0。
        /// </summary>
        public int InsNotice(string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView)
        {
            int id = 0;
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO ls_notice (noticetitle, noticecontent, department, noticemanages, managerid, noticedate, attachment, noviceview) " +
                        "VALUES (@noticetitle, @noticecontent, @department, @noticemanages, @managerid, @noticedate, @attachment, @noviceview); SELECT SCOPE_IDENTITY()";
                    AddParameters(cmd, "@noticetitle", strTitle, "@noticecontent", strContent, "@department", strDepartment,
                        "@noticemanages", strManager, "@managerid", strManagerId, "@noticedate", DateTime.Now,
                        "@attachment", string.Empty, "@noviceview", strView);
                    conn.Open();
                    object o = cmd.ExecuteScalar();
                    if (o != null && o != DBNull.Value)
                    {
                        id = Convert.ToInt32(o);
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSNoticeDAO.cs InsNotice", ex.Message);
                id = 0;
            }
            return id;
        }

        /// <summary>
        /// 修改公告（标题、内容、部门、发布人、查看方式）。
        /// </summary>
        public TransitInfo Up(int nId, string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView)
        {
            return Execute("LSNoticeDAO.cs Up", "修改公告异常。",
                "UPDATE ls_notice SET noticetitle=@noticetitle, noticecontent=@noticecontent, department=@department, noticemanages=@noticemanages, managerid=@managerid, noviceview=@noviceview WHERE id=@id",
                "@noticetitle", strTitle, "@noticecontent", strContent, "@department", strDepartment,
                "@noticemanages", strManager, "@managerid", strManagerId, "@noviceview", strView, "@id", nId);
        }

        /// <summary>
        /// 修改公告附件（“|”连接的文件名）。
        /// </summary>
        public TransitInfo Up(string strId, string strAttachment)
        {
            int nId;
            if (!int.TryParse(strId, out nId))
            {
                return new TransitInfo { StrException = "修改附件异常。" };
            }
            return Execute("LSNoticeDAO.cs Up(attachment)", "修改附件异常。",
                "UPDATE ls_notice SET attachment=@attachment WHERE id=@id", "@attachment", strAttachment, "@id", nId);
        }

        /// <summary>
        /// 删除公告。
        /// </summary>
        public TransitInfo DelNotice(string strId)
        {
            int nId;
            if (!int.TryParse(strId, out nId))
            {
                return new TransitInfo { StrException = "删除公告异常。" };
            }
            return Execute("LSNoticeDAO.cs DelNotice", "删除公告异常。", "DELETE FROM ls_notice WHERE id=@id", "@id", nId);
        }

        /// <summary>
        /// 公告的附件（“|”连接）；没有则为空串。
        /// </summary>
        public string GetAttachment(string strId)
        {
            string str = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT attachment FROM ls_notice WHERE id=@id";
                    cmd.Parameters.AddWithValue("@id", Convert.ToInt32(strId));
                    conn.Open();
                    object o = cmd.ExecuteScalar();
                    if (o != null && o != DBNull.Value)
                    {
                        str = o.ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSNoticeDAO.cs GetAttachment", ex.Message);
            }
            return str;
        }

        private TransitInfo Execute(string source, string strFail, string sql, params object[] nameValues)
        {
            trinfo = new TransitInfo();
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
                trinfo.StrException = strFail;
            }
            return trinfo;
        }

        private static void AddParameters(SqlCommand cmd, params object[] nameValues)
        {
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? string.Empty);
            }
        }
    }
}
