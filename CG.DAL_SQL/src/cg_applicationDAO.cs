/*
 * Reads and writes rows of the cg_application table in SQL Server, with each row identified by its
 * appiouid value; some queries also check the cg_permissioncategories, cg_check and cg_contract
 * tables. Every method builds its connection string the same way: it reads the "lsstring" entry
 * from the application config, passes it through configstringDAO.Decryplssting, and then runs one
 * parameterized command on a new connection inside a using block. List queries return a
 * datasetinfo holding a filled DataSet, lookups return a string or an int, and writes return a
 * transitinfo holding the affected row count. Exceptions inside the try blocks are not rethrown.
 * Each one is logged through exlog.insexception and then shows up as a fixed strException message,
 * an empty string or zero. The dsinfo and trinfo fields are replaced at the start of each call, so
 * an instance keeps no state from one call to the next.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Text;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    public class cg_applicationDAO
    {
        private mg mg = new mg();
        /// <summary>
        /// Shared result holder for every method that returns a DataSet. Each of those methods
        /// first assigns a new datasetinfo here, so a DataSet or strException left from an earlier
        /// call never appears in a later result. The method then returns this same object.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result holder for the insert, update and delete methods, renewed at the start of each of
        /// them. rowsnum receives the ExecuteNonQuery count on success. On failure strException
        /// receives a fixed message and rowsnum keeps whatever a new transitinfo starts with.
        /// </summary>
        private transitinfo trinfo = new transitinfo();

        /// <summary>
        /// Every catch block in the class passes a "file method" tag and the exception message here
        /// and rethrows nothing. This log is the only place the underlying error text goes, because
        /// callers only see the fixed strException text or a default return value.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Every method passes the "lsstring" connection string through this object's Decryplssting
        /// before opening a connection. No method hands the raw config value to SqlConnection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Returns the cg_application rows whose appiouid equals strAppiouid, in the first table of
        /// the DataSet. No match gives an empty table, not an error. The two date columns arrive as
        /// text, because the SQL converts them.
        /// </summary>
        public datasetinfo selectapplication_appiouid(string strAppiouid)//根据appiouid 查询采购申请
        {
            this.dsinfo = new datasetinfo();

            // This line runs before the try block. A missing "lsstring" entry, which makes the
            // indexer return null, or an exception from Decryplssting therefore reaches the caller
            // as an exception rather than being logged.
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // CONVERT with style 20 turns applicationdate and managertime into yyyy-mm-dd
                // hh:mi:ss text, so the DataSet columns are strings, not DateTime. A NULL date
                // stays NULL. The other columns come back with their stored types.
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
                // AddWithValue infers the SQL type from the .NET string, so the value is sent as
                // an nvarchar parameter rather than spliced into the SQL text.
                cmd.Parameters.AddWithValue("@appiouid", strAppiouid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // No explicit Open is needed on this path: SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again when it finishes. The using block still
                // disposes the connection.
                da.SelectCommand = cmd;
                try
                {

                    // Fill adds one DataTable holding the result set to ds. A SQL error or
                    // connection failure throws here and moves to the catch path.
                    da.Fill(ds);
                    // The DataSet is attached only after Fill succeeds. On the catch path the
                    // returned datasetinfo keeps the ds value a new datasetinfo starts with, and
                    // strException holds the fixed message.
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_appiouid", ex.Message); dsinfo.strException = "查询记录异常。"; return this.dsinfo; }
            }
            return this.dsinfo;
        }

        /// <summary>
        /// Lists applications in the given state whose manager column equals staffid. That staff
        /// member must also hold a permission row with the fixed role literal that covers the
        /// application's department, either by naming the department or through the '所有' value. The
        /// results are further narrowed by exact bid and contract values.
        /// SelectApplicationRoleCount with the same four arguments counts exactly these rows.
        /// </summary>
        public datasetinfo selectapplication_role(string staffid ,string strBidstate,string strContractstate,string state)//根据采购岗位权限查询
        {
            this.dsinfo = new datasetinfo();
           string  strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);



            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The WHERE clause tests cg_permissioncategories columns, so applications with no
                // matching permission row are dropped, and the left join behaves like an inner
                // join. Each permission row that satisfies the filter yields its own output row. A
                // staff member who has both a department row and a '所有' row for the role can
                // therefore see the same application twice.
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
      ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application left join cg_permissioncategories on (cg_application.manager=cg_permissioncategories.staffid) where cg_application.state =@state AND cg_permissioncategories.staffid=@staffid AND (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有')AND cg_permissioncategories.role=@role AND cg_application.bid=@bid AND cg_application.contract=@contract";
                // SqlClient binds parameters by name, so the order of these AddWithValue calls
                // does not matter. Each name must, however, match a placeholder in the SQL text.
                cmd.Parameters.AddWithValue("@state", state);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@bid", strBidstate);
                cmd.Parameters.AddWithValue("@contract", strContractstate); 
                // The role is fixed here instead of coming from the caller. Changing it requires
                // editing this method together with the matching count method.
                cmd.Parameters.AddWithValue("@role", "采购");

             

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. Any failure, including a type mismatch
                    // between a parameter and its column, ends in the catch block below.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }
            }
            return this.dsinfo;
        }


        /// <summary>
        /// Counts the same rows that the four-argument selectapplication_role lists; the FROM, JOIN
        /// and WHERE text is identical. Because COUNT counts joined rows, an application matched by
        /// two permission rows counts twice, just as it appears twice in the list. Returns 0 both
        /// when nothing matches and when the query fails.
        /// </summary>
        public int SelectApplicationRoleCount(string staffid, string strBidstate, string strContractstate, string state)//统计查询
        {
            int iSum = 0;

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The filter must stay textually in step with the four-argument
                // selectapplication_role query. Otherwise a count shown next to that list will
                // disagree with the number of rows it displays.
                cmd.CommandText = @"select count(cg_application.id) from cg_application left join cg_permissioncategories on (cg_application.manager=cg_permissioncategories.staffid) where cg_application.state =@state AND cg_permissioncategories.staffid=@staffid AND (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有')AND cg_permissioncategories.role=@role AND cg_application.bid=@bid AND cg_application.contract=@contract";

                cmd.Parameters.AddWithValue("@state", state);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@bid", strBidstate);
                cmd.Parameters.AddWithValue("@contract", strContractstate);
                cmd.Parameters.AddWithValue("@role", "采购");

                try
                {
                    // ExecuteScalar, unlike Fill, needs an open connection. The connection is
                    // created just above, so it is Closed at this point and is always opened here.
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // A COUNT without GROUP BY always produces a single row, so qresult holds the
                    // count, which is zero when no application matches.
                    object qresult = cmd.ExecuteScalar();
                    if (qresult != null)
                        iSum = Convert.ToInt16(qresult,mg.cu());

                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_applicationDAO.cs SelectApplicationRoleCount", ex.Message);
                    // Errors are logged and reported as 0. The caller cannot tell a failed query
                    // from an empty result.
                    return 0;
                }
            }
            return iSum;
        }

        /// <summary>
        /// The two-argument variant does not check the manager column or the bid and contract
        /// values. It returns every application in the given state whose department staffid may
        /// handle under the fixed role, no matter who the application's manager is.
        /// </summary>
        public datasetinfo selectapplication_role(string staffid,string state)//根据采购岗位权限查询
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);



            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The first branch keeps a row when staffid has a role row naming that row's
                // department. The second branch compares a single-value subquery with '所有', so any
                // staff member who holds a '所有' row for the role sees every department. That
                // subquery is treated as one value: it must return at most one row, and when it
                // returns none the comparison is unknown and only the first branch can match.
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
                cmd.Parameters.AddWithValue("@state", state);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                // Only three parameters are bound here, because this SQL has no bid or contract
                // placeholders. The role literal must match the one used in the two-argument count
                // method.
                cmd.Parameters.AddWithValue("@role", "采购");
                
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles opening and closing. Any SQL error, including a failure of the
                    // single-value subquery, moves to the catch block.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_role", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }
            }
            return this.dsinfo;
        }


        /// <summary>
        /// Counts the same rows that the two-argument selectapplication_role lists, using the same
        /// WHERE text. Because this form has no join, each application counts at most once. Returns
        /// 0 on error or when nothing matches.
        /// </summary>
        public int SelectApplicationRoleCount(string staffid, string state)//统计查询
        {
            int iSum = 0;

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The text after FROM must be kept identical to the two-argument
                // selectapplication_role query, so that the count and the list agree.
                cmd.CommandText = @"select  COUNT(cg_application.id) from cg_application where cg_application.state =@state AND (cg_application.department in (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment=cg_application.department) OR (select cg_permissioncategories.managedepartment from cg_permissioncategories where cg_permissioncategories.role=@role AND  cg_permissioncategories.staffid=@staffid AND cg_permissioncategories.managedepartment='所有')='所有')";

                cmd.Parameters.AddWithValue("@state", state);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@role", "采购");

                try
                {
                    // ExecuteScalar requires an open connection, unlike the Fill path.
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // COUNT always returns one row, so qresult is the number of matching
                    // applications.
                    object qresult = cmd.ExecuteScalar();
                    if (qresult != null)
                        iSum = Convert.ToInt16(qresult, mg.cu());

                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_applicationDAO.cs SelectApplicationRoleCount", ex.Message);
                    // Failures and empty results both return 0.
                    return 0;
                }
            }
            return iSum;
        }







        /// <summary>
        /// Lists applications that have a fixed state, bid and contract value ('采购中', '直采', '是'),
        /// whose manager is staffid, and for which no cg_contract row has a conid equal to the
        /// application's appiouid. The manager must also hold a permission row with role '采购' that
        /// covers the department or '所有'. staffid is the only value the caller controls.
        /// </summary>
        public datasetinfo selectapplication__contractadd(string staffid)
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The correlated subquery already requires conid to equal appiouid, so it returns
                // either no rows or only that value. The NOT IN therefore works like NOT EXISTS,
                // and NULL conid values elsewhere cannot empty the result. The SELECT uses
                // cg_application.*, so dates arrive with their stored type, not as text.
                cmd.CommandText = @"select cg_application.* from cg_application where cg_application.state ='采购中' AND cg_application.bid='直采' AND cg_application.contract='是' AND cg_application.manager=@staffid AND cg_application.appiouid NOT IN (SELECT cg_contract.conid from cg_contract WHERE cg_application.appiouid=cg_contract.conid) AND cg_application.manager IN (SELECT cg_permissioncategories.staffid from cg_permissioncategories WHERE (cg_permissioncategories.managedepartment=cg_application.department OR cg_permissioncategories.managedepartment='所有') AND cg_permissioncategories.role='采购')";
                cmd.Parameters.AddWithValue("@staffid", staffid);

               
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. An empty table means no application is
                    // waiting for a contract under this manager.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }
            }
            return this.dsinfo;
        }
        //根据申请人查询
        public datasetinfo selectapplication(string staffid, string State)
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // SELECT * returns all columns with their stored types, so applicationdate here is
                // a date value, unlike the methods that CONVERT it to style-20 text.
                cmd.CommandText = @"select * from cg_application where state=@state AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@staffid", staffid); 

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens and closes the connection. On failure the catch block logs the
                    // error and returns dsinfo with strException set.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }
            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns all applications in the given state, with no limit on department, applicant or
        /// manager, and with both dates converted to style-20 text.
        /// </summary>
        public datasetinfo SelectState(string State)
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = cn.CreateCommand();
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
      ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where state =@state";
                cmd.Parameters.AddWithValue("@state", State);
                // The adapter keeps a reference to this command and runs it only at Fill.
                // Assigning it here, after the parameters have been added or before, makes no
                // difference.
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. The catch path leaves the DataSet unset on
                    // the returned object.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs SelectApplicationDepart", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns applications from one department in the given state, with the dates as style-20
        /// text. Both values must match exactly.
        /// </summary>
        public datasetinfo SelectApplicationDepart(string Department, string State)
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = cn.CreateCommand();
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
      ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where state=@state AND department=@department";
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@department", Department);
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. No matching rows give an empty table.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs SelectApplicationDepart", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }


        /// <summary>
        /// Returns every column of the applications managed by manager that have the given state
        /// and the given maintenance value. All three conditions are exact equality.
        /// </summary>
        public datasetinfo selectMaintenance(string manager,string State, string maintenance)


        {

            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // SELECT * returns the dates with their stored type, not as text.
                cmd.CommandText = @"select * from cg_application where manager =@manager AND state=@state AND maintenance=@maintenance";

                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@state", State);
                cmd.Parameters.AddWithValue("@maintenance", maintenance);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. Failures are logged and reported through
                    // strException.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_maintenance", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }


            }
            return this.dsinfo;

        }

        /// <summary>
        /// Returns every column of the applications with this manager and state, the same as
        /// selectMaintenance without the maintenance filter.
        /// </summary>
        public datasetinfo selectManagerStae(string manager, string state)


        {

            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandText = @"select * from cg_application where manager =@manager AND state=@state ";

                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@state", state);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. An empty table means the manager has no
                    // application in that state.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_maintenance", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }


            }
            return this.dsinfo;

        }



        /// <summary>
        /// Returns a manager's applications whose state is neither '完成' nor anything beginning with
        /// '补录'. Rows with a NULL state are also left out, because both comparisons with NULL are
        /// unknown.
        /// </summary>
        public datasetinfo SelectApplicationManager(string manager)
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The != test and the NOT LIKE '补录%' test remove different states. LIKE with a
                // trailing % matches every state that begins with '补录', whatever follows it.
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
                cmd.Parameters.AddWithValue("@manager", manager);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. On failure strException receives the
                    // method-specific message instead of the generic one.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs SelectApplicationManager", ex.Message); dsinfo.strException = "查询未完成的采购申请异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }


        /// <summary>
        /// Returns all applications that have the given state and exact contract and bid values,
        /// across every manager and department, with the dates as style-20 text.
        /// </summary>
        public datasetinfo selectapplication(string strState, string contractstate, string bidstate)
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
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
      ,CONVERT(varchar(100),[managertime],20) AS managertime from cg_application where state=@state AND contract=@contract AND bid=@bid";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@contract", contractstate);
                cmd.Parameters.AddWithValue("@bid", bidstate);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. No match gives an empty table.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns applications that have a cg_check row linked through appiouid = iouid, whose
        /// checker is staffid, with the given checkdecided and type values. The result has one
        /// output row per matching check row, so two such check rows for one application return it
        /// twice.
        /// </summary>
        public datasetinfo selectapplication_apping(string staffid, string checkdecided, string type)//申请或已审的采购申请
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The WHERE conditions on cg_check columns make the left join behave like an inner
                // join, so applications with no check row never appear. type is written without a
                // table prefix.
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
      ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application left join cg_check on cg_application.appiouid=cg_check.iouid where cg_check.checker=@staffid AND cg_check.checkdecided=@checkdecided AND type=@type";
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@checkdecided", checkdecided);
                cmd.Parameters.AddWithValue("@type", type);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the connection itself. An empty table means that checker has no
                    // matching check rows.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_apping", ex.Message); dsinfo.strException = "查询已申请或审核中的记录异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Unlike the three-argument overload, this one has no checker filter and fixes type to
        /// '申请'. It also adds cg_check.checkername as an extra column, so each output row shows who
        /// holds the matching check.
        /// </summary>
        public datasetinfo selectapplication_apping(string checkdecided)//申请或已审的采购申请
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // The left join combined with a WHERE on cg_check columns acts as an inner join.
                // An application with several qualifying check rows appears once for each of them,
                // each time with its own checkername.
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
      ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime,cg_check.checkername from cg_application left join cg_check on cg_application.appiouid=cg_check.iouid where cg_check.checkdecided=@checkdecided AND type='申请'";
                cmd.Parameters.AddWithValue("@checkdecided", checkdecided);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. Failures are logged, and the same message as in
                    // the other overload is returned.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_apping", ex.Message); dsinfo.strException = "查询已申请或审核中的记录异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns every column of the applications submitted by staffid whose applicationdate lies
        /// strictly between datestar and dateend, leaving out states that begin with '补录', newest
        /// first.
        /// </summary>
        public datasetinfo selectapplication_year(string staffid, DateTime datestar, DateTime dateend)
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Both bounds are exclusive. A row whose applicationdate equals datestar or
                // dateend exactly is not returned, unlike the date-range search methods below,
                // which include their start value.
                cmd.CommandText = @"select * from cg_application where staffid =@staffid AND applicationdate>@datestar AND applicationdate<@dateend AND state NOT LIKE '补录%' order by applicationdate desc";
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@datestar", datestar);
                cmd.Parameters.AddWithValue("@dateend", dateend);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. An empty table means there is no application in
                    // that range.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication_year", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns every column of the applications dated in the half-open range from dtDateStar
        /// inclusive to dtDateEnd exclusive that have at least one cg_check row of type '申请'
        /// assigned to checker, newest first.
        /// </summary>
        public datasetinfo selectapplication(DateTime dtDateStar, DateTime dtDateEnd, string checker)//申请中
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                // This filter uses IN on cg_check instead of a join, so an application with
                // several qualifying check rows still appears only once. With >= at the start and
                // < at the end, back-to-back ranges never return the same row twice.
                cmd.CommandText = @"select cg_application.* from cg_application where cg_application.applicationdate>=@star AND cg_application.applicationdate<@end AND cg_application.appiouid in( select cg_check.iouid from cg_check where cg_check.type='申请' AND cg_check.checker=@checker) ORDER by cg_application.applicationdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                cmd.Parameters.AddWithValue("@checker", checker);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. Failures are logged and reported through
                    // strException.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// A free-text search inside the checker's '申请' applications over a half-open date range.
        /// The text matches when it occurs anywhere in the title or staff name, or when it equals
        /// staffid exactly. Dates come back as style-20 text.
        /// </summary>
        public datasetinfo selectapplication(string str, DateTime dtDateStar, DateTime dtDateEnd, string checker)//申请中
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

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
      ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application where cg_application.applicationdate>=@star AND cg_application.applicationdate<@end AND (cg_application.title LIKE @str OR cg_application.staff LIKE @str OR cg_application.staffid=@staffid) AND cg_application.appiouid in( select cg_check.iouid from cg_check where cg_check.type='申请' AND cg_check.checker=@checker) ORDER by cg_application.applicationdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                cmd.Parameters.AddWithValue("@checker", checker);

                // The search text is wrapped in % wildcards: "abc" becomes "%abc%". A null str
                // gives "%%", which matches every non-null title and staff value. %, _ or [ inside
                // str are not escaped, so they act as LIKE wildcards.
                cmd.Parameters.AddWithValue("@str", "%" + str + "%");
                // A null str is bound as an empty string, so the exact staffid comparison then
                // matches only rows whose staffid is empty.
                cmd.Parameters.AddWithValue("@staffid", str ?? "");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. No match gives an empty table.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// The same search as the four-argument overload without the checker condition. It covers
        /// every application that has at least one '申请' check row from any checker.
        /// </summary>
        public datasetinfo selectapplication(string str, DateTime dtDateStar, DateTime dtDateEnd)//申请中
        {
            this.dsinfo = new datasetinfo();

            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                // The IN subquery only requires that some '申请' check row exists, so each
                // application appears at most once, whatever the number of check rows.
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
      ,CONVERT(varchar(100),cg_application.[managertime],20) AS managertime from cg_application where cg_application.applicationdate>=@star AND cg_application.applicationdate<@end AND (cg_application.title LIKE @str OR cg_application.staff LIKE @str OR cg_application.staffid=@staffid) AND cg_application.appiouid in( select cg_check.iouid from cg_check where cg_check.type='申请') ORDER by cg_application.applicationdate DESC ";
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);

                // As in the checker variant, str becomes a contains-pattern, and a null str turns
                // into "%%", which matches every non-null title and staff value.
                cmd.Parameters.AddWithValue("@str", "%" + str + "%");
                cmd.Parameters.AddWithValue("@staffid", str ?? "");
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. Errors are logged and then returned through
                    // strException.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplication", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// A multi-filter search. The date range, the applicant text and the title text always
        /// apply. The pay, manager, contract, bid, maintenance and department filters are added
        /// only when their argument asks for them, with '所有' meaning no filter. Results are newest
        /// first.
        /// </summary>
        public datasetinfo selectapplicationM(string strStaff, string Title, string contract, string bid, string maintenance, string pay, DateTime dtDateStar, DateTime dtDateEnd, string manager, string department)
        {
            StringBuilder sql = new StringBuilder();

            // Only the three listed pay values add a condition. Any other value, including null or
            // '所有', leaves pay unfiltered because the switch has no default case.
            switch (pay)
            {
                case "付清":
                    sql.Append(" AND pay>='100' ");
                    break;
                case "未付":
                    sql.Append(" AND pay='0' ");
                    break;
                case "部分支付":
                    sql.Append(" AND pay>'0' AND pay<'100'");
                    break;
            }

            // '所有' means no filter. A null manager is not equal to '所有', so the clause is added,
            // and with the null replaced by "" further down it matches only rows with an empty
            // manager.
            if (!String.Equals(manager, "所有"))
            {
                sql.Append("AND manager=@manager ");
            }

            // The same '所有' rule applies to contract. A null value adds the clause and compares
            // contract with an empty string.
            if (!String.Equals(contract, "所有"))
            {
                sql.Append("AND contract=@contract ");
            }
            // The same '所有' rule applies to bid. A null bid keeps the clause and matches only
            // empty bid values.
            if (!String.Equals(bid, "所有"))
            {
                sql.Append("AND bid=@bid ");
            }

            // The same '所有' rule applies to maintenance. A null value adds the clause with an
            // empty-string parameter.
            if (!String.Equals(maintenance, "所有"))
            {
                sql.Append("AND maintenance=@maintenance ");
            }

            // The same '所有' rule applies to department. A null department filters to rows with an
            // empty department.
            if (!String.Equals(department, "所有"))
            {
                sql.Append("AND department=@department ");
            }

            // The result holder is created only after the filter text is built. Building that text
            // touches no shared state.
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                // Only fixed fragments are appended, while every caller value is still passed as a
                // parameter. Trim removes the leading space of the pay fragments, and the base
                // text ends in a space before the fragments are added. Example: pay "未付" with all
                // other filters '所有' gives "... title LIKE @title AND pay='0' ORDER by ...".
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
from cg_application where  applicationdate>=@star AND applicationdate<@end AND (staffid=@staffid OR staff LIKE @staff) AND  title LIKE @title " + sql.ToString().Trim() + " ORDER by applicationdate DESC ";
                // The start date is inclusive and the end date exclusive, the same half-open range
                // as the other date searches.
                cmd.Parameters.AddWithValue("@star", dtDateStar);
                cmd.Parameters.AddWithValue("@end", dtDateEnd);
                // strStaff is used twice: as an exact staffid value and, wrapped in %, as a
                // contains-pattern on the staff name. "12" therefore matches staffid "12" or any
                // staff name containing "12".
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                // A null Title becomes "%%", which matches every non-null title. A null strStaff
                // has the same effect on staff.
                cmd.Parameters.AddWithValue("@title", "%" + Title + "%");
                // All filter parameters are added whether or not their clause was appended. The
                // server ignores a parameter that the SQL text does not reference, and ?? "" gives
                // each one a value even when the argument is null.
                cmd.Parameters.AddWithValue("@manager", manager ?? "");
                cmd.Parameters.AddWithValue("@contract", contract ?? "");
                cmd.Parameters.AddWithValue("@bid", bid ?? "");
                cmd.Parameters.AddWithValue("@maintenance", maintenance ?? "");
                cmd.Parameters.AddWithValue("@department", department ?? "");


                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. An error in the generated SQL or in parameter
                    // conversion ends in the catch block.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplicationM", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }


        /// <summary>
        /// Returns every column of one department's applications whose pay compares below the text
        /// literal '100', newest first, in any state.
        /// </summary>
        public datasetinfo selectapplicationPay(string department)
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                // The bound is written as the text literal '100', not a parameter. How the server
                // compares it with pay depends on the column's type.
                cmd.CommandText = @"select * from cg_application where pay<'100' AND department=@department ORDER by applicationdate DESC ";


                cmd.Parameters.AddWithValue("@department", department);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. No match gives an empty table.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplicationPay", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }
        /// <summary>
        /// The same pay condition as the department overload, with no department filter, across all
        /// applications and newest first.
        /// </summary>
        public datasetinfo selectapplicationPay()
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                cmd.CommandText = @"select * from cg_application where  pay<'100' ORDER by applicationdate DESC ";

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. Failures are logged and reported through
                    // strException.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplicationPay", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns every column of the applications for this manager with an exact funds value and
        /// pay below 100, oldest first. The order is ascending, unlike the other pay queries.
        /// </summary>
        public datasetinfo selectapplicationPayManager(string manager, string funds)
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                // Here the bound is the parameter @pay, bound as an integer below, instead of the
                // text literal used in selectapplicationPay.
                cmd.CommandText = @"select * from cg_application where pay<@pay AND funds=@funds AND manager=@manager ORDER by applicationdate";


                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@funds", funds);
                // AddWithValue with the int 100 sends an integer parameter, so the comparison
                // follows SQL Server's numeric type rules.
                cmd.Parameters.AddWithValue("@pay", 100);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. An empty table means nothing is outstanding for
                    // this manager and funds value.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplicationPayManager", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// The same as the two-argument overload without the funds filter: every application of the
        /// manager with pay below 100, oldest first.
        /// </summary>
        public datasetinfo selectapplicationPayManager(string manager)
        {
            this.dsinfo = new datasetinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();

                cmd.CommandText = @"select * from cg_application where pay<@pay AND manager=@manager ORDER by applicationdate";


                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@pay", 100);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill handles the connection. Failures are logged and reported through
                    // strException.
                    da.Fill(ds);
                    this.dsinfo.ds = ds;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs selectapplicationPayManager", ex.Message); dsinfo.strException = "查询异常。"; return this.dsinfo; }

            }
            return this.dsinfo;
        }

        /// <summary>
        /// Returns the appiouid of the highest-id row whose appiouid is non-empty. It returns an
        /// empty string when no such row exists, when the value is NULL and when the query fails,
        /// so the caller cannot tell these cases apart.
        /// </summary>
        public string GetIouid()
        {
            string strResult = "";
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // ExecuteScalar keeps only the first column of the first row, so only appiouid is
                // returned, although id is also selected. The != '' test also drops rows with a
                // NULL appiouid, because that comparison is unknown.
                cmd.CommandText = @"select Top 1 appiouid,id from [cg_application] where appiouid !='' order by id desc";


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // qresult is null when the table has no qualifying row, and the method then
                    // keeps the empty-string default.
                    object qresult = cmd.ExecuteScalar();
                    if (qresult != null)
                        strResult = qresult.ToString();

                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs getIouid", ex.Message); }
            }
            return strResult;
        }

        /// <summary>
        /// A presence check: it returns Iouid back when some row has that appiouid, and an empty
        /// string when none does or when the query fails.
        /// </summary>
        public string SelectAppiouid(string Iouid)
        {
            string strResult = "";
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"select appiouid from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // With duplicate appiouid values, ExecuteScalar still returns one value, and
                    // since every candidate equals Iouid the result is the same.
                    object qresult = cmd.ExecuteScalar();
                    if (qresult != null)
                        strResult = qresult.ToString();

                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs SelectAppiouid", ex.Message); }
            }
            return strResult;
        }

        /// <summary>
        /// Returns the state text of the row with this appiouid. It returns "" when there is no
        /// such row, when the state is NULL, since DBNull.ToString() is empty, or when the query
        /// fails.
        /// </summary>
        public string getState(string Iouid)
        {
            string result = "";
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // There is no ORDER BY. If several rows share the appiouid, ExecuteScalar takes
                // the state of whichever row the server returns first.
                cmd.CommandText = @"select state from cg_application where appiouid =@appiouid";
                cmd.Parameters.AddWithValue("@appiouid", Iouid);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    object qresult = cmd.ExecuteScalar();
                    if (qresult != null)
                        result = qresult.ToString();

                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs getState", ex.Message); }
            }
            return result;
        }

        /// <summary>
        /// Inserts one new application row. Its state, budget and pay are fixed, and every column
        /// not named in the INSERT receives whatever the table supplies. On success rowsnum is 1,
        /// the count ExecuteNonQuery reports for a single-row INSERT.
        /// </summary>
        public transitinfo insapplication(string strStaffid, string strStaff, string strDepartment, string strTitle, string strIouid, DateTime AppDate)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // contract, bid, maintenance, funds, attachment, manager and managertime are not
                // in the column list. The later update methods fill these columns in by appiouid.
                cmd.CommandText = @"INSERT INTO cg_application 
                   ([staffid]
                   ,[staff]
                   ,[department]
                   ,[title]
                   ,[budget]
                   ,[pay]
                   ,[applicationdate]
                   ,[state]
                   ,[appiouid]) VALUES
                   (@staffid
                   ,@staff
                   ,@department
                   ,@title
                   ,@budget
                   ,@pay
                   ,@applicationdate
                   ,@state
                   ,@appiouid)";

                // staffid, staff and department are stored exactly as passed. The search methods
                // later compare staffid by exact match and staff by LIKE.
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@title", strTitle);
                // A new application always starts with budget 0 and pay 0. The two-argument
                // selectapplicationPayManager, for example, can return it once its manager column
                // matches.
                cmd.Parameters.AddWithValue("@budget", 0);
                cmd.Parameters.AddWithValue("@pay", 0);
                // The application date comes from the caller rather than the server clock, so the
                // date-range searches use whatever date the caller supplied.
                cmd.Parameters.AddWithValue("@applicationdate", AppDate);
                // Every inserted row starts in this fixed state. updateapplication_iouid with a
                // state and the updateapplication overloads move it on later.
                cmd.Parameters.AddWithValue("@state", "编辑");
                // Nothing here checks that strIouid is unused. SelectAppiouid can check that
                // beforehand, and duplicates would make every by-appiouid method act on all rows
                // that share the value.
                cmd.Parameters.AddWithValue("@appiouid", strIouid);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // ExecuteNonQuery needs the connection opened just above. It returns the
                    // number of rows inserted.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    // Returning inside the using block still disposes the connection when control
                    // leaves it.
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs insapplication", ex.Message); this.trinfo.strException = "添加采购申请异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Sets only the title of every row with this appiouid. rowsnum is 0 when no row matches.
        /// </summary>
        public transitinfo updateapplication(string strTitle, string strIouid)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET title=@title where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@appiouid", strIouid);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is the number of rows whose title was set, so a caller can detect a
                    // missing appiouid by getting 0.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication", ex.Message); this.trinfo.strException = "修改异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Replaces the attachment value of the rows with this appiouid and leaves state and budget
        /// untouched. The four-argument updateapplication sets all three together.
        /// </summary>
        public transitinfo UpdateAtt(string strIouid, string attachment)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET attachment=@attachment where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@attachment", attachment);
                cmd.Parameters.AddWithValue("@appiouid", strIouid);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is 0 when the appiouid does not exist. A failure instead sets
                    // strException.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication", ex.Message); this.trinfo.strException = "修改异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Sets only maintenance for the given appiouid. The other columns are untouched.
        /// </summary>
        public transitinfo updateapplication_maintenance(string strIouid, string maintenance)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET maintenance=@maintenance where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strIouid);
                cmd.Parameters.AddWithValue("@maintenance", maintenance);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum reports how many rows were changed, and 0 means no application has
                    // that appiouid.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication_Iouid", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Sets only pay for the given appiouid. The double is sent as a float parameter and
        /// converted to the pay column's type by the server.
        /// </summary>
        public transitinfo updateapplication_iouid(string strIouid, double pay)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET pay=@pay where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strIouid);
                cmd.Parameters.AddWithValue("@pay", pay);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is the count of updated rows. A conversion failure on the server
                    // moves to the catch block.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication_Iouid", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Sets only state. This overload differs from the pay overload only in its second
        /// parameter's type, so a double argument selects the pay version and a string argument
        /// this one.
        /// </summary>
        public transitinfo updateapplication_iouid(string strIouid, string strState)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strIouid);
                cmd.Parameters.AddWithValue("@state", strState);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is 0 when no row has the appiouid. Callers can compare it with
                    // getState to confirm the change.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication_iouid", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }



        /// <summary>
        /// Changes only manager. Unlike the eight-argument updateapplication_iouid, it leaves
        /// managertime as it was.
        /// </summary>
        public transitinfo UpdateManager(string strIouid, string manager)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET manager=@manager where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strIouid);
                cmd.Parameters.AddWithValue("@manager", manager);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum reports the rows reassigned. It is 0 when no row has that appiouid.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs UpdateManager", ex.Message); this.trinfo.strException = "修改采购人异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Overwrites state, contract, bid, maintenance, pay, manager and funds in one statement
        /// and stamps managertime. Every column is replaced, so a caller changing one value must
        /// pass the current values of the others.
        /// </summary>
        public transitinfo updateapplication_iouid(string strIouid, string strState, string contract, string bid, string maintenance, double pay, string manager, string funds)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // A single UPDATE sets all eight columns at once, so another reader never sees
                // some of them changed without the rest.
                cmd.CommandText = @"UPDATE cg_application SET state=@state,contract=@contract,bid=@bid,maintenance=@maintenance,pay=@pay,manager=@manager,managertime=@managertime,funds=@funds where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strIouid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@contract", contract);
                cmd.Parameters.AddWithValue("@bid", bid);
                cmd.Parameters.AddWithValue("@maintenance", maintenance);
                cmd.Parameters.AddWithValue("@pay", pay);
                cmd.Parameters.AddWithValue("@manager", manager);
                // managertime takes the local clock of the process running this code at the time
                // of the call, not a value from the caller or the database server.
                cmd.Parameters.AddWithValue("@managertime", DateTime.Now);
                cmd.Parameters.AddWithValue("@funds", funds);


                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is the count of rows updated, which is 0 when no application has
                    // that appiouid.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication_iouid", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Sets state and budget together. The double dCount is stored in budget, and other columns
        /// are left unchanged.
        /// </summary>
        public transitinfo updateapplication(string appiouid, string strState, double dCount)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state,budget=@budget where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", appiouid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@budget", dCount);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is 0 when appiouid does not match. Failures are logged and returned
                    // through strException.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }
        /// <summary>
        /// Sets state and pay together in one statement, so both change at once or neither does.
        /// </summary>
        public transitinfo updateStatePay(string appiouid, string strState, double pay)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state,pay=@pay where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", appiouid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@pay", pay);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum is the number of rows whose state and pay were set.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Like the three-argument updateapplication, but also replaces attachment, so state,
        /// budget and attachment change in one statement.
        /// </summary>
        public transitinfo updateapplication(string appiouid, string strState, double dCount, string attachment)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = @"UPDATE cg_application SET state=@state,budget=@budget,attachment=@attachment where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", appiouid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@budget", dCount);
                cmd.Parameters.AddWithValue("@attachment", attachment);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // rowsnum reports how many rows were updated. It is 0 when appiouid does not
                    // exist.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs updateapplication", ex.Message); this.trinfo.strException = "修改审核状态异常。"; return this.trinfo; }

            }
        }

        /// <summary>
        /// Deletes every cg_application row with this appiouid. rowsnum is the number removed, and
        /// it is 0 when none matched. This method does not touch the cg_check or cg_contract rows
        /// that the queries above link through appiouid or conid.
        /// </summary>
        public transitinfo delapplication(string strAppiouid)
        {
            trinfo = new transitinfo();
            string strCon = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection cn = new SqlConnection(strCon))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM. The statement is the same as DELETE FROM
                // cg_application with this WHERE.
                cmd.CommandText = @"DELETE cg_application where appiouid=@appiouid";

                cmd.Parameters.AddWithValue("@appiouid", strAppiouid);



                try
                {
                    if (cn.State == ConnectionState.Closed)
                        cn.Open();
                    // ExecuteNonQuery returns the number of rows deleted. Failures are logged and
                    // reported through strException.
                    this.trinfo.rowsnum = cmd.ExecuteNonQuery();
                    return this.trinfo;
                }
                catch (Exception ex) { exlog.insexception("cg_applicationDAO.cs delapplication", ex.Message); this.trinfo.strException = "删除异常。"; return this.trinfo; }

            }
        }
    }
}
