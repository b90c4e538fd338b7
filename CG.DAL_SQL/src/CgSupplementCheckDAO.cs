/*
 * Stores and lists review decisions for supplementary entries in cg_SupplementCheck, each row
 * keyed by an application number held in iouid. Inserts stamp checktime with the application
 * server's current time, and the list queries return it as yyyy-mm-dd hh:mi:ss text.
 * SelectListChecker adds title, department and staff details from cg_application by matching iouid
 * to appiouid. Each method opens its own connection, logs exceptions through exlog, and puts a
 * fixed message in StrException on failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 补录审核数据
    /// </summary>
    public class CgSupplementCheckDAO
    {
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 插入补录审核记录
        ///<param name="Iouid">申请号</param>
        ///<param name="Checker">审核人</param>
        ///<param name="CheckerName">审核人中文名</param>
        ///<param name="Rank">级别</param>
        ///<param name="CheckDecided">审核结论{通过|不通过}</param>
        ///<param name="CheckNote">审核意见</param>
        /// </summary>
        public GARTATRO.Model.TransitInfo InsertSupplementCheck(string Iouid, string Checker, string CheckerName, string Rank, string CheckDecided, string CheckNote)
        {
            // On success SuccessRows holds the number of inserted rows and StrException stays
            // null. Rank and CheckDecided are stored as given, without being compared against the
            // listed conclusion values.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "INSERT INTO [cg_SupplementCheck] (\r\n                    [iouid]\r\n                   ,[checker]\r\n                   ,[checkername]\r\n                   ,[rank]\r\n                   ,[checkdecided]\r\n                   ,[checknote]\r\n                   ,[checktime])VALUES (@iouid,@checker,@checkername,@rank,@checkdecided,@checknote,@checktime)";
                sqlCmd.Parameters.AddWithValue("@iouid", Iouid);
                sqlCmd.Parameters.AddWithValue("@checker", Checker);
                sqlCmd.Parameters.AddWithValue("@checkername", CheckerName);
                sqlCmd.Parameters.AddWithValue("@rank", Rank);
                sqlCmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                sqlCmd.Parameters.AddWithValue("@checknote", CheckNote);
                // checktime is taken from the application server clock at call time, not from the
                // database.
                sqlCmd.Parameters.AddWithValue("@checktime", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSupplementCheckDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入补录审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 补录审核列表
        ///<param name="Iouid">申请号</param>
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectList(string Iouid)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Rows come back in ascending checktime order, oldest review first. The sort key
                // is the formatted yyyy-mm-dd hh:mi:ss text, which orders the same way as the time
                // itself. An unknown iouid yields an empty table, not an error.
                cmd.CommandText = "select [id]\r\n                  ,[iouid]\r\n                  ,[checker]\r\n                  ,[checkername]\r\n                  ,[rank]\r\n                  ,[checkdecided]\r\n                  ,[checknote]\r\n                    ,CONVERT(varchar(100),[checktime],20) AS checktime\r\n                    from [cg_SupplementCheck] where iouid=@iouid ORDER BY checktime";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSupplementCheckDAO.cs SelectList", ex.Message);
                    dsinfo.StrException = "按申请号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 补录审核列表
        ///<param name="Checker">审核工号</param>
        ///<param name="Rank">审核级别</param>
        ///<param name="DateStar">开始日期</param>
        ///<param name="DateEnd">结束日期</param>
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectListChecker(string Checker, string Rank, DateTime DateStar, DateTime DateEnd)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // A fresh result object is made per call, so an earlier call's Ds or StrException
                // does not carry over.
                dsinfo = new GARTATRO.Model.DataSetInfo();
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The left join keeps review rows whose iouid has no cg_application entry, leaving
                // title, department, staffid and staff NULL. Both date bounds are exclusive, so a
                // review stamped exactly at DateStar or DateEnd is left out. No ORDER BY is given,
                // so the server decides the row order.
                cmd.CommandText = "select cg_SupplementCheck.[id]\r\n                  ,cg_SupplementCheck.[iouid]\r\n                  ,cg_SupplementCheck.[checker]\r\n                  ,cg_SupplementCheck.[checkername]\r\n                  ,cg_SupplementCheck.[rank]\r\n                  ,cg_SupplementCheck.[checkdecided]\r\n                  ,cg_SupplementCheck.[checknote]\r\n                  ,CONVERT(varchar(100),[checktime],20) AS checktime,cg_application.title,cg_application.department,cg_application.staffid,cg_application.staff from [cg_SupplementCheck] left join cg_application ON cg_SupplementCheck.iouid=cg_application.appiouid where cg_SupplementCheck.checker=@Checker AND cg_SupplementCheck.rank=@rank AND cg_SupplementCheck.checktime>@datestar AND cg_SupplementCheck.checktime<@dateend";
                cmd.Parameters.AddWithValue("@checker", Checker);
                cmd.Parameters.AddWithValue("@rank", Rank);
                cmd.Parameters.AddWithValue("@datestar", DateStar);
                cmd.Parameters.AddWithValue("@dateend", DateEnd);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSupplementCheckDAO.cs SelectListChecker", ex.Message);
                    dsinfo.StrException = "按操作人查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按申请单号删除补录审核记录.
        /// <param name="Iouid">申请号</param>
        /// </summary>
        public GARTATRO.Model.TransitInfo DelIouid(string Iouid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCmd = conn.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;
                // Removes every review row for this iouid at once, and SuccessRows reports how
                // many. An unknown iouid gives 0 and is still a success with no StrException.
                sqlCmd.CommandText = "DELETE cg_SupplementCheck where  iouid=@iouid";
                sqlCmd.Parameters.AddWithValue("@iouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = sqlCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgSupplementCheckDAO.cs DelIouid", ex.Message);
                    trinfo.StrException = "删除补录审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
