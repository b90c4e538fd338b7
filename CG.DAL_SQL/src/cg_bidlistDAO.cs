/*
 * Reads and writes rows of the cg_bidlist table in SQL Server for records keyed by bidid, with
 * some queries also reading cg_check and cg_contract. Every method builds a new SqlConnection from
 * the "lsstring" connection string after passing it through configstringDAO.Decryplssting, then
 * runs one parameterized statement. Results come back in a result object rather than as thrown
 * exceptions. Writes fill a transitinfo with an affected-row count, lists fill a datasetinfo with
 * a DataSet, and the two COUNT methods return an int. On any exception, the message goes to
 * exlog.insexception with a method label, and the result carries a fixed Chinese error text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace CG.DAL_SQL
{
    /// <summary>
    /// Methods share no data between calls apart from the helper objects in the fields below, so
    /// they can be called in any order. An update or delete by bidid only matches a row once
    /// insBidlist, or some other writer, has created that bidid.
    /// </summary>
    public class cg_bidlistDAO
    {
        /// <summary>
        /// Used only as the second argument of Convert.ToInt16 in the two COUNT methods,
        /// selectBidlist(staffid, strState) and SelectBidlistRows.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Result holder for the write methods. Each write method assigns a new instance before
        /// doing anything else and returns that same instance, so a reference a caller already
        /// holds is not changed by a later call.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Result holder for the query methods that return a DataSet. It is likewise replaced at
        /// the start of each query, so no rows or error text from a previous call can leak into a
        /// new result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives the exception message and a "file method" label from every catch block. That
        /// label is the only thing in the log that identifies which call failed, and several
        /// methods share one label.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Supplies Decryplssting. Every method applies it to the configured "lsstring" connection
        /// string before constructing its SqlConnection, so a change to that setting affects all
        /// methods at once.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        //建立招投标数据
        public GARTATRO.Model.transitinfo insBidlist(string strBidid, string strBidnoticetitle, string strManager, string strManagername, string department, string state)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            // The using block disposes the connection when the method leaves it, including through
            // the early return inside the catch.
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // managertime is not a method argument; it is stamped from the application
                // server's clock through DateTime.Now, not the database clock. Columns not listed
                // here, such as bidagent, bidplan or winbider, are not set by this insert; the
                // updateBidlist overloads fill them later.
                myCommand.CommandText = "INSERT INTO cg_bidlist (bidid,department,bidnoticetitle,manager,managername,managertime,state) VALUES (@bidid,@department,@bidnoticetitle,@manager,@managername,@managertime,@state)";
                myCommand.Parameters.AddWithValue("@bidid", strBidid);
                myCommand.Parameters.AddWithValue("@department", department);
                myCommand.Parameters.AddWithValue("@bidnoticetitle", strBidnoticetitle);
                myCommand.Parameters.AddWithValue("@manager", strManager);
                myCommand.Parameters.AddWithValue("@managername", strManagername);
                myCommand.Parameters.AddWithValue("@managertime", DateTime.Now);
                myCommand.Parameters.AddWithValue("@state", state);


                // Only Open and ExecuteNonQuery sit inside the try. Building the connection and
                // reading the configuration happen before it, so a missing "lsstring" entry throws
                // to the caller instead of being logged.
                try
                {
                    // A freshly created SqlConnection starts Closed, so this branch always opens
                    // it. Every method that opens explicitly uses the same guard.
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted, which is 1 when the
                    // insert succeeds. A constraint violation or type error throws instead and
                    // ends up in the catch below.
                    trinfo.rowscount = myCommand.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // On failure rowscount is left as constructed and strException is set, so
                    // callers should test strException before trusting the count.
                    exlog.insexception("cg_bidlistDAO.cs insBidlist", ex.Message);
                    trinfo.strException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //更新
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidnoticeid, string strAttachment, string strBidweb, DateTime dtBiddatestar, DateTime dtBidopendate, string strwinbider, double dWinbidprice, string strWinattachment, string strManager, string strManagername, string strState)
        {
            // This twelve-argument overload writes the notice id, attachment, web, both dates, the
            // winner columns, manager and state. It leaves bidagent, contacts, bidagenttel,
            // bidagentemail, bidnoticetitle, department and bidplan as stored.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // Matching is on bidid only. If no row has that bidid, nothing is written, no
                // exception is raised and rowscount comes back 0. If several rows share the bidid,
                // all of them receive these values.
                myCommand.CommandText = "UPDATE cg_bidlist SET bidnoticeid=@bidnoticeid,attachment=@attachment,bidweb=@bidweb,biddatestar=@biddatestar,bidopendate=@bidopendate,winbider=@winbider,winbidprice=@winbidprice, winattachment=@winattachment,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                myCommand.Parameters.AddWithValue("@bidnoticeid", strBidnoticeid);
                myCommand.Parameters.AddWithValue("@attachment", strAttachment);
                myCommand.Parameters.AddWithValue("@bidweb", strBidweb);
                // Both dates are always sent because DateTime is a value type. An unset DateTime
                // arrives as DateTime.MinValue rather than NULL. AddWithValue types it as SQL
                // datetime, whose range starts in the year 1753, so such a value makes the command
                // throw into the catch.
                myCommand.Parameters.AddWithValue("@biddatestar", dtBiddatestar);
                myCommand.Parameters.AddWithValue("@bidopendate", dtBidopendate);
                myCommand.Parameters.AddWithValue("@winbider", strwinbider);
                // A double makes AddWithValue choose SQL float for this parameter; the column's
                // own type decides how the value is stored.
                myCommand.Parameters.AddWithValue("@winbidprice", dWinbidprice);
                myCommand.Parameters.AddWithValue("@winattachment", strWinattachment);
                myCommand.Parameters.AddWithValue("@manager", strManager);
                myCommand.Parameters.AddWithValue("@managername", strManagername);
                myCommand.Parameters.AddWithValue("@state", strState);
                myCommand.Parameters.AddWithValue("@bidid", strBidid);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.rowscount = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs updateBidlist", ex.Message);
                    trinfo.strException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //更新
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidagent, string strContacts, string strBidagenttel, string strBidagentemail, string strBidnoticetitle, string strBidnoticeid, string strAttachment, string strBidweb, DateTime dtBiddatestar, DateTime dtBidopendate, string strwinbider, double dWinbidprice, string strWinattachment, string strManager, string strManagername, string strState)
        {
            // The seventeen-argument overload is the widest update. It rewrites every business
            // column except department, bidplan and managertime. Callers must pass the current
            // value of any field they do not mean to change, because an empty string overwrites
            // what is stored.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_bidlist SET bidagent=@bidagent,contacts =@contacts,bidagenttel=@bidagenttel,bidagentemail=@bidagentemail,bidnoticetitle=@bidnoticetitle,bidnoticeid=@bidnoticeid,attachment=@attachment,bidweb=@bidweb,biddatestar=@biddatestar,bidopendate=@bidopendate,winbider=@winbider,winbidprice=@winbidprice,winattachment=@winattachment,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                // Values bind to the SQL text by parameter name, not by the order of these calls.
                // The calls may be reordered freely as long as every @name in the text is added
                // exactly once.
                myCommand.Parameters.AddWithValue("@bidagent", strBidagent);
                myCommand.Parameters.AddWithValue("@contacts", strContacts);
                myCommand.Parameters.AddWithValue("@bidagenttel", strBidagenttel);
                myCommand.Parameters.AddWithValue("@bidagentemail", strBidagentemail);
                myCommand.Parameters.AddWithValue("@bidnoticetitle", strBidnoticetitle);
                myCommand.Parameters.AddWithValue("@bidnoticeid", strBidnoticeid);
                myCommand.Parameters.AddWithValue("@attachment", strAttachment);
                myCommand.Parameters.AddWithValue("@bidweb", strBidweb);
                myCommand.Parameters.AddWithValue("@biddatestar", dtBiddatestar);
                myCommand.Parameters.AddWithValue("@bidopendate", dtBidopendate);
                myCommand.Parameters.AddWithValue("@winbider", strwinbider);
                myCommand.Parameters.AddWithValue("@winbidprice", dWinbidprice);
                myCommand.Parameters.AddWithValue("@winattachment", strWinattachment);
                myCommand.Parameters.AddWithValue("@manager", strManager);
                myCommand.Parameters.AddWithValue("@managername", strManagername);
                myCommand.Parameters.AddWithValue("@state", strState);
                myCommand.Parameters.AddWithValue("@bidid", strBidid);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // The count semantics match the other updates: 0 when the bidid is unknown,
                    // and the number of matching rows otherwise.
                    trinfo.rowscount = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // All of the updateBidlist overloads log under this same label, so the log
                    // entry does not say which overload failed.
                    exlog.insexception("cg_bidlistDAO.cs updateBidlist", ex.Message);
                    trinfo.strException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// This ten-argument overload updates the agent contact fields, the title and bidplan. It
        /// leaves the dates, winner, notice and attachment columns untouched. It is the only write
        /// in this class that sets bidplan.
        /// </summary>
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strBidagent, string strContacts, string strBidagenttel, string strBidagentemail, string strBidnoticetitle, string bidplan, string strManager, string strManagername, string strState)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE cg_bidlist SET bidagent=@bidagent,contacts =@contacts,bidagenttel=@bidagenttel,bidagentemail=@bidagentemail,bidnoticetitle=@bidnoticetitle,bidplan=@bidplan,manager=@manager,managername=@managername,state=@state where bidid=@bidid";
                myCommand.Parameters.AddWithValue("@bidagent", strBidagent);
                myCommand.Parameters.AddWithValue("@contacts", strContacts);
                myCommand.Parameters.AddWithValue("@bidagenttel", strBidagenttel);
                myCommand.Parameters.AddWithValue("@bidagentemail", strBidagentemail);
                myCommand.Parameters.AddWithValue("@bidnoticetitle", strBidnoticetitle);
                myCommand.Parameters.AddWithValue("@bidplan", bidplan);
                myCommand.Parameters.AddWithValue("@manager", strManager);
                myCommand.Parameters.AddWithValue("@managername", strManagername);
                myCommand.Parameters.AddWithValue("@state", strState);
                myCommand.Parameters.AddWithValue("@bidid", strBidid);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // As with the other overloads, a bidid with no row yields 0 affected rows
                    // rather than an error.
                    trinfo.rowscount = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs updateBidlist", ex.Message);
                    trinfo.strException = "更新信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //修改采购人
        public GARTATRO.Model.transitinfo UpdateManager(string strIouid, string manager, string managername)
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // Only the two manager columns change; state and the rest of the row stay as they
                // were. The strIouid argument is matched against bidid.
                myCommand.CommandText = "UPDATE cg_bidlist SET manager=@manager,managername=@managername where bidid=@bidid";
                // @bidid is added first although it appears last in the SQL. SqlClient binds by
                // name, so the order of these Add calls does not matter.
                myCommand.Parameters.AddWithValue("@bidid", strIouid);
                myCommand.Parameters.AddWithValue("@manager", manager);
                myCommand.Parameters.AddWithValue("@managername", managername);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // This method writes rowsnum, not rowscount as insBidlist and the three larger
                    // updates do. Callers must read the field this particular method fills.
                    trinfo.rowsnum = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs UpdateManager", ex.Message);
                    trinfo.strException = "修改采购人异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
        //修改审核状态
        public GARTATRO.Model.transitinfo UpdateBid(string strIouid, string strState)
        {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // The SQL and the filled field (rowsnum) are the same as in the two-argument
                // updateBidlist overload further down. The two methods differ only in their log
                // label.
                myCommand.CommandText = "UPDATE cg_bidlist SET state=@state where bidid=@bidid";
                myCommand.Parameters.AddWithValue("@bidid", strIouid);
                myCommand.Parameters.AddWithValue("@state", strState);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.rowsnum = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs UpdateBid", ex.Message);
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }
        /// <summary>
        /// Lists one manager's records that are still in progress. It excludes state '完成', state
        /// '签订合同' and every state beginning with '补录'. A NULL state is also dropped, because each
        /// comparison with NULL evaluates to unknown.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectBiding(string staffid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            // The connection is never opened here. SqlDataAdapter.Fill opens it for the duration
            // of the fill and closes it again because it found it closed.
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // CONVERT style 23 returns a date as yyyy-mm-dd text, and style 20 returns yyyy-mm-dd
            // hh:mi:ss. These three columns therefore reach the DataSet as strings, and callers
            // that compare or sort them as dates must parse them first. The same column list is
            // reused by several queries below.
            myCommand.CommandText = @"select [id]
      ,[bidid]
      ,[bidagent]
      ,[contacts]
      ,[bidagenttel]
      ,[bidagentemail]
      ,[bidnoticetitle]
      ,[department]
      ,[bidplan]
      ,[bidnoticeid]
      ,[attachment]
      ,[bidweb]
      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar
      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate
      ,[winbider]
      ,[winbidprice]
      ,[winattachment]
      ,[manager]
      ,[managername]
      ,CONVERT(varchar(100),[managertime],20) AS managertime
      ,[state] from cg_bidlist where manager=@manager AND (state!='完成' AND state!='签订合同' AND state NOT LIKE '补录%')";
            myCommand.Parameters.AddWithValue("@manager", staffid);

            myAdapter.SelectCommand = myCommand;
            try
            {
                // Fill puts the rows in the DataSet's first table. A query that matches nothing
                // still yields that table, with its columns and zero rows.
                myAdapter.Fill(objDataSet);
                // dsinfo.ds is assigned only after a successful Fill. On failure it keeps whatever
                // a new datasetinfo starts with, and strException is set instead.
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBiding", ex.Message);
                dsinfo.strException = "查询正在进行中的竞争性采购记录异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询经过审核的竞争性采购登记
        public GARTATRO.Model.datasetinfo SelectBid(string staffid, string checkdecided)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Returns every column of each bid that has at least one cg_check row of this type, by
            // this checker and with this checkdecided value. cg_check.iouid is compared with
            // bidid. Because the match is an IN subquery, a bid checked several times still
            // appears once. Using cg_bidlist.* means dates come back in their stored types, unlike
            // selectBiding.
            myCommand.CommandText = @"select cg_bidlist.* from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where cg_check .type=@type and cg_check.checker=@staffid AND cg_check.checkdecided=@checkdecided )";
            myCommand.Parameters.AddWithValue("@staffid", staffid);
            // The type filter is passed as a parameter here, while the other cg_check queries
            // write the same literal into the SQL text; both produce the same filter.
            myCommand.Parameters.AddWithValue("@type", "竞争性采购");
            myCommand.Parameters.AddWithValue("@checkdecided", checkdecided);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs SelectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询经过审核的竞争性采购登记
        public GARTATRO.Model.datasetinfo SelectBid(string checkdecided)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Despite the LEFT JOIN, the WHERE clause tests cg_check columns, so bids without a
            // matching check are dropped and the query behaves as an inner join. A bid with two
            // matching checks appears twice, once per checkername. For example, a bid approved by
            // two checkers with the same checkdecided value yields two rows.
            myCommand.CommandText = @"select cg_bidlist.*,cg_check.checkername from cg_bidlist left join cg_check on cg_bidlist.bidid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND cg_check.type='竞争性采购'";
            myCommand.Parameters.AddWithValue("@checkdecided", checkdecided);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                // Both SelectBid overloads log under this label.
                exlog.insexception("cg_bidlistDAO.cs SelectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //更新状态
        public GARTATRO.Model.transitinfo updateBidlist(string strBidid, string strState)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // The effect is the same as UpdateBid: only state changes for the given bidid, and
                // the count goes to rowsnum.
                myCommand.CommandText = "UPDATE cg_bidlist SET state=@state where bidid=@bidid";
                myCommand.Parameters.AddWithValue("@bidid", strBidid);
                myCommand.Parameters.AddWithValue("@state", strState);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.rowsnum = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs updateBidlist", ex.Message);
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //查询竞争性采购条数
        public int selectBidlist(string staffid, string strState)
        {
            // Stays 0 if ExecuteScalar returns null. A COUNT(*) query always returns one row, so 0
            // here means either no matching rows or an error in the catch; the caller cannot tell
            // these apart.
            int iResult = 0;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycommand = myConnection.CreateCommand();
                // Counts exact matches on both manager and state, unlike the exclusion list in
                // selectBiding. For example, passing '完成' counts only that manager's records whose
                // state is exactly '完成'.
                mycommand.CommandText = "select COUNT(*) from cg_bidlist where manager=@manager AND state=@state";
                mycommand.Parameters.AddWithValue("@manager", staffid);
                mycommand.Parameters.AddWithValue("@state", strState);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    object obj = mycommand.ExecuteScalar();
                    if (obj != null)
                    {
                        // COUNT(*) arrives as an int, and Convert.ToInt16 narrows it. A count
                        // above 32767 throws OverflowException, which the catch below turns into a
                        // return value of 0.
                        iResult = Convert.ToInt16(obj, mg.cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.insexception("CgPayPlanDAO.cs SelectPayable", ex.Message);
                    return 0;
                }
            }
            return iResult;
        }
        //查询可以建立合同记录的竞争性采购
        public GARTATRO.Model.datasetinfo selectBidlist_contractadd(string manager)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Lists a manager's records in state '完成' that have no cg_contract row whose conid
            // equals the bidid, that is, completed bids with no contract record yet. The subquery
            // is correlated on that same equality, so for each bid it checks only rows carrying
            // that bid's own id.
            myCommand.CommandText = "select cg_bidlist.* from cg_bidlist where cg_bidlist.manager=@manager AND cg_bidlist.state='完成' AND cg_bidlist.bidid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_bidlist.bidid=cg_contract.conid)";
            myCommand.Parameters.AddWithValue("@manager", manager);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBidlist", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询
        public GARTATRO.Model.datasetinfo selectBidlist(string strBidid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            // Unlike most of the queries, this connection is wrapped in a using block, so it is
            // disposed after Fill has already closed it.
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Uses the same text-formatted column list as selectBiding, filtered to one bidid.
                // The table normally holds one row, zero if the bidid is unknown, and more only if
                // several rows share the bidid. This overload and the int-returning selectBidlist
                // are told apart by their parameter count.
                myCommand.CommandText = "select [id]\r\n      ,[bidid]\r\n      ,[bidagent]\r\n      ,[contacts]\r\n      ,[bidagenttel]\r\n      ,[bidagentemail]\r\n      ,[bidnoticetitle]\r\n      ,[department]\r\n      ,[bidplan]\r\n      ,[bidnoticeid]\r\n      ,[attachment]\r\n      ,[bidweb]\r\n      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n      ,[winbider]\r\n      ,[winbidprice]\r\n      ,[winattachment]\r\n      ,[manager]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n      ,[state] from [cg_bidlist] where bidid=@bidid";



                myCommand.Parameters.AddWithValue("@bidid", strBidid);


                SqlDataAdapter myAdapter = new SqlDataAdapter();
                DataSet objDataSet = new DataSet();
                myAdapter.SelectCommand = myCommand;
                try
                {
                    myAdapter.Fill(objDataSet);
                    dsinfo.ds = objDataSet;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs selectBidlist 2", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询记录是否存在
        public int SelectBidlistRows(string Iouid)
        {
            int iResult = 0;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycommand = myConnection.CreateCommand();
                // Serves as an existence check: any result above 0 means at least one row has this
                // bidid.
                mycommand.CommandText = "select COUNT(*) from [cg_bidlist] where bidid=@bidid";
                mycommand.Parameters.AddWithValue("@bidid", Iouid);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    object obj = mycommand.ExecuteScalar();
                    if (obj != null)
                    {
                        // The same Int16 narrowing applies as in selectBidlist: a count above
                        // 32767 would throw and return 0.
                        iResult = Convert.ToInt16(obj, mg.cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs SselectBidlistRows", ex.Message);
                    // An error also returns 0, which reads the same as "not found" to the caller.
                    return 0;
                }
            }
            return iResult;
        }
        //查询--经过审核的项目（项目/部门/全部）
        public GARTATRO.Model.datasetinfo selectBidM(DateTime dtDateStar, DateTime dtDateEnd, string managerid, string department)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // The range on biddatestar is half-open: at or after start, and strictly before end.
            // Passing midnight of day D and midnight of day D+1 returns exactly day D's records,
            // and a record stamped exactly at the end value belongs to the next range. Rows with a
            // NULL biddatestar never match. Results are ordered newest first.
            myCommand.CommandText = "select [id]\r\n      ,[bidid]\r\n      ,[bidagent]\r\n      ,[contacts]\r\n      ,[bidagenttel]\r\n      ,[bidagentemail]\r\n      ,[bidnoticetitle]\r\n      ,[department]\r\n      ,[bidplan]\r\n      ,[bidnoticeid]\r\n      ,[attachment]\r\n      ,[bidweb]\r\n      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n      ,[winbider]\r\n      ,[winbidprice]\r\n      ,[winattachment]\r\n      ,[manager]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n      ,[state]  from cg_bidlist where  biddatestar>=@dtDateStar AND biddatestar<@dtDateEnd AND manager=@manager AND department=@department ORDER by biddatestar DESC ";
            // A start later than the end matches nothing and yields an empty table, not an error.
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@manager", managerid);
            myCommand.Parameters.AddWithValue("@department", department);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBidM", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的项目（项目/全部）
        public GARTATRO.Model.datasetinfo selectBidMM(DateTime dtDateStar, DateTime dtDateEnd, string managerid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Same half-open range and ordering as selectBidM, narrowed by manager only, across
            // all departments.
            myCommand.CommandText = "select [id]\r\n      ,[bidid]\r\n      ,[bidagent]\r\n      ,[contacts]\r\n      ,[bidagenttel]\r\n      ,[bidagentemail]\r\n      ,[bidnoticetitle]\r\n      ,[department]\r\n      ,[bidplan]\r\n      ,[bidnoticeid]\r\n      ,[attachment]\r\n      ,[bidweb]\r\n      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n      ,[winbider]\r\n      ,[winbidprice]\r\n      ,[winattachment]\r\n      ,[manager]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n      ,[state]  from cg_bidlist where  biddatestar>=@dtDateStar AND biddatestar<@dtDateEnd AND manager=@manager ORDER by biddatestar DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@manager", managerid);

            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                // selectBidMM, selectBidMD and both selectBidM overloads all log under the
                // selectBidM label.
                exlog.insexception("cg_bidlistDAO.cs selectBidM", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询-- 所有人的经过审核的采购：部门
        public GARTATRO.Model.datasetinfo selectBidMD(DateTime dtDateStar, DateTime dtDateEnd, string department)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Same half-open range and ordering, narrowed by department only, across all managers.
            myCommand.CommandText = "select [id]\r\n      ,[bidid]\r\n      ,[bidagent]\r\n      ,[contacts]\r\n      ,[bidagenttel]\r\n      ,[bidagentemail]\r\n      ,[bidnoticetitle]\r\n      ,[department]\r\n      ,[bidplan]\r\n      ,[bidnoticeid]\r\n      ,[attachment]\r\n      ,[bidweb]\r\n      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n      ,[winbider]\r\n      ,[winbidprice]\r\n      ,[winattachment]\r\n      ,[manager]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n      ,[state]  from cg_bidlist where  biddatestar>=@dtDateStar AND biddatestar<@dtDateEnd AND department=@department ORDER by biddatestar DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@department", department);

            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBidM", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的项目（全部）
        public GARTATRO.Model.datasetinfo selectBidM(DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Only the date range applies here, so this returns every record in the range.
            // Overload resolution picks this version when only the two dates are passed.
            myCommand.CommandText = "select [id]\r\n      ,[bidid]\r\n      ,[bidagent]\r\n      ,[contacts]\r\n      ,[bidagenttel]\r\n      ,[bidagentemail]\r\n      ,[bidnoticetitle]\r\n      ,[department]\r\n      ,[bidplan]\r\n      ,[bidnoticeid]\r\n      ,[attachment]\r\n      ,[bidweb]\r\n      ,CONVERT(varchar(100),[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100),[bidopendate],23) AS bidopendate\r\n      ,[winbider]\r\n      ,[winbidprice]\r\n      ,[winattachment]\r\n      ,[manager]\r\n      ,[managername]\r\n      ,CONVERT(varchar(100),[managertime],20) AS managertime\r\n      ,[state]  from cg_bidlist where  biddatestar>=@dtDateStar AND biddatestar<@dtDateEnd ORDER by biddatestar DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBidM", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的项目（审核人/部门）
        public GARTATRO.Model.datasetinfo selectBid(DateTime dtDateStar, DateTime dtDateEnd, string department, string checker)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Here the window is on cg_check.checktime, not biddatestar, and it is open at both
            // ends (after start, before end). A check stamped exactly at either boundary is
            // excluded, unlike the biddatestar queries. A bid qualifies if any check of this type
            // by this checker falls in the window, and the department test applies to the bid row
            // itself. Results are ordered by id descending, not by date.
            myCommand.CommandText = "select cg_bidlist.[id]\r\n      , cg_bidlist.[bidid]\r\n      , cg_bidlist.[bidagent]\r\n      , cg_bidlist.[contacts]\r\n      , cg_bidlist.[bidagenttel]\r\n      , cg_bidlist.[bidagentemail]\r\n      , cg_bidlist.[bidnoticetitle]\r\n      , cg_bidlist.[department]\r\n      , cg_bidlist.[bidplan]\r\n      , cg_bidlist.[bidnoticeid]\r\n      , cg_bidlist.[attachment]\r\n      , cg_bidlist.[bidweb]\r\n      ,CONVERT(varchar(100), cg_bidlist.[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100), cg_bidlist.[bidopendate],23) AS bidopendate\r\n      , cg_bidlist.[winbider]\r\n      , cg_bidlist.[winbidprice]\r\n      , cg_bidlist.[winattachment]\r\n      , cg_bidlist.[manager]\r\n      , cg_bidlist.[managername]\r\n      ,CONVERT(varchar(100), cg_bidlist.[managertime],20) AS managertime\r\n      ,cg_bidlist.[state] from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where  cg_check.type='竞争性采购'AND cg_check.checker =@checker AND  cg_check.checktime>@dtDateStar AND cg_check.checktime<@dtDateEnd) AND cg_bidlist.department =@department ORDER by cg_bidlist.id DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@department", department);
            // @checker and @department are bound by name, so these Add calls may be in any order.
            myCommand.Parameters.AddWithValue("@checker", checker);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的项目（部门）
        public GARTATRO.Model.datasetinfo selectBidD(DateTime dtDateStar, DateTime dtDateEnd, string department)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Same checktime window and id ordering as the four-argument selectBid, for checks by
            // any checker, narrowed by the bid's department.
            myCommand.CommandText = "select cg_bidlist.[id]\r\n      , cg_bidlist.[bidid]\r\n      , cg_bidlist.[bidagent]\r\n      , cg_bidlist.[contacts]\r\n      , cg_bidlist.[bidagenttel]\r\n      , cg_bidlist.[bidagentemail]\r\n      , cg_bidlist.[bidnoticetitle]\r\n      , cg_bidlist.[department]\r\n      , cg_bidlist.[bidplan]\r\n      , cg_bidlist.[bidnoticeid]\r\n      , cg_bidlist.[attachment]\r\n      , cg_bidlist.[bidweb]\r\n      ,CONVERT(varchar(100), cg_bidlist.[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100), cg_bidlist.[bidopendate],23) AS bidopendate\r\n      , cg_bidlist.[winbider]\r\n      , cg_bidlist.[winbidprice]\r\n      , cg_bidlist.[winattachment]\r\n      , cg_bidlist.[manager]\r\n      , cg_bidlist.[managername]\r\n      ,CONVERT(varchar(100), cg_bidlist.[managertime],20) AS managertime\r\n      ,cg_bidlist.[state] from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where  cg_check.type='竞争性采购' AND  cg_check.checktime>@dtDateStar AND cg_check.checktime<@dtDateEnd) AND cg_bidlist.department =@department ORDER by cg_bidlist.id DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@department", department);

            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的项目（审核人）
        public GARTATRO.Model.datasetinfo selectBidC(DateTime dtDateStar, DateTime dtDateEnd, string checker)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Same checktime window and id ordering, narrowed by checker only, across all
            // departments.
            myCommand.CommandText = "select cg_bidlist.[id]\r\n      , cg_bidlist.[bidid]\r\n      , cg_bidlist.[bidagent]\r\n      , cg_bidlist.[contacts]\r\n      , cg_bidlist.[bidagenttel]\r\n      , cg_bidlist.[bidagentemail]\r\n      , cg_bidlist.[bidnoticetitle]\r\n      , cg_bidlist.[department]\r\n      , cg_bidlist.[bidplan]\r\n      , cg_bidlist.[bidnoticeid]\r\n      , cg_bidlist.[attachment]\r\n      , cg_bidlist.[bidweb]\r\n      ,CONVERT(varchar(100), cg_bidlist.[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100), cg_bidlist.[bidopendate],23) AS bidopendate\r\n      , cg_bidlist.[winbider]\r\n      , cg_bidlist.[winbidprice]\r\n      , cg_bidlist.[winattachment]\r\n      , cg_bidlist.[manager]\r\n      , cg_bidlist.[managername]\r\n      ,CONVERT(varchar(100), cg_bidlist.[managertime],20) AS managertime\r\n       ,cg_bidlist.[state] from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where  cg_check.type='竞争性采购' AND cg_check.checker =@checker AND  cg_check.checktime>@dtDateStar AND cg_check.checktime<@dtDateEnd) ORDER by cg_bidlist.id DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myCommand.Parameters.AddWithValue("@checker", checker);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                // selectBidD, selectBidC and both selectBid overloads log under the selectBid
                // label.
                exlog.insexception("cg_bidlistDAO.cs selectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //查询--经过审核的所有记录
        public GARTATRO.Model.datasetinfo selectBid(DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter myAdapter = new SqlDataAdapter();
            DataSet objDataSet = new DataSet();
            SqlCommand myCommand = myConnection.CreateCommand();
            // Applies no checker or department filter. Every bid with at least one check of this
            // type inside the window is listed once, because of the IN subquery, newest id first.
            myCommand.CommandText = "select cg_bidlist.[id]\r\n      , cg_bidlist.[bidid]\r\n      , cg_bidlist.[bidagent]\r\n      , cg_bidlist.[contacts]\r\n      , cg_bidlist.[bidagenttel]\r\n      , cg_bidlist.[bidagentemail]\r\n      , cg_bidlist.[bidnoticetitle]\r\n      , cg_bidlist.[department]\r\n      , cg_bidlist.[bidplan]\r\n      , cg_bidlist.[bidnoticeid]\r\n      , cg_bidlist.[attachment]\r\n      , cg_bidlist.[bidweb]\r\n      ,CONVERT(varchar(100), cg_bidlist.[biddatestar],23) AS biddatestar\r\n      ,CONVERT(varchar(100), cg_bidlist.[bidopendate],23) AS bidopendate\r\n      , cg_bidlist.[winbider]\r\n      , cg_bidlist.[winbidprice]\r\n      , cg_bidlist.[winattachment]\r\n      , cg_bidlist.[manager]\r\n      , cg_bidlist.[managername]\r\n      ,CONVERT(varchar(100), cg_bidlist.[managertime],20) AS managertime\r\n       ,cg_bidlist.[state] from cg_bidlist where cg_bidlist.bidid IN (select cg_check .iouid from cg_check where  cg_check.type='竞争性采购' AND  cg_check.checktime>@dtDateStar AND cg_check.checktime<@dtDateEnd) ORDER by cg_bidlist.id DESC ";
            myCommand.Parameters.AddWithValue("@dtDateStar", dtDateStar);
            myCommand.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
            myAdapter.SelectCommand = myCommand;
            try
            {
                myAdapter.Fill(objDataSet);
                dsinfo.ds = objDataSet;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_bidlistDAO.cs selectBid", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        //删除记录
        public GARTATRO.Model.transitinfo delBidIouid(string Iouid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // DELETE without FROM is valid T-SQL. Every row with this bidid is removed, and
                // the count reports how many; it is 0 if none matched. The statement itself
                // deletes only from cg_bidlist.
                myCommand.CommandText = "DELETE cg_bidlist where bidid=@bidid";
                myCommand.Parameters.AddWithValue("@bidid", Iouid);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // Fills rowscount, like insBidlist and the three larger updateBidlist
                    // overloads, not rowsnum.
                    trinfo.rowscount = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_bidlistDAO.cs delBidIouid", ex.Message);
                    trinfo.strException = "删除信息异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
