/*
 * Maintains class rows in sy_class. It can insert, change name and sort order by id, delete by id
 * or by whole semester, read a semester's or a grade's classes into a DataSet, and count classes
 * of a grade in a semester. Every method builds its own connection from the "lsstring" string via
 * configstringDAO.Decryplssting and returns a new transitinfo or datasetinfo; exceptions are
 * logged through exlog.insexception and turned into a fixed strException text. The paixu column
 * carries the display order: insClass and updateClass write it, and selectClass_semester sorts by
 * it. selectconn only reports a match through strException and does not stop insClass, so any
 * duplicate check has to be called separately.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace SY.DAL_SQL
{
    public class sy_classDAO
    {
        /// <summary>
        /// Used only as the second argument of Convert.ToInt32 in selectconn.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Replaced with a new object at the start of each write or count method, so results
        /// already returned are not altered by later calls.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced with a new object at the start of each read method.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        ///   增加班级
        /// </summary>
        public transitinfo insClass(int nPaixu, string strGrade, string strClassname, string strSemestername)
        {
            // Starting from a new object keeps the previous call's rowscount and strException out
            // of this result.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // paixu is the value selectClass_semester sorts by, so the number passed here sets
                // where the class appears in that list.
                cmd.CommandText = "INSERT INTO sy_class (paixu,grade,classname,semestername) VALUES (@paixu,@grade,@classname,@semestername)";
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClassname);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // The insert count goes to rowscount, while delete and update methods here use
                    // rowsnum.
                    trinfo.rowscount = cmd.ExecuteNonQuery();


                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs insClass", e.Message);
                    trinfo.strException = "插入班级异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }//insClass

        /// <summary>
        ///   删除班级
        /// </summary>
        public transitinfo delClass(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Deleting an id with no matching row affects nothing; rowsnum is then 0 and
                // strException stays unset, the same as a success.
                cmd.CommandText = "DELETE sy_class where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs delClass", e.Message);
                    trinfo.strException = "删除年级异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }//delClass

        /// <summary>
        ///   删除
        /// </summary>
        public transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Removes every class of the semester with no other condition.
                // sy_checkDAO.delSemestername clears the same semester from sy_plancheck on its
                // own connection, with no shared transaction between the two.
                cmd.CommandText = "DELETE sy_class where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs delSemestername", e.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }//delSemestername
        /// <summary>
        ///   查询班级信息
        /// </summary>
        public datasetinfo selectClass_semester(string strSemester)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Rows sort by paixu ascending; classes with equal paixu have no defined order
                // among themselves.
                cmd.CommandText = "select * from [sy_class] where semestername=@semestername order by paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs selectClass_semester", e.Message);
                    dsinfo.strException = "查询班级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectClass_semester

        /// <summary>
        ///   查询班级信息
        /// </summary>
        public datasetinfo selectClass(string strSemester,string strGrade)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Filters on semester and grade with no ORDER BY, so unlike selectClass_semester
                // the rows are not sorted by paixu.
                cmd.CommandText = "select * from [sy_class] where semestername=@semestername AND  grade=@grade";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    // The log tag is the one selectClass_semester uses, so failures of the two
                    // readers share an entry name.
                    exlog.insexception("sy_classDAO.cs selectClass_semester", e.Message);
                    dsinfo.strException = "查询班级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectClass
        /// <summary>
        ///   是否已经添加此年级
        /// </summary>
        public transitinfo selectconn( string strGrade,string strSemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                // count(*) always returns exactly one row, so ExecuteScalar yields a number even
                // when no class matches.
                cmd.CommandText = "select count(*) from sy_class where grade=@grade AND semestername=@semestername";
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // Example: two classes of the grade in that semester give 2 > 0, so the
                    // "already added" message is set; a count of 0 leaves strException as the new
                    // object had it. The count check and a query failure both use strException, so
                    // callers can only tell them apart by the text.
                    if (Convert.ToInt32(cmd.ExecuteScalar(),mg.cu()) > 0)
                    {
                        trinfo.strException = "已经添加。";
                    }
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs selectconn", e.Message);
                    trinfo.strException = "年级查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }//selectconn

        /// <summary>
        ///   修改班级
        /// </summary>
        public transitinfo updateClass(string strId, string strClass,int nPaixu)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Only classname and paixu change; grade and semester stay as inserted. An id with
                // no row affects nothing, so rowsnum is 0 and no error is reported.
                cmd.CommandText = "UPDATE sy_class SET classname=@classname, paixu=@paixu where id=@id";
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();


                    // The affected row count goes to rowsnum; strException stays unset on this
                    // path.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    exlog.insexception("sy_classDAO.cs updateClass", e.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }//updateClass
    }//class
}
