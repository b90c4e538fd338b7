using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 条码设置 ls_code：每种条码（条形码/二维码/信息标签）一行，宽度、字号、边距与排序。
    /// </summary>
    public class LSCodeDAO
    {
        /// <summary>
        /// 表结构（LSInstallDAO.CreateTableLS 依次执行）。
        /// </summary>
        internal static readonly string[] CreateTables =
        {
            "CREATE TABLE [ls_code] ([id] int IDENTITY(1,1) PRIMARY KEY, [codeorder] int NULL DEFAULT 0, [codetype] nvarchar(20) NULL, [codewidth] int NULL, [fontsize] int NULL, [space] int NULL)"
        };

        /// <summary>
        /// 新装时三种条码的设置（设备模块的打印页从此表列出条码种类）。
        /// </summary>
        internal static readonly string[] DefaultRows =
        {
            "INSERT INTO [ls_code] ([codeorder], [codetype], [codewidth], [fontsize], [space]) VALUES (1, N'条形码', 120, 12, -8)",
            "INSERT INTO [ls_code] ([codeorder], [codetype], [codewidth], [fontsize], [space]) VALUES (2, N'二维码', 100, 12, 0)",
            "INSERT INTO [ls_code] ([codeorder], [codetype], [codewidth], [fontsize], [space]) VALUES (3, N'信息标签', 100, 12, 0)"
        };

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 所有条码设置（codeorder, codetype, codewidth, fontsize, space），按排序
        /// </summary>
        public DataSetInfo SelectCode()
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT codeorder, codetype, codewidth, fontsize, space FROM ls_code ORDER BY codeorder, id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSCodeDAO.cs SelectCode", ex.Message);
                dsinfo.StrException = "查询条码设置异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 一种条码的设置
        /// </summary>
        /// <param name="strCodeType">条码种类</param>
        public DataSetInfo SelectCode(string strCodeType)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT codeorder, codetype, codewidth, fontsize, space FROM ls_code WHERE codetype=@codetype ORDER BY codeorder, id";
                    cmd.Parameters.AddWithValue("@codetype", strCodeType ?? string.Empty);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSCodeDAO.cs SelectCode", ex.Message);
                dsinfo.StrException = "查询条码设置异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 保存一种条码的设置：已有则修改，没有则添加
        /// </summary>
        /// <param name="strCodeType">条码种类</param>
        /// <param name="nWidth">宽度</param>
        /// <param name="nFontSize">字号</param>
        /// <param name="nSpace">边距</param>
        /// <param name="nOrder">排序</param>
        public TransitInfo InsCode(string strCodeType, int nWidth, int nFontSize, int nSpace, int nOrder)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE ls_code SET codewidth=@codewidth, fontsize=@fontsize, space=@space, codeorder=@codeorder WHERE codetype=@codetype";
                    cmd.Parameters.AddWithValue("@codetype", strCodeType ?? string.Empty);
                    cmd.Parameters.AddWithValue("@codewidth", nWidth);
                    cmd.Parameters.AddWithValue("@fontsize", nFontSize);
                    cmd.Parameters.AddWithValue("@space", nSpace);
                    cmd.Parameters.AddWithValue("@codeorder", nOrder);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    if (trinfo.SuccessRows == 0)
                    {
                        cmd.CommandText = "INSERT INTO ls_code (codeorder, codetype, codewidth, fontsize, space) VALUES (@codeorder, @codetype, @codewidth, @fontsize, @space)";
                        trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSCodeDAO.cs InsCode", ex.Message);
                trinfo.StrException = "保存条码设置异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 删除一种条码的设置
        /// </summary>
        /// <param name="strCodeType">条码种类</param>
        public TransitInfo DelCode(string strCodeType)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM ls_code WHERE codetype=@codetype";
                    cmd.Parameters.AddWithValue("@codetype", strCodeType ?? string.Empty);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSCodeDAO.cs DelCode", ex.Message);
                trinfo.StrException = "删除条码设置异常。";
            }
            return trinfo;
        }
    }
}
