/*
 * Reads, counts, adds and deletes rows of the dc_list table in SQL Server, rows keyed by dcid,
 * projectid, rowid, staffid and itemid and stamped with operationtime. Every public method builds
 * its own SqlConnection from configstringDAO.DecryptLsString() inside a using block, runs one
 * parameterized statement, and lets the using block close the connection on every exit. Database
 * errors raised inside each try block do not reach the caller: the catch logs them through
 * LSExceptionDAO and reports failure through StrException on the returned wrapper, through an
 * integer sentinel, or through an empty string. The shared dsinfo and trinfo fields are replaced
 * with a fresh object at the start of each method that returns them, so the methods can be called
 * in any order.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DC.DAL_SQL
{
    public class DcListDAO
    {
        /// <summary>
        /// Used only as the source of the format argument that some count methods pass to
        /// Convert.ToInt32; GetRowsItems and both Rows overloads convert without it.
        /// </summary>
        private readonly CultureProvider cultureProvider = new CultureProvider();
        //数据连接字符串
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Result holder for the DataSet queries; each such method assigns a new instance before
        /// filling it, so an object returned earlier is not changed by later calls.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();  //create a new DataSet
        /// <summary>
        /// Result holder for the insert and delete methods; each assigns a new instance before use,
        /// so earlier results stay as they were.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Error logger; each catch passes it a source tag such as "dc_listDAO.cs insList" together
        /// with e.Message only, so the stack trace is not recorded.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// 说明：插入一行记录，返回受影响的行数。
        /// 异    常:出现异常时返回相应的异常信息。
        /// </summary>
        public TransitInfo InsList(string dcid, string projectid, string rowid, string staffid, string itemid, string itemcontent)
        {
            // On success SuccessRows holds the affected-row count, 1 for this single-row insert;
            // on failure only StrException is set and SuccessRows is never assigned.
            trinfo = new TransitInfo();
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Six values come from the caller; operationtime is filled here, and the
                // date-range queries further down filter on it.
                sqlcmd.CommandText = "INSERT INTO dc_list ([dcid],[projectid],[rowid],[staffid],[itemid],[itemcontent],[operationtime]) VALUES " +
                                    "(@dcid,@projectid,@rowid,@staffid,@itemid,@itemcontent,@operationtime )";
                // AddWithValue infers the SQL type from the .NET value, so strings are sent as
                // nvarchar; a null argument leaves the parameter with no value, which SqlClient
                // rejects as not supplied when the command runs, sending control to the catch
                // below.
                sqlcmd.Parameters.AddWithValue("@dcid", dcid);
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@rowid", rowid);
                sqlcmd.Parameters.AddWithValue("@staffid", staffid);
                sqlcmd.Parameters.AddWithValue("@itemid", itemid);
                sqlcmd.Parameters.AddWithValue("@itemcontent", itemcontent);
                // DateTime.Now is the application server's local clock, not UTC, so the range
                // bounds given to SelectListStaffId, SelectListCount, SelectStaffId and Rows must
                // use the same local clock to match these stored values.
                sqlcmd.Parameters.AddWithValue("@operationtime", DateTime.Now);
                try
                {
                    // A connection created just above is still Closed here, so this check opens
                    // it; the using block closes it again on every exit path, including the early
                    // return in the catch.
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    // A constraint violation or type mismatch throws rather than returning 0, and
                    // is handled below.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Only the message is logged; the caller receives the fixed text below, not
                    // the database error.
                    exlog.InsException("dc_listDAO.cs insList", e.Message);
                    trinfo.StrException = "插入一行记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //按员工查询
        public DataSetInfo SelectListStaff(string projectid, string strStaffid)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Returns every column of each dc_list row for the given projectid and staffid
                // pair; when nothing matches the DataSet holds an empty table, not an error.
                sqlcmd.CommandText = "select * from dc_list where [projectid]=@projectid and [staffid]=@staffid  ORDER BY [staffid]";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffid);

                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                // Fill adds one table to this DataSet and, because the connection is still closed,
                // opens and closes it by itself, which is why no explicit Open appears in the
                // query methods that use an adapter.
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectList_staff", e.Message);
                    dsinfo.StrException = "按标题查询内容列表异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //按员工查询记录人数
        public int SelectStaff(string projectid, string strStaffid)
        {
            // Stays 0 unless the scalar is read; the catch returns -1 instead, so callers can tell
            // a failure from a genuine zero count.
            int i = 0;
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // count(1) counts matching rows, so a staff member with three rows in the project
                // gives 3; an aggregate without GROUP BY always yields one row, so obj is non-null
                // whenever the query succeeds.
                cmd.CommandText = "select count(1) from dc_list where [projectid]=@projectid and [staffid]=@staffid ";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // The count arrives boxed as an int, so the conversion does not change its
                        // value.
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs SelectStaff", e.Message);
                    // -1 is the failure sentinel for this overload.
                    return -1;
                }
            }
            return i;
        }
        //按员工查询记录人数
        public int SelectStaff(string strStaffid)
        {
            int i = 0;
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // Same as the two-argument overload but with no projectid filter, counting the
                // staff member's rows across every project and dcid.
                cmd.CommandText = "select count(1) from dc_list where [staffid]=@staffid ";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e) //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectstaff", e.Message);
                    // -1 again marks failure, matching the other overload.
                    return -1;
                }
            }
            return i;
        }
        //查询指定问卷内相同项目的人员ID
        public DataSetInfo SelectListSameItemsId(string projectid, string itemid, string strStaffid)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Finds other people's rows for the same item in the project: itemid must match
                // and staffid must differ from the caller's. Rows with a NULL staffid are left out
                // too, because != against NULL is not true in SQL. Example: staff A, B and C each
                // chose item X in project P; asking with staffid A returns the B and C rows.
                sqlcmd.CommandText = "select * from dc_list where [projectid]=@projectid AND itemid=@itemid AND [staffid]!=@staffid ";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffid);
                // SqlClient binds parameters by name, so the order of these Add calls need not
                // follow the placeholders in the text.
                sqlcmd.Parameters.AddWithValue("@itemid", itemid);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    // An empty table comes back when no one else chose the item.
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    // This log tag and the message below are shared with
                    // SelectListSameItemsContent, so log entries from the two methods look the
                    // same.
                    exlog.InsException("dc_listDAO.cs selectListSameItems", e.Message);
                    dsinfo.StrException = "查询相同内容列表异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询指定问卷内相同项目的次数
        public int GetRowsItems(string projectid, string itemid, string strStaffid)
        {
            // Holds the count, and the catch also returns it unchanged, so a failure comes back as
            // 0; here a zero does not separate failure from no matches, unlike SelectStaff's -1.
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // COUNT(*) over the same filter as SelectListSameItemsId, so for the same
                // arguments it equals that method's row count; in the A, B, C example it gives 2.
                sqlcmd.CommandText = "select COUNT(*) from dc_list where [projectid]=@projectid AND itemid=@itemid AND [staffid]!=@staffid ";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@itemid", itemid);
                try   //跳转到异常捕获
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // Converted without a format provider; for a boxed int the provider has no
                        // effect, so the result matches the methods that pass one.
                        i = Convert.ToInt32(obj);
                    }
                    // The using block disposes the connection afterwards; Dispose after Close does
                    // not fail.
                    pConn.Close();
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs GetRowsItems", e.Message);
                    return i;
                }
            }
            return i;
        }
        //按员工重复的回填内容查询
        public DataSetInfo SelectListSameItemsContent(string projectid, string itemContent, string strStaffid)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Matches the free-text itemcontent instead of itemid, returning other staff's
                // rows whose content equals the given text under the column's collation; the
                // caller's own rows and NULL staffid rows are excluded.
                sqlcmd.CommandText = "select * from dc_list where [projectid]=@projectid AND itemcontent=@itemcontent AND  [staffid]!=@staffid ";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@itemcontent", itemContent);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    // No match yields an empty table, not a failure.
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListSameItems", e.Message);
                    dsinfo.StrException = "查询相同内容列表异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询指定问卷内相同项目的回填内容的次数，后台程序需要筛选（转分析）
        public int Rows(string projectid, string itemContent, string strStaffid)
        {
            // Count counterpart to SelectListSameItemsContent; as in GetRowsItems, the catch
            // returns this value unchanged, so failure also reads as 0.
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Same filter as SelectListSameItemsContent, so both agree on how many rows match
                // for the same arguments.
                sqlcmd.CommandText = "select COUNT(*) from dc_list where [projectid]=@projectid AND itemcontent=@itemcontent AND  [staffid]!=@staffid ";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@itemcontent", itemContent);
                try   //跳转到异常捕获
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj);
                    }
                    pConn.Close();
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    // Logged under the tag Rows, which the date-range overload below does not use.
                    exlog.InsException("dc_listDAO.cs Rows", e.Message);
                    return i;
                }
            }
            return i;
        }
        //查询重复项目的记录数 传入问卷标识（dcid）、所属选题（projectid）、选项内容
        public int GetRepeat(string dcid, string projectid, string itemcontent)
        {
            // Failure sets -1 before returning, so it cannot be confused with a zero count.
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // Counts rows in one dcid and projectid whose itemcontent equals the given text,
                // across all staff; two staff who entered the same text give 2, so any result
                // above 0 means the text is already present there.
                cmd.CommandText = "select count(1) from dc_list where [dcid]=@dcid AND [projectid]=@projectid AND itemcontent=@itemcontent";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@itemcontent", itemcontent);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs GetRepeat", e.Message);
                    i = -1;
                    return i;
                }
            }
            return i;
        }
        //根据问卷标识删除记录
        public TransitInfo DelTitleId(string strTitleid)
        {
            // A fresh result for each delete, read the same way as in InsList.
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Removes every dc_list row for the dcid, across all projects, staff and items;
                // SuccessRows is the number removed, and 0 when nothing matched is not treated as
                // an error.
                sqlcmd.CommandText = "DELETE  dc_list  WHERE [dcid]= @dcid";
                sqlcmd.Parameters.AddWithValue("@dcid", strTitleid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    // ExecuteNonQuery reports the row count, which can be many for this filter.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs delTitleid", e.Message);
                    trinfo.StrException = "删除问卷项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //根据内容项目编号删除记录
        public TransitInfo DelItem(string itemid)
        {
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Removes every row carrying the itemid, whatever its dcid, projectid or staff.
                sqlcmd.CommandText = "DELETE  dc_list  WHERE [itemid]= @itemid";
                sqlcmd.Parameters.AddWithValue("@itemid", itemid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs delItem", e.Message);
                    // Only StrException is set on failure, as in the other delete methods.
                    trinfo.StrException = "删除问卷问卷选项异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //根据选题和用户删除行记录
        public TransitInfo DelProject(string projectid, string staffid)
        {
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Clears one staff member's rows within a projectid, in every dcid at once.
                sqlcmd.CommandText = "DELETE  dc_list  WHERE [projectid]= @projectid AND [staffid]=@staffid";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", staffid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    // Zero means the staff member had no rows in that project.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs delProject", e.Message);
                    trinfo.StrException = "删除问卷选题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //删除问卷中一道选题的记录
        public TransitInfo DelProject0(string dcid, string projectid)
        {
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Clears every staff member's rows for one projectid, but only inside the given
                // dcid, unlike DelProject which spans all dcids for one staff member.
                sqlcmd.CommandText = "DELETE  dc_list  WHERE [projectid]= @projectid AND [dcid]=@dcid";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@dcid", dcid);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs delProject0", e.Message);
                    trinfo.StrException = "删除问卷选题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //查询员工指定选题在指定日期范围的内容
        public DataSetInfo SelectListStaffId(string projectid, string strStaffId, DateTime dtStar, DateTime dtEnd)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // The LEFT JOIN keeps dc_list rows whose itemid has no dc_items.id match, with
                // iditemcontent NULL for them; the alias keeps dc_items.itemcontent apart from
                // dc_list.itemcontent. Both bounds are inclusive, so an end value at midnight
                // leaves out rows stamped later that day.
                sqlcmd.CommandText = "select dc_list.*,dc_items.itemcontent as iditemcontent from [dc_list] left join dc_items on dc_list.itemid=dc_items.id where dc_list.projectid=@projectid AND dc_list.staffid=@staffid AND dc_list.operationtime>=@dtStar AND dc_list.operationtime<=@dtEnd";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffId);
                // DateTime values are sent as the SQL datetime type, whose range starts far above
                // DateTime.MinValue, so passing MinValue as a bound makes execution fail and lands
                // in the catch.
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e) //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListStaffid", e.Message);
                    dsinfo.StrException = "查询问卷异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询员工指定选题的全部内容
        public DataSetInfo SelectListStaffId(string projectid, string strStaffId)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Same join without the time filter: all of the staff member's rows in the project
                // across every dcid.
                sqlcmd.CommandText = "select dc_list.*,dc_items.itemcontent as iditemcontent from [dc_list] left join dc_items on dc_list.itemid=dc_items.id where dc_list.projectid=@projectid AND dc_list.staffid=@staffid";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffId);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e) //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListStaffid", e.Message);
                    dsinfo.StrException = "查询问卷异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询员工在指定问卷、指定选题的全部内容
        public DataSetInfo SelectListStaffId(string Dcid, string projectid, string strStaffId)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Same join narrowed to a single dcid as well as projectid and staffid.
                sqlcmd.CommandText = "select dc_list.*,dc_items.itemcontent as iditemcontent from [dc_list] left join dc_items on dc_list.itemid=dc_items.id where dc_list.dcid=@dcid AND  dc_list.projectid=@projectid AND dc_list.staffid=@staffid";
                sqlcmd.Parameters.AddWithValue("@dcid", Dcid);
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffId);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e) //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListStaffid", e.Message);
                    dsinfo.StrException = "查询问卷异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询员工指定选题在指定日期范围的内容
        public DataSetInfo SelectListStaffidDefault(string projectid, string strStaffId, DateTime dtStar, DateTime dtEnd)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Same inclusive range filter as the four-argument SelectListStaffId but without
                // the dc_items join, so the result has no iditemcontent column.
                sqlcmd.CommandText = "select * from [dc_list] where projectid=@projectid AND staffid=@staffid AND operationtime>=@dtStar AND operationtime<=@dtEnd";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffId);
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e) //语句块可能显示例外
                {
                    // This tag is shared with the two-argument SelectListStaffidDefault.
                    exlog.InsException("dc_listDAO.cs selectListStaffid1", e.Message);
                    dsinfo.StrException = "查询问卷异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询问卷指定日期范围内选择指定项目的记录数
        public int SelectListCount(string dcid, string projectid, string itemid, DateTime dtStar, DateTime dtEnd)
        {
            // Failure resets this to 0 and returns, so a zero can mean either no match or an
            // error.
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // Counts rows in a dcid and projectid that chose itemid with operationtime inside
                // the inclusive range.
                cmd.CommandText = "select count(1) from [dc_list] where dcid=@dcid AND  projectid=@projectid AND itemid=@itemid AND operationtime>=@dtStar AND operationtime<=@dtEnd";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListCount", e.Message);
                    i = 0;
                    return i;
                }
            }
            return i;
        }
        //获取员工指定问卷包含的的流水账行数
        public int GetDetailsSum(string dcid, string strStaffId)
        {
            // Failure sets -1 and falls through to the return below instead of returning early,
            // with the same result.
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // Counts every row one staff member has in a dcid, across all projects and items.
                cmd.CommandText = "select count(1) from [dc_list] where dcid=@dcid AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e)
                {
                    // Logged under the SelectListCount tag, so log entries do not show which of
                    // the two methods failed.
                    exlog.InsException("dc_listDAO.cs selectListCount", e.Message);
                    i = -1;
                }
            }
            return i;
        }
        //查询问卷指定日期范围内指定行选择指定项目的记录数
        public int SelectListCount(string dcid, string projectid, string itemid, DateTime dtStar, DateTime dtEnd, string RowsItemId)
        {
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // Adds rowid to the filter. Example: four rows for item X, three with rowid R1 and
                // one with R2; passing R1 gives 3, while the five-argument overload gives 4.
                cmd.CommandText = "select count(1) from [dc_list] where dcid=@dcid AND  projectid=@projectid AND itemid=@itemid AND operationtime>=@dtStar AND operationtime<=@dtEnd AND rowid=@rowid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                cmd.Parameters.AddWithValue("@rowid", RowsItemId);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        i = Convert.ToInt32(obj, cultureProvider.Cu());
                    }
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListCount", e.Message);
                    // As in the five-argument overload, failure returns 0.
                    i = 0;
                    return i;
                }
            }
            return i;
        }
        //查询员工指定选题的全部内容
        public DataSetInfo SelectListStaffidDefault(string projectid, string strStaffId)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Plain select without join or time filter; it returns the same rows as
                // SelectListStaff, but without that method's ORDER BY.
                sqlcmd.CommandText = "select * from [dc_list] where projectid=@projectid AND staffid=@staffid";
                sqlcmd.Parameters.AddWithValue("@projectid", projectid);
                sqlcmd.Parameters.AddWithValue("@staffid", strStaffId);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter();
                sqldap.SelectCommand = sqlcmd;
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectListStaffid1", e.Message);
                    dsinfo.StrException = "查询问卷异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //查询指定问卷在指定日期范围内不相同的人员ID
        public DataSetInfo SelectStaffId(string dcid, DateTime dtStar, DateTime dtEnd)
        {
            //初始化DataSetInfo类的实例 存储类 
            dsinfo = new DataSetInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // distinct leaves one row per staffid that has any row in the dcid inside the
                // range; a NULL staffid, if present, forms a row of its own.
                sqlcmd.CommandText = "select distinct staffid from [dc_list] where dcid=@dcid AND operationtime>=@dtStar AND operationtime<=@dtEnd";
                sqlcmd.Parameters.AddWithValue("@dcid", dcid);
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                //创建一个 ADO.NET的桥 DataAdapter（数据 适配器）用于填充DataSet  
                SqlDataAdapter sqldap = new SqlDataAdapter
                {
                    SelectCommand = sqlcmd
                };
                DataSet dscustomer = new DataSet();  //create a new DataSet
                try   //跳转到异常捕获
                {
                    // The result table has a single staffid column.
                    sqldap.Fill(dscustomer);
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_listDAO.cs selectStaffid", e.Message);
                    dsinfo.StrException = "查询指定问卷不相同的人员ID异常。";
                    return dsinfo;
                }
                //用DataSetInfo类定义的Ds属性赋值
                dsinfo.Ds = dscustomer;
            }
            return dsinfo;
        }
        //问卷调查指定时间范围计算总人数
        public int Rows(string dcid, DateTime dtStar, DateTime dtEnd)
        {
            int i = 0;
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // COUNT(distinct staffid) counts people, not rows: staff A with three rows and B
                // with one in range give 2. NULL staffids are ignored here, so this can be one
                // less than the row count of SelectStaffId for the same arguments.
                sqlcmd.CommandText = "select COUNT(distinct staffid) from [dc_list] where dcid=@dcid AND operationtime>=@dtStar AND operationtime<=@dtEnd";
                sqlcmd.Parameters.AddWithValue("@dcid", dcid);
                sqlcmd.Parameters.AddWithValue("@dtStar", dtStar);
                sqlcmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                try   //跳转到异常捕获
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // As in the other Rows overload, a failure before this line leaves 0 to be
                        // returned.
                        i = Convert.ToInt32(obj);
                    }
                    pConn.Close();
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    // Logged under the selectStaffid tag also used by SelectStaffId.
                    exlog.InsException("dc_listDAO.cs selectStaffid", e.Message);
                    return i;
                }
            }
            return i;
        }
        //根据员工号查询该员工填写该问卷的时间
        public string SelectOperationTime(string dcid, string strStaffId)
        {
            // An empty result means either no row for that dcid and staff member or a failure.
            string str = "";
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = pConn.CreateCommand();
                // CONVERT style 20 renders operationtime as yyyy-mm-dd hh:mi:ss text, so the
                // caller receives a string, not a DateTime; with no ORDER BY, which matching row
                // supplies the time is not fixed.
                cmd.CommandText = "select Top 1 CONVERT(varchar(100),[operationtime],20) AS operationtime from [dc_list] where dcid=@dcid AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // ExecuteScalar gives null when no row matches; a NULL operationtime comes
                        // back as DBNull, whose ToString is an empty string.
                        str = obj.ToString();
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_listDAO.cs selectOperationtime", e.Message);
                    str = "";
                    return str;
                }
            }
            return str;
        }
    }
}
