/*
 * Reads and writes loan rows in sb_lend through the connection string named lsstring, and keeps
 * sb_storage.actualinventory in step when quantities are lent or a pre-lend row is removed. Each
 * write method builds its commands, opens a new connection, and runs the sb_lend statement and the
 * stock statement in one transaction. It reports through the shared trinfo object: rowsnum is 1
 * when both statements touched rows, and nException is 1 after a caught error. Each read fills a
 * new DataSet into the shared dsinfo object. strConditions and EscapeSql build the WHERE fragment
 * that the select_Lend_Conditions methods splice into their SQL.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    /// <summary>
    /// trinfo and dsinfo are created once per instance, so every call on the same sb_lendDAO
    /// returns the same object; a result kept from one call changes when the next call on that
    /// instance assigns its fields.
    /// </summary>
    public class sb_lendDAO
    {
        //定义数据交换变量
        transitinfo trinfo = new transitinfo();
        //定义数据集
        datasetinfo dsinfo = new datasetinfo();
        //定义异常记录
        ls_exception exlog = new ls_exception();
        //定义类型
        ls_publicclass publicclassDAO = new ls_publicclass();
        //实例库存类
        sb_storageDAO storageDAO = new sb_storageDAO();
        //实例系统日志类
        sb_systemDAO systemDAO = new sb_systemDAO();

        //新建_借出表
        public transitinfo insLend(string strDevicenumber, string strCategories, string strDevicename, string strType, string strConfiguration, string strUnit, int nLendnumber, string strLenderid, string strLender, string strLendnote, DateTime dtPlansreturndate, string strDevicestate, string strManager)
        {
            // Inserts one loan row and lowers the device's stock by the lent quantity, both in one
            // transaction. Both flags start at -1, so any exit before success leaves rowsnum at
            // -1. Example: nLendnumber 3 on a device with actualinventory 10 stores a row with
            // returnnumber 0 and leaves stock at 7.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            // The lookup and the constructor sit outside the try, so a missing lsstring entry
            // throws straight to the caller without being logged.
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try
            {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                objCommand01.CommandText = "INSERT INTO sb_lend(devicenumber,categories,devicename,type,configuration,unit,lendnumber,lenderid,lender,lendnote,lenddate,plansreturndate,devicestate,returnnumber,manager) VALUES (@devicenumber,@categories,@devicename,@type,@configuration,@unit,@lendnumber,@lenderid,@lender,@lendnote,@lenddate,@plansreturndate,@devicestate,@returnnumber,@manager)";
                objCommand01.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand01.Parameters.AddWithValue("@categories", strCategories);
                objCommand01.Parameters.AddWithValue("@devicename", strDevicename);
                objCommand01.Parameters.AddWithValue("@type", strType);
                objCommand01.Parameters.AddWithValue("@configuration", strConfiguration);
                objCommand01.Parameters.AddWithValue("@unit", strUnit);
                objCommand01.Parameters.AddWithValue("@lendnumber", nLendnumber);
                objCommand01.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand01.Parameters.AddWithValue("@lender", strLender);
                objCommand01.Parameters.AddWithValue("@lendnote", strLendnote);
                // lenddate is stamped from the application's clock at insert time and is never
                // taken from the caller.
                objCommand01.Parameters.AddWithValue("@lenddate", DateTime.Now);
                objCommand01.Parameters.AddWithValue("@plansreturndate", dtPlansreturndate);
                objCommand01.Parameters.AddWithValue("@devicestate", strDevicestate);
                // A new loan starts with nothing returned.
                objCommand01.Parameters.AddWithValue("@returnnumber", 0);
                objCommand01.Parameters.AddWithValue("@manager", strManager);

                SqlCommand objCommand02 = objConnection.CreateCommand();
                objCommand02.CommandType = CommandType.Text;
                // The subtraction is applied as given: actualinventory 2 with nLendnumber 5 ends
                // at -3 unless the database itself rejects it.
                objCommand02.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                objCommand02.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand02.Parameters.AddWithValue("@lendnumber", nLendnumber);

                // The connection is new and therefore closed; it must be open before
                // BeginTransaction below can be called.
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                SqlTransaction objTransaction = objConnection.BeginTransaction();
                try
                {
                    // Both commands are enlisted because SqlClient refuses to run a command on a
                    // connection that has a pending transaction unless the command's Transaction
                    // is set to it.
                    objCommand01.Transaction = objTransaction;
                    objCommand02.Transaction = objTransaction;

                    // The insert runs first and then the stock update; if either throws, the catch
                    // rolls back both.
                    int rowsnum1 = objCommand01.ExecuteNonQuery();
                    int rowsnum2 = objCommand02.ExecuteNonQuery();

                    // rowsnum2 is 0 when no sb_storage row has this devicenumber. Commit below
                    // runs whatever the counts are, so rowsnum only reports whether both
                    // statements matched rows.
                    if (rowsnum1 > 0 && rowsnum2 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    objTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes the insert and the stock change together. The message is
                    // logged with the tag shown, nException becomes 1 and rowsnum stays -1.
                    objTransaction.Rollback();
                    exlog.insexception("sb_lendDAO.cs insLend", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
            finally
            {
                // Dispose runs on every exit path. This includes exceptions from Open or
                // BeginTransaction, which the inner catch does not see and which then propagate to
                // the caller.
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }

            
        }
        //修改_借出表_Iouid
        public transitinfo upLend(string strIouid,int nId,string strManager)
        {
            // Writes strIouid into the iouid column of the row with this id. It also sets the
            // row's state, resets lenddate to now and records the manager. This is a single
            // statement with no transaction and no stock change.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try
            {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                objCommand01.CommandText = @"UPDATE sb_lend SET iouid =@iouid,devicestate=@devicestate, lenddate=@lenddate,manager=@manager
                                        WHERE id=@id";
                objCommand01.Parameters.AddWithValue("@iouid", strIouid);
                objCommand01.Parameters.AddWithValue("@id", nId);
                // The state is a fixed literal rather than an argument, so this overload moves the
                // row to 已借 whatever its previous state.
                objCommand01.Parameters.AddWithValue("@devicestate", "已借");
                objCommand01.Parameters.AddWithValue("@lenddate", DateTime.Now);
                objCommand01.Parameters.AddWithValue("@manager", strManager);

                // Unlike the transactional methods, Open sits inside this try, so a failed
                // connection is logged and reported through nException instead of propagating.
                try
                {
                    if (objConnection.State == ConnectionState.Closed)
                    {
                        objConnection.Open();
                    }
                    
                    int rowsnum = objCommand01.ExecuteNonQuery();
                    // rowsnum becomes 1 only when a row with this id exists; an unknown id leaves
                    // both flags at -1.
                    if (rowsnum > 0)
                    {
                        trinfo.rowsnum = 1;
                    }

                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs upLend 3", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }
            return trinfo;            
        }
        //修改_借出表 借出数量
        public transitinfo upLend(int nId, string strDevicenumber,int nLendnumber,string strManager)
        {
            // Adds nLendnumber to an existing loan row's lendnumber and subtracts the same amount
            // from stock, in one transaction. Example: lendnumber 2, stock 10 and nLendnumber 3
            // give lendnumber 5 and stock 7; a negative nLendnumber moves both the other way.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try
            {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                // The loan row is found by id but the stock row by strDevicenumber, and the two
                // are not checked against each other, so the caller supplies the devicenumber that
                // belongs to that loan.
                objCommand01.CommandText = @"UPDATE sb_lend SET lendnumber=lendnumber+@lendnumber,lenddate=@lenddate,manager=@manager WHERE id=@id ";
                objCommand01.Parameters.AddWithValue("@id", nId);
                objCommand01.Parameters.AddWithValue("@lendnumber", nLendnumber);
                objCommand01.Parameters.AddWithValue("@lenddate", DateTime.Now);
                objCommand01.Parameters.AddWithValue("@manager", strManager);

                SqlCommand objCommand02 = objConnection.CreateCommand();
                objCommand02.CommandType = CommandType.Text;
                objCommand02.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                objCommand02.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand02.Parameters.AddWithValue("@lendnumber", nLendnumber);


                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                // BeginTransaction relies on the connection opened just above.
                SqlTransaction objTransaction = objConnection.BeginTransaction();
                try
                {
                    objCommand01.Transaction = objTransaction;
                    objCommand02.Transaction = objTransaction;

                    int rowsnum1 = objCommand01.ExecuteNonQuery();
                    int rowsnum2 = objCommand02.ExecuteNonQuery();

                    // As in insLend, commit follows whatever the counts are; rowsnum 1 means both
                    // the id and the device matched.
                    if (rowsnum1 > 0 && rowsnum2 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    objTransaction.Commit();
                }
                catch (Exception ex)
                {
                    objTransaction.Rollback();
                    exlog.insexception("sb_lendDAO.cs insLend 4", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }
            return trinfo;
        }
        //修改_借出表 借用数量 借用备注 计划归还时间
        public transitinfo upLend(int nId, string strDevicenumber, int nLendnumber, string strLendnote, DateTime dtPlansreturndate, string strManager)
        {
            // Works like the four-argument overload but also overwrites lendnote and
            // plansreturndate. lendnumber is still incremented, not replaced. Example: lendnumber
            // 4 with nLendnumber 0 keeps 4 and leaves stock unchanged, while the note and date
            // change; the stock row still counts as affected, so rowsnum becomes 1.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try
            {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                objCommand01.CommandText = "UPDATE sb_lend SET lendnumber=lendnumber+@lendnumber,lendnote =@lendnote, lenddate=@lenddate,plansreturndate=@plansreturndate,manager=@manager WHERE id=@id";
                objCommand01.Parameters.AddWithValue("@id", nId);
                objCommand01.Parameters.AddWithValue("@lendnumber", nLendnumber);
                objCommand01.Parameters.AddWithValue("@lendnote", strLendnote);
                objCommand01.Parameters.AddWithValue("@lenddate", DateTime.Now);
                objCommand01.Parameters.AddWithValue("@plansreturndate", dtPlansreturndate);
                objCommand01.Parameters.AddWithValue("@manager", strManager);

                SqlCommand objCommand02 = objConnection.CreateCommand();
                objCommand02.CommandType = CommandType.Text;
                objCommand02.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lendnumber WHERE devicenumber=@devicenumber";
                objCommand02.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand02.Parameters.AddWithValue("@lendnumber", nLendnumber);

                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                // The transaction spans the sb_lend update and the sb_storage update, so a failure
                // in either leaves neither applied.
                SqlTransaction objTransaction = objConnection.BeginTransaction();
                try
                {
                    objCommand01.Transaction = objTransaction;
                    objCommand02.Transaction = objTransaction;

                    int rowsnum1 = objCommand01.ExecuteNonQuery();
                    int rowsnum2 = objCommand02.ExecuteNonQuery();

                    if (rowsnum1 > 0 && rowsnum2 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    objTransaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback restores both tables before the error is logged and nException is
                    // set to 1.
                    objTransaction.Rollback();
                    exlog.insexception("sb_lendDAO.cs insLend 6", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }            
        }
        //查询_借出表
        public datasetinfo select_Lend(string strIouid) 
        {            
            // Returns every loan row carrying this iouid, lowest id first. The using block
            // disposes the connection even when the catch returns early.
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "select * from [sb_lend] where iouid=@iouid Order by id ";
                objCommand.Parameters.AddWithValue("@iouid", strIouid);
                //创建适配器
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                //创建DataSet
                DataSet objds = new DataSet();
                //给适配器一个Select命令
                objDataAdapter.SelectCommand = objCommand;
                //用适配器填充DataSet
                try
                {
                    // Fill opens the closed connection, reads all rows into a table named Table
                    // inside objds and closes the connection again; a query failure lands in the
                    // catch below.
                    objDataAdapter.Fill(objds);
                    // On success only ds is assigned on the shared dsinfo.
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend 1",ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 借出记录
        public datasetinfo select_Lend(string strLenderid, string strDevicestate)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Joins each loan row to its storage row by devicenumber, so name, type,
                // configuration and unit come from sb_storage rather than from the copies in
                // sb_lend. sumactualinventory adds this loan's lendnumber back onto current stock:
                // stock 7 with lendnumber 3 gives 10. The left join keeps loans that have no
                // storage row, and their storage columns and sumactualinventory come back NULL.
                objCommand.CommandText = "select sb_lend.id,sb_lend.devicenumber,sb_lend.lendnumber,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_lend.lendnumber) as sumactualinventory from [sb_lend] left join sb_storage on sb_lend.devicenumber = sb_storage.devicenumber where sb_lend.lenderid=@lenderid AND sb_lend.devicestate=@devicestate  Order by sb_lend.id ";
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend 2", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        
        }
        //查询_借出表 老师供 送检借出
        public datasetinfo select_Lend_testing(string strLenderid, string strDevicestate)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Uses the same join and sum as the two-argument select_Lend, narrowed to rows
                // whose lendnote equals 送检借出 exactly; a note with any extra text does not match.
                objCommand.CommandText = "select sb_lend.id,sb_lend.devicenumber,sb_lend.lendnumber,sb_lend.lendnote,sb_lend.lenddate,sb_lend.plansreturndate,sb_storage.devicename,sb_storage.type,sb_storage.configuration,sb_storage.unit,(sb_storage.actualinventory +sb_lend.lendnumber) as sumactualinventory from [sb_lend] left join sb_storage on sb_lend.devicenumber = sb_storage.devicenumber where sb_lend.lenderid=@lenderid AND sb_lend.devicestate=@devicestate AND sb_lend.lendnote=@lendnote Order by sb_lend.id ";
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                objCommand.Parameters.AddWithValue("@lendnote", "送检借出");
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_testing", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        //查询_借出表 设备编号 当前借用状态
        public datasetinfo select_Lend_Devicenumber(string strDevicenumber)
        {           
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Returns every loan row for the device whose state is anything other than 已还,
                // lowest id first. Rows with a NULL devicestate are dropped as well, because !=
                // never matches NULL in SQL.
                objCommand.CommandText = "select  * from sb_lend where devicenumber=@devicenumber AND devicestate!=@devicestate  Order by id ";
                objCommand.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand.Parameters.AddWithValue("@devicestate", "已还");

                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
          
                DataSet objds = new DataSet();

                objDataAdapter.SelectCommand = objCommand;

                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_State", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        
        }
        //查询_借出表 指定笔数 指定状态
        public datasetinfo select_Lend_State(int nRows, string strDevicestate)
        {
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // nRows is written into the SQL text as TOP n. Together with Order by id, the
                // lowest ids come first. Example: nRows 5 returns at most the five oldest rows in
                // that state.
                objCommand.CommandText = "select TOP " + nRows + " * from sb_lend where devicestate=@devicestate  Order by id ";
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_State", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 指定笔数 指定状态 借出人
        public datasetinfo select_Lend_State(int nRows, string strDevicestate, string strLenderid)
        {
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Applies the same TOP rule as the two-argument overload, with an added exact
                // match on lenderid.
                objCommand.CommandText = "select TOP " + nRows + " * from sb_lend where devicestate=@devicestate AND lenderid=@lenderid  Order by id ";
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_State 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 指定状态 超出计划归还天数
        public datasetinfo select_Lend_StateDay(int nRows, string strDevicestate, int nDays)
        {
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Matches rows whose plansreturndate is before a cutoff of now plus nDays days.
                // Example: nDays 0 lists loans already past their planned return, nDays -2 lists
                // only those overdue by more than two days, and nDays 3 also includes loans due
                // within the next three days.
                objCommand.CommandText = "select TOP " + nRows + " * from sb_lend where devicestate=@devicestate AND plansreturndate<@dt Order by id ";
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                // This line runs outside the try. If AddHours goes past the DateTime range, the
                // exception reaches the caller and is not logged. nDays * 24 is int arithmetic, so
                // beyond about 89 million days it wraps before the call.
                objCommand.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_State 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 指定状态 超出计划归还天数 指定借用人
        public datasetinfo select_Lend_StateDay(int nRows, string strDevicestate, int nDays, string strLenderid)
        {
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Uses the same cutoff rule as the three-argument overload, restricted to one
                // lenderid.
                objCommand.CommandText = "select TOP " + nRows + " * from sb_lend where devicestate=@devicestate AND plansreturndate<@dt AND lenderid = @lenderid Order by id ";
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                objCommand.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_StateDay 4", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 指定状态 超出预约时间
        public datasetinfo select_Lend_PreLend(string strDevicestate, int nDays)
        {
            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            using (SqlConnection objConnection = new SqlConnection(strlsstring))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Uses the same now-plus-nDays cutoff as select_Lend_StateDay, but tested against
                // lenddate and without TOP, so every matching row comes back. Example: nDays -1
                // returns rows in that state whose lenddate is more than a day old.
                objCommand.CommandText = "select * from sb_lend where devicestate=@devicestate AND lenddate<@dt Order by id ";
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                objCommand.Parameters.AddWithValue("@dt", DateTime.Now.AddHours(nDays * 24));
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_PreLend 2", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询_借出表 借用人编号 设备编号 当前状态
        public datasetinfo select_Lend(string strLenderid, string strDevicenumber, string strDevicestate)
        {   
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Exact match on lender, device and state. There is no ORDER BY, so row order is
                // whatever SQL Server returns.
                objCommand.CommandText = "select * from [sb_lend] where ( lenderid=@lenderid AND devicenumber = @devicenumber AND devicestate=@devicestate) ";
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        /// <summary>
        /// Uses the same three-way match as select_Lend(lenderid, devicenumber, devicestate) and
        /// also requires lendnote to equal 送检借出. It is also unordered.
        /// </summary>
        public datasetinfo select_Lend_testing(string strLenderid, string strDevicenumber, string strDevicestate)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                objCommand.CommandText = "select * from [sb_lend] where ( lenderid=@lenderid AND devicenumber = @devicenumber AND devicestate=@devicestate AND lendnote=@lendnote) ";
                objCommand.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand.Parameters.AddWithValue("@devicestate", strDevicestate);
                objCommand.Parameters.AddWithValue("@lendnote", "送检借出");
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        //查询_借出表 笔数
        public datasetinfo select_Lendid(int nLendid)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Looks up loans by id. An id with no row gives a DataSet whose table has zero
                // rows, not an error, so callers tell the cases apart by row count.
                objCommand.CommandText = "select * from [sb_lend] where id=@id ";
                objCommand.Parameters.AddWithValue("@id", nLendid);
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lendid", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //删除借用
        public transitinfo delLend(string strDevicenumber,int nLendnumber,string strLenderid)
        {
            // Deletes the lender's 预借 rows for a device and returns nLendnumber to stock, in one
            // transaction. Every matching row is deleted, but stock rises by nLendnumber only
            // once. Example: two matching rows and nLendnumber 3 delete both rows and add 3.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try 
	        {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                objCommand01.CommandText = "DELETE sb_lend WHERE devicenumber=@devicenumber AND lenderid = @lenderid AND devicestate =@devicestate ";
                objCommand01.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand01.Parameters.AddWithValue("@lenderid", strLenderid);
                // Only rows still in the 预借 state are removed; loans in any other state for the
                // same lender and device are left alone.
                objCommand01.Parameters.AddWithValue("@devicestate", "预借");

                SqlCommand objCommand02 = objConnection.CreateCommand();
                objCommand02.CommandType = CommandType.Text;
                objCommand02.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @lendnumber WHERE devicenumber=@devicenumber";
                objCommand02.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand02.Parameters.AddWithValue("@lendnumber", nLendnumber);

                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                SqlTransaction objTransaction = objConnection.BeginTransaction();
                try
                {
                    objCommand01.Transaction = objTransaction;
                    objCommand02.Transaction = objTransaction;

                    int rowsnum1 = objCommand01.ExecuteNonQuery();
                    // The stock update is skipped when nothing was deleted, so a call for a loan
                    // that is no longer 预借 leaves stock untouched and rowsnum at -1, and the
                    // commit has nothing to store.
                    int rowsnum2 = rowsnum1 > 0 ? objCommand02.ExecuteNonQuery() : 0;
                    if (rowsnum1 > 0 && rowsnum2 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    objTransaction.Commit();
                }
                catch (Exception ex)
                {
                    objTransaction.Rollback();
                    exlog.insexception("sb_lendDAO.cs delLend", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
	        }
	        finally
	        {
		        if (objConnection!=null)
		        {
			        objConnection.Dispose();
		        }
	        }
            
        }
        //删除送检借出
        public transitinfo delLend_testing(string strDevicenumber, int nLendnumber, string strLenderid)
        {
            // Works like delLend, but only rows whose lendnote is 送检借出 are deleted, so an ordinary
            // 预借 row for the same lender and device remains.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            string strlsstring = ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString;
            SqlConnection objConnection = new SqlConnection(strlsstring);
            try
            {
                SqlCommand objCommand01 = objConnection.CreateCommand();
                objCommand01.CommandType = CommandType.Text;
                objCommand01.CommandText = "DELETE sb_lend WHERE devicenumber=@devicenumber AND lenderid = @lenderid AND devicestate =@devicestate AND lendnote=@lendnote";
                objCommand01.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand01.Parameters.AddWithValue("@lenderid", strLenderid);
                objCommand01.Parameters.AddWithValue("@devicestate", "预借");
                objCommand01.Parameters.AddWithValue("@lendnote", "送检借出");

                SqlCommand objCommand02 = objConnection.CreateCommand();
                objCommand02.CommandType = CommandType.Text;
                objCommand02.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory + @lendnumber WHERE devicenumber=@devicenumber";
                objCommand02.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                objCommand02.Parameters.AddWithValue("@lendnumber", nLendnumber);

                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                SqlTransaction objTransaction = objConnection.BeginTransaction();
                try
                {
                    objCommand01.Transaction = objTransaction;
                    objCommand02.Transaction = objTransaction;

                    int rowsnum1 = objCommand01.ExecuteNonQuery();
                    // As in delLend, stock is restored only when at least one row was deleted.
                    int rowsnum2 = rowsnum1 > 0 ? objCommand02.ExecuteNonQuery() : 0;
                    if (rowsnum1 > 0 && rowsnum2 > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    objTransaction.Commit();
                }
                catch (Exception ex)
                {
                    objTransaction.Rollback();
                    exlog.insexception("sb_lendDAO.cs delLend_testing", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                return trinfo;
            }
            finally
            {
                if (objConnection != null)
                {
                    objConnection.Dispose();
                }
            }
        
        }
        //查询_借出表_条件 借出记录
        public datasetinfo select_Lend_Conditions(int nStar, int Record_Per_Page,string strConditions)
        {   
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Pages through rows filtered by strConditions, newest id first. nStar is a row
                // offset: the subquery collects the first nStar ids in that order, and the outer
                // query takes the next Record_Per_Page. Example: nStar 20 and Record_Per_Page 10
                // return rows 21 to 30, and nStar 0 makes the subquery empty and returns the first
                // page. strConditions is spliced in unchanged at both places, so page and offset
                // share one filter.
                objCommand.CommandText = "select TOP " + Record_Per_Page + " * from [sb_lend] WHERE " + strConditions + " AND ( id not in (select TOP " + nStar + " id from sb_lend where " + strConditions + " Order by id desc)) order by id desc";
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();


                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_Conditions 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        
        }
        //导出全部借出
        public datasetinfo select_Lend_Conditions(string strConditions)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Returns every matching row, newest first, with each column renamed to a display
                // heading. Code reading this DataSet must therefore use the aliased names such as
                // 设备编号, not devicenumber.
                objCommand.CommandText = "select [id] as [序号],[devicenumber] as [设备编号],[categories] as [类别],[devicename] as [设备名称],[type] as [型号],[configuration] as [详细配置],[unit] as [单位],[lendnumber] as [借用数量],[lendnote] as [借用说明],[plansreturndate] as [计划归还时间],[devicestate] as [借用状态],[returnnumber] as [已还数量],[lenderid] as [借用人编号],[lender] as [借用人姓名],[lenddate] as [借用时间],[iouid] as [借用凭证],[manager] as [借用办理人] from [sb_lend] WHERE " + strConditions + " order by id desc";
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_Conditions 1", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //借出报损
        public datasetinfo select_Lend_Conditions_loss(int nStar,int Record_Per_Page,string strConditions)
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Uses the same offset paging as select_Lend_Conditions over loans left-joined to
                // sb_loss rows that point back to sb_lend through originaldataid and whose
                // finalcheckdecided is not 同意报损. A loan with no such loss row returns lossnumber
                // NULL. Loss rows with a NULL finalcheckdecided do not join. A loan with several
                // matching loss rows appears once per row, and those duplicates also count toward
                // the nStar offset.
                objCommand.CommandText = "select TOP " + Record_Per_Page + " sb_lend.id,sb_lend.devicenumber,sb_lend.categories,sb_lend.devicename,sb_lend.type,sb_lend.unit,sb_lend.lendnumber,sb_lend.returnnumber,sb_lend.lenderid,sb_lend.lender,sb_lend.lenddate,sb_lend.iouid,sb_loss.lossnumber from [sb_lend] left join sb_loss on sb_lend.id = sb_loss.originaldataid and sb_loss.originaldatatable = 'sb_lend' and sb_loss.finalcheckdecided!='同意报损' WHERE " + strConditions + " AND ( sb_lend.id not in (select TOP " + nStar + " sb_lend.id from [sb_lend] left join sb_loss on sb_lend.id = sb_loss.originaldataid and sb_loss.originaldatatable = 'sb_lend' and sb_loss.finalcheckdecided!='同意报损' where " + strConditions + " Order by sb_lend.id desc)) order by sb_lend.id desc";
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();

                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_Conditions 3", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //SQL字符串转义
        private static string EscapeSql(string strValue)
        {
            // Doubles each single quote so the value can sit inside a '...' literal: a'b becomes
            // a''b. null is returned as null, and concatenation then renders it as nothing.
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }
        //借出_条件
        public string strConditions(string strNeirong, string strCategories, string strDevicenumber, string strDevicename, string strType, int nLend_Str, int nLend_End, string strStaffnumber, string strStaffname, int nReturn_Star, int nReturn_End, string strIouid, string strLenddate_Star, string strLenddate_End)
        {
            // Builds the WHERE fragment for the select_Lend_Conditions methods, with every column
            // qualified as sb_lend so it fits both the plain and the joined queries. Example:
            // state X, category Y, nLend_Str 2 and every other filter empty or -1 give
            // sb_lend.devicestate='X' AND sb_lend.categories='Y' AND sb_lend.lendnumber>=2,
            // followed by a trailing space.
            StringBuilder strConditions = new StringBuilder();

            // devicestate and categories are always compared, even when their arguments are empty,
            // so every result is limited to one state and one category.
            strConditions.Append("sb_lend.devicestate='" + EscapeSql(strNeirong) + "' ");
            strConditions.Append("AND sb_lend.categories='" + EscapeSql(strCategories) + "' ");

            // A null argument passes this != check, so its clause is still added, with '' as the
            // compared value.
            if (strDevicenumber != "")
            {
                strConditions.Append("AND sb_lend.devicenumber='" + EscapeSql(strDevicenumber) + "' ");
            }
            if (strDevicename != "")
            {
                // Name filters are substring matches. % and _ typed in the value keep their LIKE
                // meaning, because EscapeSql only handles quotes.
                strConditions.Append("AND sb_lend.devicename LIKE '%" + EscapeSql(strDevicename) + "%' ");
            }
            if (strType != "")
            {
                strConditions.Append("AND sb_lend.type='" + EscapeSql(strType) + "' ");
            }
            if (nLend_Str != -1)
            {
                // -1 marks an unused bound, so -1 itself can never be a bound. Bounds are
                // inclusive: 2 and 5 keep lendnumber 2 through 5.
                strConditions.Append("AND sb_lend.lendnumber>=" + nLend_Str + " ");
            }
            if (nLend_End != -1)
            {
                strConditions.Append("AND sb_lend.lendnumber<=" + nLend_End + " ");
            }
            if (strStaffnumber != "")
            {
                strConditions.Append("AND sb_lend.lenderid='" + EscapeSql(strStaffnumber) + "' ");
            }
            if (strStaffname != "")
            {
                strConditions.Append("AND sb_lend.lender LIKE '%" + EscapeSql(strStaffname) + "%' ");
            }
            if (nReturn_Star != -1)
            {
                strConditions.Append("AND sb_lend.returnnumber>=" + nReturn_Star + " ");
            }
            if (nReturn_End != -1)
            {
                strConditions.Append("AND sb_lend.returnnumber<=" + nReturn_End + " ");
            }

            if (strIouid != "")
            {
                strConditions.Append("AND sb_lend.iouid='" + EscapeSql(strIouid) + "' ");
            }
            if (strLenddate_Star != "")
            {
                // The dates stay strings and SQL Server converts them when comparing with
                // lenddate. An end value with no time part compares as midnight, so later times on
                // that same day fall outside.
                strConditions.Append("AND sb_lend.lenddate>='" + EscapeSql(strLenddate_Star) + "' ");
            }
            if (strLenddate_End != "")
            {
                strConditions.Append("AND sb_lend.lenddate<='" + EscapeSql(strLenddate_End) + "' ");
            }
            // The fragment ends with a space, which the callers rely on before their following AND
            // or order by.
            return strConditions.ToString();
        }
        //查询所有 借出送检表
        public datasetinfo select_Lend_testing()
        {
            using (SqlConnection objConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand objCommand = objConnection.CreateCommand();
                // Lists every loan noted 送检借出 whose state is not 已还, across all lenders and
                // devices, lowest id first. Both filters are literals in the SQL text rather than
                // parameters.
                objCommand.CommandText = "select * from [sb_lend] where devicestate!='已还' AND lendnote='送检借出' order by id ";
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();
                DataSet objds = new DataSet();
                objDataAdapter.SelectCommand = objCommand;
                try
                {
                    objDataAdapter.Fill(objds);
                    dsinfo.ds = objds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sb_lendDAO.cs select_Lend_testing", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        
        }


    }
}
