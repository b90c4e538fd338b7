/*
 * Reads and writes rows of the procurement application table cg_application in SQL Server. It also
 * runs count queries, single-column lookups by appiouid, filtered lists, and outstanding-payment
 * reports that combine check, contract, acceptance, audit, payment-plan and payment tables. Each
 * public method builds a parameterised SqlCommand on its own SqlConnection, whose string comes
 * from configstringDAO.DecryptLsString(), and the using block disposes that connection. Caught
 * failures go to exlog.InsException and show up as a plain return value: 0, an empty string, an
 * empty DataTable, or a result object with StrException set. List and update methods put a new
 * DataSetInfo or TransitInfo into the shared dsinfo or trinfo field before filling it, so a later
 * call never changes an object already handed out. Most filter arguments take '所有' as "no
 * condition", and one SelectApplicationM overload uses 'all' for some fields.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace CG.DAL_SQL
{
    /// <summary>
    /// Data access for cg_application and its reports. Every method opens its own connection from
    /// the decrypted connection string and logs errors through exlog instead of throwing. Only
    /// UpdateManager's connection opening can let an exception escape.
    /// </summary>
    public class CgApplicationDAO
    {
        private readonly CultureHelper mg = new CultureHelper();

        /// <summary>
        /// Holds the DataSetInfo of the latest list call. Every method that uses this field assigns
        /// a fresh instance before filling it, so the initializer instance is never returned and no
        /// result from an earlier query carries over.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Holds the TransitInfo of the latest insert, update or delete. Every method that uses it
        /// assigns a new instance first, so SuccessRows and StrException always start from their
        /// defaults for each call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Error sink for every catch block in this class. Each call passes a tag made of the file
        /// name and an operation name, plus ex.Message only, so the stack trace and inner
        /// exceptions are not recorded through this path.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// Source of the connection string. Every method calls DecryptLsString() again for each new
        /// SqlConnection, and this class keeps no copy of the returned value between calls.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        #region Rows

        /// <summary>
        /// Counts applications that have a cg_check row with the given checker, decision value and
        /// check type. All three arguments are compared for exact equality, and the result equals
        /// the number of rows SelectApplicationApping returns for the same three arguments.
        /// </summary>
        public int Rows(string StaffId, string CheckDecided, string Type)
        {
            // Stays 0 when the query fails, because the catch block only logs and never assigns
            // it.
            int count = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The command is tied to conn here, while the connection is still closed. Opening
                // happens inside the try, so a failure to connect is caught and logged like a
                // query failure.
                SqlCommand cmd = conn.CreateCommand();
                // A left join is used, but the WHERE conditions on cg_check discard applications
                // without a matching check. An application with several matching check rows is
                // counted once per row. SelectApplicationApping returns rows under the same rule.
                cmd.CommandText = @"select COUNT(*) from cg_application left join cg_check on cg_application.appiouid=cg_check.iouid where cg_check.checker=@staffid AND cg_check.checkdecided=@checkdecided AND cg_check.type=@type";
                // Parameters are matched to the SQL text by name, so the order of these
                // AddWithValue calls does not affect the statement.
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                cmd.Parameters.AddWithValue("@type", Type);
                try
                {
                    // A newly constructed SqlConnection is in the Closed state, so this branch
                    // always opens it. The check keeps the same shape as the other methods in this
                    // class.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) always yields one row, so o is 0 rather than null when nothing
                    // matches. The count is also 0 when the query fails, because the error is only
                    // logged.
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        count = Convert.ToInt16(o);
                    }
                    // If ExecuteScalar throws, this Close is skipped. The using block's Dispose
                    // still releases the connection when control leaves the block.
                    conn.Close();
                }
                catch (Exception ex)
                {
                    // The exception is swallowed after logging, so a caller cannot tell a database
                    // error from a genuine count of 0.
                    exlog.InsException("CgApplicationDAO.cs Rows", ex.Message);
                }
            }
            return count;
        }
        /// <summary>
        /// Returns how many applications carry this appiouid: 0 when there are none or the query
        /// failed, 1 for a single row, and more when the id is repeated in the table.
        /// </summary>
        public int Rows(string Iouid)
        {
            int cou = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // CommandType.Text is already the default for a SqlCommand, so methods that omit
                // this line run their SQL the same way.
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"select count(*) from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Failures are logged and the method returns 0, which looks the same as no
                    // matching rows.
                    cou = Convert.ToInt16(cmd.ExecuteScalar(), mg.Cu());
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs Rows", ex.Message);
                }
            }
            return cou;
        }
        /// <summary>
        /// Looks up the applicant's staff id for one application. With no ORDER BY, if several rows
        /// share the appiouid, ExecuteScalar takes the first column of whichever row the server
        /// returns first.
        /// </summary>
        public string GetStaffId(string Appiouid)
        {
            string staffid = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [staffid] from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A missing row gives null, and a NULL column gives DBNull, whose ToString is
                    // empty. Both return an empty string, as does a logged failure.
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        staffid = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetStaffId", ex.Message);
                }
            }
            return staffid;
        }
        /// <summary>
        /// Same lookup shape as GetStaffId, for the department column. A missing row, a NULL value
        /// and a logged failure all give an empty string.
        /// </summary>
        public string GetDepartment(string Appiouid)
        {
            string department = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [department] from cg_application where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        department = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetDepartment", ex.Message);
                    // This early return gives the same value as falling through to the final
                    // return. The assignment is the last step in the try, so department is still
                    // empty whenever an exception reaches here.
                    return department;
                }
            }
            return department;
        }
        /// <summary>
        /// Single-column lookup of funds by appiouid. The Select and SelectPayPlan reports filter
        /// on this column with exact equality unless '所有' is passed.
        /// </summary>
        public string GetFunds(string Appiouid)
        {
            string funds = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [funds] from cg_application where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        funds = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetFunds", ex.Message);
                    // Returns the still-empty funds value. It matches what the final return would
                    // give after a failure.
                    return funds;
                }
            }
            return funds;
        }
        /// <summary>
        /// Returns the attachment text as stored, without interpreting it. In this class the column
        /// is written only by UpdateAtt and by the four-argument UpdateApplication.
        /// </summary>
        public string GetAttachment(string Appiouid)
        {
            string attachment = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [attachment] from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        attachment = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetAttachment", ex.Message);
                }
            }
            return attachment;
        }
        /// <summary>
        /// Returns the maintenance flag as stored. SelectMaintenance only lists applications whose
        /// value here is exactly '是', so any other spelling keeps an application off that list.
        /// </summary>
        public string GetMaintenance(string Appiouid)
        {
            string maintenance = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [maintenance] from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        maintenance = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetMaintenance", ex.Message);
                }
            }
            return maintenance;
        }
        /// <summary>
        /// Returns the contract flag. RowsContractAdd and SelectApplicationContractAdd only
        /// consider applications where this value is exactly '是'.
        /// </summary>
        public string GetContract(string Appiouid)
        {
            string contract = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [contract] from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        contract = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetContract", ex.Message);
                }
            }
            return contract;
        }
        /// <summary>
        /// Returns the payplan text of one application. After insertion, UpPayPlan is the only
        /// method in this class that changes it.
        /// </summary>
        public string GetPayPlan(string Appiouid)
        {
            string payplan = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [payplan] from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        payplan = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetPayPlan", ex.Message);
                }
            }
            return payplan;
        }
        /// <summary>
        /// Which row counts as newest is decided by the id column, not by applicationdate. Rows
        /// with a NULL appiouid are skipped as well, because comparing NULL with '' is unknown in
        /// SQL and fails the WHERE test.
        /// </summary>
        public string GetIouid()
        {
            string iouid = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // ExecuteScalar reads only the first column, so this returns the appiouid of the
                // row with the highest id among non-empty ids. It returns an empty string when the
                // table has no such row or the query fails.
                cmd.CommandText = @"select Top 1 appiouid,id from [cg_application] where appiouid !='' order by id desc";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // With TOP 1, ExecuteScalar gets at most one row. A result of null means no
                    // qualifying row existed, and the initial empty string is kept.
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        iouid = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetIouid", ex.Message);
                }
            }
            return iouid;
        }
        /// <summary>
        /// Shares the name Rows with the check-count overloads but answers a different question:
        /// how many unpaid applications of one manager have plan money due before a cut-off. Unlike
        /// the Select reports, the paid total here adds cg_pay.money of every state, not only '完成'.
        /// </summary>
        public int Rows(string Manager, DateTime DTime)
        {
            int cou = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts applications managed by @manager that still owe money up to @paydate. An
                // application qualifies only when it has no cg_pay row in state '计划', its pay flag
                // is not '是', and the planned amount due before @paydate exceeds the total paid.
                // Example: plan rows of 300 and 200 dated before @paydate give 500. Payments of
                // 350 leave 150, which is above 0, so the application is counted. Payments of 500
                // or more leave it out.
                cmd.CommandText = @"SELECT COUNT(*)
                FROM cg_application
                WHERE 
                NOT EXISTS (
                SELECT 1
                FROM cg_pay 
                WHERE cg_pay.conid = cg_application.appiouid
                AND cg_pay.state = '计划') 
                AND cg_application.pay !='是'
                AND cg_application.manager = @manager
                AND (
                ISNULL((
                SELECT SUM(cg_payplan.price) 
                FROM cg_payplan 
                WHERE cg_payplan.iouid = cg_application.appiouid 
                AND cg_payplan.paydate < @paydate), 0)
                -
                ISNULL((
                SELECT SUM(cg_pay.money) 
                FROM cg_pay 
                WHERE cg_pay.conid = cg_application.appiouid), 0)
                ) > 0";
                // A row whose pay column is NULL is excluded by pay !='是', because that comparison
                // is unknown in SQL. InsApplication writes '否', so rows created through this class
                // start with a value.
                cmd.Parameters.AddWithValue("@manager", Manager);
                // DTime is bound as a DateTime, so its time of day takes part in the strict <
                // test. A plan row dated exactly at DTime is not summed. When payments exceed
                // plans, for example 500 planned and 600 paid, the difference is -100 and the row
                // is not counted.
                cmd.Parameters.AddWithValue("@paydate", DTime);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A NULL scalar cannot occur here, because COUNT(*) always returns one value.
                    // A failing query goes to the catch and leaves cou at 0.
                    cou = Convert.ToInt16(cmd.ExecuteScalar(), mg.Cu());
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs Rows", ex.Message);
                }
            }
            return cou;
        }
        /// <summary>
        /// Badge count for applications that are waiting for a contract to be entered by this staff
        /// member. The listing counterpart is SelectApplicationContractAdd.
        /// </summary>
        public int RowsContractAdd(string StaffId)
        {
            int cou = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts direct-purchase applications ('直采') in state '采购中' that need a contract
                // ('是') but have no cg_contract row yet. The staff member must be the manager and
                // also hold the '采购' role for the application's department or for '所有'. This count
                // must stay in step with SelectApplicationContractAdd, which uses the same
                // conditions.
                cmd.CommandText = @"select COUNT(*) from cg_application where cg_application.state ='采购中' AND cg_application.bid='直采' AND cg_application.contract='是' AND cg_application.manager=@staffid AND cg_application.appiouid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_application.appiouid=cg_contract.conid) AND cg_application.manager IN (SELECT cg_permissioncategories.staffid from cg_permissioncategories WHERE (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有') AND cg_permissioncategories.role='采购')";
                // Only @staffid is bound. The state, bid, contract and role values are literals
                // inside the SQL, so changing them means editing this text and the identical text
                // in SelectApplicationContractAdd.
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A null result is checked for here even though COUNT(*) always returns one
                    // row, so the branch always runs after a successful query.
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        cou = Convert.ToInt32(o);
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs RowsContractAdd", ex.Message);
                }
            }
            return cou;
        }
        /// <summary>
        /// Returns the state text of one application, for example '编辑' right after InsApplication.
        /// It returns an empty string when the id is unknown, the column is NULL, or the query
        /// fails.
        /// </summary>
        public string GetState(string Iouid)
        {
            string state = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"select state from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        state = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetState", ex.Message);
                }
            }
            return state;
        }
        /// <summary>
        /// This public GetType(string) overloads the inherited object.GetType(). Calls with a
        /// string argument resolve here, and calls with no argument still reach the runtime type
        /// method.
        /// </summary>
        public string GetType(string Iouid)
        {
            string type = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"select type from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        type = o.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs GetType", ex.Message);
                }
            }
            return type;
        }
        #endregion

        #region 取出数据
        /// <summary>
        /// Loads one application by id with a fixed column list. The type and payplan columns are
        /// not in that list, so callers needing them use GetType or GetPayPlan.
        /// </summary>
        public DataSetInfo SelectApplicationAppIouid(string Appiouid)
        {
            // A new DataSetInfo is created per call and stored in the shared field. A caller keeps
            // the object returned to it, and the next call on this instance replaces the field.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Style 20 turns the dates into 'yyyy-mm-dd hh:mi:ss' strings, so callers receive
                // text rather than DateTime for these two columns.
                cmd.CommandText = @"select  [id]
                  ,[staffid]
                  ,[staff]
                  ,[department]
                  ,[title]
                  ,[budget]
                  ,[attachment]
                  ,[contract]
                  ,[bid]
                  ,[maintenance]
                  ,[pay]
                  ,[funds]
                  ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                  ,[state]
                  ,[appiouid]
                  ,[manager]
                  ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                // Fill opens a closed connection itself and closes it again afterwards. That is
                // why the list methods never call Open.
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    // Fill creates one table in ds. With no matching row the table still has the
                    // selected columns but contains zero rows, which a caller must handle
                    // separately from the failure path.
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // On failure Ds stays unset and only StrException carries the message. Callers
                    // should check StrException before reading Ds.
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationAppIouid", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists applications managed by StaffId where that staff member holds the '采购' role for
        /// the department, filtered by exact state, bid and contract values. This overload includes
        /// the type column. An application matched by two permission rows of the same staff member,
        /// such as a department grant and a '所有' grant, appears twice.
        /// </summary>
        public DataSetInfo SelectApplicationRole(string StaffId, string BidState, string ContractState, string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The left join is narrowed by the WHERE clause to permission rows of @staffid, so
                // only applications managed by that staff member with a matching department grant
                // come back. SelectApplicationRoleCount repeats the same filter.
                cmd.CommandText = @"select cg_application.[id]
                  ,cg_application.[staffid]
                  ,cg_application.[staff]
                  ,cg_application.[department]
                  ,cg_application.[title]
                  ,cg_application.[budget]
                  ,cg_application.[attachment]
                  ,cg_application.[type]
                  ,cg_application.[contract]
                  ,cg_application.[bid]
                  ,cg_application.[maintenance]
                  ,cg_application.[pay]
                  ,cg_application.[funds]
                  ,CONVERT(varchar(100),cg_application.[applicationdate],20) AS applicationdate
                  ,cg_application.[state]
                  ,cg_application.[appiouid]
                  ,cg_application.[manager]
                  ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application left join cg_permissioncategories on (cg_application.manager=cg_permissioncategories.staffid) where cg_application.state =@state AND cg_permissioncategories.staffid=@staffid AND (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有')AND cg_permissioncategories.role=@role AND cg_application.bid=@bid AND cg_application.contract=@contract";
                // Note the argument order StaffId, BidState, ContractState, State. It differs from
                // SelectApplication(State, ContractState, BidState), so arguments must be matched
                // carefully when switching between them.
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@bid", BidState);
                cmd.Parameters.AddWithValue("@contract", ContractState);
                // The role is fixed to '采购' by the method, so only the staff id and the three
                // status values vary between calls.
                cmd.Parameters.AddWithValue("@role", "采购");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs selectapplication", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// count(cg_application.id) counts joined rows whose id is not NULL. An application
        /// double-matched through two permission rows is counted twice, in step with the list
        /// overload that has the same arguments.
        /// </summary>
        public int SelectApplicationRoleCount(string StaffId, string BidState, string ContractState, string State)
        {
            int cou = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select count(cg_application.id) from cg_application left join cg_permissioncategories on (cg_application.manager=cg_permissioncategories.staffid) where cg_application.state =@state AND cg_permissioncategories.staffid=@staffid AND (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有')AND cg_permissioncategories.role=@role AND cg_application.bid=@bid AND cg_application.contract=@contract";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@bid", BidState);
                cmd.Parameters.AddWithValue("@contract", ContractState);
                cmd.Parameters.AddWithValue("@role", "采购");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        cou = Convert.ToInt16(o, mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationRoleCount", ex.Message);
                    // Returns 0 directly after logging. That is the value cou would have held,
                    // since the failure happened before any assignment.
                    return 0;
                }
            }
            return cou;
        }
        /// <summary>
        /// Filters by state and by the staff member's '采购' department access, without requiring
        /// that staff member to be the manager. Permissions are tested in subqueries rather than a
        /// join, so each application appears at most once.
        /// </summary>
        public DataTable SelectApplicationRole(string StaffId, string State)
        {
            // On failure this column-less table is returned. A successful query with no matches
            // returns a table that has the selected columns but no rows, so Columns.Count tells
            // the two cases apart.
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select cg_application.[id]
                  ,cg_application.[staffid]
                  ,cg_application.[staff]
                  ,cg_application.[department]
                  ,cg_application.[title]
                  ,cg_application.[budget]
                  ,cg_application.[attachment]
                  ,cg_application.[contract]
                  ,cg_application.[bid]
                  ,cg_application.[maintenance]
                  ,cg_application.[pay]
                  ,cg_application.[funds]
                  ,CONVERT(varchar(100),cg_application.[applicationdate],20) AS applicationdate
                  ,cg_application.[state]
                  ,cg_application.[appiouid]
                  ,cg_application.[manager]
                  ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application where cg_application.state =@state AND (cg_application.department in (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment=cg_application.department) OR (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment='所有')='所有')";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@role", "采购");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    // Tables[0] exists after a successful Fill. On failure the empty DataTable
                    // created above is returned, with no error marker.
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // If the same staff id has more than one '所有' grant for '采购', the scalar
                    // subquery returns several values and SQL Server raises an error. That error
                    // lands here, and the method returns the empty table.
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationRole", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// The WHERE clause repeats SelectApplicationRole(StaffId, State) exactly, so the badge
        /// count matches the number of listed rows. Any edit must be made to both statements
        /// together.
        /// </summary>
        public int SelectApplicationRoleCount(string Staffid, string State)
        {
            int cou = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select  COUNT(cg_application.id) from cg_application where cg_application.state =@state AND (cg_application.department in (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment=cg_application.department) OR (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment='所有')='所有')";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", Staffid);
                cmd.Parameters.AddWithValue("@role", "采购");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        cou = Convert.ToInt16(o, mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationRoleCount", ex.Message);
                    // Returns 0 after logging. This includes the multi-valued '所有' subquery error
                    // described for the list overload.
                    return 0;
                }
            }
            return cou;
        }
        /// <summary>
        /// Lists direct-purchase applications of this manager that are still waiting for a contract
        /// row. It is the listing counterpart of RowsContractAdd.
        /// </summary>
        public DataSetInfo SelectApplicationContractAdd(string StaffId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same conditions as RowsContractAdd, so the listed rows and the badge count
                // agree.
                cmd.CommandText = @"select cg_application.* from cg_application where cg_application.state ='采购中' AND cg_application.bid='直采' AND cg_application.contract='是' AND cg_application.manager=@staffid AND cg_application.appiouid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_application.appiouid=cg_contract.conid) AND cg_application.manager IN (SELECT cg_permissioncategories.staffid from cg_permissioncategories WHERE (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有') AND cg_permissioncategories.role='采购')";
                // cg_application.* returns every column, including type and payplan.
                // applicationdate and managertime come back in their stored type, not as the
                // style-20 text the narrower lists produce.
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationContractAdd", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists one applicant's own applications in one state, with every column in stored form.
        /// There is no ORDER BY, so row order is whatever the server returns.
        /// </summary>
        public DataSetInfo SelectApplication(string StaffId, string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both conditions are exact equality. A state value with different spacing or a
                // staff id in another format matches nothing and yields an empty table, not an
                // error.
                cmd.CommandText = @"select * from cg_application where state=@state AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplication", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists applications in one state, optionally limited to one department, with dates as
        /// style-20 text. There is no ORDER BY.
        /// </summary>
        public DataSetInfo SelectApplicationDepart(string Department, string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                string WhereDep = string.Empty;
                // Department "所有" drops the department filter and lists every department.
                // @department is still bound but then unused.
                if (string.Equals(Department, "所有", StringComparison.Ordinal) == false)
                {
                    // The fragment starts with a space and the literal ends with 'state=@state '
                    // as well, so the two join cleanly into one WHERE clause.
                    WhereDep = " AND department=@department";
                }
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select  [id]
                  ,[staffid]
                  ,[staff]
                  ,[department]
                  ,[title]
                  ,[budget]
                  ,[attachment]
                  ,[contract]
                  ,[bid]
                  ,[maintenance]
                  ,[pay]
                  ,[funds]
                  ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                  ,[state]
                  ,[appiouid]
                  ,[manager]
                  ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where state=@state " + WhereDep;
                cmd.Parameters.AddWithValue("@state", State);
                // Bound on every call. When Department is '所有' the statement text has no
                // @department, and the supplied value is simply not referenced.
                cmd.Parameters.AddWithValue("@department", Department);
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationDepart", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists a manager's finished or accepted applications that carry a maintenance obligation.
        /// It returns every column in stored form as a plain DataTable.
        /// </summary>
        public DataTable SelectMaintenance(string Manager)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only applications accepted or completed ('验收合格' or '采购完成') and flagged with
                // maintenance '是' are listed.
                cmd.CommandText = @"select cg_application.* from cg_application where cg_application.manager =@manager AND (cg_application.state='验收合格' OR cg_application.state='采购完成') AND cg_application.maintenance='是' ";
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // Adding the parameter after CommandText has been set works the same as adding it
                // before. The name is resolved only when Fill runs the command.
                cmd.Parameters.AddWithValue("@manager", Manager);
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectMaintenance", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Returns a manager's applications that are still in progress, with dates as style-20
        /// text. A row whose state is NULL fails both state tests and is left out as well.
        /// </summary>
        public DataTable SelectApplicationManager(string Manager)
        {
            // As in the other DataTable methods, a failure returns this column-less table with no
            // error marker, and the log entry is the only trace.
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [id]
                  ,[staffid]
                  ,[staff]
                  ,[department]
                  ,[title]
                  ,[budget]
                  ,[attachment]
                  ,[contract]
                  ,[bid]
                  ,[maintenance]
                  ,[pay]
                  ,[funds]
                  ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                  ,[state]
                  ,[appiouid]
                  ,[manager]
                  ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where manager =@manager AND state!='完成' AND state NOT LIKE '补录%' ";
                // Lists a manager's open work. Rows in state '完成' and every state beginning with
                // '补录' are excluded.
                cmd.Parameters.AddWithValue("@manager", Manager);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationManager", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Lists applications from every applicant in one state with exact contract and bid values.
        /// It includes the type column, which the per-department and per-id lists do not select.
        /// </summary>
        public DataSetInfo SelectApplication(string State, string ContractState, string BidState)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select [id]
                  ,[staffid]
                  ,[staff]
                  ,[department]
                  ,[title]
                  ,[budget]
                  ,[attachment]
                  ,[type]
                  ,[contract]
                  ,[bid]
                  ,[maintenance]
                  ,[pay]
                  ,[funds]
                  ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                  ,[state]
                  ,[appiouid]
                  ,[manager]
                  ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where state=@state AND contract=@contract AND bid=@bid";
                // Parameters are bound by name, so their order here does not matter. At the call
                // site, however, the method's own argument order State, ContractState, BidState
                // must be respected.
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@contract", ContractState);
                cmd.Parameters.AddWithValue("@bid", BidState);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplication", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Uses the same join and filter as Rows(StaffId, CheckDecided, Type). The number of rows
        /// here equals that count for the same arguments, and a second matching check row gives a
        /// second copy of the application.
        /// </summary>
        public DataSetInfo SelectApplicationApping(string StaffId, string CheckDecided, string Type)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select cg_application.[id]
                  ,cg_application.[staffid]
                  ,cg_application.[staff]
                  ,cg_application.[department]
                  ,cg_application.[title]
                  ,cg_application.[budget]
                  ,cg_application.[attachment]
                  ,cg_application.[contract]
                  ,cg_application.[bid]
                  ,cg_application.[maintenance]
                  ,cg_application.[pay]
                  ,cg_application.[funds]
                  ,CONVERT(varchar(100),cg_application.[applicationdate],20) AS applicationdate
                  ,cg_application.[state]
                  ,cg_application.[appiouid]
                  ,cg_application.[manager]
                  ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application left join cg_check on cg_application.appiouid=cg_check.iouid where cg_check.checker=@staffid AND cg_check.checkdecided=@checkdecided AND cg_check.type=@type";
                // StaffId is compared with cg_check.checker, not with the applicant's staffid. The
                // list therefore shows applications this person is checking, not ones they
                // submitted.
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                cmd.Parameters.AddWithValue("@type", Type);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationApping", ex.Message);
                    dsinfo.StrException = "查询已申请或审核中的记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Has no checker filter. An application checked by several checkers with the same decision
        /// appears once per matching check row, each copy carrying its own checkername.
        /// </summary>
        public DataSetInfo SelectApplicationApping(string CheckDecided)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns the checker name with each application. Rows are limited to checks of type '申请'.
                cmd.CommandText = @"select cg_application.[id]
                  ,cg_application.[staffid]
                  ,cg_application.[staff]
                  ,cg_application.[department]
                  ,cg_application.[title]
                  ,cg_application.[budget]
                  ,cg_application.[attachment]
                  ,cg_application.[contract]
                  ,cg_application.[bid]
                  ,cg_application.[maintenance]
                  ,cg_application.[pay]
                  ,cg_application.[funds]
                  ,CONVERT(varchar(100),cg_application.[applicationdate],20) AS applicationdate
                  ,cg_application.[state]
                  ,cg_application.[appiouid]
                  ,cg_application.[manager]
                  ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime,cg_check.checkername from cg_application left join cg_check on cg_application.appiouid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND cg_check.type='申请'";
                // Only the decision value is bound. The check type '申请' is a literal in the SQL.
                cmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationApping", ex.Message);
                    dsinfo.StrException = "查询已申请或审核中的记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns six columns for one applicant, newest first. applicationdate keeps its stored
        /// type here instead of being converted to text.
        /// </summary>
        public DataSetInfo SelectApplicationYear(string StaffId, DateTime DateStar, DateTime DateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both date bounds are exclusive. Rows whose state starts with '补录' are left out
                // of this yearly list.
                cmd.CommandText = @"select appiouid,department,title,budget,applicationdate,state from cg_application where staffid =@staffid AND applicationdate>@datestar AND applicationdate<@dateend AND state NOT LIKE '补录%' order by applicationdate desc";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                // Because the lower bound is strict, an application dated exactly at DateStar is
                // left out. For example, a DateStar at midnight of a year's first day excludes an
                // application stamped at that exact midnight.
                cmd.Parameters.AddWithValue("@datestar", DateStar);
                cmd.Parameters.AddWithValue("@dateend", DateEnd);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationYear", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists applications checked as '申请' by one checker within a date window, newest first,
        /// with every column in stored form.
        /// </summary>
        public DataSetInfo SelectApplication(DateTime DateStar, DateTime DateEnd, string Checker)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The date range is half-open, [@star, @end). Only applications with at least one
                // '申请' check by @checker are returned.
                cmd.CommandText = @"select cg_application.* from cg_application where cg_application.applicationdate>=@star AND cg_application.applicationdate<@end AND cg_application.appiouid in( select cg_check.iouid from cg_check where cg_check.type='申请' AND cg_check.checker=@checker) ORDER by cg_application.applicationdate DESC ";
                // An application with several matching '申请' checks still appears only once. The
                // check table is used in an IN subquery rather than a join.
                cmd.Parameters.AddWithValue("@star", DateStar);
                cmd.Parameters.AddWithValue("@end", DateEnd);
                cmd.Parameters.AddWithValue("@checker", Checker);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplication", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Search variant of the checker list. It matches a free-text term against title, staff
        /// name or staff id, and returns dates as style-20 text.
        /// </summary>
        public DataSetInfo SelectApplication(string Str, DateTime DateStar, DateTime DateEnd, string Checker)
        {
            
            string Where = string.Empty;
            // Checker "所有" drops the checker condition, so the subquery matches checks of type
            // '申请' by any checker.
            if (string.Equals(Checker, "所有", StringComparison.Ordinal) == false)
            {
                // The fragment sits inside the IN subquery, so it narrows which checks qualify,
                // not which applications are scanned.
                Where = " AND cg_check.checker=@checker ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The search term is matched as a substring of the title or staff name, and as is
                // for equality with staffid.
                cmd.CommandText = @"select cg_application.[id]
                  ,cg_application.[staffid]
                  ,cg_application.[staff]
                  ,cg_application.[department]
                  ,cg_application.[title]
                  ,cg_application.[budget]
                  ,cg_application.[attachment]
                  ,cg_application.[contract]
                  ,cg_application.[bid]
                  ,cg_application.[maintenance]
                  ,cg_application.[pay]
                  ,cg_application.[funds]
                  ,CONVERT(varchar(100),cg_application.[applicationdate],20) AS applicationdate
                  ,cg_application.[state]
                  ,cg_application.[appiouid]
                  ,cg_application.[manager]
                  ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application where cg_application.applicationdate>=@star AND cg_application.applicationdate<@end AND (cg_application.title LIKE @str OR cg_application.staff LIKE @str OR cg_application.staffid=@staffid) " + " AND cg_application.appiouid in( select cg_check.iouid from cg_check where cg_check.type='申请'  " + Where + " ) ORDER by cg_application.applicationdate DESC ";
                cmd.Parameters.AddWithValue("@star", DateStar);
                cmd.Parameters.AddWithValue("@end", DateEnd);
                // Bound even when Where is empty. In that case the statement does not reference
                // @checker, and the value has no effect.
                cmd.Parameters.AddWithValue("@checker", Checker);
                // A null Str becomes '%%', because string concatenation treats null as empty. The
                // LIKE tests then keep every row with a non-NULL title or staff name. Any '%' or
                // '_' inside Str acts as a wildcard, so 'a_c' also matches 'abc'.
                cmd.Parameters.AddWithValue("@str", "%" + Str + "%");
                // The coalescing turns a null Str into an empty string for the exact staffid test.
                // An empty term therefore matches staffid only where it is stored as ''.
                cmd.Parameters.AddWithValue("@staffid", Str ?? "");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplication", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Multi-filter search with title and staff text plus optional exact filters and a year or
        /// month window. Results come newest first, with dates as style-20 text.
        /// </summary>
        public DataSetInfo SelectApplicationM(string Staff, string Title, string Contract, string Bid, string Maintenance, string Pay, string Manager, string Department, string Years, string Months)
        {
            // Optional clauses are appended in a fixed order: pay, manager, contract, bid,
            // maintenance, department, then the date range. Each ends with a space, so the next
            // one can follow directly.
            StringBuilder Where = new StringBuilder();
            // Pay has no explicit "all" check in this overload. Any value other than '付清' or
            // '未付清', including "所有", adds no condition.
            switch (Pay)
            {
                case "付清":
                    Where.Append(" AND pay='是' ");
                    break;
                case "未付清":
                    Where.Append(" AND pay!='是' ");
                    break;
            }
            if (string.Equals(Manager, "所有", StringComparison.Ordinal) == false)
            {
                // This fragment has no leading space. It is safe because every earlier fragment
                // ends with a space, and when it comes first, the Trim and the literal's trailing
                // space provide the separation.
                Where.Append("AND manager=@manager ");
            }
            if (string.Equals(Contract, "所有", StringComparison.Ordinal) == false)
            {
                Where.Append("AND contract=@contract ");
            }
            if (string.Equals(Bid, "所有", StringComparison.Ordinal) == false)
            {
                Where.Append("AND bid=@bid ");
            }
            if (string.Equals(Maintenance, "所有", StringComparison.Ordinal) == false)
            {
                Where.Append("AND maintenance=@maintenance ");
            }
            if (string.Equals(Department, "所有", StringComparison.Ordinal) == false)
            {
                Where.Append("AND department=@department ");
            }
            // These defaults are only placeholders for @star and @end. They are read by the query
            // only when a year filter was appended.
            DateTime dtstart = DateTime.Now;
            DateTime dtend = DateTime.Now;
            // Parsing runs before the try block. A Years or Months value that does not form a
            // valid date, such as Months "13", throws to the caller instead of being logged.
            if (string.Equals(Years, "所有", StringComparison.Ordinal) == false)
            {
                // A year alone covers the whole year: Years "Y" with Months "0" gives [Y-01-01,
                // Y+1-01-01). A month narrows it to one month: Months "3" gives [Y-3-01, Y-4-01).
                // Both values are parsed with the culture from mg.Cu().
                dtstart = Convert.ToDateTime(Years + "-01-01", mg.Cu());
                // AddYears(1) on the first of January gives the next first of January, so the
                // upper bound excludes the following year. The comparison below is strict on that
                // end.
                dtend = dtstart.AddYears(1);
                // Months "0" is the sentinel for "whole year". Any other value must be a month
                // number that, together with Years, parses as a date.
                if (string.Equals(Months, "0", StringComparison.Ordinal) == false)
                {
                    dtstart = Convert.ToDateTime(Years + "-" + Months + "-01", mg.Cu());
                    dtend = dtstart.AddMonths(1);
                }
                // The bounds are appended only here. Without a year filter, @star and @end stay
                // bound to DateTime.Now but are never referenced.
                Where.Append(" AND applicationdate>=@star AND applicationdate<@end ");
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Where is trimmed, so its first " AND" loses the leading space. The concatenation
                // relies on the literal ending with a space after @title. Keep that trailing space
                // if the literal changes.
                cmd.CommandText = @"select [id]
                  ,[staffid]
                  ,[staff]
                  ,[department]
                  ,[title]
                  ,[budget]
                  ,[attachment]
                  ,[contract]
                  ,[bid]
                  ,[maintenance]
                  ,[pay]
                  ,[funds]
                  ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                  ,[state]
                  ,[appiouid]
                  ,[manager]
                  ,CONVERT(varchar(100),[managertime],20) AS managertime
                   from cg_application where (staffid=@staffid OR staff LIKE @staff) AND  title LIKE @title " + Where.ToString().Trim() + " ORDER by applicationdate DESC ";
                // All parameters are always bound, even when their clause was not appended. SQL
                // Server accepts parameters the statement does not use. The null coalescing keeps
                // AddWithValue from receiving a null for those unused values.
                cmd.Parameters.AddWithValue("@star", dtstart);
                cmd.Parameters.AddWithValue("@end", dtend);
                // Staff is bound as-is for the exact staffid test. The same value wrapped in '%'
                // drives the name substring test on the next line.
                cmd.Parameters.AddWithValue("@staffid", Staff);
                // Staff matches either an exact staff id or a substring of the staff name. An
                // empty Staff becomes '%%' and matches every row with a non-null name.
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                // An empty Title gives '%%', so the title condition keeps every row whose title is
                // not NULL. A row with a NULL title is always excluded from this overload.
                cmd.Parameters.AddWithValue("@title", "%" + Title + "%");
                cmd.Parameters.AddWithValue("@manager", Manager ?? string.Empty);
                cmd.Parameters.AddWithValue("@contract", Contract ?? string.Empty);
                cmd.Parameters.AddWithValue("@bid", Bid ?? string.Empty);
                cmd.Parameters.AddWithValue("@maintenance", Maintenance ?? string.Empty);
                cmd.Parameters.AddWithValue("@department", Department ?? string.Empty);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationM", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Summary search with the same optional filters as the ten-argument overload, minus the
        /// title term. Its argument order differs: Years and Months come before Manager and
        /// Department.
        /// </summary>
        public DataSetInfo SelectApplicationM(string Staff, string Contract, string Bid, string Maintenance, string Pay, string Years, string Months, string Manager, string Department)
        {
            string Wdate = string.Empty;
            DateTime dtstart = DateTime.Now;
            DateTime dtend = DateTime.Now;
            // Same year and month window as the ten-argument overload, and likewise parsed outside
            // any try. An unparsable Years or Months throws to the caller.
            if (string.Equals(Years, "所有", StringComparison.Ordinal) == false)
            {
                dtstart = Convert.ToDateTime(Years + "-01-01", mg.Cu());
                dtend = dtstart.AddYears(1);
                if (string.Equals(Months, "0", StringComparison.Ordinal) == false)
                {
                    dtstart = Convert.ToDateTime(Years + "-" + Months + "-01", mg.Cu());
                    dtend = dtstart.AddMonths(1);
                }
                // Wdate is placed before Wpay in the final text, right after the staff condition,
                // so the date range is tested first among the optional parts.
                Wdate = " AND applicationdate>=@star AND applicationdate<@end ";
            }
            // Wpay gathers the pay, manager, contract, bid, maintenance and department fragments
            // in that order. It is trimmed as a whole when inserted.
            StringBuilder Wpay = new StringBuilder();
            // This overload uses the literal "all" as the no-filter value for pay, contract, bid
            // and maintenance, but "所有" for manager, department and year. Callers must pass the
            // matching literal for each field, or the filter is applied with that literal as its
            // value.
            if (string.Equals(Pay, "all", StringComparison.Ordinal) == false)
            {
                // Pay values other than '付清' and '未付清' add no pay condition.
                switch (Pay)
                {
                    case "付清":
                        Wpay.Append(" AND pay='是' ");
                        break;
                    case "未付清":
                        Wpay.Append(" AND pay!='是' ");
                        break;
                }
            }
            if (string.Equals(Manager, "所有", StringComparison.Ordinal) == false)
            {
                Wpay.Append("AND manager=@manager ");
            }
            // Here 'all', not '所有', skips the contract filter. Passing '所有' would add
            // contract='所有' and match only rows stored with that exact text.
            if (string.Equals(Contract, "all", StringComparison.Ordinal) == false)
            {
                Wpay.Append("AND contract=@contract ");
            }
            if (string.Equals(Bid, "all", StringComparison.Ordinal) == false)
            {
                Wpay.Append("AND bid=@bid ");
            }
            if (string.Equals(Maintenance, "all", StringComparison.Ordinal) == false)
            {
                Wpay.Append("AND maintenance=@maintenance ");
            }
            if (string.Equals(Department, "所有", StringComparison.Ordinal) == false)
            {
                Wpay.Append("AND department=@department ");
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Wdate keeps its surrounding spaces, and Wpay is trimmed. When Wdate is empty,
                // the space after the closing parenthesis of the literal separates it from Wpay.
                cmd.CommandText = @"select 
                     [appiouid]
                    ,[title]
                    ,[budget]
                    ,[staffid]
                    ,[staff]
                    ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                    ,[contract]
                    ,[bid]
                    ,[maintenance]
                    ,[pay]
                    ,[state]
                   from cg_application where (staffid=@staffid OR staff LIKE @staff) " + Wdate + Wpay.ToString().Trim() + " ORDER by applicationdate DESC ";
                cmd.Parameters.AddWithValue("@staffid", Staff);
                cmd.Parameters.AddWithValue("@staff", "%" + Staff + "%");
                // When Years is '所有' these carry DateTime.Now. The statement then has no @star or
                // @end, so their values do not matter.
                cmd.Parameters.AddWithValue("@star", dtstart);
                cmd.Parameters.AddWithValue("@end", dtend);
                cmd.Parameters.AddWithValue("@manager", Manager ?? string.Empty);
                cmd.Parameters.AddWithValue("@contract", Contract ?? string.Empty);
                cmd.Parameters.AddWithValue("@bid", Bid ?? string.Empty);
                cmd.Parameters.AddWithValue("@maintenance", Maintenance ?? string.Empty);
                cmd.Parameters.AddWithValue("@department", Department ?? string.Empty);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationM", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        public DataSetInfo SelectApplicationM(string Title)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = @"select 
                     [appiouid]
                    ,[title]
                    ,[budget]
                    ,[staffid]
                    ,[staff]
                    ,CONVERT(varchar(100),[applicationdate],20) AS applicationdate
                    ,[contract]
                    ,[bid]
                    ,[maintenance]
                    ,[pay]
                    ,[state]
                   from cg_application where appiouid=@appiouid OR  title LIKE @title  ORDER by applicationdate DESC ";
                // The same argument feeds both tests. A term that is a full id also matches any
                // title containing that id text.
                cmd.Parameters.AddWithValue("@appiouid", Title);
                cmd.Parameters.AddWithValue("@title", "%" + Title + "%");
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationM", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Outstanding-payment report filtered by supplier. It returns one row per combination of
        /// the application and its joined or applied detail rows, oldest application first.
        /// </summary>
        public DataTable Select(string Department, string ConName, string Company, string Funds, DateTime Dtime, string Type)
        {
            // Each optional filter takes '所有' as its no-filter value. The fragments are appended
            // in the order department, funds, type after the fixed conditions.
            string Wtype = string.Empty;
            if (string.Equals(Type, "所有", StringComparison.Ordinal) == false)
            {
                Wtype = " AND cg_application.type=@type ";
            }
            string DepartType = string.Empty;
            if (string.Equals(Department, "所有", StringComparison.Ordinal) == false)
            {
                DepartType = " AND cg_application.department=@department ";
            }
            string FundsType = string.Empty;
            if (string.Equals(Funds, "所有", StringComparison.Ordinal) == false)
            {
                FundsType = " AND cg_application.funds=@funds ";
            }
            // On failure this column-less table is returned without an error marker, which callers
            // can detect by its missing columns.
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The left join on cg_contract, together with the company LIKE test, drops
                // applications that have no contract row or a NULL company, even when Company is
                // empty. Apply blocks that return several rows multiply the output. One
                // application with two contract rows yields 2 joined rows × 2 applied rows = 4,
                // and two pending cg_pay rows double that again through appprice.
                SqlCommand cmd = conn.CreateCommand();
                // Outstanding-payment report. plansum only adds plan rows dated before @paydate,
                // while payed only adds cg_pay rows in state '完成'. nopay is plansum minus payed.
                // Example: plans of 400 and 600 before @paydate and one finished payment of 250
                // give plansum 1000, payed 250 and nopay 750. Only rows with nopay above 0 are
                // returned.
                cmd.CommandText = @"select 
--采购申请表项目
                    cg_application.* ,

--合同表中供应商与合同价格
                    contract.company,
                    contract.price AS contractprice,
                    contract.checkstate,
                    contract.audit ,

--验收表中结算金额与验收日期
                    pmcheck.finalprice,
                    pmcheck.checkdate,

--审计金额
                    audit.auditprice,

--付款计划总额、已支付总额、未支付金额
                    ISNULL(planOut.sumprice, 0) AS plansum,
                    ISNULL(payOut.summoney, 0) AS payed,
                    ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) AS nopay,

-- 最近一笔计划付款时间
                    latestplan.planDate,

--已申请金额
                    apping.planmoney AS appprice                   

                    from cg_application 
                    left join cg_contract ON cg_application.appiouid=cg_contract.conid 
--合同信息
                    OUTER APPLY (
                        SELECT price,company,checkstate,audit 
                        FROM cg_contract 
                        WHERE cg_contract.conid = cg_application.appiouid
                    ) AS contract
--验收信息
                    OUTER APPLY (
                        SELECT finalprice,CONVERT(VARCHAR(100),checkdate, 23) AS checkdate
                        FROM cg_pmcheck 
                        WHERE cg_pmcheck.appiouid = cg_application.appiouid
                    ) AS pmcheck

--审计信息
                    OUTER APPLY (
                        SELECT auditprice
                        FROM cg_audit 
                        WHERE cg_audit.appiouid = cg_application.appiouid
                    ) AS audit

--付款计划
                    OUTER APPLY (
                        SELECT SUM(cg_payplan.price) AS sumprice
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid  AND cg_payplan.paydate<@paydate 
                    ) AS planOut

--付款
                    OUTER APPLY (
                        SELECT SUM(cg_pay.money)  AS summoney
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid AND state='完成'
                    ) AS payOut

--付款计划
                    OUTER APPLY (
                        SELECT TOP 1 CONVERT(VARCHAR(100), paydate, 23) AS planDate
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid 
                        AND cg_payplan.paydate < @paydate
                        ORDER BY payorder DESC
                    ) AS latestplan

--申请中
                    OUTER APPLY (
                        SELECT planmoney 
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid 
                        AND state != '完成'
                    ) AS apping

                    where 
                    cg_application.pay!='是' 
                    AND cg_application.title LIKE @conname  
                    AND cg_contract.company LIKE @company
                    AND ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) >0 " + DepartType + FundsType + Wtype + " ORDER by cg_application.applicationdate ";
                // @department, @funds and @type are bound even when their fragments are left out.
                // @paydate, @conname and @company are referenced on every call.
                cmd.Parameters.AddWithValue("@department", Department);
                cmd.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                // Dtime cuts off the plan rows in both plansum and planDate. Finished payments are
                // summed regardless of their date. planDate is taken from the highest payorder
                // before the cut-off, which need not be the latest date.
                cmd.Parameters.AddWithValue("@paydate", Dtime);
                cmd.Parameters.AddWithValue("@funds", Funds);
                // An empty Company gives '%%', which still requires a non-NULL company.
                // Applications without a contract therefore never appear in this overload.
                cmd.Parameters.AddWithValue("@company", "%" + Company + "%");
                cmd.Parameters.AddWithValue("@type", Type);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationPay", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Outstanding-payment report without a supplier filter, ordered by applicationdate
        /// ascending. An application whose plans all fall on or after Dtime has plansum 0 and is
        /// left out.
        /// </summary>
        public DataTable Select(string Department, string ConName, string Funds, DateTime Dtime, string Type)
        {
            string Wtype = string.Empty;
            if (string.Equals(Type, "所有", StringComparison.Ordinal) == false)
            {
                Wtype = " AND cg_application.type=@type ";
            }
            string DepartType = string.Empty;
            if (string.Equals(Department, "所有", StringComparison.Ordinal) == false)
            {
                DepartType = " AND cg_application.department=@department ";
            }
            string FundsType = string.Empty;
            if (string.Equals(Funds, "所有", StringComparison.Ordinal) == false)
            {
                FundsType = " AND cg_application.funds=@funds ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Multi-row apply blocks (contract, pmcheck, audit, apping) still multiply rows.
                // For example, two acceptance records give two rows for one application, each with
                // its own finalprice and checkdate.
                SqlCommand cmd = conn.CreateCommand();
                // Same report without the supplier filter. There is no join on cg_contract here,
                // only the OUTER APPLY, so applications without a contract stay in the result with
                // NULL contract columns.
                cmd.CommandText = @"select 
--采购申请表项目
                    cg_application.* ,

--合同表中供应商与合同价格
                    contract.company,
                    contract.price AS contractprice,
                    contract.checkstate,
                    contract.audit ,

--验收表中结算金额与验收日期
                    pmcheck.finalprice,
                    pmcheck.checkdate,

--审计金额
                    audit.auditprice,

--付款计划总额、已支付总额、未支付金额
                    ISNULL(planOut.sumprice, 0) AS plansum,
                    ISNULL(payOut.summoney, 0) AS payed,
                    ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) AS nopay ,

-- 最近一笔计划付款时间
                    latestplan.planDate,

--已申请金额
                    apping.planmoney AS appprice                   

                    from cg_application 
--合同信息
                    OUTER APPLY (
                        SELECT cg_contract.price,cg_contract.company,cg_contract.checkstate,cg_contract.audit 
                        FROM cg_contract 
                        WHERE cg_contract.conid = cg_application.appiouid
                    ) AS contract
--验收信息
                    OUTER APPLY (
                        SELECT cg_pmcheck.finalprice,CONVERT(VARCHAR(100),cg_pmcheck.checkdate, 23) AS checkdate
                        FROM cg_pmcheck 
                        WHERE cg_pmcheck.appiouid = cg_application.appiouid
                    ) AS pmcheck

--审计信息
                    OUTER APPLY (
                        SELECT cg_audit.auditprice
                        FROM cg_audit 
                        WHERE cg_audit.appiouid = cg_application.appiouid
                    ) AS audit

--付款计划
                    OUTER APPLY (
                        SELECT SUM(cg_payplan.price) AS sumprice
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid  AND cg_payplan.paydate<@paydate 
                    ) AS planOut

--付款
                    OUTER APPLY (
                        SELECT SUM(cg_pay.money)  AS summoney
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid AND cg_pay.state='完成'
                    ) AS payOut

--付款计划
                    OUTER APPLY (
                        SELECT TOP 1 CONVERT(VARCHAR(100), cg_payplan.paydate, 23) AS planDate
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid 
                        AND cg_payplan.paydate < @paydate
                        ORDER BY cg_payplan.payorder DESC
                    ) AS latestplan

--申请中
                    OUTER APPLY (
                        SELECT cg_pay.planmoney 
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid 
                        AND cg_pay.state != '完成'
                    ) AS apping

                    where 
                    cg_application.pay!='是' 
                    AND cg_application.title LIKE @conname  
                    AND ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) >0 " + DepartType + FundsType + Wtype + " ORDER by cg_application.applicationdate ";
                // As in the supplier overload, the optional filter parameters are bound on every
                // call and referenced only when their fragment was appended.
                cmd.Parameters.AddWithValue("@department", Department);
                cmd.Parameters.AddWithValue("@conname", "%" + ConName + "%");
                // The same strict cut-off applies: plan rows dated exactly at Dtime are neither
                // summed into plansum nor considered for planDate.
                cmd.Parameters.AddWithValue("@paydate", Dtime);
                cmd.Parameters.AddWithValue("@funds", Funds);
                cmd.Parameters.AddWithValue("@type", Type);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectApplicationPay", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Payment-plan candidates for one manager, filtered by supplier, title or id, and funds.
        /// They carry the same plan, paid and remaining figures as the Select reports, but without
        /// appprice.
        /// </summary>
        public DataTable SelectPayPlan(string Manager, string Funds, string Title, string Company, DateTime DTime)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // '所有' skips the funds filter. Any other value, including an empty string, must
                // match cg_application.funds exactly.
                string Wfunds = string.Empty;
                if (string.Equals(Funds, "所有", StringComparison.Ordinal) == false)
                {
                    Wfunds = " AND cg_application.funds=@funds ";
                }
                // Here too the left join plus the company LIKE keeps only applications that have a
                // contract with a non-NULL company. Multiple contract rows multiply the output as
                // in Select.
                SqlCommand cmd = conn.CreateCommand();
                // Lists applications of one manager that still owe money before @paydate and can
                // receive a new payment plan. Any application with a cg_pay row in state '计划' is
                // excluded, so one that already has a planned payment is not offered again.
                cmd.CommandText = @"select 
--采购申请表项目
                    cg_application.* ,

--合同表中供应商与合同价格
                    contract.company,
                    contract.price AS contractprice,
                    contract.checkstate,
                    contract.audit ,

--验收表中结算金额与验收日期
                    pmcheck.finalprice,
                    pmcheck.checkdate,

--审计金额
                    audit.auditprice,

--付款计划总额、已支付总额、未支付金额
                    ISNULL(planOut.sumprice, 0) AS plansum,
                    ISNULL(payOut.summoney, 0) AS payed,
                    ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) AS nopay,

-- 最近一笔计划付款时间
                    latestplan.planDate

                    from cg_application 
                    left join cg_contract ON cg_application.appiouid=cg_contract.conid 
--合同信息
                    OUTER APPLY (
                        SELECT price,company,checkstate,audit 
                        FROM cg_contract 
                        WHERE cg_contract.conid = cg_application.appiouid
                    ) AS contract
--验收信息
                    OUTER APPLY (
                        SELECT finalprice,CONVERT(VARCHAR(100),checkdate, 23) AS checkdate
                        FROM cg_pmcheck 
                        WHERE cg_pmcheck.appiouid = cg_application.appiouid
                    ) AS pmcheck

--审计信息
                    OUTER APPLY (
                        SELECT auditprice
                        FROM cg_audit 
                        WHERE cg_audit.appiouid = cg_application.appiouid
                    ) AS audit

--付款计划
                    OUTER APPLY (
                        SELECT SUM(cg_payplan.price) AS sumprice
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid  AND cg_payplan.paydate<@paydate 
                    ) AS planOut

--付款
                    OUTER APPLY (
                        SELECT SUM(cg_pay.money)  AS summoney
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid AND state='完成'
                    ) AS payOut

--付款计划
                    OUTER APPLY (
                        SELECT TOP 1 CONVERT(VARCHAR(100), paydate, 23) AS planDate
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid 
                        AND cg_payplan.paydate < @paydate
                        ORDER BY payorder DESC
                    ) AS latestplan

                    where 
                    cg_application.appiouid NOT IN(select cg_pay.[conid] from [cg_pay] where cg_pay.state = '计划')
                    AND cg_application.pay !='是'
                    AND cg_application.manager = @manager
                    AND (cg_application.appiouid=@appiouid OR cg_application.title LIKE @title)
                    AND ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) >0 
                    AND cg_contract.company LIKE @company " + Wfunds + " ORDER by cg_application.applicationdate ";
                // Only the manager test is fixed. Title, Company and Funds narrow the set further,
                // and DTime sets the plan cut-off.
                cmd.Parameters.AddWithValue("@manager", Manager);
                cmd.Parameters.AddWithValue("@funds", Funds);
                // Title is bound twice: as-is for the exact id test and wrapped in '%' for the
                // title test. 'abc' therefore matches appiouid 'abc' or any title containing
                // 'abc'.
                cmd.Parameters.AddWithValue("@appiouid", Title);
                cmd.Parameters.AddWithValue("@title", "%" + Title + "%");
                cmd.Parameters.AddWithValue("@company", "%" + Company + "%");
                cmd.Parameters.AddWithValue("@paydate", DTime);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectPayPlan", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// Same candidate list as the five-argument overload without the supplier filter. It keeps
        /// applications that have no contract, with NULL contract columns.
        /// </summary>
        public DataTable SelectPayPlan(string Manager, string Funds, string Title, DateTime DTime)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                string Wfunds = string.Empty;
                if (string.Equals(Funds, "所有", StringComparison.Ordinal) == false)
                {
                    Wfunds = " AND cg_application.funds=@funds ";
                }
                // Besides the exclusions it shares with the five-argument overload, this version
                // drops only rows whose remaining amount before DTime is 0 or less.
                SqlCommand cmd = conn.CreateCommand();
                // Variant without the supplier filter. Applications lacking a contract are kept,
                // because contract data comes only from OUTER APPLY.
                cmd.CommandText = @"select 
--采购申请表项目
                    cg_application.* ,

--合同表中供应商与合同价格
                    contract.company,
                    contract.price AS contractprice,
                    contract.checkstate,
                    contract.audit ,

--验收表中结算金额与验收日期
                    pmcheck.finalprice,
                    pmcheck.checkdate,

--审计金额
                    audit.auditprice,

--付款计划总额、已支付总额、未支付金额
                    ISNULL(planOut.sumprice, 0) AS plansum,
                    ISNULL(payOut.summoney, 0) AS payed,
                    ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) AS nopay ,

-- 最近一笔计划付款时间
                    latestplan.planDate

                    from cg_application 
--合同信息
                    OUTER APPLY (
                        SELECT cg_contract.price,cg_contract.company,cg_contract.checkstate,cg_contract.audit 
                        FROM cg_contract 
                        WHERE cg_contract.conid = cg_application.appiouid
                    ) AS contract
--验收信息
                    OUTER APPLY (
                        SELECT cg_pmcheck.finalprice,CONVERT(VARCHAR(100),cg_pmcheck.checkdate, 23) AS checkdate
                        FROM cg_pmcheck 
                        WHERE cg_pmcheck.appiouid = cg_application.appiouid
                    ) AS pmcheck

--审计信息
                    OUTER APPLY (
                        SELECT cg_audit.auditprice
                        FROM cg_audit 
                        WHERE cg_audit.appiouid = cg_application.appiouid
                    ) AS audit

--付款计划
                    OUTER APPLY (
                        SELECT SUM(cg_payplan.price) AS sumprice
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid  AND cg_payplan.paydate<@paydate 
                    ) AS planOut

--付款
                    OUTER APPLY (
                        SELECT SUM(cg_pay.money)  AS summoney
                        FROM cg_pay 
                        WHERE cg_pay.conid = cg_application.appiouid AND state='完成'
                    ) AS payOut

--付款计划
                    OUTER APPLY (
                        SELECT TOP 1 CONVERT(VARCHAR(100), cg_payplan.paydate, 23) AS planDate
                        FROM cg_payplan 
                        WHERE cg_payplan.iouid = cg_application.appiouid 
                        AND cg_payplan.paydate < @paydate
                        ORDER BY cg_payplan.payorder DESC
                    ) AS latestplan

                    where 
                    cg_application.appiouid NOT IN(select cg_pay.[conid] from [cg_pay] where cg_pay.state = '计划')
                    AND cg_application.pay !='是'
                    AND cg_application.manager = @manager
                    AND (cg_application.appiouid=@appiouid OR cg_application.title LIKE @title)           
                    AND ISNULL(planOut.sumprice, 0)-ISNULL(payOut.summoney, 0) >0 " + Wfunds + " ORDER by cg_application.applicationdate ";
                cmd.Parameters.AddWithValue("@manager", Manager);
                cmd.Parameters.AddWithValue("@funds", Funds);
                // An empty Title turns the title test into '%%', so every non-NULL title of this
                // manager qualifies.
                cmd.Parameters.AddWithValue("@appiouid", Title);
                cmd.Parameters.AddWithValue("@title", "%" + Title + "%");
                cmd.Parameters.AddWithValue("@paydate", DTime);
                SqlDataAdapter adapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                adapter.SelectCommand = cmd;
                try
                {
                    adapter.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs SelectPayPlan", ex.Message);
                }
            }
            return dt;
        }
        #endregion

        #region 修改状态
        /// <summary>
        /// Renames one application. The argument order is Title then Iouid, the reverse of the
        /// other update methods here, which take the id first.
        /// </summary>
        public TransitInfo UpdateApplication(string Title, string Iouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET title=@title where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@title", Title);
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when no application has this id. That is not reported as an
                    // error.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs UpdateApplication", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Replaces only the attachment text. State and budget stay as they are, unlike the
        /// four-argument UpdateApplication, which writes all three together.
        /// </summary>
        public TransitInfo UpdateAtt(string Iouid, string Attachment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET attachment=@attachment where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@attachment", Attachment);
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
                    exlog.InsException("CgApplicationDAO.cs UpdateAtt", ex.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Writes the pay flag alone. Setting '是' removes the application from Rows(Manager,
        /// DTime), the Select reports and SelectPayPlan, since all of them require pay !='是'.
        /// </summary>
        public TransitInfo UpPay(string Iouid, string Pay)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Pay holds the paid-in-full flag. The report queries treat '是' as settled and any
                // other value as still owing.
                cmd.CommandText = @"UPDATE cg_application SET pay=@pay where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                // Binding @appiouid before @pay has no effect on the statement, because parameters
                // are matched by name.
                cmd.Parameters.AddWithValue("@pay", Pay);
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
                    exlog.InsException("CgApplicationDAO.cs UpdateApplicationIouid", ex.Message);
                    trinfo.StrException = "更新支付状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Replaces the payplan text of one application. SuccessRows is 0 if the id is unknown, and
        /// that is not treated as an error.
        /// </summary>
        public TransitInfo UpPayPlan(string Iouid, string PayPlan)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // payplan is stored as text. New rows start at '否'.
                cmd.CommandText = @"UPDATE cg_application SET payplan=@payplan where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@payplan", PayPlan);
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
                    exlog.InsException("CgApplicationDAO.cs UpPayPlan", ex.Message);
                    trinfo.StrException = "更新付款计划比例异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Moves one application to a new state without touching other columns. The nine-argument
        /// overload of the same name also writes the assignment fields and stamps managertime.
        /// </summary>
        public TransitInfo UpdateApplicationIouid(string Iouid, string State)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The new state is written without checking the current one. Any transition the
                // caller asks for is stored as given.
                cmd.CommandText = @"UPDATE cg_application SET state=@state where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@state", State);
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
                    exlog.InsException("CgApplicationDAO.cs UpdateApplicationIouid", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Moves an application and its still-open related rows to another manager. Whether it
        /// succeeded is visible only through StrException.
        /// </summary>
        public TransitInfo UpdateManager(string Iouid, string ManagerId, string ManagerName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET manager=@manager where appiouid=@appiouid";
                // The application row receives only the manager id. The bid, contract, project and
                // maintenance rows also receive ManagerName.
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@manager", ManagerId);
                // All five commands come from the same connection so that they can share the
                // single transaction begun below.
                SqlCommand cmdbid = conn.CreateCommand();
                cmdbid.CommandType = CommandType.Text;
                // Bid rows already in state '签订合同' keep their previous manager. So do contract
                // rows and project rows in '验收合格' and maintenance rows in '完成'. Only work that is
                // still open moves to the new manager.
                cmdbid.CommandText = @"UPDATE cg_bidlist SET manager=@manager,managername=@managername where bidid=@bidid AND state!='签订合同'";
                cmdbid.Parameters.AddWithValue("@bidid", Iouid);
                cmdbid.Parameters.AddWithValue("@manager", ManagerId);
                cmdbid.Parameters.AddWithValue("@managername", ManagerName);
                SqlCommand cmdcon = conn.CreateCommand();
                cmdcon.CommandType = CommandType.Text;
                // The excluded state is passed as a parameter here and in cmdmai, while cmdbid and
                // cmdpm hold it as a literal. Both forms compare the same way.
                cmdcon.CommandText = @"UPDATE cg_contract SET managerid=@managerid,managername=@managername where conid=@conid AND state!=@state";
                cmdcon.Parameters.AddWithValue("@conid", Iouid);
                cmdcon.Parameters.AddWithValue("@managerid", ManagerId);
                cmdcon.Parameters.AddWithValue("@managername", ManagerName);
                cmdcon.Parameters.AddWithValue("@state", "验收合格");
                SqlCommand cmdpm = conn.CreateCommand();
                cmdpm.CommandType = CommandType.Text;
                cmdpm.CommandText = @"UPDATE cg_pmlist SET managerid=@managerid,managername=@managername where conid=@conid AND state!='验收合格'";
                cmdpm.Parameters.AddWithValue("@conid", Iouid);
                cmdpm.Parameters.AddWithValue("@managerid", ManagerId);
                cmdpm.Parameters.AddWithValue("@managername", ManagerName);
                SqlCommand cmdmai = conn.CreateCommand();
                cmdmai.CommandType = CommandType.Text;
                cmdmai.CommandText = @"UPDATE cg_maintenance SET managerid=@managerid,managername=@managername where appiouid=@appiouid AND state!=@state";
                cmdmai.Parameters.AddWithValue("@appiouid", Iouid);
                cmdmai.Parameters.AddWithValue("@managerid", ManagerId);
                cmdmai.Parameters.AddWithValue("@managername", ManagerName);
                cmdmai.Parameters.AddWithValue("@state", "完成");
                // Open and BeginTransaction sit outside the try block. A connection failure here
                // is not logged by this method and reaches the caller as an exception.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // The five updates run in one transaction, so the manager is moved on the
                // application and its bid, contract, project and maintenance rows together, or on
                // none of them. On any failure everything is rolled back and only StrException is
                // set.
                SqlTransaction trans = conn.BeginTransaction();
                try
                {
                    // Each command must be enlisted before it runs. SqlClient rejects a command on
                    // a connection with a pending local transaction when its Transaction property
                    // is not set.
                    cmd.Transaction = trans;
                    cmdbid.Transaction = trans;
                    cmdcon.Transaction = trans;
                    cmdpm.Transaction = trans;
                    cmdmai.Transaction = trans;
                    // The updates run in this order. A command that affects zero rows is not an
                    // error, so an application with no bid, contract, project or maintenance rows
                    // still commits.
                    cmd.ExecuteNonQuery();
                    cmdbid.ExecuteNonQuery();
                    cmdcon.ExecuteNonQuery();
                    cmdpm.ExecuteNonQuery();
                    cmdmai.ExecuteNonQuery();
                    // SuccessRows is never assigned in this method. Callers can only detect
                    // failure through StrException.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes any of the five updates that had already run before the
                    // failing one, leaving every table with its previous manager.
                    trans.Rollback();
                    exlog.InsException("CgApplicationDAO.cs UpdateManager", ex.Message);
                    trinfo.StrException = "转移管理人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        /// <summary>
        /// Records the assignment decision for an application. State, type, the contract, bid,
        /// maintenance and pay flags, manager and funds are all replaced in one statement.
        /// </summary>
        public TransitInfo UpdateApplicationIouid(string Iouid, string State, string Type, string Contract, string Bid, string Maintenance, string Pay, string Manager, string Funds)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The whole assignment result is written in one statement. Passing an empty or
                // null value overwrites the stored one, and a null here makes the command fail and
                // be logged.
                cmd.CommandText = @"UPDATE cg_application SET state=@state,type=@type,contract=@contract,bid=@bid,maintenance=@maintenance,pay=@pay,manager=@manager,managertime=@managertime,funds=@funds where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@type", Type);
                cmd.Parameters.AddWithValue("@contract", Contract);
                cmd.Parameters.AddWithValue("@bid", Bid);
                cmd.Parameters.AddWithValue("@maintenance", Maintenance);
                cmd.Parameters.AddWithValue("@pay", Pay);
                cmd.Parameters.AddWithValue("@manager", Manager);
                // managertime is stamped with the web server's local clock at the moment of the
                // update, not with a caller-supplied value.
                cmd.Parameters.AddWithValue("@managertime", DateTime.Now);
                cmd.Parameters.AddWithValue("@funds", Funds);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is the number of rows carrying this appiouid, normally 1. It is
                    // 0 when the id is unknown.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs UpdateApplicationIouid", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Sets a new state and budget together. Passing a Count of 0 writes 0, the same budget
        /// InsApplication starts with.
        /// </summary>
        public TransitInfo UpdateApplication(string AppIouid, string State, decimal Count)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Count is written to budget, so this both moves the state and replaces the
                // budget.
                cmd.CommandText = @"UPDATE cg_application SET state=@state,budget=@budget where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", AppIouid);
                cmd.Parameters.AddWithValue("@state", State);
                // Count is passed as a decimal parameter, so the budget takes the value the caller
                // computed without any rounding in this method.
                cmd.Parameters.AddWithValue("@budget", Count);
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
                    exlog.InsException("CgApplicationDAO.cs updateapplication", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Sets state and pay in a single UPDATE, so no reader ever sees one of them changed
        /// without the other.
        /// </summary>
        public TransitInfo UpdateStatePay(string AppIouid, string State, string Pay)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state,pay=@pay where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", AppIouid);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@pay", Pay);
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
                    exlog.InsException("CgApplicationDAO.cs UpdateStatePay", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Writes state, budget and attachment in one statement. Callers must pass the current
        /// attachment to keep it, because an empty string replaces the stored value.
        /// </summary>
        public TransitInfo UpdateApplication(string AppIouid, string State, decimal Count, string Attachment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state,budget=@budget,attachment=@attachment where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", AppIouid);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@budget", Count);
                // The attachment is bound as-is with no coalescing, so the value the caller
                // supplies becomes the stored text.
                cmd.Parameters.AddWithValue("@attachment", Attachment);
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
                    exlog.InsException("CgApplicationDAO.cs UpdateApplication", ex.Message);
                    trinfo.StrException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Removes one application row by id. SuccessRows reports how many rows were deleted.
        /// </summary>
        public TransitInfo DelApplication(string Appiouid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only the cg_application row is deleted. Check, contract, plan and payment rows
                // keyed by the same id are left as they are.
                cmd.CommandText = @"DELETE cg_application where appiouid=@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Appiouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when the id is unknown and greater than 1 if the id is
                    // repeated in the table. Neither case sets StrException.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs DelApplication", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        #region 添加记录
        /// <summary>
        /// New applications start as drafts: state '编辑', budget 0, pay '否' and payplan '否'.
        /// Contract, bid, maintenance, manager and funds stay unset until UpdateApplicationIouid
        /// fills them.
        /// </summary>
        public TransitInfo InsApplication(string StaffId, string Staff, string Department, string Title, string Iouid, DateTime AppDate)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"INSERT INTO cg_application 
                   ([staffid]
                   ,[staff]
                   ,[department]
                   ,[title]
                   ,[budget]
                   ,[pay]
                   ,[applicationdate]
                   ,[state]
                   ,[appiouid]
                   ,[payplan]) VALUES
                   (@staffid
                   ,@staff
                   ,@department
                   ,@title
                   ,@budget
                   ,@pay
                   ,@applicationdate
                   ,@state
                   ,@appiouid
                   ,@payplan)";
                cmd.Parameters.AddWithValue("@staffid", StaffId);
                cmd.Parameters.AddWithValue("@staff", Staff);
                cmd.Parameters.AddWithValue("@department", Department);
                cmd.Parameters.AddWithValue("@title", Title);
                // The literal 0 is bound as an int parameter, and SQL Server converts it to the
                // budget column's type on insert.
                cmd.Parameters.AddWithValue("@budget", 0);
                cmd.Parameters.AddWithValue("@pay", "否");
                // AppDate comes from the caller. Unlike managertime in UpdateApplicationIouid,
                // applicationdate is not stamped from the server clock in this class.
                cmd.Parameters.AddWithValue("@applicationdate", AppDate);
                cmd.Parameters.AddWithValue("@state", "编辑");
                cmd.Parameters.AddWithValue("@appiouid", Iouid);
                // Both pay and payplan start as '否'. That keeps a new application in the pay !='是'
                // set used by the unpaid counts and reports.
                cmd.Parameters.AddWithValue("@payplan", "否");
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 1 on insert. Whether a duplicate appiouid is rejected depends
                    // on the table's constraints. If it is, the error is logged and StrException
                    // is set.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgApplicationDAO.cs InsApplication", ex.Message);
                    trinfo.StrException = "添加采购申请异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
