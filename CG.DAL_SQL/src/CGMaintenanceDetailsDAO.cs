/*
 * Keeps a log of maintenance detail entries in cg_maintenancedetails, each tied to an application
 * through appiouid and identified by its identity column id. Ins returns the new id, which is the
 * key that the Up overloads, SelectId, DelId and GetAttachment take to work on one entry, while
 * Select and Del work on all entries of one application. The attachment column is written only by
 * the two-argument Up, separately from the text fields. Each call opens its own connection and
 * logs errors through exlog, leaving a 0 id, an empty result or StrException set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace CG.DAL_SQL
{
    public class CGMaintenanceDetailsDAO
    {
        /// <summary>
        /// Result holder replaced with a new TransitInfo at the start of each write method, so a
        /// returned object is not reused by later calls.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 插入维保详情
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <param name="Title">标题</param>
        /// <param name="Contents">内容</param>
        /// <param name="ManagerId">管理员ID</param>
        /// <param name="ManagerName">管理员名字</param>
        /// <returns></returns>
        public int Ins(string Iouid, string Title, string Contents, string ManagerId, string ManagerName)
        {
            int id = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The batch inserts the row and then selects SCOPE_IDENTITY, the identity value
                // generated in this scope, so ExecuteScalar receives the new entry's id rather
                // than one produced by a trigger on another table.
                cmd.CommandText = "INSERT INTO cg_maintenancedetails (appiouid,title,contents,managerid,managername,managerdate) VALUES (@appiouid,@title,@contents,@managerid,@managername,@managerdate); SELECT SCOPE_IDENTITY()";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@contents", Contents);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                // The creation time is set only here; neither Up overload changes managerdate
                // afterwards.
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        // SCOPE_IDENTITY comes back as a decimal, so it is turned into text and
                        // parsed: a new id of 42 becomes the text 42 and then the int 42. A DBNull
                        // result gives empty text, the parse throws, and the catch below leaves id
                        // at 0.
                        id = Convert.ToInt32(result.ToString());
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure returns 0, so callers should check for it before using the value
                    // as a key.
                    exlog.InsException("CGMaintenanceDetailsDAO.cs Ins", ex.Message);
                }
            }
            return id;
        }

        /// <summary>
        /// Rewrites the title, contents and editing manager of one entry found by its numeric id.
        /// managerdate keeps the creation time, and the attachment is left untouched.
        /// </summary>
        public GARTATRO.Model.TransitInfo Up(int Id, string Title, string Contents, string MgId, string MgName)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_maintenancedetails SET title=@title,contents=@contents,managerid=@managerid,managername=@managername where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@contents", Contents);
                cmd.Parameters.AddWithValue("@managerid", MgId);
                cmd.Parameters.AddWithValue("@managername", MgName);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when no entry has this id; that is not reported in
                    // StrException.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("LSNoticeDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Sets only the attachment value of one entry. Id is sent as a string and SQL Server
        /// converts it when comparing with id, so a non-numeric Id makes the statement fail and
        /// sets StrException.
        /// </summary>
        public GARTATRO.Model.TransitInfo Up(string Id, string Att)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_maintenancedetails SET [attachment]=@attachment where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@attachment", Att);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDetailsDAO.cs Up", ex.Message);
                    trinfo.StrException = "更新附件异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public DataTable Select(string Iouid)
        {
            DataTable dtModel = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // ORDER BY id DESC puts the highest identity values, meaning the latest inserts,
                // first. managerdate is returned as yyyy-mm-dd hh:mi:ss text, and attachment is
                // included as stored.
                cmd.CommandText = @"select [id]
                  ,[appiouid]
                  ,[title]
                  ,[contents]
                  ,[attachment]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate
                    from [cg_maintenancedetails] where appiouid=@appiouid ORDER BY id DESC";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dtModel = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDetailsDAO.cs Select", ex.Message);
                }
            }
            return dtModel;
        }

        /// <summary>
        /// 通过ID取记录
        /// </summary>
        /// <param name="Id">ID（自增主健）</param>
        /// <returns></returns>
        public DataTable SelectId(string Id)
        {
            DataTable dtModel = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // select * returns every column as stored, so managerdate stays a DateTime here,
                // unlike in Select, which formats it as text.
                cmd.CommandText = @"select * from [cg_maintenancedetails] where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dtModel = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDetailsDAO.cs SelectId", ex.Message);
                }
            }
            return dtModel;
        }

        /// <summary>
        /// 删除维保信息
        /// </summary>
        /// <param name="Iouid">申请ID</param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Del(string Iouid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every detail entry for the application. CGMaintenanceDAO.Del clears
                // cg_maintenance separately and does not touch this table.
                cmd.CommandText = "DELETE cg_maintenancedetails where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDetailsDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public GARTATRO.Model.TransitInfo DelId(string Id)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes one entry by id; SuccessRows is 0 when no entry has that id.
                cmd.CommandText = "DELETE cg_maintenancedetails where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("CGMaintenanceDetailsDAO.cs DelId", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 取附件
        /// </summary>
        /// <param name="Id">ID</param>
        /// <returns></returns>
        public string GetAttachment(string Id)
        {
            string sAtt = string.Empty;
            // This method does not use a using block, so conn.Close runs on both the success and
            // failure paths.
            SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = "select [attachment] from cg_maintenancedetails where id =@id";
            cmd.Parameters.AddWithValue("@id", Id);
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // With no matching row, result is null. A NULL attachment arrives as DBNull, whose
                // ToString is empty, so both cases return an empty string.
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    sAtt = result.ToString();
                }
                conn.Close();
            }
            catch (Exception ex)
            {
                exlog.InsException("CGMaintenanceDetailsDAO.cs GetAttachment", ex.Message);
                conn.Close();
                // A failure returns the empty string, the same value as an entry without an
                // attachment.
                return sAtt;
            }
            return sAtt;
        }
    }
}
