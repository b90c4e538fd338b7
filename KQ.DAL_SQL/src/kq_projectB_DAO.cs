/*
 * Maintains the field list stored in kq_project_b, where each row pairs a sort number 序号 with a
 * field name 字段名称. selectFieldList returns the rows ordered by 序号, and insField adds a row.
 * selectFieldrows counts rows with a given name, while updateFieldId, updateField and delField
 * change or remove rows matched by name. Every method opens its own connection from lsstring via
 * configstringDAO.Decryplssting and passes all caller values as parameters. Failures are reported
 * through strException after the message goes to exlog.insexception.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace KQ.DAL_SQL
{
    public class kq_projectB_DAO
    {
        //本地变量
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 考勤模块-字段列表
        /// </summary>
        /// <returns>字段表</returns>
        public datasetinfo selectFieldList()
        {
            //连接数据库  
            dsinfo = new datasetinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Rows are sorted by 序号 so the DataSet comes back in display order. Rows with
                // equal 序号 have no defined order among themselves.
                sqlComm.CommandText = "select * from kq_project_b ORDER BY [序号]";


                SqlDataAdapter sqlDa = new SqlDataAdapter();
                sqlDa.SelectCommand = sqlComm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection on its own; on failure dsinfo.ds stays
                    // unassigned.
                    sqlDa.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs selectFieldList", ex.Message);
                    dsinfo.strException = "查询字段列表异常。";
                    return dsinfo;
                }


                dsinfo.ds = ds;
            }
            return dsinfo;

        }

        /// <summary>
        /// 考勤模块-添加字段
        /// </summary>
        /// <param name="nid">序号</param>
        /// <param name="strField">字段名称</param>
        /// <returns>插入记录数</returns>
        public transitinfo insField(int nid, string strField)
        {
            //连接数据库  
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // There is no duplicate check: an existing name or number is inserted again.
                // selectFieldrows gives a count a caller can test first.
                sqlComm.CommandText = "INSERT INTO kq_project_b ([序号],[字段名称]) VALUES (@nid,@strField)";
                sqlComm.Parameters.AddWithValue("@nid", nid);
                // A null strField is not sent as SQL NULL by AddWithValue. The command then fails,
                // and the catch sets strException.
                sqlComm.Parameters.AddWithValue("@strField", strField);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs insField", ex.Message);
                    trinfo.strException = "添加字段异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }



        /// <summary>
        /// 考勤模块-查询字段
        /// </summary>
        public transitinfo selectFieldrows(string strField)
        {
            //连接数据库  
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // count(*) always returns one row, so ExecuteScalar yields a number, which is zero
                // when the name is absent.
                sqlComm.CommandText = "select count(*) from kq_project_b where  [字段名称]=@strField";
                sqlComm.Parameters.AddWithValue("@strField", strField);


                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // The count goes into rowscount, not the rowsnum used by the write methods.
                    trinfo.rowscount = Convert.ToInt32(sqlComm.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs selectFieldrows", ex.Message);
                    trinfo.strException = "查询字段异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }

        /// <summary>
        /// 修改字段排序号
        /// </summary>
        public transitinfo updateFieldId(string strField, int nFieldId)
        {
            //连接数据库  
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Rows are matched by name, so every row sharing that name gets the new number.
                // rowsnum is 0 when the name is absent.
                sqlComm.CommandText = "UPDATE kq_project_b SET [序号]=@nFieldId WHERE  [字段名称] = @strField ";
                sqlComm.Parameters.AddWithValue("@strField", strField);
                sqlComm.Parameters.AddWithValue("@nFieldId", nFieldId);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs updateFieldId", ex.Message);
                    trinfo.strException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }



        /// <summary>
        /// 考勤模块-修改字段名
        /// </summary>
        public transitinfo updateField(string strOldField, string strNewField)
        {
            //连接数据库  
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Renames every row whose name equals strOldField. The new name is not checked
                // against names already in the table.
                sqlComm.CommandText = "UPDATE kq_project_b SET [字段名称]=@strNewField WHERE [字段名称] = @strOldField ";
                sqlComm.Parameters.AddWithValue("@strOldField", strOldField);
                sqlComm.Parameters.AddWithValue("@strNewField", strNewField);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs updateField", ex.Message);
                    trinfo.strException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }



        /// <summary>
        /// 考勤模块-删除字段
        /// </summary>
        public transitinfo delField(string strField)
        {
            //连接数据库  
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlComm = sqlConn.CreateCommand();
                // Removes every row with that name. The remaining rows keep their 序号, so deleting
                // number 2 from 1, 2, 3 leaves a gap: 1, 3.
                sqlComm.CommandText = "DELETE  kq_project_b  WHERE  [字段名称] = @strField ";
                sqlComm.Parameters.AddWithValue("@strField", strField);

                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("kq_projectB_DAO.cs delField", ex.Message);
                    trinfo.strException = "删除字段异常。";
                    return trinfo;
                }
            }
            return trinfo;

        }





    }
}
