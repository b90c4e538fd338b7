/*
 * Builds the KH module's database tables and can seed them with sample data. Each createTable_*
 * method checks for its table through publicDAO.selectTable, drops it through
 * LS_installDAO.delTable when it exists, and then recreates it through installDAO. createTable_KH
 * runs ins_khrank and then these methods in a fixed order. It stops at the first result whose
 * strException is set and returns that result. insexample then fills the new tables through other
 * business-layer classes: it syncs posts and departments, sets one privilege, adds four indicator
 * fields and four levels, and adds an evaluation plan. Every step overwrites the shared trinfo
 * field, so callers get the last step's result or the first failure.
 */
using System;
using System.Linq;
using KH.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.BLL;
namespace KH.BLL
{
    /// <summary>
    /// 安装业务逻辑层。
    /// </summary>
    public class KH_Install
    {
        /// <summary>
        /// Data-access objects and result holders shared by all methods; trinfo is reassigned by
        /// each step, so its contents only reflect the most recent call.
        /// </summary>
        kh_install installDAO = new kh_install();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_install LS_installDAO = new ls_install();
        ls_publicclass publicDAO = new ls_publicclass();
        /// <summary>
        /// Used only by insexample to sync the indicator library and add fields.
        /// </summary>
        KH_ProjectB projectB_BLL = new KH_ProjectB();
        /// <summary>
        /// 创建评估表。
        /// </summary>
        public transitinfo createTable_evaluation()
        {
            string strTableName = "kh_evaluation";
            // The pattern below is drop then create, so any rows already in kh_evaluation are lost
            // and the method can be run again on an installed database.
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            // rowsnum above zero means selectTable found the table; with zero the drop is skipped
            // and creation runs directly.
            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_evaluation();

            return trinfo;
        }

        /// <summary>
        ///创建上报表。
        /// </summary>
        public transitinfo createTable_evaluationset()
        {
            // Same check, drop and create sequence as createTable_evaluation, applied to
            // kh_evaluationset.
            string strTableName = "kh_evaluationset";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_evaluationset();
            return trinfo;
        }
        /// <summary>
        /// 创建岗位和部门关系表。
        /// </summary>
        public transitinfo createTable_postanddepartment()
        {
            // The drop and create sequence for kh_postanddepartment, the table that KH_Privileges
            // later queries per post.
            string strTableName = "kh_postanddepartment";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_postanddepartment();
            return trinfo;
        }

        /// <summary>
        /// 创建指标库。
        /// </summary>
        public transitinfo createTable_project_b()
        {
            // The drop and create sequence for kh_project_b, the indicator library that
            // KH_ProjectB maintains.
            string strTableName = "kh_project_b";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_project_b();
            return trinfo;
        }

        /// <summary>
        /// 创建信息表。
        /// </summary>
        public transitinfo createTable_info()
        {
            // Same sequence for kh_info, plus a data load afterwards.
            string strTableName = "kh_info";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.ins_info();
            // into_info only runs once the table was created, because a creation error returns
            // before the insert is tried.
            if (trinfo.strException != null)
                return trinfo;
            //写入数据。
            trinfo = installDAO.into_info();
            return trinfo;
        }

        /// <summary>
        /// 创建等级表。
        /// </summary>
        public transitinfo createTable_level()
        {
            // The drop and create sequence for kh_level, which insexample later fills through
            // KH_Level.inslevel.
            string strTableName = "kh_level";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.ins_level();
            return trinfo;
        }

        /// <summary>
        /// 创建总结分析表。
        /// </summary>
        public transitinfo createTable_summary()
        {
            // The method name says summary but the table checked and dropped is kh_staffsummary;
            // the table is created through ins_summary.
            string strTableName = "kh_staffsummary";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.ins_summary();
            return trinfo;
        }

        /// <summary>
        /// 创建考核T1，T2。
        /// </summary>
        public transitinfo createTable_khT1()
        {
            // Same sequence for kh_t1; createTable_khT2 repeats it for kh_t2.
            string strTableName = "kh_t1";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_khT1();
            return trinfo;
        }

        /// <summary>
        /// The drop and create sequence for kh_t2, with the same early return on any error.
        /// </summary>
        public transitinfo createTable_khT2()
        {
            string strTableName = "kh_t2";
            trinfo = publicDAO.selectTable(strTableName);
            if (trinfo.strException != null)
                return trinfo;

            if (trinfo.rowsnum > 0)//存在则删除此表。
            {
                trinfo = LS_installDAO.delTable(strTableName);
                if (trinfo.strException != null)
                    return trinfo;
            }
            //创建。
            trinfo = installDAO.createTable_khT2();
            return trinfo;
        }
        /// <summary>
        /// 创建考核表。
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_KH()
        {
            // ins_khrank runs first and has no existence check or drop in this method.
            trinfo = installDAO.ins_khrank();
            if (trinfo.strException != null)
                return trinfo;

            //创建评估表。
            trinfo = createTable_evaluation();
            if (trinfo.strException != null)
                return trinfo;

            //创建上报存档表。
            trinfo = createTable_evaluationset();
            if (trinfo.strException != null)
                return trinfo;

            //创建指标库。
            trinfo = createTable_project_b();
            if (trinfo.strException != null)
                return trinfo;

            //创建信息表。
            trinfo = createTable_info();
            if (trinfo.strException != null)
                return trinfo;

            //创建等级表。
            trinfo = createTable_level();
            if (trinfo.strException != null)
                return trinfo;

            //创建总结分析表。
            trinfo = createTable_summary();
            if (trinfo.strException != null)
                return trinfo;

            //创建T1表。
            trinfo = createTable_khT1();
            if (trinfo.strException != null)
                return trinfo;

            //创建T2表。
            trinfo = createTable_khT2();
            if (trinfo.strException != null)
                return trinfo;

            //创建岗位和部门关系表。
            trinfo = createTable_postanddepartment();
            // The last step's result is returned as is, so success means every earlier step had a
            // null strException.
            return trinfo;
        }
        #region 导入测试例子。
        /// <summary>
        /// Business-layer objects used only by the sample-data import.
        /// </summary>
        KH_Evaluation evaluationBLL = new KH_Evaluation();
        KH_Level KHLevelBLL = new KH_Level();
        KH_Privileges privilegesBLL = new KH_Privileges();
        /// <summary>
        /// 导入测试例子
        /// </summary>
        /// <returns></returns>
        public transitinfo insexample()
        {
            //更新岗位和部门。
            dsinfo = privilegesBLL.postPrivileges();
            // postPrivileges reports through a datasetinfo, so its error text is copied into
            // trinfo to fit this method's return type.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }

            //设置默认项目（如：办公室经理是否可以办理项目）。
            trinfo = privilegesBLL.updataPrivileges("经理", "办公室", "是");
            if (trinfo.strException != null)
                return trinfo;
            //增加指标。
            string[] fieldb = { "工作态度", "任务完成", "出勤", "工作实绩" };
            // Department rows are synced into the indicator library before fields are added, so
            // the field steps below work on the current department list.
            trinfo = projectB_BLL.UpdateProjectB_Department();
            if (trinfo.strException != null)
                return trinfo;

            //增加指标。
            for (int i = 0; i < fieldb.Count(); i++)
            {
                trinfo = projectB_BLL.insField(fieldb[i]);
                if (trinfo.strException != null)
                    return trinfo;
            }

            // For each field id, upField updates the field and adds an evaluation column named "A"
            // plus the row's 序号.
            trinfo = projectB_BLL.upField();
            if (trinfo.strException != null)
                return trinfo;

            // Each call passes a field id, a second number and the department "办公室". The first
            // failure stops the remaining calls.
            trinfo = projectB_BLL.updateFieldId(1, 1, "办公室");
            if (trinfo.strException != null)
                return trinfo;
            trinfo = projectB_BLL.updateFieldId(2, 5, "办公室");
            if (trinfo.strException != null)
                return trinfo;
            trinfo = projectB_BLL.updateFieldId(3, 1, "办公室");
            if (trinfo.strException != null)
                return trinfo;
            trinfo = projectB_BLL.updateFieldId(4, 3, "办公室");
            if (trinfo.strException != null)
                return trinfo;

            //增加等级。
            trinfo = KHLevelBLL.inslevel("优秀", "85");
            if (trinfo.strException != null)
                return trinfo;

            trinfo = KHLevelBLL.inslevel("良好", "70");
            if (trinfo.strException != null)
                return trinfo;

            trinfo = KHLevelBLL.inslevel("合格", "60");
            if (trinfo.strException != null)
                return trinfo;

            trinfo = KHLevelBLL.inslevel("不合格", "0");
            if (trinfo.strException != null)
                return trinfo;

            //更新计划。
            trinfo = evaluationBLL.addevaluationdate(DateTime.Now.AddMonths(-1).ToString("yyyyMM"), "所有", 50);
            if (trinfo.strException != null)
                return trinfo;

            return trinfo;
        }
        #endregion
    }
}
