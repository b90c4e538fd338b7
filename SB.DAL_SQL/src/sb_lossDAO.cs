/*
 * Records equipment loss reports in the sb_loss table and keeps the related stock or lend rows in
 * step with them; each database method builds its own connection from the lsstring connection
 * string and disposes it before returning. A report moves through manager, check and final-check
 * stages, and each stage has decider, decision, note and time columns that stay empty until that
 * stage is written. The admin insert, and the two update methods whose decision is 同意报损, also
 * lower sb_storage.actualinventory for 管理员申请 reports or raise sb_lend.returnnumber for other
 * kinds, inside one transaction. The list and export queries take a WHERE text built by
 * strConditions. Results come back in the shared trinfo and dsinfo fields, so a later call on the
 * same instance changes the object an earlier call returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
	/// <summary>
	/// sb_lossDAO 数据访问类。
	/// </summary>
	public class sb_lossDAO
	{
        /// <summary>
        /// Shared result object that every write method and select_Loss_Lossnumber fill in and
        /// return. The write methods set rowsnum and nException to -1 on entry; nException becomes
        /// 1 on failure.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared result for the select methods. The write methods replace it with the lend lookup
        /// result, so the next select on this instance fills that replaced object.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a method tag and the exception message for each failure these methods catch.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Used only to read the lend row that a non-admin loss report points to through its
        /// original data id.
        /// </summary>
        private sb_lendDAO lendDAO = new sb_lendDAO();


        /// <summary>
        /// 新增报损(管理员）
        /// </summary>
        public transitinfo ins_Loss_Managerfinalcheck(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, int nLossnumber, string strLosscause, string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldatatable, int nOriginaldataid)
        {
            // Reset first so a caller can tell this call's outcome apart from what an earlier call
            // on the shared object left behind.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            // The connection is opened only after both commands are built, so the early returns
            // below leave nothing open; the finally block disposes it on every path.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {

                SqlCommand cmdIns_Loss = conn.CreateCommand();
                cmdIns_Loss.CommandType = CommandType.Text;
                // The INSERT has no column list, so its 27 values must follow the table's column
                // order exactly; adding or reordering a sb_loss column means changing this list
                // and the one in ins_Loss_Manager.
                cmdIns_Loss.CommandText = "INSERT INTO sb_loss VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@unit,@lossnumber,@losscause,@lossnote,@applicantkinds,@lossapplicantid,@lossapplicant,@applicanttime,@manager,@managerdecided,@managernote,@managertime,@checker,@checkdecided,@checknote,@checktime,@finalchecker,@finalcheckdecided,@finalchecknote,@finalchecktime,@originaldatatable,@originaldataid)";

                cmdIns_Loss.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdIns_Loss.Parameters.AddWithValue("@devicename", strDevicename);
                cmdIns_Loss.Parameters.AddWithValue("@categories", strCategories);
                cmdIns_Loss.Parameters.AddWithValue("@type", strType);
                cmdIns_Loss.Parameters.AddWithValue("@configuration", strConfiguration);
                cmdIns_Loss.Parameters.AddWithValue("@unit", strUnit);
                cmdIns_Loss.Parameters.AddWithValue("@lossnumber", nLossnumber);
                cmdIns_Loss.Parameters.AddWithValue("@losscause", strLosscause);
                cmdIns_Loss.Parameters.AddWithValue("@lossnote", strLossnote);
                cmdIns_Loss.Parameters.AddWithValue("@applicantkinds", strApplicantkinds);
                cmdIns_Loss.Parameters.AddWithValue("@lossapplicantid", strLossapplicantid);
                cmdIns_Loss.Parameters.AddWithValue("@lossapplicant", strLossapplicant);
                // The manager, check and final-check stages all take the same manager name and
                // decision below, so the report is stored as already fully decided and needs no
                // later stage calls.
                cmdIns_Loss.Parameters.AddWithValue("@applicanttime", System.DateTime.Now);
                cmdIns_Loss.Parameters.AddWithValue("@manager", strManager);
                cmdIns_Loss.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdIns_Loss.Parameters.AddWithValue("@managernote", strManagernote);
                cmdIns_Loss.Parameters.AddWithValue("@managertime", System.DateTime.Now);
                cmdIns_Loss.Parameters.AddWithValue("@checker", strManager);
                cmdIns_Loss.Parameters.AddWithValue("@checkdecided", strManagerdecided);
                // Fixed note text written for both the check and the final-check stage in place of
                // a reviewer's own note.
                cmdIns_Loss.Parameters.AddWithValue("@checknote", "管理员审核");
                cmdIns_Loss.Parameters.AddWithValue("@checktime", System.DateTime.Now);
                cmdIns_Loss.Parameters.AddWithValue("@finalchecker", strManager);
                cmdIns_Loss.Parameters.AddWithValue("@finalcheckdecided", strManagerdecided);
                cmdIns_Loss.Parameters.AddWithValue("@finalchecknote", "管理员审核");
                cmdIns_Loss.Parameters.AddWithValue("@finalchecktime", System.DateTime.Now);
                cmdIns_Loss.Parameters.AddWithValue("@originaldatatable", strOriginaldatatable);
                // The second command either lowers stock or closes out part of a lend, chosen by
                // the report kind.
                cmdIns_Loss.Parameters.AddWithValue("@originaldataid", nOriginaldataid);
                //修改物资的 实际库存-报损数量
                SqlCommand cmdUpd_Storage_Devicenumber = conn.CreateCommand();
                cmdUpd_Storage_Devicenumber.CommandType = CommandType.Text;

                // For an admin report nOriginaldataid is the sb_storage row id, and the stock is
                // lowered by nLossnumber; the update methods below match the stock row by
                // devicenumber instead.
                if (strApplicantkinds == "管理员申请")
                {
                    cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lossnumber WHERE id=@id";
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@id", nOriginaldataid);
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                }
                else  //修改报损信息对应"借用养护"的状态
                {
                    // For other kinds nOriginaldataid is a sb_lend row id; the loss counts as
                    // returned quantity on that lend.
                    int nLendnumber = 0;
                    string strDevicestate = "已借";

                    //查询报损期间循环借出数量"借用养护"
                    this.dsinfo = this.lendDAO.select_Lendid(nOriginaldataid);
                    // The lookup runs before any connection is opened here; if it failed, nothing
                    // has been written yet, so returning with nException 1 needs no rollback.
                    if (this.dsinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }

                    // No lend row for the id also ends the call with nException 1 and no writes.
                    if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Outstanding quantity is lent minus already returned. Example: lendnumber
                        // 5, returnnumber 2 gives 3. Both columns are turned into text and parsed,
                        // so a non-numeric or null value throws here, outside the inner catch.
                        nLendnumber = Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString()) - Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString());

                        // Example with 3 outstanding: a loss of 3 or more marks the lend 已还 and
                        // returnnumber goes from 2 to 5; a loss of 1 keeps 已借 and returnnumber
                        // becomes 3.
                        if (nLossnumber >= nLendnumber)
                        {
                            strDevicestate = "已还";
                        }

                        //修改"借用养护"的状态
                        cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@lossnumber WHERE id=@id";

                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@devicestate", strDevicestate);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@id", nOriginaldataid);
                    }
                    else
                    {
                       // Marks the failure without logging, since no exception was raised.
                       this.trinfo.nException = 1;
                        return trinfo;
                    }

                }

                

                // Open sits outside the inner try, so a failure to connect skips the log and
                // reaches the caller after the finally block disposes the connection.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }


                // Both statements share this transaction so the loss row and the stock or lend
                // change are kept or undone together.
                SqlTransaction myTrans = conn.BeginTransaction();
                try
                {
                    cmdIns_Loss.Transaction = myTrans;
                    cmdUpd_Storage_Devicenumber.Transaction = myTrans;

                    // The insert runs first; if it throws, the second statement never runs and the
                    // catch rolls back.
                    int nIns_Loss = cmdIns_Loss.ExecuteNonQuery();
                    int nIns_Lend = cmdUpd_Storage_Devicenumber.ExecuteNonQuery();

                    // rowsnum becomes 1 only when each statement reports at least one affected
                    // row; otherwise it keeps the -1 set at entry. The commit below runs in both
                    // cases.
                    if (nIns_Loss > 0 && nIns_Lend > 0)
                    {
                        trinfo.rowsnum = 1;
                    }
                    
                    myTrans.Commit();

                }
                catch (Exception e)
                {
                    // Undoes whichever of the two statements had already run before the failure.
                    myTrans.Rollback();
                    exlog.insexception("sb_lossDAO.cs ins_Loss_Managerfinalcheck", e.Message); 
                    trinfo.nException = 1;

                    // Returning inside the try still runs the finally block, so the connection is
                    // disposed here too.
                    return trinfo;

                }

            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 

            return trinfo;
        }






     	/// <summary>
		/// 新增报损(员工)
		/// </summary>
        public transitinfo ins_Loss_Manager(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, int nLossnumber, string strLosscause, string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldatatable, int nOriginaldataid)
		{
            // Same reset as in the admin insert, so rowsnum and nException describe only this
            // call.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

			// The connection is created before the try so the finally block can dispose it.
			SqlConnection conn = new SqlConnection( ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString );
            try
            {

                SqlCommand cmdIns_Loss = conn.CreateCommand();
                cmdIns_Loss.CommandType = CommandType.Text;
                // Same positional 27-value INSERT as the admin path; the column order must match
                // sb_loss.
                cmdIns_Loss.CommandText = "INSERT INTO sb_loss VALUES (@devicenumber,@devicename,@categories,@type,@configuration,@unit,@lossnumber,@losscause,@lossnote,@applicantkinds,@lossapplicantid,@lossapplicant,@applicanttime,@manager,@managerdecided,@managernote,@managertime,@checker,@checkdecided,@checknote,@checktime,@finalchecker,@finalcheckdecided,@finalchecknote,@finalchecktime,@originaldatatable,@originaldataid)";

                cmdIns_Loss.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                cmdIns_Loss.Parameters.AddWithValue("@devicename", strDevicename);
                cmdIns_Loss.Parameters.AddWithValue("@categories", strCategories);
                cmdIns_Loss.Parameters.AddWithValue("@type", strType);
                cmdIns_Loss.Parameters.AddWithValue("@configuration", strConfiguration);
                cmdIns_Loss.Parameters.AddWithValue("@unit", strUnit);
                cmdIns_Loss.Parameters.AddWithValue("@lossnumber", nLossnumber);
                cmdIns_Loss.Parameters.AddWithValue("@losscause", strLosscause);
                cmdIns_Loss.Parameters.AddWithValue("@lossnote", strLossnote);
                cmdIns_Loss.Parameters.AddWithValue("@applicantkinds", strApplicantkinds);
                cmdIns_Loss.Parameters.AddWithValue("@lossapplicantid", strLossapplicantid);
                cmdIns_Loss.Parameters.AddWithValue("@lossapplicant", strLossapplicant);
                cmdIns_Loss.Parameters.AddWithValue("@applicanttime", System.DateTime.Now);
                cmdIns_Loss.Parameters.AddWithValue("@manager", strManager);
                cmdIns_Loss.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdIns_Loss.Parameters.AddWithValue("@managernote", strManagernote);
                cmdIns_Loss.Parameters.AddWithValue("@managertime", System.DateTime.Now);
                // Check and final-check columns start as empty strings; the '' tests in
                // strConditions and select_Loss_Lossnumber count such rows as not yet decided.
                cmdIns_Loss.Parameters.AddWithValue("@checker", "");
                cmdIns_Loss.Parameters.AddWithValue("@checkdecided", "");
                cmdIns_Loss.Parameters.AddWithValue("@checknote", "");
                // The time columns get an empty string rather than a DateTime, and the stored
                // value depends on the column's type.
                cmdIns_Loss.Parameters.AddWithValue("@checktime", "");
                cmdIns_Loss.Parameters.AddWithValue("@finalchecker", "");
                cmdIns_Loss.Parameters.AddWithValue("@finalcheckdecided", "");
                cmdIns_Loss.Parameters.AddWithValue("@finalchecknote", "");
                cmdIns_Loss.Parameters.AddWithValue("@finalchecktime", "");
                cmdIns_Loss.Parameters.AddWithValue("@originaldatatable", strOriginaldatatable);
                cmdIns_Loss.Parameters.AddWithValue("@originaldataid", nOriginaldataid);

                // This path changes no stock or lend rows and uses no transaction; only the
                // sb_loss row is written.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                try
                {
                    // rowsnum holds the insert's affected-row count, 1 for a successful single-row
                    // insert.
                    trinfo.rowsnum = cmdIns_Loss.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Only the insert is covered here; an exception from building the command or
                    // from Open reaches the caller.
                    exlog.insexception("sb_lossDAO.cs ins_Loss_Manager", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;

                }
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 
            
            // On success nException keeps the -1 set at entry.
            return trinfo;
        }







        /// <summary>
        /// 报损业务(select - 按条件分页查询)
        /// </summary>
        public datasetinfo select_Loss_Conditions(int nStar, int Record_Per_Page, string strConditions)
        {
            // SqlDataAdapter.Fill opens and closes the connection itself, so this method never
            // calls Open; the using block disposes it.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmdSel = conn.CreateCommand();
                // Pages by skipping the newest nStar ids and taking the next Record_Per_Page by id
                // descending. Example: nStar 20 and Record_Per_Page 10 return the 21st to 30th
                // newest matching rows. strConditions is inserted twice as raw SQL text, so it
                // must be a complete boolean expression such as the string built by strConditions
                // below.
                cmdSel.CommandText = "select TOP " + Record_Per_Page + " * from [sb_loss] WHERE " + strConditions + " AND ( id not in (select TOP " + nStar + " id from sb_loss where "+strConditions+" Order by id desc)) order by id desc";
                
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmdSel;

                try
                {
                    // The result lands in the first table of ds; an empty match gives a table with
                    // no rows.
                    da.Fill(ds);

                    // Success leaves nException as it was, since this method does not reset it.
                    this.dsinfo.ds = ds;

                }
                catch (Exception e)
                {
                    // The log tag is shared with the export overload, so a logged failure does not
                    // show which of the two ran.
                    exlog.insexception("sb_lossDAO.cs select_Loss_Conditions", e.Message);
                    this.dsinfo.nException = 1;

                    return this.dsinfo;
                }

            }
            // Returns the shared dsinfo, the same object the catch branch returns.
            return dsinfo;
        }



        /// <summary>
        /// 报损业务(select - 按条件查询 - 导出Excel)
        /// </summary>
        public datasetinfo select_Loss_Conditions(string strConditions)
        {
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmdSel = conn.CreateCommand();
                // Same filter as the paged overload but with no paging, and columns renamed to
                // Chinese headings for export. The manager column from the first overload is
                // absent, and the id comes back as 序号.
                cmdSel.CommandText = "select [id] as [序号],[devicenumber] as [设备编号],[categories] as [类别],[devicename] as [设备名称],[type] as [型号],[configuration] as [详细配置],[unit] as [单位],[lossnumber] as [报损数量],[losscause] as [报损原因],[lossnote] as [报损说明],[applicantkinds] as [申请类别],[lossapplicantid] as [申请人编号],[lossapplicant] as [申请人姓名],[applicanttime] as [申请时间],[manager] as [办理人姓名],[managerdecided] as [办理意见],[managernote] as [办理说明],[managertime] as [办理时间],[checker] as [审核人姓名],[checkdecided] as [审核意见],[checknote] as [审核说明],[checktime] as [审核时间],[finalchecker] as [审批人姓名],[finalcheckdecided] as [审批意见],[finalchecknote] as [审批说明],[finalchecktime] as [审批时间] from [sb_loss] WHERE " + strConditions + " order by id desc";

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmdSel;

                try
                {
                    da.Fill(ds);

                    // Replaces the shared DataSet, so a caller still holding the result of an
                    // earlier select sees this one.
                    this.dsinfo.ds = ds;

                }
                catch (Exception e)
                {
                    exlog.insexception("sb_lossDAO.cs select_Loss_Conditions", e.Message);
                    this.dsinfo.nException = 1;

                    return this.dsinfo;
                }

            }
            return dsinfo;
        }






        /// <summary>
        /// 报损业务(select - 按Id查询)
        /// </summary>
        public datasetinfo select_Loss_id(int nId)
        {
            // Looks up one report by id with a parameter; no row gives an empty table, not an
            // error.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "select * from [sb_loss] WHERE id=@id";
                cmdSelect.Parameters.AddWithValue("@id", nId);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmdSelect;

                try
                {
                    // Fill opens and closes the connection on its own.
                    da.Fill(ds);

                    this.dsinfo.ds = ds;

                }
                catch (Exception e)
                {
                    exlog.insexception("sb_lossDAO.cs select_Loss_id", e.Message);
                    this.dsinfo.nException = 1;

                    return this.dsinfo;
                }
            }
            // dsinfo.ds holds zero rows or one row for the id.
            return dsinfo;
        }




        /// <summary>
        /// 报损业务(select - 按照申请人查询）
        /// </summary>
        public datasetinfo select_Loss_Lossapplicantid(string strLossapplicantid)
        {
            // Returns at most five of the applicant's reports that still have an empty
            // managerdecided, newest first, so a report leaves this list once update_Loss_Manager
            // writes any decision.
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "select TOP 5 * from [sb_loss] WHERE managerdecided='' AND lossapplicantid =@lossapplicantid  ORDER BY id DESC";
                cmdSelect.Parameters.AddWithValue("@lossapplicantid", strLossapplicantid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmdSelect;

                try
                {
                    da.Fill(ds);

                    this.dsinfo.ds = ds;

                }
                catch (Exception e)
                {
                    // This catch uses the select_Loss_id tag in the log.
                    exlog.insexception("sb_lossDAO.cs select_Loss_id", e.Message);
                    this.dsinfo.nException = 1;

                    return this.dsinfo;
                }
            }
            return dsinfo;
        }




        /// <summary>
        /// 报损业务(select - 查询同意报损的数量)
        /// </summary>
        public transitinfo select_Loss_Lossnumber(string strOriginaldatatable, int nOriginaldataid)
        {

            // Two scalar queries share this connection, which is opened once below and disposed in
            // the finally block.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            try
            {
                SqlCommand cmdSelect_Count = conn.CreateCommand();
                // Counts reports on the given source row whose final-check decision is still
                // empty, whatever the earlier stages decided.
                cmdSelect_Count.CommandText = "select count(*)  from  [sb_loss] WHERE  originaldatatable=@originaldatatable AND originaldataid=@originaldataid AND finalcheckdecided=''";
                cmdSelect_Count.Parameters.AddWithValue("@originaldatatable", strOriginaldatatable);
                cmdSelect_Count.Parameters.AddWithValue("@originaldataid", nOriginaldataid);

                SqlCommand cmdSelect = conn.CreateCommand();
                // Sums lossnumber over the same rows the count query selects.
                cmdSelect.CommandText = "select sum(lossnumber) from [sb_loss] WHERE  originaldatatable=@originaldatatable AND originaldataid=@originaldataid AND finalcheckdecided=''";
                cmdSelect.Parameters.AddWithValue("@originaldatatable", strOriginaldatatable);
                cmdSelect.Parameters.AddWithValue("@originaldataid", nOriginaldataid);

                // The adapter and DataSet are set up but never filled; the results come from the
                // two ExecuteScalar calls.
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmdSelect;

                try
                {



                    // Unlike the select methods above, ExecuteScalar needs an open connection.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    //是否存在未审批的报损记录
                    if (Convert.ToInt32(cmdSelect_Count.ExecuteScalar()) > 0)
                    {
                        // The count guard keeps the sum off a NULL result: SUM over no rows
                        // returns DBNull, which Convert.ToInt32 would reject. Example: two pending
                        // reports of 3 and 4 on the same source row give rowscount 7.
                        trinfo.rowscount = Convert.ToInt32(cmdSelect.ExecuteScalar());
                    }
                    else  //如果不存在，返回0
                    {
                        // No pending reports gives 0, not an error.
                        trinfo.rowscount = 0;
                    }
                }
                catch (Exception e)
                {
                    // The result goes in rowscount and rowsnum is left untouched; nException is
                    // set only here and is not reset at entry.
                    exlog.insexception("sb_lossDAO.cs select_Loss_Sumlossnumber 1", e.Message);
                    trinfo.nException = 1;

                    return trinfo;
                }
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
            // Callers read trinfo.rowscount for the quantity still pending final check on that
            // source row.
            return trinfo;
        }



        /// <summary>
        /// 报损业务(select - 拼出查询条件 - sql注入问题）
        /// </summary>
        public string strConditions(string strLossstate, string strApplicantkinds, string strLosscause, string strManager, string strDevicenumber, string strDevicename, string strStaffnumber, string strStaffname, string strChecker, string strFinalchecker, string strApplicanttime_Star, string strApplicanttime_End, string strFinalchecktime_Star, string strFinalchecktime_End)
        {
            // Builds the WHERE text for both select_Loss_Conditions overloads. The applicantkinds
            // clause always comes first and every later clause starts with AND, so the result
            // never begins with AND.
            System.Text.StringBuilder strConditionsBuilder = new System.Text.StringBuilder();

            // Every user value passes through strEscape, which doubles single quotes so a value
            // cannot close its quoted literal.
            strConditionsBuilder.Append("applicantkinds='"+strEscape(strApplicantkinds)+"' ");

            // 所有 means no filter on loss cause.
            if (strLosscause!="所有")
            {
                strConditionsBuilder.Append("AND losscause='" + strEscape(strLosscause) + "' ");
            }

            // The three state tests are separate ifs but compare against different literals, so at
            // most one adds a clause; any other state text adds none. Example: 审核中 keeps rows with
            // a manager decision but no final decision.
            if (strLossstate == "待审核")
            {
                strConditionsBuilder.Append("AND managerdecided='' ");
            }
            if (strLossstate == "审核中")
            {
                strConditionsBuilder.Append("AND finalcheckdecided='' AND managerdecided!='' ");
            }
            if (strLossstate == "报损完成")
            {
                strConditionsBuilder.Append("AND finalcheckdecided!='' ");
            }
           
            

            // An empty filter string adds no clause. A null passes this test, and because
            // strEscape returns null, which concatenates as an empty string, it adds LIKE '%%'.
            if (strManager != "")
            {
                // Name filters use LIKE with % on both sides, so they match substrings; % or _
                // typed by a user still act as wildcards, because only quotes are escaped.
                strConditionsBuilder.Append("AND manager LIKE '%" + strEscape(strManager) + "%' ");
            }

            // Device number and staff number use equality, so only exact values match.
            if (strDevicenumber != "")
            {
                strConditionsBuilder.Append("AND devicenumber='" + strEscape(strDevicenumber) + "' ");
            }

            if (strDevicename != "")
            {
                strConditionsBuilder.Append("AND devicename LIKE '%" + strEscape(strDevicename) + "%' ");
            }

            if (strStaffnumber != "")
            {
                strConditionsBuilder.Append("AND lossapplicantid='" + strEscape(strStaffnumber) + "' ");
            }

            if (strStaffname != "")
            {
                strConditionsBuilder.Append("AND lossapplicant LIKE '%" + strEscape(strStaffname) + "%' ");
            }

            if (strChecker != "")
            {
                strConditionsBuilder.Append("AND checker LIKE '%" + strEscape(strChecker) + "%' ");
            }

            if (strFinalchecker != "")
            {
                strConditionsBuilder.Append("AND finalchecker LIKE '%" + strEscape(strFinalchecker) + "%' ");
            }
            // Time bounds are compared as quoted text and left to SQL Server to convert; both ends
            // are inclusive, so an end value with no time part stops at midnight of that day.
            if (strApplicanttime_Star != "")
            {
                strConditionsBuilder.Append("AND applicanttime>='" + strEscape(strApplicanttime_Star) + "' ");
            }
            if (strApplicanttime_End != "")
            {
                strConditionsBuilder.Append("AND applicanttime<='" + strEscape(strApplicanttime_End) + "' ");
            }

            if (strFinalchecktime_Star != "")
            {
                strConditionsBuilder.Append("AND finalchecktime>='" + strEscape(strFinalchecktime_Star) + "' ");
            }
            if (strFinalchecktime_End != "")
            {
                strConditionsBuilder.Append("AND finalchecktime<='" + strEscape(strFinalchecktime_End) + "' ");
            }


            // Example: 管理员申请, cause 所有, state 待审核 and an empty device name give
            // "applicantkinds='管理员申请' AND managerdecided='' ".
            return strConditionsBuilder.ToString();
        }



        /// <summary>
        /// 转义查询条件中的单引号
        /// </summary>
        private static string strEscape(string strValue)
        {
            // Example: a'b becomes a''b. A null comes back as null and is not replaced.
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }





        /// <summary>
        /// 报损业务(update - 管理员审核报损申请)
        /// </summary>
        public transitinfo update_Loss_Manager(string strDevicenumber, int nLossnumber, string strApplicantkinds, string strManager, string strManagerdecided, string strManagernote, int nOriginaldataid, int nLossId)
        {
            // Reset so rowsnum and nException report only this call.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {

                // The manager's decision is copied into the check and final-check stages as well,
                // closing the report in one step.
                SqlCommand cmdUpd_Loss = conn.CreateCommand();
                cmdUpd_Loss.CommandType = CommandType.Text;
                cmdUpd_Loss.CommandText = "UPDATE sb_loss SET manager=@manager,managerdecided=@managerdecided,managernote=@managernote,managertime=@managertime,checker=@checker,checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime,finalchecker=@finalchecker,finalcheckdecided=@finalcheckdecided,finalchecknote=@finalchecknote,finalchecktime=@finalchecktime WHERE id=@id";


                cmdUpd_Loss.Parameters.AddWithValue("@manager", strManager);
                cmdUpd_Loss.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdUpd_Loss.Parameters.AddWithValue("@managernote", strManagernote);
                cmdUpd_Loss.Parameters.AddWithValue("@managertime", System.DateTime.Now);
                // The check and final-check deciders are set to the manager here as well.
                cmdUpd_Loss.Parameters.AddWithValue("@checker", strManager);
                cmdUpd_Loss.Parameters.AddWithValue("@checkdecided", strManagerdecided);
                cmdUpd_Loss.Parameters.AddWithValue("@checknote", "管理员审核");
                cmdUpd_Loss.Parameters.AddWithValue("@checktime", System.DateTime.Now);
                cmdUpd_Loss.Parameters.AddWithValue("@finalchecker", strManager);
                cmdUpd_Loss.Parameters.AddWithValue("@finalcheckdecided", strManagerdecided);
                cmdUpd_Loss.Parameters.AddWithValue("@finalchecknote", "管理员审核");
                cmdUpd_Loss.Parameters.AddWithValue("@finalchecktime", System.DateTime.Now);
                cmdUpd_Loss.Parameters.AddWithValue("@id", nLossId);


                //修改物资的 实际库存-报损数量
                SqlCommand cmdUpd_Storage_Devicenumber = conn.CreateCommand();
                cmdUpd_Storage_Devicenumber.CommandType = CommandType.Text;

                // In this method the stock row is matched by devicenumber, so every sb_storage row
                // with that number is lowered; the admin insert matches by id instead.
                if (strApplicantkinds == "管理员申请")
                {
                    cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lossnumber WHERE devicenumber=@devicenumber";
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                }
                else  //修改报损信息对应"借用养护"的状态
                {
                    // The lend row is read before the decision is tested, so a failed lookup or a
                    // missing lend row ends the call with nException 1 even for a decision that
                    // would not touch sb_lend.
                    int nLendnumber = 0;
                    string strDevicestate = "已借";

                    //查询报损期间循环借出数量"借用养护"
                    this.dsinfo = this.lendDAO.select_Lendid(nOriginaldataid);
                    // Returning here happens before any connection is opened, so nothing has been
                    // written.
                    if (this.dsinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }

                    // Same rule as the insert: outstanding equals lendnumber minus returnnumber,
                    // and a loss at least that large marks the lend 已还.
                    if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Parsing the two columns from text throws on a non-numeric or null value,
                        // outside any catch in this method.
                        nLendnumber = Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString()) - Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString());

                        if (nLossnumber >= nLendnumber)
                        {
                            strDevicestate = "已还";
                        }

                        //修改"借用养护"的状态
                        cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@lossnumber WHERE id=@id";

                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@devicestate", strDevicestate);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@id", nOriginaldataid);
                    }
                    else
                    {
                        this.trinfo.nException = 1;
                        return trinfo;
                    }

                }

                

                // Open is outside the inner try, so a connection failure is not logged here and
                // reaches the caller.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }


                // Both statements are in this transaction only on the 同意报损 branch; on the other
                // branch only the loss row is written.
                SqlTransaction myTrans = conn.BeginTransaction();
                try
                {

                    // Only the exact text 同意报损 changes stock or lend rows; any other decision just
                    // records the manager's verdict.
                    if (strManagerdecided == "同意报损")
                    {
                        cmdUpd_Loss.Transaction = myTrans;
                        cmdUpd_Storage_Devicenumber.Transaction = myTrans;

                        // nIns_Loss is the affected-row count of the UPDATE, 0 if no report has
                        // nLossId.
                        int nIns_Loss = cmdUpd_Loss.ExecuteNonQuery();
                        int nIns_Lend = cmdUpd_Storage_Devicenumber.ExecuteNonQuery();

                        // rowsnum becomes 1 only when both updates affected at least one row; the
                        // commit below runs in either case.
                        if (nIns_Loss > 0 && nIns_Lend > 0)
                        {
                            trinfo.rowsnum = 1;
                        }
                    }
                    else
                    {
                        // The loss update alone runs in the transaction, and rowsnum gets its
                        // affected-row count.
                        cmdUpd_Loss.Transaction = myTrans;
                        trinfo.rowsnum = cmdUpd_Loss.ExecuteNonQuery();
                    }

                    // Commits whatever ran on the chosen branch.
                    myTrans.Commit();

                }
                catch (Exception e)
                {
                    // Undoes a partly applied pair of updates.
                    myTrans.Rollback();

                    exlog.insexception("sb_lossDAO.cs update_Loss_Manager", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;

                }

            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 

            // On success nException keeps -1.
            return trinfo;
        }












        /// <summary>
        /// 报损业务(update - 管理员+审核审核报损申请)
        /// </summary>
        public transitinfo update_Loss_Finalchecker(string strDevicenumber, int nLossnumber, string strApplicantkinds, string strFinalchecker, string strFinalcheckdecided, string strFinalchecknote, int nOriginaldataid, int nLossId)
        {
            // Reset so the shared result reflects only this call.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {


                // Only the final-check columns are written; the manager and check columns keep
                // what earlier stages stored.
                SqlCommand cmdUpd_Loss = conn.CreateCommand();
                cmdUpd_Loss.CommandType = CommandType.Text;
                cmdUpd_Loss.CommandText = "UPDATE sb_loss SET finalchecker=@finalchecker,finalcheckdecided=@finalcheckdecided,finalchecknote=@finalchecknote,finalchecktime=@finalchecktime WHERE id=@id";


                cmdUpd_Loss.Parameters.AddWithValue("@finalchecker", strFinalchecker);
                cmdUpd_Loss.Parameters.AddWithValue("@finalcheckdecided", strFinalcheckdecided);
                cmdUpd_Loss.Parameters.AddWithValue("@finalchecknote", strFinalchecknote);
                cmdUpd_Loss.Parameters.AddWithValue("@finalchecktime", System.DateTime.Now);
                cmdUpd_Loss.Parameters.AddWithValue("@id", nLossId);


                //修改物资的 实际库存-报损数量
                SqlCommand cmdUpd_Storage_Devicenumber = conn.CreateCommand();
                cmdUpd_Storage_Devicenumber.CommandType = CommandType.Text;

                // As in update_Loss_Manager, the stock row is matched by devicenumber.
                if (strApplicantkinds == "管理员申请")
                {
                    cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_storage SET actualinventory=actualinventory - @lossnumber WHERE devicenumber=@devicenumber";
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@devicenumber", strDevicenumber);
                    cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                }
                else  //修改报损信息对应"借用养护"的状态
                {  
                    // The lend lookup runs before the decision is tested, so a missing lend row
                    // fails the call even when the final decision is not 同意报损.
                    int nLendnumber = 0;
                    string strDevicestate = "已借";

                    //查询报损期间循环借出数量"借用养护"
                    this.dsinfo = this.lendDAO.select_Lendid(nOriginaldataid);
                    // A failed lookup returns before any connection is opened.
                    if (this.dsinfo.nException > 0)
                    {
                        trinfo.nException = 1;
                        return trinfo;
                    }

                    if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Worked example: lendnumber 4, returnnumber 1 and a loss of 2 leave 3
                        // outstanding, so the lend stays 已借 and returnnumber becomes 3.
                        nLendnumber = Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["lendnumber"].ToString()) - Convert.ToInt32(this.dsinfo.ds.Tables[0].Rows[0]["returnnumber"].ToString());

                        if (nLossnumber >= nLendnumber)
                        {
                            strDevicestate = "已还";
                        } 

                        //修改"借用养护"的状态
                        cmdUpd_Storage_Devicenumber.CommandText = "UPDATE sb_lend SET devicestate=@devicestate,returnnumber=returnnumber+@lossnumber WHERE id=@id";

                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@devicestate", strDevicestate);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@lossnumber", nLossnumber);
                        cmdUpd_Storage_Devicenumber.Parameters.AddWithValue("@id", nOriginaldataid);
                    }
                    else
                    {
                        this.trinfo.nException = 1;
                        return trinfo;
                    }

                } 
             


                // Open is outside the inner try, so its failure reaches the caller without a log
                // entry.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }


                // The stock or lend change and the final-check update commit or roll back
                // together.
                SqlTransaction myTrans = conn.BeginTransaction();
                try
                {
                    
                    // Only the exact text 同意报损 applies the stock or lend change; any other final
                    // decision records just the verdict.
                    if (strFinalcheckdecided == "同意报损")
                    {
                        cmdUpd_Loss.Transaction = myTrans;
                        cmdUpd_Storage_Devicenumber.Transaction = myTrans;

                        int nIns_Loss = cmdUpd_Loss.ExecuteNonQuery();
                        int nIns_Lend = cmdUpd_Storage_Devicenumber.ExecuteNonQuery();

                        if (nIns_Loss > 0 && nIns_Lend > 0)
                        {
                            trinfo.rowsnum = 1;
                        } 
                    }
                    else
                    {
                        // For a non-approving decision rowsnum is the loss update's affected-row
                        // count.
                        cmdUpd_Loss.Transaction = myTrans;
                        trinfo.rowsnum = cmdUpd_Loss.ExecuteNonQuery();
                    }

                    // Commits the one or two updates that ran.
                    myTrans.Commit();

                }
                catch (Exception e)
                {
                    // Undoes any update already applied in this call before logging.
                    myTrans.Rollback();

                    exlog.insexception("sb_lossDAO.cs update_Loss_Finalchecker", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;

                }

            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 

            // rowsnum is 1 or the affected-row count on success, -1 on the approving branch when a
            // statement matched no row.
            return trinfo;
        }






   






        /// <summary>
        /// 报损业务(update - 按照是否有权限修改Manager)
        /// </summary>
        public transitinfo update_Loss_Manager(string strManager, string strManagerdecided, string strManagernote, int nLossId)
        {
            // Overload that writes only the manager stage; it changes no stock, lend, check or
            // final-check columns, whatever the decision text.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {

                SqlCommand cmdUpd_Loss_Manager = conn.CreateCommand();
                cmdUpd_Loss_Manager.CommandType = CommandType.Text;
                // managertime is always set to the current time on the application server.
                cmdUpd_Loss_Manager.CommandText = "UPDATE sb_loss SET manager=@manager,managerdecided=@managerdecided,managernote=@managernote,managertime=@managertime WHERE id=@id";


                cmdUpd_Loss_Manager.Parameters.AddWithValue("@manager", strManager);
                cmdUpd_Loss_Manager.Parameters.AddWithValue("@managerdecided", strManagerdecided);
                cmdUpd_Loss_Manager.Parameters.AddWithValue("@managernote", strManagernote);
                cmdUpd_Loss_Manager.Parameters.AddWithValue("@managertime", System.DateTime.Now);
                cmdUpd_Loss_Manager.Parameters.AddWithValue("@id", nLossId);



                // Open is outside the inner try, so a connection failure propagates unlogged.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }

                try
                {
                    // rowsnum is 0 when no report has nLossId, and nException stays -1 in that
                    // case.
                    trinfo.rowsnum = cmdUpd_Loss_Manager.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    // The log tag matches the other update_Loss_Manager overload.
                    exlog.insexception("sb_lossDAO.cs update_Loss_Manager", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;

                }




            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 

            // Returns the shared trinfo instance.
            return trinfo;
        }





        /// <summary>
        /// 报损业务(update - 按照是否有权限修改Checker)
        /// </summary>
        public transitinfo update_Loss_Checker(string strChecker, string strCheckdecided, string strChecknote, int nLossId)
        {
            // Writes only the check stage; no stock, lend or other stage columns are touched.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {

                SqlCommand cmdUpd_Loss_Checker = conn.CreateCommand();
                cmdUpd_Loss_Checker.CommandType = CommandType.Text;
                // checktime is set to the current time; the other three values come from the
                // caller.
                cmdUpd_Loss_Checker.CommandText = "UPDATE sb_loss SET checker=@checker,checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime WHERE id=@id";


                cmdUpd_Loss_Checker.Parameters.AddWithValue("@checker", strChecker);
                cmdUpd_Loss_Checker.Parameters.AddWithValue("@checkdecided", strCheckdecided);
                cmdUpd_Loss_Checker.Parameters.AddWithValue("@checknote", strChecknote);
                cmdUpd_Loss_Checker.Parameters.AddWithValue("@checktime", System.DateTime.Now);
                cmdUpd_Loss_Checker.Parameters.AddWithValue("@id", nLossId);



                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    // rowsnum is 0 when no report has nLossId.
                    trinfo.rowsnum = cmdUpd_Loss_Checker.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sb_lossDAO.cs update_Loss_Checker", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;

                }



            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            } 

            // On success nException stays -1.
            return trinfo;
        }







        /// <summary>
        /// 报损业务(del - 通过Id删除报损信息）
        /// </summary>
        public transitinfo del_Loss(int nId)
        {
            // Reset before the delete so the result reports only this call.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;


            // The finally block disposes the connection on every path, including the logged
            // failure.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            try
            {

                SqlCommand cmdDel_Loss = conn.CreateCommand();
                cmdDel_Loss.CommandType = CommandType.Text;
                // Deleting a report does not restore sb_storage stock or sb_lend return counts
                // changed by an earlier approval.
                cmdDel_Loss.CommandText = "DELETE sb_loss WHERE id=@id ";
                cmdDel_Loss.Parameters.AddWithValue("@id", nId);

                try
                {
                    // Unlike the other write methods, Open sits inside the inner try here, so a
                    // connection failure is logged and reported through nException.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is 1 when the report existed and 0 when no row has that id.
                    trinfo.rowsnum = cmdDel_Loss.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Logs under the del_Loss tag and sets nException to 1.
                    exlog.insexception("sb_lossDAO.cs del_Loss", e.Message); 
                    trinfo.nException = 1;

                    return trinfo;
                }

            }
            finally
            {
                if (conn != null)
                    conn.Dispose();

            } 

            // On success nException keeps the -1 set at entry.
            return trinfo;
        }





    }
}
