/*
 * Provides data access for the cms_template table, opening a fresh SqlConnection per call with the
 * string from configstringDAO.DecryptLsString(). The isdefault column marks a type's default
 * template with the literal '是' and clears it with an empty string. UpdateInitializeIsDefault
 * clears every row of a type and UpdateIsDefault marks one row, so the two are called in that
 * order to leave a single default. Rows(TemplateName, FileName) and Rows(TemplateType) count
 * clashes and defaults, and GetTemplateName and GetFileNameDefault look up single values. Failures
 * are logged through exlog and reported as empty strings, zeros or StrException text, not thrown
 * from inside the try blocks.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;


namespace CMS.DAL_SQL
{
    public class CmsTemplateDAO
    {
        /// <summary>
        /// Supplies the connection string for every method. Nothing holds a connection between
        /// calls.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Shared holders that Ins, the Update methods, DelId, GetList and Select replace with
        /// fresh objects before filling them.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Receives the exception message and a label naming the failing method, and the caller
        /// gets only a default or StrException.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="TemplateName"></param>
        /// <param name="FileName"></param>
        /// <param name="TemplateType"></param>
        /// <param name="IsDefault"></param>
        /// <returns></returns>
        public TransitInfo Ins(string TemplateName, string FileName, string TemplateType, string IsDefault)
        {
            // SuccessRows holds the inserted row count, 1 on success. On failure it keeps its
            // default and StrException is set.
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // IsDefault is stored exactly as passed. Nothing here clears other defaults of the
                // same type, so inserting with '是' can leave two defaults unless the caller runs
                // UpdateInitializeIsDefault first.
                sqlCommand.CommandText = "INSERT INTO cms_template ([templatename],[filename],[templatetype],[isdefault]) VALUES (@templatename,@filename,@templatetype,@isdefault)";
                sqlCommand.Parameters.AddWithValue("@templatename", TemplateName);
                sqlCommand.Parameters.AddWithValue("@filename", FileName);
                sqlCommand.Parameters.AddWithValue("@templatetype", TemplateType);
                sqlCommand.Parameters.AddWithValue("@isdefault", IsDefault);
                try
                {
                    // A new SqlConnection starts closed, so it is opened here inside the try, and
                    // a connection failure is logged rather than thrown.
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs Ins", ex.Message);
                    trinfo.StrException = "添加栏目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo GetList()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Groups by templatetype descending, and within a type rows with isdefault '是'
                // sort before those with an empty string, then by id ascending.
                sqlCommand.CommandText = "select * from [cms_template] order by templatetype desc ,isdefault desc,id";
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
                sqlDataAdapter.SelectCommand = sqlCommand;
                DataSet ds = new DataSet();
                try
                {
                    sqlDataAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs GetList", ex.Message);
                    dsinfo.StrException = "查询栏目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 统计同名或同文件名的模板数
        /// </summary>
        /// <param name="TemplateName"></param>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public int Rows(string TemplateName,string FileName)
        {
            // The count is 0 when nothing clashes, and also when the query fails, because the
            // catch returns 0 too.
            int iRows = 0;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // OR makes any row that shares either the name or the file name count. With one
                // row sharing the name and another sharing the file name, the result is 2, so any
                // value above 0 means a clash.
                sqlCommand.CommandText = "select COUNT(1) from [cms_template] where templatename=@templatename OR filename=@filename";
                sqlCommand.Parameters.AddWithValue("@templatename", TemplateName);
                sqlCommand.Parameters.AddWithValue("@filename", FileName);
                try
                {
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        // COUNT returns an int, so Convert.ToInt32 only unboxes it.
                        iRows = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs Rows", ex.Message);
                    return 0;
                }
            }
            return iRows;
        }

        /// <summary>
        /// 统计该类型的默认模板数
        /// </summary>
        /// <param name="TemplateType"></param>
        /// <returns></returns>
        public int Rows(string TemplateType)
        {
            int iRows = 0;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // Counts only rows marked with the literal '是' for this type. An empty isdefault,
                // as written by UpdateInitializeIsDefault, is not counted.
                sqlCommand.CommandText = "select COUNT(1) from [cms_template] where templatetype=@templatetype AND isdefault=@isdefault";
                sqlCommand.Parameters.AddWithValue("@templatetype", TemplateType);
                sqlCommand.Parameters.AddWithValue("@isdefault", "是");
                try
                {
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        iRows = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs Rows", ex.Message);
                    // A failed query reports 0 defaults, which is the same answer as a type with
                    // none.
                    return 0;
                }
            }
            return iRows;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public string GetTemplateName(string Filename)
        {
            string strTemplateName = string.Empty;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // Without ORDER BY, when several rows share the file name, which row's
                // templatename ExecuteScalar returns is not fixed.
                sqlCommand.CommandText = "select templatename from [cms_template] where filename=@filename";
                sqlCommand.Parameters.AddWithValue("@filename", Filename);
                try
                {
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        // No match gives null, leaving strTemplateName empty. A NULL templatename
                        // gives an empty string through DBNull.ToString().
                        strTemplateName = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs GetTemplateName", ex.Message);
                }
                return strTemplateName;
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="TemplateType"></param>
        /// <returns></returns>
        public string GetFileNameDefault(string TemplateType)
        {
            string strFileName = string.Empty;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // Returns the filename of a default row for the type. If more than one row is
                // marked '是', which one comes back is not determined, and if none is, the result
                // is an empty string.
                sqlCommand.CommandText = "select filename from [cms_template] where templatetype=@templatetype AND isdefault=@isdefault";
                sqlCommand.Parameters.AddWithValue("@templatetype", TemplateType);
                sqlCommand.Parameters.AddWithValue("@isdefault", "是");
                try
                {
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        strFileName = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and yields an empty string, the same as "no
                    // default".
                    exlog.InsException("CmsTemplateDAO.cs GetFileNameDefault", ex.Message);
                }
                return strFileName;
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="TemplateType"></param>
        /// <returns></returns>
        public DataSetInfo Select(string TemplateType)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Returns every template of the given type, in no particular order.
                sqlCommand.CommandText = "select * from [cms_template] WHERE templatetype=@templatetype ";
                sqlCommand.Parameters.AddWithValue("@templatetype", TemplateType);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
                sqlDataAdapter.SelectCommand = sqlCommand;
                DataSet ds = new DataSet();
                try
                {
                    sqlDataAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs Select", ex.Message);
                    // On failure Ds stays unset, so callers must check StrException before using
                    // Ds.
                    dsinfo.StrException = "查询模板异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 初始化是否默认模板
        /// </summary>
        /// <param name="TemplateType"></param>
        /// <returns></returns>
        public TransitInfo UpdateInitializeIsDefault(string TemplateType)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Clears the default mark on every template of the type by writing an empty
                // string. SuccessRows therefore counts all templates of that type, not only the
                // former default.
                sqlCommand.CommandText = "UPDATE cms_template SET isdefault=@isdefault WHERE templatetype=@templatetype ";
                sqlCommand.Parameters.AddWithValue("@isdefault", "");
                sqlCommand.Parameters.AddWithValue("@templatetype", TemplateType);
                // The Open is outside the try, so a connection failure is thrown to the caller
                // rather than reported in StrException.
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs UpdateInitializeIsDefault", ex.Message);
                    trinfo.StrException = "初始化是否默认模板异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 设置默认模板
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public TransitInfo UpdateIsDefault(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Marks only this id as the default and leaves other rows alone. Running
                // UpdateInitializeIsDefault for the same type beforehand makes this row the type's
                // only default.
                sqlCommand.CommandText = "UPDATE cms_template SET isdefault=@isdefault WHERE id=@id ";
                sqlCommand.Parameters.AddWithValue("@isdefault", "是");
                sqlCommand.Parameters.AddWithValue("@id", Id);
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    // SuccessRows is 0 when no template has this id, which leaves the type with no
                    // default if it was cleared just before.
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs UpdateIsDefault", ex.Message);
                    trinfo.StrException = "设置默认模板异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Removes one template by id. Deleting the default leaves its type without one,
                // and GetFileNameDefault then returns an empty string.
                sqlCommand.CommandText = "DELETE cms_template WHERE id=@id";
                sqlCommand.Parameters.AddWithValue("id", strId);
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    // ExecuteNonQuery returns the number of rows deleted, 0 when the id does not
                    // exist.
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsTemplateDAO.cs DelId", ex.Message);
                    trinfo.StrException = "删除栏目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
