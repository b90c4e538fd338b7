/*
 * Reads and writes rows of the cg_pay table, where each row is one payment instalment for a
 * contract id, identified by id and ordered by payorder. Every method builds its own SqlConnection
 * from the "lsstring" connection string after passing it through configstringDAO.Decryplssting,
 * runs one parameterized command, and disposes the connection when its using block ends. Write
 * methods return affected-row counts in a transitinfo, and the list queries return a DataSet
 * inside a datasetinfo. On an exception the message is logged through exlog, and the call either
 * puts fixed error text in its result or returns 0 for the two scalar queries. No call order is
 * required, but each call replaces the shared trinfo or dsinfo field.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;

namespace CG.DAL_SQL
{
    public   class cg_payDAO
    {
         /// <summary>
         /// Used only by SelectRows, which passes mg.cu() as the format provider when converting
         /// the row count.
         /// </summary>
         GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

         /// <summary>
         /// Result holder for the write methods. Each of them assigns a new instance here before
         /// running its command and returns that same instance, so a caller's reference stays
         /// identical to this field until the next write on this object.
         /// </summary>
         GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
         /// <summary>
         /// Result holder for the DataSet queries, which reset it at the start of each call in the
         /// same way trinfo is reset. selectPaySum also resets it, although that method returns a
         /// plain double.
         /// </summary>
         GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

         /// <summary>
         /// Receives a fixed source label and ex.Message from the catch blocks. Several methods
         /// share a label, so a logged label does not always point to one method.
         /// </summary>
         GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
         /// <summary>
         /// Its Decryplssting is applied to the configured "lsstring" connection string on every
         /// call, before a SqlConnection is built from the result.
         /// </summary>
         GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

     

         /// <summary>
         /// Inserts a planned instalment. Only the plan, manager, state, department and funds
         /// columns are written, so money, cumulativescale, docid, payeddate, paynote and the
         /// accountant columns get whatever the table gives unlisted columns. On success rowscount
         /// holds the ExecuteNonQuery count, normally 1. On failure strException is set and the
         /// method returns early.
         /// </summary>
         public GARTATRO.Model.transitinfo insPay(
              string strConid,
              string strConname,
              string strDepartment,
              string funds,
              int payorder,
              DateTime dtPlanpaydate,
              double dplanMoney,
              double dplanCumulativescale,

              string strState,
              string strManagerid,
              string strManagername
            )
         {
             // A fresh transitinfo on each call keeps a count or error text from a previous call
             // out of this result.
             trinfo = new GARTATRO.Model.transitinfo();

             // The using block disposes the connection on every path, including the early return
             // from the catch block.
             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = @"INSERT INTO cg_pay (conid,conname,payorder,planpaydate,planmoney,plancumulativescale,managerid,managername,managerdate,state,department,funds) VALUES (@conid,@conname,@payorder,@planpaydate,@planmoney,@plancumulativescale,@managerid,@managername,@managerdate,@state,@department,@funds)";

                 // AddWithValue infers the SQL type from each .NET value, so the doubles go as
                 // float and the DateTime as datetime. A null string argument would leave its
                 // parameter without a value, and the insert would end in the catch block.
                 cmd.Parameters.AddWithValue("@conid", strConid);            
                 cmd.Parameters.AddWithValue("@conname", strConname);
                 cmd.Parameters.AddWithValue("@payorder", payorder);
                 cmd.Parameters.AddWithValue("@planpaydate", dtPlanpaydate);
                 cmd.Parameters.AddWithValue("@planmoney", dplanMoney);

                 cmd.Parameters.AddWithValue("@plancumulativescale", dplanCumulativescale);
               
                 cmd.Parameters.AddWithValue("@managerid", strManagerid);
                 cmd.Parameters.AddWithValue("@managername", strManagername);
                 // managerdate is stamped from the application server's local clock when the
                 // parameters are built, not from the database clock.
                 cmd.Parameters.AddWithValue("@managerdate", System.DateTime.Now);
                 cmd.Parameters.AddWithValue("@state", strState);
                 cmd.Parameters.AddWithValue("@department", strDepartment);
                 cmd.Parameters.AddWithValue("@funds", funds);
                 try
                 {
                  
                     // The connection was created just above and is always closed here, so this
                     // always opens it; ExecuteNonQuery needs an open connection.
                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     // rowscount is assigned only when the insert succeeds. On failure it keeps
                     // whatever value the new transitinfo had.
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     // Only the message is logged, not the stack trace. Callers see no exception
                     // and must check strException to detect a failure.
                     exlog.insexception("cg_payDAO.cs insPay", ex.Message);
                     trinfo.strException = "插入记录异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }
     /// <summary>
     /// 插入付款记录
     /// </summary>
     /// <param name="strConid">合同编号</param>
     /// <param name="strConname">合同简称</param>
     /// <param name="strDepartment">经办部门</param>
     /// <param name="funds">支出类别</param>
     /// <param name="payorder">付款次序</param>
     /// <param name="dtPlanpaydate">计划支付时间</param>
     /// <param name="dplanCumulativescale">计划累计支付比例</param>
     /// <param name="Paydate">实际支付时间</param>
     /// <param name="dMoney">实际支付金额</param>
     /// <param name="dCumulativescale">实际累计支付比例</param>
     /// <param name="docid">支付单编号</param>
     /// <param name="strState">审核状态</param>
     /// <param name="strManagerid">经办人编号</param>
     /// <param name="strManagername">经办人姓名</param>
     /// <returns></returns>
         public GARTATRO.Model.transitinfo insPay(
            string strConid,
            string strConname,
            string strDepartment,
            string funds,
            int payorder,
            DateTime dtPlanpaydate,
            double dplanMoney,
            double dplanCumulativescale,

            DateTime Paydate,
            double dMoney,
            double dCumulativescale,
            string docid,
            string strPayNote,

            string strState,
            string strManagerid,
            string strManagername
            )
         {
             // This overload writes plan values and actual payment values together in one insert:
             // money, cumulativescale, docid, payeddate and paynote. The accountant columns are
             // left out. The column order differs from the first overload, but values are bound by
             // parameter name, so the order has no effect.
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = @"INSERT INTO cg_pay (conid,conname,department,funds,payorder,planmoney,plancumulativescale,planpaydate,money,cumulativescale,docid,payeddate,managerid,managername,managerdate,state,paynote)VALUES (@conid,@conname,@department,@funds,@payorder,@planmoney,@plancumulativescale,@planpaydate,@money,@cumulativescale,@docid,@payeddate,@managerid,@managername,@managerdate,@state,@paynote)";

                 cmd.Parameters.AddWithValue("@conid", strConid);
                 cmd.Parameters.AddWithValue("@conname", strConname);
                 cmd.Parameters.AddWithValue("@department", strDepartment);
                 cmd.Parameters.AddWithValue("@funds", funds);
                 cmd.Parameters.AddWithValue("@payorder", payorder);

                 cmd.Parameters.AddWithValue("@planmoney", dplanMoney);
                 cmd.Parameters.AddWithValue("@plancumulativescale", dplanCumulativescale);
                 cmd.Parameters.AddWithValue("@planpaydate", dtPlanpaydate);
                 cmd.Parameters.AddWithValue("@money", dMoney);
                 cmd.Parameters.AddWithValue("@cumulativescale", dCumulativescale);

                 cmd.Parameters.AddWithValue("@docid", docid);
                 // The Paydate argument lands in the payeddate column.
                 cmd.Parameters.AddWithValue("@payeddate", Paydate);
                 cmd.Parameters.AddWithValue("@managerid", strManagerid);
                 cmd.Parameters.AddWithValue("@managername", strManagername);
                 // Re-inserting the same payment gives a new managerdate, because the stamp is
                 // taken at call time.
                 cmd.Parameters.AddWithValue("@managerdate", System.DateTime.Now);
                 cmd.Parameters.AddWithValue("@state", strState);
                 cmd.Parameters.AddWithValue("@paynote", strPayNote);
                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     // This is the same log label as the first overload, so a log entry does not
                     // tell which insPay overload failed.
                     exlog.insexception("cg_payDAO.cs insPay", ex.Message);
                     trinfo.strException = "插入记录异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }

         /// <summary>
         /// 修改付款记录
         /// </summary>
         /// <param name="strPayid"></param>
         /// <param name="strPaydate"></param>
         /// <param name="dMoney"></param>
         /// <param name="dCumulativescale"></param>
         /// <param name="docid"></param>
         /// <param name="StrPayNote"></param>
         /// <param name="strState"></param>
         /// <returns></returns>
         public GARTATRO.Model.transitinfo updatepay(string strPayid, string strState, DateTime strPaydate, double dMoney, double dCumulativescale, string docid, string StrPayNote, string accountantId, string accountantName, DateTime accountantDate, DateTime accountantDateLast)
         {
             // Overwrites state, the actual payment values and all four accountant columns of the
             // row whose id equals strPayid. conid and the plan columns are not touched. A missing
             // id changes nothing: rowscount comes back 0 and no strException is set.
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = @"UPDATE cg_pay SET state=@state,payeddate=@payeddate,money=@money,cumulativescale=@cumulativescale,docid=@docid, paynote=@paynote,accountantId=@accountantId,accountantName=@accountantName,accountantDate=@accountantDate,accountantDateLast =@accountantDateLast where id=@id";

                 // strPayid is bound as a string, and SQL Server handles the comparison with the
                 // id column.
                 cmd.Parameters.AddWithValue("@id", strPayid);
                 cmd.Parameters.AddWithValue("@state", strState);
                 cmd.Parameters.AddWithValue("@payeddate", strPaydate);
                 cmd.Parameters.AddWithValue("@money", dMoney);
                 cmd.Parameters.AddWithValue("@cumulativescale", dCumulativescale);
                 cmd.Parameters.AddWithValue("@docid", docid);
                 cmd.Parameters.AddWithValue("@paynote", StrPayNote);

                 cmd.Parameters.AddWithValue("@accountantId", accountantId);
                 cmd.Parameters.AddWithValue("@accountantName", accountantName);
                 // Both accountant dates come from the caller, unlike managerdate in the inserts,
                 // so the caller decides whether an edit moves accountantDate or only
                 // accountantDateLast.
                 cmd.Parameters.AddWithValue("@accountantDate", accountantDate);
                 cmd.Parameters.AddWithValue("@accountantDateLast", accountantDateLast);
                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     // rowscount is the number of rows changed; 0 means no row had that id.
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs updatePay", ex.Message);
                     trinfo.strException = "修改异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }

         /// <summary>
         /// A narrow edit of an existing payment that changes only payeddate, docid, paynote and
         /// accountantDateLast. State, money, cumulativescale, accountantId, accountantName and
         /// accountantDate keep their stored values.
         /// </summary>
         public GARTATRO.Model.transitinfo updatepay(string strPayid, DateTime strPaydate, string docid, string StrPayNote, DateTime accountantDateLast)
         {
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = @"UPDATE cg_pay SET payeddate=@payeddate,docid=@docid,paynote=@paynote,accountantDateLast=@accountantDateLast where id=@id";

                 cmd.Parameters.AddWithValue("@id", strPayid);
                 cmd.Parameters.AddWithValue("@payeddate", strPaydate);
                 cmd.Parameters.AddWithValue("@docid", docid);
                 cmd.Parameters.AddWithValue("@paynote", StrPayNote);

                 // Only the last-change stamp is refreshed, so accountantDate keeps the value set
                 // by the full overload.
                 cmd.Parameters.AddWithValue("@accountantDateLast", accountantDateLast);
                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs updatePay", ex.Message);
                     trinfo.strException = "修改异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }

         /// <summary>
         /// 删除付款
         /// </summary>
         /// <param name="strPayid">付款记录编号</param>
         /// <returns></returns>
         public GARTATRO.Model.transitinfo delPay(
             string strPayid
             )
         {
             // Deletes by row id. When nothing matches, rowscount is 0 and this is not reported as
             // an error.
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 // T-SQL accepts DELETE without FROM, so this removes the cg_pay rows whose id
                 // matches.
                 cmd.CommandText = "DELETE cg_pay where id=@id";
                 cmd.Parameters.AddWithValue("@id", strPayid);
                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs delPay", ex.Message);
                     trinfo.strException = "删除付款异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }


         /// <summary>
         /// 删除支付记录
         /// </summary>
         /// <param name="Iouid"></param>
         /// <returns></returns>
         public GARTATRO.Model.transitinfo delPayIouid(
             string Iouid
             )
         {
             // Removes every row whose conid equals Iouid, so all instalments of that contract go
             // in one statement. Example: a contract with payorder 1, 2 and 3 returns rowscount 3.
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 // Iouid is matched against conid, the column that the inserts fill from strConid.
                 cmd.CommandText = "DELETE cg_pay where conid=@conid";
                 cmd.Parameters.AddWithValue("@conid", Iouid);
                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs delPayIouid", ex.Message);
                     trinfo.strException = "删除付款异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }

         /// <summary>
         /// Removes only the instalments that have both this conid and this payorder. No code in
         /// this class keeps that pair unique, so every row with the pair is deleted and counted.
         /// </summary>
         public GARTATRO.Model.transitinfo delPayIouid(
             string Iouid,
             int payorder
             )
         {
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = "DELETE cg_pay where conid=@conid AND payorder=@payorder";
                 cmd.Parameters.AddWithValue("@conid", Iouid);
                 cmd.Parameters.AddWithValue("@payorder", payorder);

                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     trinfo.rowscount = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs delPayIouid", ex.Message);
                     trinfo.strException = "删除付款异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }

       /// <summary>
       /// 查询支付记录
       /// </summary>
       /// <param name="strConid"></param>
       /// <returns></returns>
         public GARTATRO.Model.datasetinfo selectPaying(string strConid)
         {
             // Returns every column, with raw datetime values, for the contract's rows whose state
             // is not the literal '完成'. There is no ORDER BY, so row order is left to SQL Server.
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                
                 // A row whose state is NULL also fails the != test and is left out.
                 cmd.CommandText = "select * from [cg_pay] where conid=@conid AND state!='完成'";
                 cmd.Parameters.AddWithValue("@conid", strConid);

                 // Fill opens a closed connection itself and closes it afterwards, which is why
                 // the Fill-based queries make no Open call.
                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     // dsinfo.ds is set only after Fill succeeds. On failure the method returns
                     // with ds as the new datasetinfo had it and strException filled.
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "按编号查询异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         /// <summary>
         /// Lists all instalments of one contract in payorder order, converting dates to text in
         /// SQL. Style 23 gives yyyy-mm-dd for the plan and paid dates, and style 20 gives
         /// yyyy-mm-dd hh:mi:ss for the manager and accountant stamps. Callers therefore receive
         /// strings in these columns and must parse them before comparing them as dates.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPay(string strConid)
         {
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 // CONVERT leaves a NULL date as NULL, so a row not yet paid has a NULL payeddate
                 // in the result rather than text.
                 cmd.CommandText = @"select [id]
      ,[conid]
      ,[conname]
      ,[department]
      ,[funds]
      ,[payorder]
      ,[planmoney]
      ,[plancumulativescale]
      ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
      ,[money]
      ,[cumulativescale]
      ,[docid]
      ,[paynote]
      ,CONVERT(varchar(100),[payeddate],23) AS payeddate
      ,[state]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate
      ,[accountantId]
      ,[accountantName]
      ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast
from [cg_pay] where conid=@conid  order by payorder";
                 cmd.Parameters.AddWithValue("@conid", strConid);

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "按编号查询异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }
         /// <summary>
         /// 查询合同付款次数
         /// </summary>
         /// <param name="Iouid"></param>
         /// <returns></returns>
         public int SelectRows(string Iouid)
         {
             // Counts the contract's rows with ExecuteScalar. result starts at 0 and keeps that
             // value unless the conversion below succeeds.
             int result = 0;
             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = "select COUNT(*) from [cg_pay] where conid=@conid";
                 cmd.Parameters.AddWithValue("@conid", Iouid);

                 try
                 {

                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     object obj = cmd.ExecuteScalar();
                     // COUNT(*) always yields one row, so once the command runs obj holds a
                     // number, and this check passes.
                     if (obj != null)
                     {
                         // Convert.ToInt16 throws OverflowException for a count above 32767. The
                         // catch block then logs it and returns 0, the same value returned for a
                         // contract with no rows.
                         result = Convert.ToInt16(obj, mg.cu());

                     }
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs SelectRows", ex.Message);
                     return 0;
                 }

             }

             return result;
         }


         /// <summary>
         /// 按合同编号和完成状态查询
         /// </summary>
         /// <param name="strConid"></param>
         /// <param name="state"></param>
         /// <returns></returns>
         public GARTATRO.Model.datasetinfo selectPay(string strConid, string state)
         {
             // Filters one contract by exact state, returns raw columns and orders by payorder.
             // Passing '完成' returns the finished instalments, which are the rows selectPaying
             // leaves out.
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = "select * from [cg_pay] where conid=@conid AND state=@state order by payorder";
                 cmd.Parameters.AddWithValue("@conid", strConid);
                 cmd.Parameters.AddWithValue("@state", state);

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "按编号查询异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         public double selectPaySum(string strConid, string state)
         {
             // Stays 0 when the catch path is taken.
             double result = 0;
             // After this call the shared dsinfo field holds an empty datasetinfo, even though
             // nothing is returned through it.
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 // SUM skips NULL money values. With no matching rows, or only NULL money values,
                 // SUM yields NULL.
                 cmd.CommandText = "select SUM(money) from [cg_pay] where conid=@conid AND state=@state";
                 cmd.Parameters.AddWithValue("@conid", strConid);
                 cmd.Parameters.AddWithValue("@state", state);

                 try
                 {
                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     result = Convert.ToDouble(cmd.ExecuteScalar().ToString());

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPaySum", ex.Message);
                     return 0;
                 }

             }

             return result;
         }

         /// <summary>
         /// 查询待我审核的支付记录
         /// </summary>
         /// <param name="state"></param>
         /// <param name="planpaydate"></param>
         /// <param name="funds"></param>
         /// <returns></returns>
         public GARTATRO.Model.datasetinfo selectPay(string managerid, string state, DateTime planpaydate,string funds)
         {
             // Returns the rows of one manager, state and funds category whose plan date falls on
             // or before planpaydate's day, earliest first. Dates come back as text, formatted as
             // in selectPay(strConid).
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = @"select [id]
      ,[conid]
      ,[conname]
      ,[department]
      ,[funds]
      ,[payorder]
      ,[planmoney]
      ,[plancumulativescale]
      ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
      ,[money]
      ,[cumulativescale]
      ,[docid]
      ,[paynote]
      ,CONVERT(varchar(100),[payeddate],23) AS payeddate
      ,[state]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate
      ,[accountantId]
      ,[accountantName]
      ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where managerid=@managerid AND state=@state AND planpaydate<@planpaydate AND funds=@funds order by planpaydate";
                 cmd.Parameters.AddWithValue("@managerid", managerid);
                 cmd.Parameters.AddWithValue("@state", state);
                 cmd.Parameters.AddWithValue("@funds", funds);
                 // The bound is one day after planpaydate and the test is <. With planpaydate at
                 // midnight of day D, every row planned up to the end of D is returned, and a row
                 // at D+1 00:00 is not. If planpaydate carries a time of day, the cut-off shifts
                 // by that same time.
                 cmd.Parameters.AddWithValue("@planpaydate", planpaydate.AddDays(1));

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         /// <summary>
         /// 查询等我审核的支付记录
         /// </summary>
         /// <param name="planpaydate"></param>
         /// <returns></returns>
         public GARTATRO.Model.datasetinfo selectPay(string managerid, string state, DateTime planpaydate)
         {
             // Same as the overload above but without the funds filter, so all funds categories
             // for this manager and state are returned.
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = @"select [id]
      ,[conid]
      ,[conname]
      ,[department]
      ,[funds]
      ,[payorder]
      ,[planmoney]
      ,[plancumulativescale]
      ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
      ,[money]
      ,[cumulativescale]
      ,[docid]
      ,[paynote]
      ,CONVERT(varchar(100),[payeddate],23) AS payeddate
      ,[state]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate
      ,[accountantId]
      ,[accountantName]
      ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where managerid=@managerid AND state=@state AND planpaydate<@planpaydate order by planpaydate";
                 cmd.Parameters.AddWithValue("@managerid", managerid);
                 cmd.Parameters.AddWithValue("@state", state);
                 // Same one-day extension as above: the whole of planpaydate's day is included
                 // when it is passed at midnight.
                 cmd.Parameters.AddWithValue("@planpaydate", planpaydate.AddDays(1));

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }
       


         /// <summary>
         /// A report by state and plan-date cut-off that can be narrowed by department and funds,
         /// joined to cg_quota to add quotamoney. The funds and strDepartment arguments are reused
         /// to hold fixed SQL fragments that are spliced into the text. The caller's original
         /// values are kept aside for the parameters.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPay(string state,DateTime planpaydate,string strDepartment,string funds)
         {
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 // Saved before funds and strDepartment are overwritten below, because the
                 // parameters must carry the caller's values, not the fragments.
                 string fundsValue = funds;
                 string departmentValue = strDepartment;
                 
                 // The comparison is ordinal, so only this exact text turns the funds filter off.
                 // A null funds keeps the filter, and the value is then bound below as an empty
                 // string.
                 if (String.Equals(funds, "所有支付类别", StringComparison.Ordinal))
                 {
                     funds = "";
                 }
                 else
                 {
                     // Only fixed text enters the SQL; the caller's value reaches the query
                     // through @funds.
                     funds = "AND cg_pay.funds=@funds";
                 }
                 // Only the exact literal '所有' turns the department filter off. Any other value,
                 // null included, adds the filter.
                 if (String.Equals(strDepartment, "所有", StringComparison.Ordinal))
                 {
                     strDepartment = "";
                 }
                 else
                 {
                     strDepartment = "AND cg_pay.department=@department ";
                 }

                 SqlCommand cmd = kn.CreateCommand();
                 // The LEFT JOIN keeps pay rows that have no quota row, and their quotamoney is
                 // NULL. A pay row matched by several quota rows appears once per match.
                 // quotamoney flips the sign of the quota money, so a quota of 500 shows as -500.
                 cmd.CommandText = @"select 
       cg_pay.[id]
      ,cg_pay.[conid]
      ,cg_pay.[conname]
      ,cg_pay.[department]
      ,cg_pay.[funds]
      ,cg_pay.[payorder]
      ,cg_pay.[planmoney]
      ,cg_pay.[plancumulativescale]
      ,CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate
      ,cg_pay.[money]
      ,cg_pay.[cumulativescale]
      ,cg_pay.[docid]
      ,cg_pay.[paynote]
      ,CONVERT(varchar(100),cg_pay.[payeddate],23) AS payeddate
      ,cg_pay.[state]
      ,cg_pay.[managerid]
      ,cg_pay.[managername]
      ,CONVERT(varchar(100),cg_pay.[managerdate],20) AS managerdate
      ,cg_pay.[accountantId]
      ,cg_pay.[accountantName]
      ,CONVERT(varchar(100),cg_pay.[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),cg_pay.[accountantDateLast],20) AS accountantDateLast 
      ,0- cg_quota.money as quotamoney from [cg_pay] left join cg_quota ON cg_pay.id=cg_quota.payid  where cg_pay.planpaydate<@planpaydate AND cg_pay.state=@state " + strDepartment + " " + funds + " order by cg_pay.planpaydate";

        // The cut-off is the end of planpaydate's day, as in the manager queries.
        cmd.Parameters.AddWithValue("@planpaydate", planpaydate.AddDays(1));
        cmd.Parameters.AddWithValue("@state", state);
        // @funds and @department are added even when their fragment is empty and the SQL never
        // names them; SQL Server accepts unused parameters. The ?? "" gives a null argument a
        // value, because a parameter with a null Value counts as not supplied.
        cmd.Parameters.AddWithValue("@funds", fundsValue ?? "");
        cmd.Parameters.AddWithValue("@department", departmentValue ?? "");

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         /// <summary>
         /// Date-range variant: planpaydate is the inclusive start and planpaydate1 is the last
         /// day. Each of state, department and funds is switched off by its own "all" literal.
         /// Unlike the overload above, there is no cg_quota join and no quotamoney column.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPay(string state, DateTime planpaydate,DateTime planpaydate1, string strDepartment, string funds)
         {
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 string fundsValue = funds;
                 string departmentValue = strDepartment;
                 // stateValue joins the saved values because state is also turned into a fragment
                 // below.
                 string stateValue = state;

                 if (String.Equals(funds, "所有支付类别", StringComparison.Ordinal))
                 {
                     funds = "";
                 }
                 else
                 {
                     funds = "AND funds=@funds";
                 }
                 if (String.Equals(strDepartment, "所有", StringComparison.Ordinal))
                 {
                     strDepartment = "";
                 }
                 else
                 {
                     strDepartment = "AND department=@department ";
                 }

                 // '所有' for state removes the state filter; it is the same literal that removes
                 // the department filter.
                 if (String.Equals(state, "所有", StringComparison.Ordinal))
                 {
                     state = "";
                 }
                 else
                 {
                     state = "AND state=@state ";
                 }

                 SqlCommand cmd = kn.CreateCommand();
                 // Fragments are appended in the order state, department, funds, and each starts
                 // with AND, so any of them can be empty without breaking the WHERE clause.
                 // Example: state '所有', one named department and '所有支付类别' leave only "AND
                 // department=@department" after the date range.
                 cmd.CommandText = "select [id]\r\n      ,[conid]\r\n      ,[conname]\r\n      ,[department]\r\n      ,[funds]\r\n      ,[payorder]\r\n      ,[planmoney]\r\n      ,[plancumulativescale]\r\n      ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate\r\n      ,[money]\r\n      ,[cumulativescale]\r\n      ,[docid]\r\n      ,[paynote]\r\n      ,CONVERT(varchar(100),[payeddate],23) AS payeddate\r\n      ,[state]\r\n      ,[managerid]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managerdate],20) AS managerdate\r\n      ,[accountantId]\r\n      ,[accountantName]\r\n      ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate\r\n      ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where planpaydate>=@planpaydate AND planpaydate<@planpaydate1 " + state + " " + strDepartment + " " + funds + " order by planpaydate";
                 
                 // The start bound uses >= without adjustment. A start value that carries a time
                 // of day drops earlier rows on that same day.
                 cmd.Parameters.AddWithValue("@planpaydate", planpaydate);
                 // The added day makes the last day count. Because the test is "<", a row at
                 // exactly D+1 00:00 is left out.
                 cmd.Parameters.AddWithValue("@planpaydate1", planpaydate1.AddDays(1));
                 // All three parameters are bound whether or not their fragment was used, and null
                 // arguments become empty strings.
                 cmd.Parameters.AddWithValue("@state", stateValue ?? "");
                 cmd.Parameters.AddWithValue("@department", departmentValue ?? "");
                 cmd.Parameters.AddWithValue("@funds", fundsValue ?? "");

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         /// <summary>
         /// Lists special-payment rows for one department in one state, up to the end of
         /// planpaydate's day. A contract is excluded while it appears as appid in any cg_quota row
         /// whose state is not '完成', so it stays hidden until those quota rows are finished.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPay(string state, DateTime planpaydate,string strDepartment)
         {
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
          
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = @"select      cg_pay.[id]
      ,cg_pay.[conid]
      ,cg_pay.[conname]
      ,cg_pay.[department]
      ,cg_pay.[funds]
      ,cg_pay.[payorder]
      ,cg_pay.[planmoney]
      ,cg_pay.[plancumulativescale]
      ,CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate
      ,cg_pay.[money]
      ,cg_pay.[cumulativescale]
      ,cg_pay.[docid]
      ,cg_pay.[paynote]
      ,CONVERT(varchar(100),cg_pay.[payeddate],23) AS payeddate
      ,cg_pay.[state]
      ,cg_pay.[managerid]
      ,cg_pay.[managername]
      ,CONVERT(varchar(100),cg_pay.[managerdate],20) AS managerdate
      ,cg_pay.[accountantId]
      ,cg_pay.[accountantName]
      ,CONVERT(varchar(100),cg_pay.[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),cg_pay.[accountantDateLast],20) AS accountantDateLast  from [cg_pay] where cg_pay.state=@state AND cg_pay.planpaydate<@planpaydate AND cg_pay.funds=@funds AND cg_pay.department=@department AND cg_pay.conid NOT IN (select cg_quota.appid from cg_quota where  cg_quota.state !='完成') order by cg_pay.planpaydate";

                 
                 cmd.Parameters.AddWithValue("@state", state);
                 // The funds value is fixed here rather than taken from the caller, so this method
                 // only ever returns this category.
                 cmd.Parameters.AddWithValue("@funds", "专项支付");
                 cmd.Parameters.AddWithValue("@department", strDepartment);
                 cmd.Parameters.AddWithValue("@planpaydate", planpaydate.AddDays(1));

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

         /// <summary>
         /// Same as the department overload above, but across all departments.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPay(string state, DateTime planpaydate)
         {
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {

                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = @"select cg_pay.[id]
      ,cg_pay.[conid]
      ,cg_pay.[conname]
      ,cg_pay.[department]
      ,cg_pay.[funds]
      ,cg_pay.[payorder]
      ,cg_pay.[planmoney]
      ,cg_pay.[plancumulativescale]
      ,CONVERT(varchar(100),cg_pay.[planpaydate],23) AS planpaydate
      ,cg_pay.[money]
      ,cg_pay.[cumulativescale]
      ,cg_pay.[docid]
      ,cg_pay.[paynote]
      ,CONVERT(varchar(100),cg_pay.[payeddate],23) AS payeddate
      ,cg_pay.[state]
      ,cg_pay.[managerid]
      ,cg_pay.[managername]
      ,CONVERT(varchar(100),cg_pay.[managerdate],20) AS managerdate
      ,cg_pay.[accountantId]
      ,cg_pay.[accountantName]
      ,CONVERT(varchar(100),cg_pay.[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),cg_pay.[accountantDateLast],20) AS accountantDateLast  from [cg_pay] where cg_pay.state=@state AND cg_pay.planpaydate<@planpaydate AND cg_pay.funds=@funds AND cg_pay.conid NOT IN (select cg_quota.appid from cg_quota where  cg_quota.state !='完成') order by cg_pay.planpaydate";

                 cmd.Parameters.AddWithValue("@state", state);
                 cmd.Parameters.AddWithValue("@funds", "专项支付");
                 // The cut-off again covers the whole of planpaydate's day when it is passed at
                 // midnight.
                 cmd.Parameters.AddWithValue("@planpaydate", planpaydate.AddDays(1));

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs selectPay 2", ex.Message);
                     dsinfo.strException = "查询支付记录异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }

     

         /// <summary>
         /// 按编号查
         /// </summary>
         /// <param name="strId"></param>
         /// <returns></returns>
         public GARTATRO.Model.datasetinfo select_Payid(string strId)
         {
             // Fetches one payment by id with the date columns formatted as text. The returned
             // table is empty when no row has that id, and strException is set only when the query
             // itself fails.
             dsinfo = new GARTATRO.Model.datasetinfo();

             using (SqlConnection kn = new System.Data.SqlClient.SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandText = @"select  [id]
      ,[conid]
      ,[conname]
      ,[department]
      ,[funds]
      ,[payorder]
      ,[planmoney]
      ,[plancumulativescale]
      ,CONVERT(varchar(100),[planpaydate],23) AS planpaydate
      ,[money]
      ,[cumulativescale]
      ,[docid]
      ,[paynote]
      ,CONVERT(varchar(100),[payeddate],23) AS payeddate
      ,[state]
      ,[managerid]
      ,[managername]
      ,CONVERT(varchar(100),[managerdate],20) AS managerdate
      ,[accountantId]
      ,[accountantName]
      ,CONVERT(varchar(100),[accountantDate],20) AS accountantDate
      ,CONVERT(varchar(100),[accountantDateLast],20) AS accountantDateLast from [cg_pay] where id=@id";
                 cmd.Parameters.AddWithValue("@id", strId);

                 SqlDataAdapter adp = new SqlDataAdapter();
                 DataSet ds = new DataSet();
                 adp.SelectCommand = cmd;
                 try
                 {
                     adp.Fill(ds);
                     dsinfo.ds = ds;
                 }

                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs select_Payid", ex.Message);
                     dsinfo.strException = "按编号查询异常。";
                     return dsinfo;
                 }

             }

             return dsinfo;
         }
       
         /// <summary>
         /// 修改支付记录的审核状态
         /// </summary>
         /// <param name="PayId"></param>
         /// <param name="strState"></param>
         /// <returns></returns>
         public GARTATRO.Model.transitinfo updatepay(
             string PayId,
             string strState
             )
         {
             // Changes only the state column and leaves amounts, dates and accountant fields
             // alone. The count goes into rowsnum, not rowscount as in the other write methods, so
             // callers of this overload must read rowsnum.
             trinfo = new GARTATRO.Model.transitinfo();

             using (SqlConnection kn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = kn.CreateCommand();
                 cmd.CommandType = CommandType.Text;
                 cmd.CommandText = @"UPDATE cg_pay SET state=@state where id=@id";

                 cmd.Parameters.AddWithValue("@id", PayId);
                 cmd.Parameters.AddWithValue("@state", strState);
                 try
                 {
                     if (kn.State == ConnectionState.Closed)
                     {
                         kn.Open();
                     }
                     // 0 means no row with PayId existed, and no error text is set in that case.
                     trinfo.rowsnum = cmd.ExecuteNonQuery();

                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("cg_payDAO.cs updatepay", ex.Message);
                     trinfo.strException = "修改审核状态异常。";
                     return trinfo;
                 }

             }



             return trinfo;
         }
    }
}
