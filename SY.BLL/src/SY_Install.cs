/*
 * Rebuilds the database tables of this module. Each createTable_ method asks
 * ls_publicclass.selectTable whether its table exists, drops it through ls_install.delTable when
 * rowsnum is above zero, and then has sy_install create it afresh, so any existing rows are lost.
 * createTable_SY first adds a manager rank through ls_managersDAO and then runs all sixteen table
 * methods in a fixed order, stopping at the first non-null strException. Tables rebuilt before
 * that point stay rebuilt.
 */
using SY.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.BLL
{
    public class SY_Install
    {
        /// <summary>
        /// ls_install supplies only the drop step in this class; every create call goes to
        /// sy_install instead.
        /// </summary>
        ls_install LS_installDAO = new ls_install();
        sy_install installDAO = new sy_install();
        /// <summary>
        /// Shared result holder: each step overwrites it, and its strException after each step
        /// decides whether the next step runs.
        /// </summary>
        transitinfo trinfo = new transitinfo();

        ls_publicclass publicDAO = new ls_publicclass();
        ls_managersDAO ls_managersDAO = new ls_managersDAO();

        /// <summary>
        /// Rebuilds sy_class. The same three steps (probe, conditional drop, create) are repeated
        /// unchanged by every createTable_ method in this class, differing only in table name and
        /// create call.
        /// </summary>
        public transitinfo createTable_class()
        {
            string strTablename = "sy_class";
            // Existence probe by table name; a probe failure returns before anything is dropped or
            // created.
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // rowsnum above zero is taken to mean the table exists; at zero the drop is skipped
            // and only the create runs.
            if (trinfo.rowsnum > 0)
            {
                // The drop comes before the create so the create does not meet a table of the same
                // name; if the drop reports an exception, no create is attempted.
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_class();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_course with the same probe, drop and create steps; existing course rows are
        /// lost.
        /// </summary>
        public transitinfo createTable_course()
        {
            string strTablename = "sy_course";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_course();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_coursegrade the same way; its earlier rows are dropped along with the table.
        /// </summary>
        public transitinfo createTable_coursegrade()
        {
            string strTablename = "sy_coursegrade";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_coursegrade();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_lab using the probe, conditional drop and create sequence shown in
        /// createTable_class.
        /// </summary>
        public transitinfo createTable_lab()
        {
            string strTablename = "sy_lab";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_lab();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_labplan the same way; a probe or drop failure returns before the create
        /// runs.
        /// </summary>
        public transitinfo createTable_labplan()
        {
            string strTablename = "sy_labplan";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_labplan();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_plan with the same three steps.
        /// </summary>
        public transitinfo createTable_plan()
        {
            string strTablename = "sy_plan";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_plan();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_planbbs with the same three steps.
        /// </summary>
        public transitinfo createTable_planbbs()
        {
            string strTablename = "sy_planbbs";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_planbbs();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_plancheck with the same three steps.
        /// </summary>
        public transitinfo createTable_plancheck()
        {
            string strTablename = "sy_plancheck";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_plancheck();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_labplanchange with the same three steps.
        /// </summary>
        public transitinfo createTable_labplanchange()
        {
            string strTablename = "sy_labplanchange";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_labplanchange();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_semester_plan with the same three steps.
        /// </summary>
        public transitinfo createTable_semester_plan()
        {
            string strTablename = "sy_semester_plan";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_semester_plan();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_suibi with the same three steps.
        /// </summary>
        public transitinfo createTable_suibi()
        {
            string strTablename = "sy_suibi";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_suibi();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_semester with the same three steps.
        /// </summary>
        public transitinfo createTable_semester()
        {
            string strTablename = "sy_semester";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_semester();

            return trinfo;
        }

        /// <summary>
        /// The probed and dropped name is the lowercase sy_t1, while the create call is
        /// createTable_syT1; both must name the same table for the drop to clear the way for the
        /// create.
        /// </summary>
        public transitinfo createTable_syT1()
        {
            string strTablename = "sy_t1";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_syT1();

            return trinfo;
        }

        /// <summary>
        /// Same as createTable_syT1 but for sy_t2.
        /// </summary>
        public transitinfo createTable_syT2()
        {
            string strTablename = "sy_t2";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_syT2();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_teachercheck with the same three steps.
        /// </summary>
        public transitinfo createTable_teachercheck()
        {
            string strTablename = "sy_teachercheck";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_teachercheck();

            return trinfo;
        }

        /// <summary>
        /// Rebuilds sy_teacherclass with the same three steps.
        /// </summary>
        public transitinfo createTable_teacherclass()
        {
            string strTablename = "sy_teacherclass";
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            //创建表
            trinfo = installDAO.createTable_teacherclass();

            return trinfo;
        }


        /// <summary>
        /// 创建本模块的所有数据表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_SY()
        {

            // The manager rank is added before any table is touched, so a failure here returns
            // with every existing table left as it was.
            trinfo = ls_managersDAO.ins_managerrank("教务管理员");//添加教务管理员的权限
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // Tables are rebuilt in this sequence, each only if the previous step reported no
            // exception. Dropping and recreating happen table by table, so a failure partway
            // through leaves a mix of new empty tables and old ones.
            trinfo = this.createTable_class();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_course();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_coursegrade();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_lab();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_labplan();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_plan();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_planbbs();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // sy_labplanchange is rebuilt before sy_plancheck here, the reverse of the order in
            // which their methods are declared above.
            trinfo = this.createTable_labplanchange();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_plancheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_semester_plan();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_suibi();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_semester();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_teachercheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_teacherclass();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_syT1();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = this.createTable_syT2();
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // On success this is the transitinfo from createTable_syT2, the last step in the
            // chain.
            return trinfo;
        }
    }
}
