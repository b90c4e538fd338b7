/*
 * Stores and retrieves staff work-experience edit requests in the rl_editworkexperience table,
 * keyed by staff number, with a review status in checked and a flag in checkedmark. Every method
 * opens its own SqlConnection from the decrypted connection string and runs one parameterized
 * statement. It returns row sets in a DataSetInfo or affected-row counts in a TransitInfo. No
 * exception leaves a method: each failure is logged through exlog with a tag and reported to the
 * caller only as a fixed StrException message. Rows enter through Ins, are listed as pending under
 * status '未审核', are flagged through Up(id, mark), and leave the pending set when Up(manager,
 * checked, staffnumber) writes another status.
 */
using System;
using System.Data.SqlClient;
using GARTATRO.Model;
using System.Data;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class RLEditWorkExperienceDAO
    {

        /// <summary>
        /// Result holder for the Select methods. Each of them assigns a fresh instance before
        /// running, so a DataSetInfo already handed to a caller is not altered by a later call on
        /// this object.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Result holder for Ins, Del, DelStaff and both Up overloads, each of which replaces it
        /// with a new instance at its start in the same way.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Receives each caught exception's message along with a tag naming the query that failed.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string. DecryptLsString is called anew for every connection each
        /// method creates.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();



        ///<summary>
        ///员工查询 自己 未审核 
        ///</summary>
        public DataSetInfo SelectStaffA(string staffnumber)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd1 = conn.CreateCommand();
                // Returns every pending ('未审核') row of this staff number, newest id first. Unlike
                // SelectStaff, no row limit is applied here.
                Cmd1.CommandText = "select * from rl_editworkexperience where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
                Cmd1.Parameters.AddWithValue("@staffnumber", staffnumber);

                da.SelectCommand = Cmd1;
                try
                {
                    // Fill opens the closed connection itself and closes it again after reading,
                    // so no explicit Open is needed. An unknown staff number yields an empty
                    // table, not an error.
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    // On this path Ds is never assigned on the fresh dsinfo, so callers must check
                    // StrException before reading Ds.
                    exlog.InsException("rl_editworkexperienceDAO.cs selectediteditworkexperience_staff", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }
        ///<summary>
        ///员工查询 自己 记录
        ///</summary>
        public DataSetInfo SelectStaff(string staffnumber)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd1 = conn.CreateCommand();
                // Returns the staff member's rows whose status is neither '未审核' nor '审核通过', capped
                // at the 100 highest ids. A row whose checked is NULL fails both inequality tests
                // and is left out as well.
                Cmd1.CommandText = "select TOP 100 * from rl_editworkexperience  where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                Cmd1.Parameters.AddWithValue("@staffnumber", staffnumber);

                da.SelectCommand = Cmd1;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selectediteditworkexperienceStaff", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }

        ///<summary>
        ///查询标记 
        ///</summary> 
        public DataSetInfo SelectMark(string staffnumber, string strCheckedmark)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd1 = conn.CreateCommand();
                // Narrows the pending rows of one staff number to those whose checkedmark equals
                // the given value exactly. Unlike SelectStaffA, the result has no defined order.
                Cmd1.CommandText = "select * from rl_editworkexperience where checked='未审核' AND checkedmark=@checkedmark AND staffnumber=@staffnumber";
                Cmd1.Parameters.AddWithValue("@checkedmark", strCheckedmark);
                Cmd1.Parameters.AddWithValue("@staffnumber", staffnumber);

                da.SelectCommand = Cmd1;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    // Both SelectMark overloads log under the same tag, so the log entry alone
                    // does not show which one failed.
                    exlog.InsException("rl_editworkexperienceDAO.cs selectediteditworkexperienceMark", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }

        ///<summary>
        ///查询标记 
        ///</summary> 
        public DataSetInfo SelectMark(string staffnumber)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd1 = conn.CreateCommand();
                // Uses the same pending-row filter as SelectStaffA but has no ORDER BY, so rows
                // come back in whatever order the server returns them.
                Cmd1.CommandText = "select * from rl_editworkexperience where checked='未审核' AND staffnumber=@staffnumber";
                Cmd1.Parameters.AddWithValue("@staffnumber", staffnumber);

                da.SelectCommand = Cmd1;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selectediteditworkexperienceMark", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }


        /// <summary>
        /// 添加记录
        /// </summary>
        public TransitInfo Ins(string staffnumber, string staffname, string department, string datestar, string dateend, string workplace,string post,string remark, string strchecked, string strCheckedmark)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Inserts one row built entirely from the arguments; id, manager and managetime
                // are not set here. Status and checkedmark are whatever the caller passes, so the
                // new row only counts as pending if strchecked is '未审核'.
                Cmd.CommandText = "INSERT INTO rl_editworkexperience (staffnumber,staffname,department,datestar,dateend,workplace,post,remark,edittime,checked,checkedmark) VALUES(@staffnumber,@staffname,@department,@datestar,@dateend,@workplace,@post,@remark,@edittime,@checked,@checkedmark)";
                Cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                Cmd.Parameters.AddWithValue("@staffname", staffname);
                Cmd.Parameters.AddWithValue("@department", department);
                // The start and end dates are passed through as the caller's strings, with no
                // parsing or validation here.
                Cmd.Parameters.AddWithValue("@datestar", datestar);
                Cmd.Parameters.AddWithValue("@dateend", dateend);
                Cmd.Parameters.AddWithValue("@workplace", workplace);
                Cmd.Parameters.AddWithValue("@post", post);
                Cmd.Parameters.AddWithValue("@remark", remark);
                // The edit time comes from the application's clock at the moment the command is
                // built, not from the database server.
                Cmd.Parameters.AddWithValue("@edittime", System.DateTime.Now);
                Cmd.Parameters.AddWithValue("@checked", strchecked);
                Cmd.Parameters.AddWithValue("@checkedmark", strCheckedmark);


                try
                {
                    // The connection was created closed above, so this branch opens it; the using
                    // block closes it afterwards.
                    if (conn.State == ConnectionState.Closed)
                    { conn.Open();  }
                    // ExecuteNonQuery reports 1 for the single inserted row. A null argument
                    // leaves its parameter without a value, which makes execution throw and sends
                    // control to the catch below.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs insediteditworkexperience", r.Message); 
                    trinfo.StrException = "添加记录异常。";
                    return trinfo;
                }
            }
        }


        ///<summary>
        ///查询记录           DataSetInfo
        ///</summary> 
        public DataSetInfo SelectId(string strid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand Cmd = conn.CreateCommand();
                // Looks up a single row by id, which is bound as a string parameter. An id that
                // matches nothing gives an empty table rather than an error.
                Cmd.CommandText = "select * from rl_editworkexperience where id=@id";
                Cmd.Parameters.AddWithValue("@id", strid);


                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds);

                    dsinfo.Ds = ds;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selecteditworkexperience_id", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }



        ///<summary>
        ///删除记录                TransitInfo
        ///</summary> 
        public TransitInfo Del(string strid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Removes the row with this id whatever its review status, unlike DelStaff, which
                // touches only pending rows.
                Cmd.CommandText = "DELETE rl_editworkexperience WHERE id=@id";
                Cmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 1 when a row with this id existed and 0 when none did.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs deleditworkexperience", r.Message); 
                    trinfo.StrException = "删除记录异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        ///在录入时，员工删除没有审核的记录    
        ///</summary>
        public TransitInfo DelStaff(string strStaffnumber)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Deletes every pending row of the staff number in one statement. Rows that
                // already carry another status are kept.
                Cmd.CommandText = "DELETE rl_editworkexperience WHERE checked='未审核' AND staffnumber=@staffnumber";
                Cmd.Parameters.AddWithValue("@staffnumber", strStaffnumber); 

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows counts all rows removed: for example, 3 if the staff member had
                    // three pending rows, or 0 if none.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();
                    conn.Close();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs deleditworkexperience_staff", r.Message); 
                    trinfo.StrException = "删除记录异常。";
                    return trinfo;
                }
            }

        }

        /// <summary>
        /// 查询全部
        /// </summary>
        public DataSetInfo SelectList(string strStaff, string strDepartment, string strChecked)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd = conn.CreateCommand();
                // Filters by exact department and status, and only rows flagged with checkedmark
                // 'T'. The staff term matches either the exact staff number or any name containing
                // it, and results are ordered by ascending id.
                Cmd.CommandText = "select * from rl_editworkexperience where [department]=@department AND checked=@checked AND checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                Cmd.Parameters.AddWithValue("@department", strDepartment);
                Cmd.Parameters.AddWithValue("@checked", strChecked);
                Cmd.Parameters.AddWithValue("@staffid", strStaff);
                // Wrapping the term in % makes the name test a substring match. For example, '12'
                // finds staff number '12' and also names such as 'A12B'. An empty term becomes
                // '%%', which matches every non-null name, so all rows passing the other filters
                // are returned. Any % or _ inside the term acts as a wildcard.
                Cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selectList", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 查询全部
        /// </summary>
        public DataSetInfo SelectList(string strStaff, string strChecked)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd = conn.CreateCommand();
                // Runs the same search as the three-argument overload without the department
                // filter, so it spans all departments.
                Cmd.CommandText = "select * from rl_editworkexperience where checked=@checked AND checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                Cmd.Parameters.AddWithValue("@checked", strChecked);
                Cmd.Parameters.AddWithValue("@staffid", strStaff);
                Cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    // Shares its log tag with the other SelectList overload.
                    exlog.InsException("rl_editworkexperienceDAO.cs selectList", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 查询已有记录
        /// </summary>
        public DataSetInfo SelectListA( string strStaff)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd = conn.CreateCommand();
                // Lists rows with checkedmark 'T' whose status is neither '未审核' nor '审核通过', across
                // all departments. Rows with a NULL status drop out because both inequality tests
                // yield unknown.
                Cmd.CommandText = "select * from rl_editworkexperience where checked!='未审核' AND checked!='审核通过' AND  checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                Cmd.Parameters.AddWithValue("@staffid", strStaff);
                // The staff term matches as in SelectList, so an empty term returns every
                // qualifying row.
                Cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selectListA", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 查询某机构已有记录
        /// </summary>
        public DataSetInfo SelectListA(string strStaff, string strDepartment)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds1 = new DataSet();

                SqlCommand Cmd = conn.CreateCommand();
                // Applies the same status and flag filters as the one-argument overload, limited
                // to one department by exact match.
                Cmd.CommandText = "select * from rl_editworkexperience where [department]=@department AND checked!='未审核' AND checked!='审核通过' AND  checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                Cmd.Parameters.AddWithValue("@department", strDepartment);
                Cmd.Parameters.AddWithValue("@staffid", strStaff);
                Cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds1);

                    dsinfo.Ds = ds1;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs selectListA", r.Message); 
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
        }

        ///<summary>
        /// 标记               TransitInfo   Checkedmark
        ///</summary> 
        public TransitInfo Up(string strId, string strCheckedmark)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Sets only checkedmark on one row by id. The list queries show a row only while
                // this value is 'T'.
                Cmd.CommandText = "UPDATE rl_editworkexperience SET checkedmark=@checkedmark WHERE id=@id";
                Cmd.Parameters.AddWithValue("@id", strId);
                Cmd.Parameters.AddWithValue("@checkedmark", strCheckedmark); 

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // 0 rows affected means no row had this id.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs update_Checkedmark", r.Message); 
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
        }

        ///<summary>
        /// 修改              TransitInfo  Manager+Checked
        ///</summary> 
        public TransitInfo Up(string strManager, string strChecked, string strStaffnumber)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Resolves all of a staff member's pending rows at once, stamping the manager name
                // and the application-side time. Because the WHERE clause requires '未审核', rows
                // that already carry another status are not touched again. Passing '未审核' as
                // strChecked leaves the rows pending while still overwriting manager and
                // managetime.
                Cmd.CommandText = "UPDATE rl_editworkexperience SET manager=@manager,checked=@checked,managetime=@managetime WHERE staffnumber=@staffnumber AND checked='未审核'";
                Cmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
                Cmd.Parameters.AddWithValue("@manager", strManager);
                Cmd.Parameters.AddWithValue("@checked", strChecked);
                Cmd.Parameters.AddWithValue("@managetime", System.DateTime.Now); 

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows holds the number of rows resolved, or 0 if the staff member had
                    // none pending.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("rl_editworkexperienceDAO.cs update_Checked", r.Message); 
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
        }



    }
}
