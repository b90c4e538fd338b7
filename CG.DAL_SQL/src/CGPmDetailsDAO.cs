/*
 * Stores progress notes in cg_pmdetails, each tied to a contract through conid and identified by
 * an integer id. Ins returns the new id, and two Up overloads change either the text fields or
 * only the attachment. Notes are read or deleted either per contract or per id. Every method
 * except GetAttachment opens its own connection in a using block. Failures are logged through
 * exlog and returned as 0, an empty value or a StrException message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CGPmDetailsDAO
    {
        /// <summary>
        /// Assigned a fresh TransitInfo at the start of each method that returns it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Inserts a note stamped with the current server time and returns its identity as an int,
        /// for example 17, or 0 when the insert fails. A NULL identity gives an empty string that
        /// Convert.ToInt32 rejects, and an identity above int.MaxValue overflows. Both throw inside
        /// the try, are logged, and also yield 0.
        /// </summary>
        public int Ins(string ConId, string Title, string Contents, string ManagerId, string ManagerName)
        {
            int Subject = 0;
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_pmdetails (conid,title,contents,managerid,managername,managerdate) VALUES (@conid,@title,@contents,@managerid,@managername,@managerdate); SELECT SCOPE_IDENTITY()";
                cmd.Parameters.AddWithValue("@conid", ConId);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@contents", Contents);
                cmd.Parameters.AddWithValue("@managerid", ManagerId);
                cmd.Parameters.AddWithValue("@managername", ManagerName);
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    object s = cmd.ExecuteScalar();
                    if (s != null)
                    {
                        // SCOPE_IDENTITY returns a whole number, so its string form parses
                        // directly: an identity of 17 becomes "17" and then 17.
                        Subject = Convert.ToInt32(s.ToString());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs Ins", ex.Message);
                }
            }
            return Subject;
        }

        /// <summary>
        /// Returns an empty string when the note is missing or the query fails. This method opens
        /// the connection without a using block and closes it on both the success and failure paths.
        /// </summary>
        public string GetAttachment(string Id)
        {
            string strAttachment = string.Empty;
            SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString());
            SqlCommand cmd = myconn.CreateCommand();
            cmd.CommandText = "select [attachment] from cg_pmdetails where id =@id";
            cmd.Parameters.AddWithValue("@id", Id);
            try
            {
                if (myconn.State == ConnectionState.Closed)
                {
                    myconn.Open();
                }
                // ExecuteScalar takes the attachment of the first row. A NULL column comes back as
                // DBNull and becomes an empty string.
                object obj = cmd.ExecuteScalar();
                if(obj != null){
                    strAttachment = obj.ToString();
                }

                myconn.Close();
            }
            catch (Exception ex)
            {
                exlog.InsException("CGPmDetailsDAO.cs GetAttachment", ex.Message);
                myconn.Close();
                return strAttachment;
            }
            return strAttachment;
        }
        /// <summary>
        /// Rewrites title, contents and the manager fields of one note by id. It leaves managerdate
        /// and attachment unchanged, so managerdate keeps the insert time. SuccessRows is 0 when
        /// the id does not exist.
        /// </summary>
        public TransitInfo Up(int Id, string Title, string Contents, string MgId, string MgName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_pmdetails SET title=@title,contents=@contents,managerid=@managerid,managername=@managername where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@contents", Contents);
                cmd.Parameters.AddWithValue("@managerid", MgId);
                cmd.Parameters.AddWithValue("@managername", MgName);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("LSNoticeDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改记录异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Sets only the attachment of one note; GetAttachment reads the same column back by id.
        /// SuccessRows is 0 for an unknown id.
        /// </summary>
        public TransitInfo Up(string Id, string Att)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_pmdetails SET [attachment]=@attachment where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@attachment", Att);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs Up", ex.Message);
                    trinfo.StrException = "更新附件异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Lists every note of one contract, highest id first, with managerdate returned as
        /// yyyy-mm-dd hh:mi:ss text through style 20. Failures return an empty DataTable with no
        /// columns.
        /// </summary>
        public DataTable Select(string Iouid)
        {
            DataTable dt = new DataTable();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = @"select [id]
                  ,[conid]
                  ,[title]
                  ,[contents]
                  ,[attachment]
                  ,[managerid]
                  ,[managername]
                  ,CONVERT(varchar(100),[managerdate],20) AS managerdate  from [cg_pmdetails] where conid=@conid ORDER BY id DESC";
                cmd.Parameters.AddWithValue("@conid", Iouid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // Fill creates the table with its columns even when no note matches, so an
                    // empty result still carries the schema.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Returns the raw columns of one note via select *. managerdate therefore stays a date
        /// value here, unlike in Select, and the column set follows the table's schema.
        /// </summary>
        public DataTable SelectId(string Id)
        {
            DataTable dt = new DataTable();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandText = @"select * from [cg_pmdetails] where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs SelectId", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Removes all notes of a contract at once. SuccessRows is the number deleted, or 0 when
        /// the contract has none.
        /// </summary>
        public TransitInfo Del(string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_pmdetails where conid=@conid";
                cmd.Parameters.AddWithValue("@conid", Iouid);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Removes a single note by id and leaves the contract's other notes in place.
        /// </summary>
        public TransitInfo DelId(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = myconn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_pmdetails where id=@id";
                cmd.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (myconn.State == ConnectionState.Closed)
                    {
                        myconn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGPmDetailsDAO.cs DelId", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
