/*
 * Provides create, read, update and delete access to the sy_coursegrade table, where each row ties
 * a semester to a course code, a grade, category values and a manager. Each public method builds a
 * fresh result object, decrypts the "lsstring" connection string through configstringDAO, runs one
 * parameterized command on its own connection and disposes it when the using block ends. Writes
 * and the existence check return a transitinfo carrying a row count or a message. Queries return a
 * datasetinfo wrapping a filled DataSet. Failures are not thrown: the exception message goes to
 * exlog.insexception with a method tag, and a fixed Chinese message is put in strException.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;


namespace SY.DAL_SQL
{

    public class sy_coursegradeDAO
    {
        /// <summary>
        /// Its cu() result is used only as the provider argument to Convert.ToInt32 in selectconn.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// Shared by the transitinfo methods, which each replace it with a new object before use. A
        /// later call therefore never changes an object returned earlier, but it does swap out what
        /// this field holds.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Replaced with a new object by each query method, the same way as trinfo.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        //添加学科年级
        public transitinfo inscoursegrade(string strSsemestername, string strCoursecode, string strGrade, string strCategories, string strCategories0)
        {
            // A fresh object keeps a previous call's count or message from showing up in this
            // result.
            trinfo = new transitinfo();
            // The using block disposes the connection on both the normal return and the catch
            // return.
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "INSERT INTO sy_coursegrade (semestername,coursecode,grade,categories,categories0) VALUES (@semestername,@coursecode,@grade,@categories,@categories0)";
                // A null argument leaves its parameter without a value, so SQL Server rejects the
                // command and the catch path returns the insert-failure message.
                sqlcmd.Parameters.AddWithValue("@semestername", strSsemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@categories", strCategories);
                sqlcmd.Parameters.AddWithValue("@categories0", strCategories0);
                try
                {
                    // A newly constructed connection is always closed, so Open runs on every call.
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();

                    // The count goes into rowscount here, while delCoursegrade and updatemanager
                    // use rowsnum, so callers of this method must read rowscount.
                    trinfo.rowscount = sqlcmd.ExecuteNonQuery();
                    return trinfo;

                }
                catch (Exception ex)
                {
                    // On failure rowscount keeps the default of the new object and only
                    // strException is set.
                    exlog.insexception("sy_coursegradeDAO.cs insSemester", ex.Message);
                    trinfo.strException = "插入学科年级异常。";
                    return trinfo;
                }
            }
        }
        
        //按id删除学科记录
        public transitinfo delCoursegrade(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // The id arrives as a string and SQL Server converts it to the column's type. A
                // non-numeric value fails the conversion and goes down the catch path.
                sqlcmd.CommandText = "DELETE sy_coursegrade where id=@id";
                sqlcmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();

                    // A missing id deletes nothing and gives rowsnum 0 with no message, so callers
                    // must test the count to detect it.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                    return trinfo;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs delCoursegrade", ex.Message);
                    trinfo.strException = "删除学科异常。";
                    return trinfo;
                }
            }
        }
        
        //查看所有年级学科--按学期、年级查询该年级所有学科，（有的在同年级可能同学科开设，有的播不开设）。
        public datasetinfo selectCourse(string strSemestername, string strCategories0)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // The LEFT JOIN keeps course-grade rows that have no match in sy_course, and
                // coursename is null for them. A course code listed twice in sy_course would
                // return such rows twice.
                sqlcmd.CommandText = "select sy_coursegrade.* ,sy_course.coursename from [sy_coursegrade] LEFT join sy_course ON sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.categories0 =@categories0 AND sy_coursegrade.semestername=@semestername";

                sqlcmd.Parameters.AddWithValue("@categories0", strCategories0);
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                // The connection is never opened here. Fill opens a closed connection itself and
                // closes it again afterwards.
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {

                    // Rows land in the DataSet's first table. An empty match still returns a table
                    // with no rows and no message.
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs selectCourse", ex.Message);
                    // On failure dsinfo.ds is never assigned, so callers should check strException
                    // before touching the DataSet.
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }

            }
        }
        



       
        
        //查询所有年级、班级开设学课----按学期
        public datasetinfo selectCoursegrade(string strSemestername, string strCoursecode)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // This uses the same join as selectCourse but filters on the course code instead
                // of categories0, giving every grade that offers that course in the semester.
                sqlcmd.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.coursecode=@coursecode AND sy_coursegrade.semestername=@semestername";
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {

                    sda.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs selectCoursegrade", ex.Message);
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }
            }
           
        }
   
        //查询——通过人员身份证
        public datasetinfo select_staffid(string strSemestername, string strStaffid,string strCategories0)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();                
                // The staff id is matched against the managerid column, which updatemanager
                // writes. Rows not yet given a manager never match.
                sqlcmd.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.managerid=@managerid AND sy_coursegrade.categories0 =@categories0 AND  sy_coursegrade.semestername=@semestername ";
                sqlcmd.Parameters.AddWithValue("@managerid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@categories0", strCategories0);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs select_staffid", ex.Message);
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }
            }
        }

        //查询-通过身份证-科目非实验 --（教师排课页面使用）
        public datasetinfo select_noshiyan_staffid(string strSemestername, string strStaffid, string strCategories0)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // Because of the categories != '实验' test, a row whose categories is NULL is
                // dropped too, since a comparison with NULL is never true.
                sqlcmd.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode= sy_course.coursecode  where sy_coursegrade.managerid=@managerid AND  sy_coursegrade.categories0 =@categories0 AND sy_coursegrade.categories !='实验'  AND   sy_coursegrade.semestername=@semestername";
                sqlcmd.Parameters.AddWithValue("@managerid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@categories0", strCategories0);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs select_noshiyan_staffid", ex.Message);
                    dsinfo.strException = "查询非实验学科异常。";
                    return dsinfo;
                }
            }
        

        }

        //查询id-通过年级 
        public datasetinfo select_Grade(string strSemestername, string strGrade)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // There is no join, so no coursename column comes back. Rows with categories '社团'
                // are excluded, and so are rows with NULL categories.
                sqlcmd.CommandText = "select * from [sy_coursegrade] where grade like @grade AND  categories != '社团' AND semestername=@semestername";
                // The value is wrapped in % for a substring match. For example, "7" matches grades
                // "7" and "17". Any % or _ inside strGrade acts as a wildcard, and an empty
                // strGrade matches every non-null grade.
                sqlcmd.Parameters.AddWithValue("@grade", "%" + strGrade + "%");
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = sqlcmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs select_Grade", ex.Message);
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }
            }

        }
      
        //查询存在与否（根据学科ID）
        public transitinfo selectconn(string strSemestername, string strCoursecode)
        {
            trinfo = new transitinfo();

            using (SqlConnection  sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                // This counts rows for the course in the semester regardless of grade. Any
                // existing row therefore marks the course as present for all grades.
                sqlcmd.CommandText = "select count(*) from sy_coursegrade where coursecode=@coursecode AND semestername=@semestername ";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.CommandType = CommandType.Text;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();
                    // ExecuteScalar returns the count. A count of 0 leaves strException unset, and
                    // that absence is the only "not found" signal.
                    if (Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "已经存在。";
                    }

                    return trinfo;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs selectconn", ex.Message);
                    // A query failure also sets strException. A caller that only tests whether a
                    // message exists will treat a failure the same as "already exists".
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }
        }


        
        //修改管理人
        public transitinfo updatemanager(string strid, string strManagerid, string strManagername, string strLabname,string strGrade)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // All four columns are overwritten together. To change only the manager, the
                // caller has to pass the current labname and grade back in.
                sqlcmd.CommandText = ("UPDATE sy_coursegrade SET managerid=@managerid,managername=@managername,labname=@labname,grade=@grade where id=@id");
                sqlcmd.Parameters.AddWithValue("@managerid", strManagerid);
                sqlcmd.Parameters.AddWithValue("@managername", strManagername);
                sqlcmd.Parameters.AddWithValue("@labname", strLabname);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                        sqlconn.Open();

                    // rowsnum is 1 when the id matches a single row and 0 when no row has that id.
                    // Neither case sets strException.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                    return trinfo;

                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_coursegradeDAO.cs updatemanager", ex.Message);
                    trinfo.strException = "修改管理人异常。";
                    return trinfo;
                }
            }
        }
        
    }

}
