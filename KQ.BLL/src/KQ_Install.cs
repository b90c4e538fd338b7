/*
 * Creates the attendance module's database tables. Each createTable_ method asks
 * publicDAO.selectTable whether its table exists, drops the table through LS_installDAO when
 * rowsnum is above zero, and then has kq_installDAO build it again, so running an installer
 * discards whatever data that table held. createTable_KQ runs kq_installDAO.ins_kqrank and then
 * all ten table installers in a fixed order, stopping at the first result whose strException is
 * set; tables already rebuilt before a failure stay as they are.
 */
namespace KQ.BLL
{
    public class KQ_Install
    {
        private KQ.DAL_SQL.kq_install kq_installDAO = new KQ.DAL_SQL.kq_install();
        /// <summary>
        /// Status holder reassigned by every step; each method returns the last status it received.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Drops a table by name before it is recreated.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_install LS_installDAO = new GARTATRO.DAL_SQL.ls_install();
        /// <summary>
        /// Used only to ask whether a named table exists; the answer comes back in rowsnum.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_publicclass publicDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        ///安装迟到名单日报
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_AttendanceDetails()
        {
            // The same literal name is used for both the existence check and the drop.
            string tablename = "kq_attendancedetails";
            trinfo = publicDAO.selectTable(tablename);
            // An error in the existence check returns before anything is dropped.
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                // If the drop fails, the create is skipped and the drop's error is returned
                // instead.
                if (trinfo.strException != null) return trinfo;
            }
            // The create's status is returned as it is.
            trinfo = kq_installDAO.createTable_AttendanceDetails();
            return trinfo;
        }
        /// <summary>
        /// 安装迟到名单月报
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_Attendancelist()
        {
            string tablename = "kq_attendancelist";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = kq_installDAO.createTable_Attendancelist();
            return trinfo;
        }
        /// <summary>
        /// 安装考勤规定
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_Attregulation()
        {
            string tablename = "kq_attregulation";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }

            trinfo = kq_installDAO.createTable_Attregulation();
            return trinfo;
        }
        /// <summary>
        ///安装全局系统安装
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_Kqinfo()
        {
            string tablename = "kq_info";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = kq_installDAO.createTable_Kqinfo();
            return trinfo;
        }
        /// <summary>
        /// 安装特权IP
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_Kqiplist()
        {
            string tablename = "kq_iplist";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = kq_installDAO.createTable_Kqiplist();
            return trinfo;
        }
        /// <summary>
        /// 安装设置人员IP
        /// </summary>
        public GARTATRO.Model.transitinfo createTable_Kqstaffip()
        {
            string tablename = "kq_staffip";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = kq_installDAO.createTable_Kqstaffip();
            return trinfo;
        }
        /// <summary>
        /// 安装人员部门及职位
        /// </summary>
         public GARTATRO.Model.transitinfo createTable_postanddepartment()
        {
            string tablename = "kq_postanddepartment";
            trinfo = publicDAO.selectTable(tablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(tablename);
                if (trinfo.strException != null) return trinfo;
            }
            trinfo = kq_installDAO.createTable_postanddepartment();
            return trinfo;
        }
         /// <summary>
         /// Same check, drop and create sequence, applied to kq_project_b.
         /// </summary>
         public GARTATRO.Model.transitinfo createTable_project_b()
         {
             string tablename = "kq_project_b";
             trinfo = publicDAO.selectTable(tablename);
             if (trinfo.strException != null) return trinfo;
             if (trinfo.rowsnum > 0)
             {
                 trinfo = LS_installDAO.delTable(tablename);
                 if (trinfo.strException != null) return trinfo;
             }
             trinfo = kq_installDAO.createTable_project_b();
             return trinfo;
         }
         /// <summary>
         /// Same check, drop and create sequence, applied to kq_t1.
         /// </summary>
         public GARTATRO.Model.transitinfo createTable_kqT1()
         {
             string tablename = "kq_t1";
             trinfo = publicDAO.selectTable(tablename);
             if (trinfo.strException != null) return trinfo;
             if (trinfo.rowsnum > 0)
             {
                 trinfo = LS_installDAO.delTable(tablename);
                 if (trinfo.strException != null) return trinfo;
             }
             trinfo = kq_installDAO.createTable_kqT1();
             return trinfo;
         }
         /// <summary>
         /// Same check, drop and create sequence, applied to kq_t2.
         /// </summary>
         public GARTATRO.Model.transitinfo createTable_kqT2()
         {
             string tablename = "kq_t2";
             trinfo = publicDAO.selectTable(tablename);
             if (trinfo.strException != null) return trinfo;
             if (trinfo.rowsnum > 0)
             {
                 trinfo = LS_installDAO.delTable(tablename);
                 if (trinfo.strException != null) return trinfo;
             }
             trinfo = kq_installDAO.createTable_kqT2();
             return trinfo;
         }

         public GARTATRO.Model.transitinfo createTable_KQ()
         {
             // This step has no existence check or drop here, so every full install calls it
             // again.
             trinfo = kq_installDAO.ins_kqrank();
             if (trinfo.strException != null) return trinfo;

             // From here on, each step drops and recreates its own table, and the sequence stops
             // at the first error.
             trinfo =  createTable_AttendanceDetails();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_Attendancelist();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_Attregulation();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_Kqinfo();
           
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_Kqiplist();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_Kqstaffip();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_kqT1();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_kqT2();
             if (trinfo.strException != null) return trinfo;

             trinfo = createTable_project_b();
             if (trinfo.strException != null) return trinfo;

             // The last step's status is returned whether or not it failed.
             trinfo = createTable_postanddepartment();
             return trinfo;
         }
    }
}
