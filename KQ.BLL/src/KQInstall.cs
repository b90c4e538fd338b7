/*
 * Sets up the attendance module's database by creating nine tables, each through a method that
 * drops the table if it already exists and then asks KqInstallDAO to create it. CreateTableKQ runs
 * all nine in a fixed sequence and returns at the first result with a StrException, so tables
 * handled before the failure have already been recreated and later ones are untouched. Because an
 * existing table is dropped first, running any of these methods on a live database discards the
 * rows that table held. Each result is stored in the shared trinfo field before it is returned.
 */
using KQ.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace KQ.BLL
{
    public class KQInstall
    {

        /// <summary>
        /// 建表kq_attendanceDetails
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableAttendanceDetails()
        {
            // The name is used only for the existence check and the drop; which table gets created
            // is decided inside the DAO method.
            string strTableName = "kq_attendancedetails";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                // The drop runs before creation; if it fails, creation is skipped and the drop's
                // error is returned.
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // Creation runs whether or not a table was dropped, and its TransitInfo is returned as
            // is.
            trinfo = kq_installDAO.CreateTableAttendanceDetails();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_attendanceList
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableAttendanceList()
        {
            string strTableName = "kq_attendancelist";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                // Dropping kq_attendancelist also removes any project columns added to it through
                // KQAttendanceList.InsProject.
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableAttendancelist();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_attregulation
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableAttregulation()
        {
            string strTableName = "kq_attregulation";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableAttregulation();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_info
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKqInfo()
        {
            string strTableName = "kq_info";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableKqinfo();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_iplist
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKqIpList()
        {
            string strTableName = "kq_iplist";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableKqiplist();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_staffip
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKqStaffIp()
        {
            string strTableName = "kq_staffip";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableKqstaffip();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_project_b
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableProjectB()
        {
            string strTableName = "kq_project_b";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                // Recreating kq_project_b empties the list of project names that
                // KQAttendanceList.DsFormant checks imported sheets against.
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableProjectB();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_t1
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKqT1()
        {
            string strTableName = "kq_t1";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableKqT1();
            return trinfo;
        }

        /// <summary>
        /// 建表kq_t2
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKqT2()
        {
            string strTableName = "kq_t2";
            //如果存在则先删除
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = kq_installDAO.CreateTableKqT2();
            return trinfo;
        }

        /// <summary>
        /// 建表(kq)
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKQ()
        {
            // Each step must succeed before the next starts; the first StrException is returned
            // and the remaining tables are left as they were.
            trinfo = CreateTableAttendanceDetails();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableAttendanceList();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableAttregulation();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKqInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKqIpList();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKqStaffIp();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKqT1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKqT2();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // kq_project_b comes last, and its result is returned whether or not it succeeded.
            trinfo = CreateTableProjectB();
            return trinfo;
        }

        /// <summary>
        /// kq_installDAO creates the tables, LS_installDAO drops them and publicDAO checks whether
        /// they exist.
        /// </summary>
        private readonly KqInstallDAO kq_installDAO = new KqInstallDAO();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSInstallDAO LS_installDAO = new LSInstallDAO();
        private readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();
    }
}
