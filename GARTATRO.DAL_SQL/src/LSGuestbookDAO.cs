using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 留言 ls_guestbook
    /// </summary>
    public class LSGuestbookDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_guestbook] ([id] int IDENTITY(1,1) PRIMARY KEY, [人员编号] nvarchar(50) NULL, [留言人] nvarchar(50) NULL, [department] nvarchar(100) NULL, [留言内容] nvarchar(max) NULL, [留言时间] datetime NULL, [回复内容] nvarchar(max) NULL, [回复人] nvarchar(50) NULL, [回复人编号] nvarchar(50) NULL, [回复时间] datetime NULL)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        // 列表所取的列：管理页面 Cells[1]（前有勾选列）或 Cells[0] 为 id，其后 人员编号、留言人、department、留言时间、留言内容、回复内容。
        private const string ListColumns = "id, [人员编号], [留言人], department, CONVERT(varchar(100), [留言时间], 20) AS [留言时间], [留言内容], [回复内容], [回复人], CONVERT(varchar(100), [回复时间], 20) AS [回复时间]";

        /// <summary>
        /// 分页查询全部留言。DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectGuestbook(int nRows, int nPage)
        {
            return Page("LSGuestbookDAO.cs SelectGuestbook", "1=1", nRows, nPage);
        }

        /// <summary>
        /// 分页查询某人员的留言。
        /// </summary>
        public DataSetInfo SelectGuestbook(int nRows, int nPage, string strStaffId)
        {
            return Page("LSGuestbookDAO.cs SelectGuestbook(staff)", "[人员编号]=@staffid", nRows, nPage, "@staffid", strStaffId ?? string.Empty);
        }

        /// <summary>
        /// 分页查询某部门的留言。
        /// </summary>
        public DataSetInfo SelectGuestbookDepartment(int nRows, int nPage, string strDepartment)
        {
            return Page("LSGuestbookDAO.cs SelectGuestbookDepartment", "department=@department", nRows, nPage, "@department", strDepartment ?? string.Empty);
        }

        /// <summary>
        /// 查询一条留言（全部列）。
        /// </summary>
        public DataSetInfo SelectGuestbook(string strId)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT id, [人员编号], [留言人], department, [留言内容], [留言时间], [回复内容], [回复人], [回复人编号], [回复时间] FROM ls_guestbook WHERE id=@id";
                    cmd.Parameters.AddWithValue("@id", Convert.ToInt32(strId));
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSGuestbookDAO.cs SelectGuestbook(id)", ex.Message);
                dsinfo.StrException = "查询留言异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加留言。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strName, string strDepartment, string strContent)
        {
            return Execute("LSGuestbookDAO.cs Ins", "添加留言异常。",
                "INSERT INTO ls_guestbook ([人员编号], [留言人], department, [留言内容], [留言时间]) VALUES (@staffid, @name, @department, @content, @time)",
                "@staffid", strStaffId, "@name", strName, "@department", strDepartment, "@content", strContent, "@time", DateTime.Now);
        }

        /// <summary>
        /// 回复留言。
        /// </summary>
        public TransitInfo Up(string strId, string strReply, string strName, string strManagerId)
        {
            int nId;
            if (!int.TryParse(strId, out nId))
            {
                return new TransitInfo { StrException = "回复留言异常。" };
            }
            return Execute("LSGuestbookDAO.cs Up", "回复留言异常。",
                "UPDATE ls_guestbook SET [回复内容]=@reply, [回复人]=@name, [回复人编号]=@managerid, [回复时间]=@time WHERE id=@id",
                "@reply", strReply, "@name", strName, "@managerid", strManagerId, "@time", DateTime.Now, "@id", nId);
        }

        /// <summary>
        /// 删除留言。
        /// </summary>
        public TransitInfo DelGuestBook(string strId)
        {
            int nId;
            if (!int.TryParse(strId, out nId))
            {
                return new TransitInfo { StrException = "删除留言异常。" };
            }
            return Execute("LSGuestbookDAO.cs DelGuestBook", "删除留言异常。", "DELETE FROM ls_guestbook WHERE id=@id", "@id", nId);
        }

        private DataSetInfo Page(string source, string strWhere, int nRows, int nPage, params object[] nameValues)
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
                    cmd.CommandText = "SELECT TOP " + nRows.ToString() + " " + ListColumns + " FROM ls_guestbook WHERE " + strWhere +
                        " AND (id NOT IN (SELECT TOP " + nStar.ToString() + " id FROM ls_guestbook WHERE " + strWhere + " ORDER BY id DESC)) ORDER BY id DESC";
                    AddParameters(cmd, nameValues);
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM ls_guestbook WHERE " + strWhere;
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
                dsinfo.StrException = "查询留言异常。";
            }
            return dsinfo;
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
