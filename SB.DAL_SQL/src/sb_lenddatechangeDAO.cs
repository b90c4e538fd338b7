/*
 * Stores and reads requests to move the planned return date of an sb_lend row, kept in
 * sb_lenddatechange and often joined back to sb_lend for lists and reports. Each public method
 * builds its own SqlConnection from the "lsstring" connection string after passing it through
 * configstringDAO.Decryplssting, runs parameterized SQL and disposes the connection when its using
 * block ends. Writes return a transitinfo carrying rowsnum, queries return a datasetinfo carrying
 * the filled DataSet, and counts return an int; errors raised inside their try blocks are logged
 * through exlog.insexception and reported through strException or a zero count instead of being
 * thrown. The ratify column is written as "未审核" on a plain insert, "同意" on approval and "未批准" on
 * rejection, and both paths that write "同意" also copy the new date into sb_lend.plansreturndate
 * inside one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
namespace SB.DAL_SQL
{   public class sb_lenddatechangeDAO
    {
        /// <summary>
        /// Used only through mg.cu(), which the count methods pass as the format-provider argument
        /// when converting their scalar result to int.
        /// </summary>
        private mg mg=new mg();
        /// <summary>
        /// Shared result holder for the write methods; each of them assigns a new transitinfo
        /// before doing anything else and returns that object, and the count methods also reset it
        /// without reading it, so every method on one instance writes to this same field.
        /// </summary>
        private transitinfo trinfo =new transitinfo();
        /// <summary>
        /// Shared result holder for the query methods, replaced by a new datasetinfo at the start
        /// of each query so a DataSet or error text from an earlier call is never carried into a
        /// later result.
        /// </summary>
        private datasetinfo dsinfo =new datasetinfo();
        /// <summary>
        /// Every catch block in this class hands it a "file method" location string and the
        /// exception message before returning its fallback result.
        /// </summary>
        private ls_exception exlog=new ls_exception();
        /// <summary>
        /// Supplies Decryplssting, whose return value every method uses as the connection string
        /// instead of the raw "lsstring" value from the configuration file.
        /// </summary>
        private ls_configstring configstringDAO=new ls_configstring();
    /// <summary>
    /// 添加延期申请
    /// </summary>
    /// <param name="nLendid">设备出借id号</param>
    /// <param name="strClaimerid">申请人人员编号</param>
    ///  <param name="strClaimer">申请人姓名</param>
    /// <param name="DatePlansreturndate_new">延期计划归还时间</param>
    /// <returns></returns>
    public transitinfo inslenddatechange(int nLendid,DateTime DatePlansreturndate_new,string strClaimerid,string strClaimer)
    {
      // Adds one pending request. A fresh result object means rowsnum and strException from any
      // previous call on this instance cannot show up in this one.
      trinfo =new transitinfo();
      using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
      {
		SqlCommand comm=scon.CreateCommand();
		comm.CommandType = CommandType.Text;
		// manager and ratifydate are not supplied here, so the request is stored undecided and is
		// expected to be settled later by one of the updatelenddatechange overloads.
		comm.CommandText = "INSERT INTO sb_lenddatechange (lendid,plansreturndate_new,claimerid,claimer,claimdate,ratify) VALUES (@lendid,@plansreturndate_new,@claimerid,@claimer,@claimdate,@ratify)";
		comm.Parameters.AddWithValue("@lendid",nLendid);
		comm.Parameters.AddWithValue("@plansreturndate_new",DatePlansreturndate_new);
		comm.Parameters.AddWithValue("@claimerid",strClaimerid);
		comm.Parameters.AddWithValue("@claimer",strClaimer);
		// claimdate is the local clock of this process at the time of the call, not a value from
		// the caller or from the database server.
		comm.Parameters.AddWithValue("@claimdate",DateTime.Now);
		// "未审核" is the ratify value the query methods must be given as strRatify to find requests
		// that are still waiting for a decision.
		comm.Parameters.AddWithValue("@ratify","未审核");
		try
		{ if (scon.State == ConnectionState.Closed) { scon.Open(); }
			// ExecuteNonQuery returns the number of inserted rows, so rowsnum is 1 after a
			// successful single-row insert.
			trinfo.rowsnum=comm.ExecuteNonQuery();
		}
           catch(Exception ex)
             {
             // On failure rowsnum keeps whatever value transitinfo starts with and strException
             // carries the error text for the caller to show.
             exlog.insexception("sb_lenddatechangeDAO.cs inslenddatechange",ex.Message);
             trinfo.strException="添加延期申请异常。";
             return trinfo;
             }
         }
		 return trinfo;
     }
    /// <summary>
    /// 添加延期申请
    /// </summary>
    /// <param name="nLendid">设备出借id号</param>
    /// <param name="strClaimerid">申请人人员编号</param>
    ///  <param name="strClaimer">申请人姓名</param>
    ///  <param name="strManager">批准人姓名 </param>
    /// <param name="DatePlansreturndate_new">延期计划归还时间</param>
    ///  <param name="strRatifydate">批准时间</param>
    /// <returns></returns>
    public transitinfo inslenddatechange(int nLendid,DateTime DatePlansreturndate_new,string strClaimerid,string strClaimer,string strManager,string strRatifydate)
    {
      // Records a request that is already approved and moves the loan's planned return date in the
      // same unit of work, so the two tables never disagree after a commit or a rollback.
      trinfo =new transitinfo();
      using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
      {
		SqlCommand comm=scon.CreateCommand();
		comm.CommandType = CommandType.Text;
		// Unlike the other insert, this one fills manager and ratifydate; strRatifydate is bound
		// as a string parameter, not as a DateTime, so its format is left to the caller.
		comm.CommandText = "INSERT INTO sb_lenddatechange (lendid,plansreturndate_new,claimerid,claimer,claimdate,ratify,manager,ratifydate) VALUES (@lendid,@plansreturndate_new,@claimerid,@claimer,@claimdate,@ratify,@manager,@ratifydate)";
		comm.Parameters.AddWithValue("@lendid",nLendid);
		comm.Parameters.AddWithValue("@plansreturndate_new",DatePlansreturndate_new);
		comm.Parameters.AddWithValue("@claimerid",strClaimerid);
		comm.Parameters.AddWithValue("@claimer",strClaimer);
		comm.Parameters.AddWithValue("@claimdate",DateTime.Now);
		comm.Parameters.AddWithValue("@ratify","同意");
		comm.Parameters.AddWithValue("@manager",strManager);
		comm.Parameters.AddWithValue("@ratifydate",strRatifydate);
 // Second command on the same connection that writes the same new date into
 // sb_lend.plansreturndate for the loan nLendid.
 SqlCommand update = scon.CreateCommand();
 update.CommandType = CommandType.Text;
 update.CommandText = "UPDATE sb_lend SET plansreturndate=@plansreturndate WHERE id=@id";
 update.Parameters.AddWithValue("@plansreturndate",DatePlansreturndate_new);
 update.Parameters.AddWithValue("@id",nLendid);
 // The connection is opened and the transaction begun before the try, so an error in either step
 // is not logged here and reaches the caller as an exception.
 if (scon.State == ConnectionState.Closed) { scon.Open(); }
		 SqlTransaction sta = scon.BeginTransaction();
     try
     {
		// Both commands must be enlisted: ADO.NET refuses to execute a command on a connection
		// with a pending local transaction unless the command's Transaction is set to it.
		comm.Transaction=sta;
		update.Transaction=sta;
		// The insert runs first and the sb_lend update second; an exception from either jumps to
		// the catch, where Rollback undoes whatever the other already wrote.
		int n1=comm.ExecuteNonQuery();
		int n2=update.ExecuteNonQuery();
		// rowsnum becomes 1 only when the insert added a row and the update matched the loan. If
		// nLendid matches no sb_lend row, n2 is 0, the commit still keeps the inserted request,
		// and rowsnum stays as transitinfo created it.
		if (n1>0 && n2>0)
		{
		trinfo.rowsnum=1;
		}
		sta.Commit();
		}
           catch(Exception ex)
             {
		// Rollback comes before logging so the transaction is closed out even if the logging call
		// is slow.
		sta.Rollback();
             exlog.insexception("sb_lenddatechangeDAO.cs inslenddatechange",ex.Message);
             trinfo.strException="添加延期申请异常。";
             return trinfo;
             }

         }
		 return trinfo;
     }
    /// <summary>
    /// 删除延期申请
    /// </summary>
    /// <param name="nId">编号</param>
    /// <returns></returns>
    public transitinfo dellenddatechange(int nId)
    {
      // Deletes one request by its own id, not by lend id; an id that matches nothing leaves
      // rowsnum at 0 without any error.
      trinfo =new transitinfo();
      using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
      {
		SqlCommand comm=scon.CreateCommand();
		comm.CommandType = CommandType.Text;
		comm.CommandText = "DELETE sb_lenddatechange where id=@id";
		comm.Parameters.AddWithValue("@id",nId);
		try
		{ if (scon.State == ConnectionState.Closed) { scon.Open(); }
			// rowsnum is the number of deleted rows, 0 or 1 when id identifies a single request.
			trinfo.rowsnum=comm.ExecuteNonQuery();
		}
           catch(Exception ex)
             {
		     exlog.insexception("sb_lenddatechangeDAO.cs dellenddatechange",ex.Message);
		     trinfo.strException="删除延期申请异常。";
             return trinfo;
             }
         }
		 return trinfo;
     }
    /// <summary>
    ///批准延期申请
    /// </summary>
    /// <param name="strManager">批准人姓名 </param>
    /// <param name="nId">编号</param>
    /// <param name="DatePlansreturndate_new">延期计划归还时间</param>
    /// <param name="nLendid">设备出借id号</param>
    /// <returns></returns>
    public transitinfo updatelenddatechange(string strManager,int nId,DateTime DatePlansreturndate_new,int nLendid)
    {
      // Approves request nId: ratify becomes "同意", strManager and the current time are recorded,
      // and plansreturndate_new is overwritten with the date passed in, so the approved date may
      // differ from the one that was requested.
      trinfo =new transitinfo();
      using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
      {
		SqlCommand comm=scon.CreateCommand();
		comm.CommandType = CommandType.Text;
		// Only the row whose id equals nId changes; the other requests on the same loan keep their
		// ratify values.
		comm.CommandText = "UPDATE sb_lenddatechange SET plansreturndate_new=@plansreturndate_new,ratify=@ratify,manager=@manager,ratifydate=@ratifydate where id=@id";
		comm.Parameters.AddWithValue("@plansreturndate_new",DatePlansreturndate_new);
		comm.Parameters.AddWithValue("@ratify","同意");
		comm.Parameters.AddWithValue("@manager",strManager);
		comm.Parameters.AddWithValue("@ratifydate",DateTime.Now);
		comm.Parameters.AddWithValue("@id",nId);
 // nLendid is taken from the caller and never read from the request row, so the caller must pass
 // the loan that request nId belongs to, or a different loan's return date will be moved.
 SqlCommand update = scon.CreateCommand();
 update.CommandType = CommandType.Text;
 update.CommandText = "UPDATE sb_lend SET plansreturndate=@plansreturndate WHERE id=@id";
 update.Parameters.AddWithValue("@plansreturndate",DatePlansreturndate_new);
 update.Parameters.AddWithValue("@id",nLendid);
 // As in the approving insert, opening and BeginTransaction sit outside the try, so their failures
 // propagate to the caller unlogged.
 if (scon.State == ConnectionState.Closed) { scon.Open(); }
		 SqlTransaction sta = scon.BeginTransaction();
     try
     {
		comm.Transaction=sta;
		update.Transaction=sta;
		// The request update runs before the loan update; a throw from either reaches the catch
		// and Rollback restores both tables.
		int n1=comm.ExecuteNonQuery();
		int n2=update.ExecuteNonQuery();
		// rowsnum is 1 only when both the request id and the loan id matched a row; with an
		// unknown nId and a valid nLendid the loan date is still moved and committed while rowsnum
		// keeps its initial value.
		if (n1>0 && n2>0)
		{
		trinfo.rowsnum=1;
		}
		sta.Commit();
		}
           catch(Exception ex)
             {
		sta.Rollback();
             exlog.insexception("sb_lenddatechangeDAO.cs updatelenddatechange",ex.Message);
             trinfo.strException="修改延期申请异常。";
             return trinfo;
             }

         }
		 return trinfo;
     }
    /// <summary>
    /// 批准延期申请(未批准）
    /// </summary>
    /// <param name="strManager">批准人姓名 </param>
    /// <param name="nId">编号</param>
    /// <returns></returns>
    public transitinfo updatelenddatechange(string strManager,int nId)
    {
      // Rejects request nId by setting ratify to "未批准" with the approver and the current time;
      // sb_lend is left alone, so the loan keeps its existing planned return date.
      trinfo =new transitinfo();
      using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
      {
		SqlCommand comm=scon.CreateCommand();
		comm.CommandType = CommandType.Text;
		// plansreturndate_new is not in the SET list, so the requested date stays on the row as a
		// record of what was refused.
		comm.CommandText = "UPDATE sb_lenddatechange SET ratify=@ratify,manager=@manager,ratifydate=@ratifydate where id=@id";
		comm.Parameters.AddWithValue("@ratify","未批准");
		comm.Parameters.AddWithValue("@manager",strManager);
		comm.Parameters.AddWithValue("@ratifydate",DateTime.Now);
		comm.Parameters.AddWithValue("@id",nId);
		// The connection is opened before the try, so only errors raised by the UPDATE itself are
		// caught and logged.
		if (scon.State == ConnectionState.Closed) { scon.Open(); }
		try
		{ 
			// rowsnum is the count of updated rows, 0 when no request has id nId.
			trinfo.rowsnum=comm.ExecuteNonQuery();
		}
           catch(Exception ex)
             {
             exlog.insexception("sb_lenddatechangeDAO.cs updatelenddatechange",ex.Message);
             trinfo.strException="修改延期申请(未批准）异常。";
             return trinfo;
             }
         }
		 return trinfo;
     }
    /// <summary>
    /// 查询延期申请
    /// </summary>
    /// <param name="nLendid">设备出借id号</param>
    /// <param name="strRatify">批准</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange(int nLendid,string strRatify)
   {
     // Returns every column of the requests on loan nLendid whose ratify equals strRatify exactly,
     // in ascending id order; with no match the DataSet still gets a table, just with no rows.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select * from sb_lenddatechange where lendid=@lendid  AND  ratify =@ratify Order by id ";
     comm.Parameters.AddWithValue("@lendid", nLendid);
     comm.Parameters.AddWithValue("@ratify", strRatify);
	  DataSet ds=new DataSet();
     // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards, which
     // is why the query methods never call Open.
     SqlDataAdapter sda = new SqlDataAdapter();
     sda.SelectCommand = comm;
     try
     {
     // If Fill throws, dsinfo.ds is never assigned and the caller must check strException before
     // reading the DataSet.
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期申请异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
    /// <summary>
    /// 查询延期申请
    /// </summary>
    /// <param name="nId">编号</param>
    /// <param name="strRatify">批准</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_id(int nId,string strRatify)
   {
     // Looks up request nId but only while its ratify equals strRatify; for example a caller
     // passing "未审核" gets no row once that request has been approved or rejected.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select  * from sb_lenddatechange where id=@id  AND  ratify =@ratify Order by id ";
     comm.Parameters.AddWithValue("@id", nId);
     comm.Parameters.AddWithValue("@ratify", strRatify);
	  DataSet ds=new DataSet();
     SqlDataAdapter sda = new SqlDataAdapter();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange_id",ex.Message);
		dsinfo.strException="查询延期申请异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
    /// <summary>
    /// 查询延期记录（个人）
    /// </summary>
    /// <param name="strLenderid">借用人编号</param>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_lenderid(string strLenderid,string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd)
  {
     // Lists the requests on loans lent to strLenderid, limited by claim-date range and ratify,
     // newest id first, with the request and loan fields side by side.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     // CONVERT style 23 renders yyyy-mm-dd and style 20 renders yyyy-mm-dd hh:mi:ss, so these
     // request date columns reach the DataSet as strings while the loan dates stay DateTime.
     // Because the WHERE tests sb_lend.lenderid, requests whose lendid has no sb_lend row are
     // dropped even though the join is LEFT OUTER.
     comm.CommandText = "select  sb_lenddatechange.[id]\r\n"+
	 "      ,sb_lenddatechange.[lendid]\r\n"+
	 "\t  ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new\r\n" +
	 "      ,sb_lenddatechange.[claimerid]\r\n" +
	 "      ,sb_lenddatechange.[claimer]\r\n" +
	 "      ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate\r\n" +
	 "      ,sb_lenddatechange.[ratify]\r\n" +
	 "      ,sb_lenddatechange.[manager]\r\n" +
	 "\t   ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate,sb_lend.devicename,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdateStar AND claimdate < @claimdateEnd AND sb_lenddatechange.ratify=@ratify Order by sb_lenddatechange.id desc";
     comm.Parameters.AddWithValue("@lenderid", strLenderid);
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@ratify", strRatify );
     // The end bound is moved one day later and compared with <, so claims made at any time on the
     // end day are included: if dtClaimEnd is midnight of day D, the bound is midnight of D+1.
     // Parameters bind by name, so their order here need not follow the SQL.
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange_lenderid",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
    /// <summary>
    /// 查询延期记录（个人）
    /// </summary>
    /// <param name="strLenderid">借用人编号</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_lenderid(string strLenderid,DateTime dtClaimStar,DateTime dtClaimEnd)
  {
     // Same query as the overload that takes strRatify but without the ratify condition, so
     // requests in every state appear.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select  sb_lenddatechange.[id]\r\n"+
	 "      ,sb_lenddatechange.[lendid]\r\n"+
	 "\t  ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new\r\n" +
	 "      ,sb_lenddatechange.[claimerid]\r\n" +
	 "      ,sb_lenddatechange.[claimer]\r\n" +
	 "      ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate\r\n" +
	 "      ,sb_lenddatechange.[ratify]\r\n" +
	 "      ,sb_lenddatechange.[manager]\r\n" +
	 "\t   ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate,sb_lend.devicename,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdateStar AND claimdate < @claimdateEnd Order by sb_lenddatechange.id desc";
     comm.Parameters.AddWithValue("@lenderid", strLenderid);
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     // Same one-day extension of the end bound as the overload above, again paired with a strict <
     // comparison.
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange_lenderid",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
  /// <summary>
    /// 查询延期记录（个人）
    /// </summary>
    /// <param name="strLenderid">借用人编号</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_lenderid(string strLenderid)
   {
     // Returns all sb_lenddatechange columns plus loan fields for strLenderid, keeping only claims
     // made within the last year; no CONVERT is applied, so date columns stay DateTime values.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.type,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lend.lenderid = @lenderid AND claimdate>=@claimdate Order by sb_lenddatechange.id desc";
     comm.Parameters.AddWithValue("@lenderid", strLenderid);
     // The lower bound is computed from the clock at each call, so the one-year window moves with
     // time: a claim made thirteen months ago is no longer returned.
     comm.Parameters.AddWithValue("@claimdate", DateTime.Now.AddYears(-1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange_lenderid",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
   /// <summary>
   /// 查询延期记录（审批人）
   /// </summary>
   /// <param name="strManager">审批人</param>
   /// <returns></returns>
   public datasetinfo selectlenddatechange_manager(string strManager)
   {
     // Returns at most ten requests decided by strManager, latest ratifydate first; the loan
     // columns here also include devicenumber and categories, and the loan dates are formatted as
     // text.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     // TOP 10 is fixed in the SQL, so older decisions by the same approver are not reachable
     // through this method.
     comm.CommandText = "select TOP 10 sb_lenddatechange.[id]\r\n"+
	 "      ,sb_lenddatechange.[lendid]\r\n"+
	 "\t  ,CONVERT(varchar(100),sb_lenddatechange.[plansreturndate_new],23) AS plansreturndate_new\r\n" +
	 "      ,sb_lenddatechange.[claimerid]\r\n" +
	 "      ,sb_lenddatechange.[claimer]\r\n" +
	 "      ,CONVERT(varchar(100),sb_lenddatechange.[claimdate],20) AS claimdate\r\n" +
	 "      ,sb_lenddatechange.[ratify]\r\n" +
	 "      ,sb_lenddatechange.[manager]\r\n" +
	 "\t   ,CONVERT(varchar(100),sb_lenddatechange.[ratifydate],20) AS ratifydate,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.lenddate,20) AS lenddate,  CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE sb_lenddatechange.manager = @manager Order by sb_lenddatechange.ratifydate desc";
     comm.Parameters.AddWithValue("@manager", strManager);
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange_manager",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
  /// <summary>
    /// 查询延期记录(分页)
    /// </summary>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
	/// <param name="nStar">开始行数</param>
	/// <param name="Record_Per_Page">取行数</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange(string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd,int nStar,int Record_Per_Page)
  {
     // Returns one page of requests filtered by claim-date range and ratify, newest id first;
     // nStar is how many matching rows to skip and Record_Per_Page is how many to return.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     // Paging works by excluding the nStar newest matching ids and taking the next
     // Record_Per_Page: with nStar 20 and Record_Per_Page 10 the inner TOP 20 list is skipped and
     // rows 21 to 30 in descending id order come back. nStar 0 makes the inner list empty, giving
     // the first page. Both counts are ints turned into text, since TOP here is built into the SQL
     // rather than bound as a parameter.
     comm.CommandText = "select TOP "+Record_Per_Page.ToString()+" sb_lenddatechange.[id],sb_lenddatechange.[lendid],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS plansreturndate_new, sb_lenddatechange.[claimerid],sb_lenddatechange.[claimer],CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) AS claimdate, sb_lenddatechange.[ratify],sb_lenddatechange.[manager],CONVERT(varchar(100), sb_lenddatechange.[ratifydate], 20) AS ratifydate,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.lenddate,20) AS  lenddate, CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber  from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify AND (sb_lenddatechange.id not in (select TOP "+nStar.ToString()+" sb_lenddatechange.id from sb_lenddatechange where (claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify) Order by sb_lenddatechange.id desc)) order by sb_lenddatechange.id desc";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     // The end bound is compared with <=, so the range also takes in a claim stamped exactly at
     // midnight after the end day; selectconn uses the same bounds, which keeps its count in line
     // with the rows these pages walk through.
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.Parameters.AddWithValue("@ratify", strRatify );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
  /// <summary>
    /// 查询延期记录(分页)
    /// </summary>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
	/// <param name="nStar">开始行数</param>
	/// <param name="Record_Per_Page">取行数</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange(DateTime dtClaimStar,DateTime dtClaimEnd,int nStar,int Record_Per_Page)
  {
     // Same paging as the overload above, without the ratify condition in either the outer query
     // or the inner skip list; its page total comes from selectconn(dtClaimStar, dtClaimEnd).
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     // The inner TOP list filters only sb_lenddatechange on the same claim-date range, so the
     // skipped ids are exactly the newest rows the outer query would otherwise return first.
     comm.CommandText = "select TOP "+Record_Per_Page.ToString()+" sb_lenddatechange.[id],sb_lenddatechange.[lendid],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS plansreturndate_new, sb_lenddatechange.[claimerid],sb_lenddatechange.[claimer],CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) AS claimdate, sb_lenddatechange.[ratify],sb_lenddatechange.[manager],CONVERT(varchar(100), sb_lenddatechange.[ratifydate], 20) AS ratifydate, sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,CONVERT(varchar(100),sb_lend.lenddate, 20) AS  lenddate, CONVERT(varchar(100),sb_lend.plansreturndate,23) AS plansreturndate,sb_lend.returnnumber  from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND (sb_lenddatechange.id not in (select TOP "+nStar.ToString()+" sb_lenddatechange.id from sb_lenddatechange where (claimdate>=@claimdateStar AND claimdate <= @claimdateEnd) Order by sb_lenddatechange.id desc)) order by sb_lenddatechange.id desc";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
   /// <summary>
   /// 账目明细
   /// </summary>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechangeA(string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Builds a report table whose column names are the Chinese aliases in the SQL, so anything
     // binding to it must use those names; rows come back in ascending id order and are not paged.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     // Request dates are formatted as text here as well; the loan's own planned return date is not
     // selected, only the new requested one.
     comm.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),  sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE  claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     // Same one-day extension with <= as the paged queries, so the report and a paged list over
     // the same arguments cover the same rows.
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.Parameters.AddWithValue("@ratify", strRatify );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
    /// <summary>
    /// 账目明细
    /// </summary>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange(string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Runs the same SQL with the same parameters as selectlenddatechangeA, so both methods give
     // identical report tables for the same arguments.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),  sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.Parameters.AddWithValue("@ratify", strRatify );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
   /// <summary>
   /// 账目明细
   /// </summary>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange(DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Same report columns and order as the two methods above, without the ratify condition, so
     // requests in every state are listed.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select CONVERT(varchar(100), sb_lenddatechange.[claimdate], 20) as [申请时间],   sb_lenddatechange.claimerid as [申请人人员编号], sb_lenddatechange.claimer as [申请人姓名],sb_lend.devicename as [设备名称],sb_lend.devicenumber as [设备编号],sb_lend.categories as [设备类别],sb_lend.type as [设备型号],sb_lend.configuration as [配置],sb_lend.unit as [计量单位],sb_lend.lendnumber as [借用数量],sb_lend.lenderid as [借用人人员编号],sb_lend.lender[借用人姓名],sb_lend.lendnote as [借用说明],CONVERT(varchar(100),sb_lend.lenddate, 20) AS [借用时间],CONVERT(varchar(100), sb_lenddatechange.[plansreturndate_new], 23) AS [新计划归还时间],sb_lend.returnnumber [已还数量] ,sb_lenddatechange.ratify as [审批意见], sb_lenddatechange.manager as [审批人],CONVERT(varchar(100),sb_lenddatechange.ratifydate, 20) AS [审批时间] from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd order by sb_lenddatechange.id ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
  /// <summary>
    /// 查询延期记录(网格）
    /// </summary>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_t(string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Returns the raw sb_lenddatechange columns with DateTime values plus loan fields, for the
     // same claim-date and ratify filter as the report queries, in ascending id order.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  AND sb_lenddatechange.ratify=@ratify order by sb_lenddatechange.id ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.Parameters.AddWithValue("@ratify", strRatify );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
   /// <summary>
    /// 查询延期记录(网格）
    /// </summary>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public datasetinfo selectlenddatechange_t(DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Same as the overload above without the ratify condition.
     dsinfo =new datasetinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select sb_lenddatechange.*,sb_lend.devicename,sb_lend.devicenumber,sb_lend.categories,sb_lend.type,sb_lend.configuration,sb_lend.unit,sb_lend.lendnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_lend.returnnumber from sb_lenddatechange LEFT OUTER join sb_lend ON sb_lenddatechange.lendid = sb_lend.id WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  order by sb_lenddatechange.id ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
	 SqlDataAdapter sda = new SqlDataAdapter();
     DataSet ds=new DataSet();
     sda.SelectCommand = comm;
     try
     {
     sda.Fill(ds);
     dsinfo.ds =ds;
        }catch(Exception ex)
        {
        exlog.insexception("sb_lenddatechangeDAO.cs selectlenddatechange",ex.Message);
		dsinfo.strException="查询延期记录异常。";
        return dsinfo ;
        }
     }
    return dsinfo;
   }
   /// <summary>
    /// 查询延期记录(总条数)
    /// </summary>
    /// <param name="strRatify">批准</param>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public int selectconn(string strRatify,DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Counts requests with the same claim-date and ratify filter as the paged
     // selectlenddatechange overload, so a caller can derive the page count: 45 rows with
     // Record_Per_Page 10 gives five pages, the last holding 5 rows.
     int nCount=0;
     // trinfo is reset here but nothing in this method reads or returns it.
     trinfo =new transitinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select count(*) from sb_lenddatechange WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd  AND sb_lenddatechange.ratify=@ratify  ";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.Parameters.AddWithValue("@ratify", strRatify );
     comm.CommandType = CommandType.Text;
     try
     {
 if (scon.State == ConnectionState.Closed) { scon.Open(); }
 // count(*) always yields one value, even for an empty range, so ExecuteScalar returns a number
 // that is converted with mg.cu() passed as the format provider.
 nCount=Convert.ToInt32(comm.ExecuteScalar(),mg.cu());
	 }catch(Exception ex)
     {
		 exlog.insexception("sb_lenddatechangeDAO.cs selectconn",ex.Message);
		// A failure returns 0, the same value as an empty range, so callers cannot tell the two
		// apart from the result alone.
		return 0;
     }
     }
    return nCount;
   }
  /// <summary>
   /// 查询延期记录(总条数)
   /// </summary>
    /// <param name="dtClaimStar">申请时间开始</param>
    /// <param name="dtClaimEnd">申请时间结束</param>
    /// <returns></returns>
   public int selectconn(DateTime dtClaimStar,DateTime dtClaimEnd)
   {
     // Counts requests in the claim-date range in every state, matching the paged overload without
     // strRatify.
     int nCount=0;
     trinfo =new transitinfo();
     using(SqlConnection scon= new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
     {
     SqlCommand comm = scon.CreateCommand();
     comm.CommandText = "select count(*) from sb_lenddatechange WHERE claimdate>=@claimdateStar AND claimdate <= @claimdateEnd";
     comm.Parameters.AddWithValue("@claimdateStar", dtClaimStar );
     comm.Parameters.AddWithValue("@claimdateEnd", dtClaimEnd.AddDays(1) );
     comm.CommandType = CommandType.Text;
     try
     {
 if (scon.State == ConnectionState.Closed) { scon.Open(); }
 // As in the overload above, the connection opens inside the try, so any failure, including
 // failing to connect, ends in the logged zero result.
 nCount=Convert.ToInt32(comm.ExecuteScalar(),mg.cu());
	 }catch(Exception ex)
     {
		 exlog.insexception("sb_lenddatechangeDAO.cs selectconn",ex.Message);
		return 0;
     }
     }
    return nCount;
   }
    }
}
