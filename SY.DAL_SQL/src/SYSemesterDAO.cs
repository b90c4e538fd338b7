/*
 * Reads and writes rows of the sy_semester table in SQL Server. Each method opens its own
 * SqlConnection, built from the string that configstringDAO.DecryptLsString() returns, and
 * disposes it at the end of its using block. Writes report the affected row count in a
 * TransitInfo, and queries return a filled DataSet in a DataSetInfo. On any exception a method
 * logs the message through exlog and sets StrException to a fixed text instead of throwing. Rows
 * are marked with the state '是': UpdateStateAllY clears every such mark and UpdateState sets it by
 * id, so calling them in that order leaves only the rows with that id marked, which
 * GetSemesterName then reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
	/// <summary>
	/// sy_semesterDAO 的摘要说明。
	/// </summary>
    public class SYSemesterDAO
    {
        /// <summary>
        /// Result of the latest write or check. Each such method assigns a new TransitInfo here
        /// before use, so an object already returned to a caller is not changed by later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result of the latest query. It is replaced with a new DataSetInfo at the start of each
        /// query, the same way as trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        //实例化异常类
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// Source of the connection string. DecryptLsString() is called again every time a method
        /// builds its connection.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        //[插入]学期
        public TransitInfo Ins(string strSemestername,int nClassnum,string strState)         {             trinfo = new TransitInfo();             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             {                 SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "INSERT INTO sy_semester (semestername,classnum,state) VALUES (@semestername,@classnum,@state)";                 cmd.Parameters.AddWithValue("@semestername", strSemestername);                 cmd.Parameters.AddWithValue("@classnum", nClassnum);                 cmd.Parameters.AddWithValue("@state", strState);                 try                 {                     if (conn.State == ConnectionState.Closed) { conn.Open(); }                     trinfo.SuccessRows = cmd.ExecuteNonQuery();                 }                 catch (Exception ex)                 {
                    // Ins reaches this point when opening the connection or running the INSERT
                    // fails. The tag passed to the log names the file and the operation.
                    // SuccessRows is never assigned on this path, so only StrException carries the
                    // outcome.
                    exlog.InsException("sy_semesterDAO.cs insSemester", ex.Message);
                    trinfo.StrException = "插入学期异常。";                     return trinfo;                 }
             }
             // StrException is not assigned on success, so callers tell success from failure by
             // that field; after one inserted row SuccessRows is 1.
             return trinfo; 
         }
 
 
         //[删除]学期
         public TransitInfo Del(string strId) 
         {
             // A fresh result for this call. If no row has the given id, SuccessRows ends at 0 and
             // nothing is reported as an error.
             trinfo = new TransitInfo(); 

             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString())) 
             { 
                 SqlCommand cmd = conn.CreateCommand();
                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "DELETE sy_semester where id=@id";
                 cmd.Parameters.AddWithValue("@id", strId);
                 try
                 {                     
                     // The connection was created just above, so it is closed here and this call
                     // opens it; ExecuteNonQuery returns the number of rows removed.
                     if (conn.State == ConnectionState.Closed) { conn.Open(); }                     trinfo.SuccessRows = cmd.ExecuteNonQuery(); 
                 }
                catch (Exception ex)                 {
                    exlog.InsException("sy_semesterDAO.cs delSemester", ex.Message);                    trinfo.StrException = "删除学期异常。";                     return trinfo;                 }
             }
             return trinfo;
 
         }

        //[删除]学期
        public TransitInfo DelSemesterName(string strSemestername)
        {
            // Removes every row with this name, not just one: if two rows share the name,
            // SuccessRows becomes 2. Plan rows in sy_semester_plan with the same semestername are
            // left in place; SYSemesterPlanDAO.DelSemesterName removes those.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString())) 
            { 
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "DELETE sy_semester where semestername=@semestername";                 cmd.Parameters.AddWithValue("@semestername", strSemestername);
                try                 {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     trinfo.SuccessRows = cmd.ExecuteNonQuery();                 }                 catch (Exception ex)                 {                     exlog.InsException("sy_semesterDAO.cs delSemestername", ex.Message);
                    trinfo.StrException = "删除数据异常。";                     return trinfo;                 }
            }             return trinfo; 
        }        
        //[查询]学期所有项
 
         public DataSetInfo SelectSemester()
         { 
            
            // Returns every semester row, newest id first, because of the order by id desc.
            dsinfo = new DataSetInfo();
             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
             {
                 // The adapter gets the connection but no Open call; Fill opens a closed
                 // connection itself and closes it again afterwards.
                 SqlDataAdapter adapter = new SqlDataAdapter("select * from [sy_semester] order by id desc", conn);
 
                 DataSet ds = new DataSet();                 
                 try                  
                 { 
                     adapter.Fill(ds);                     
                     // Ds is assigned only on success, so a failed call returns a DataSetInfo
                     // whose Ds was not set here.
                     dsinfo.Ds = ds;                 
                 }
                 catch (Exception ex)
                 {
                    exlog.InsException("sy_semesterDAO.cs selectSemester", ex.Message);
                    dsinfo.StrException = "查询所有学期异常。";                     return dsinfo;                 }
             }             return dsinfo; 
         }
 

         //[查询]学期所有项
         public DataSetInfo SelectSemester(string strState)
         {
             // Same as the query above but limited to one state value and without an ORDER BY, so
             // row order is not fixed.
             dsinfo = new DataSetInfo();
             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
             {
                 SqlCommand cmd = conn.CreateCommand();                 cmd.CommandText = "select * from [sy_semester] where state=@state";
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter adapter = new SqlDataAdapter(); DataSet ds = new DataSet();                 

                // CommandType was not set, so the command runs as plain text, its default; Fill
                // opens the connection as in the other overload.
                adapter.SelectCommand = cmd;                 

                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semesterDAO.cs selectSemester", ex.Message);                     
                    dsinfo.StrException = "查询所有学期异常。";                     
                    return dsinfo;                 
                }
             }             
             return dsinfo; 
         }


         //[查询指定状态下学期如：是
         public string GetSemesterName(string strState)
         {
             // Default result, returned when no row matches and when the query fails.
             string str = string.Empty;
             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
             {
                 SqlCommand cmd = conn.CreateCommand();                 cmd.CommandText = "select semestername from [sy_semester] where state=@state";
                cmd.Parameters.AddWithValue("@state", strState);                

                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    // ExecuteScalar reads only the first column of the first row. If several rows
                    // carry the state, only one name comes back, and without an ORDER BY which one
                    // is not fixed. With no matching row it returns null and str stays empty.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // A NULL semestername arrives as DBNull, whose ToString() gives an empty
                        // string, so that case also yields "".
                        str=obj.ToString();
                    }
                    conn.Close();                    
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semesterDAO.cs GetSemesterName", ex.Message);
                    // No error text is set here, so a failure looks to the caller the same as
                    // having no matching semester: an empty string.
                    return str;
                }
             }
             return str; 
         }
                    
         //[查询]学期是否重复
        public TransitInfo Selectconn(string strsemestername)         
        {
            // StrException serves as the duplicate flag. It stays unset when the count is 0 and
            // holds the duplicate text when the count is 1 or more; a failed query sets a
            // different text.
            trinfo = new TransitInfo(); 

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandText = "select count(*) from sy_semester where semestername=@semestername";                 
                cmd.Parameters.AddWithValue("@semestername", strsemestername);                 
                cmd.CommandType = CommandType.Text;                 
                try                 
                {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    // count(*) always returns one non-null integer, so the conversion cannot fail
                    // on NULL. For example, two rows with this name give 2 > 0 and trigger the
                    // duplicate message.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)                     
                    {                         
                        trinfo.StrException = "学期名称有重复。";                     
                    }                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semesterDAO.cs selectconn", ex.Message);                     
                    trinfo.StrException = "学期名称查询异常。";                     
                    return trinfo;                 
                }
            }             
            return trinfo; 
        }


        //[修改]学期所有状态项为空
        public TransitInfo UpdateStateAllY()
        {
            // Clears the mark from every row whose state is '是' by setting it to an empty string;
            // rows with other state values are left alone. SuccessRows counts the cleared rows, 0
            // if none were marked.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString())) 
            { 
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "UPDATE sy_semester SET state='' where state='是'";                 try                 {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 }                 
                catch (Exception ex)                 {                     
                    exlog.InsException("sy_semesterDAO.cs updatestate_all_y", ex.Message);                     trinfo.StrException = "修改状态异常。";                     
                    return trinfo;                 }
            }             
            return trinfo; 
        }



        //[修改]学期
        public TransitInfo UpdateState(string strId)         
        {  
            trinfo = new TransitInfo();             
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                // Marks only rows with the given id and does not clear other marks. Without a
                // prior UpdateStateAllY several rows can stay marked, and GetSemesterName then
                // reads just one of them.
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "UPDATE sy_semester SET state='是' where id=@id";                 cmd.Parameters.AddWithValue("@id", strId);
                try                 {                    
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                    
                    // SuccessRows is 0 when no row has this id, with no error text.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 }                 catch (Exception ex)                 {                     exlog.InsException("sy_semesterDAO.cs updatestate", ex.Message); trinfo.StrException = "修改状态异常。";                    
                    return trinfo;                 }
            }             
            return trinfo; 
        }

    }
}
