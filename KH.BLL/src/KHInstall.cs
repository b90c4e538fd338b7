/*
 * Rebuilds the labor-assessment (KH) tables and seeds sample data through data-access and business
 * objects. Each CreateTable method checks whether its table exists, drops it if so, then asks
 * KhInstallDAO to build it. CreateTableKH runs all eight of these in a fixed order and stops at
 * the first result whose StrException is non-null. InsExample then seeds weight fields, their
 * department links, four grade levels and one month of assessment records through KHProjectB,
 * KHLevel and KHEvaluation. Every step overwrites the shared trinfo field, so the caller sees
 * either the last step's result or the first failure.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using KH.DAL_SQL;
using GARTATRO.BLL;
namespace KH.BLL
{
    public class KHInstall
    {
        /// <summary>
        /// Business objects used only by InsExample to seed sample weights, levels and assessment
        /// records.
        /// </summary>
        KHProjectB projectB_BLL = new KHProjectB();
        KHEvaluation evaluationBLL = new KHEvaluation();
        KHLevel KHLevelBLL = new KHLevel();
        Mg mg = new Mg();
        KhInstallDAO installDAO = new KhInstallDAO();
        /// <summary>
        /// Shared result holder that every method replaces with the outcome of its latest DAO or
        /// business call and then returns, so it should be read right after a call.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Used by every CreateTable method: publicDAO checks whether the table exists and
        /// LS_installDAO drops it before it is created again.
        /// </summary>
        LSInstallDAO LS_installDAO = new LSInstallDAO();
        LSPublicClassDAO publicDAO = new LSPublicClassDAO();
        /// <summary>
        /// 生成劳动考核记录表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableEvaluation()
        {
            string strtable = "kh_evaluation";
            // Dropping an existing table means a reinstall discards all of its rows. A failed drop
            // returns at once, so creation is never attempted over the old table.
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableEvaluation();
            return trinfo;
        }
        /// <summary>
        /// 生成劳动考核分值记录表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableEvaluationSet()
        {
            string strtable = "kh_evaluationset";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableEvaluationSet();
            return trinfo;
        }
        /// <summary>
        /// 生成权重表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableProjectB()
        {
            string strtable = "kh_project_b";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableProjectB();
            return trinfo;
        }
        /// <summary>
        /// 生成考核设置表与初始化数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableInfo()
        {
            string strtable = "kh_info";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            // Two DAO steps run in order, and IntoInfo is skipped when InsInfo reports an
            // exception.
            trinfo = installDAO.InsInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = installDAO.IntoInfo();
            return trinfo;
        }
        /// <summary>
        /// 生成考核评价远程表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableLevel()
        {
            string strtable = "kh_level";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.InsLevel();
            return trinfo;
        }
        /// <summary>
        /// 创建劳动考核微信摘要远程表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableSummary()
        {
            string strtable = "kh_staffsummary";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.InsSummary();
            return trinfo;
        }
        /// <summary>
        /// 创建劳动考核T1表--生成向导
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableKhT1()
        {
            string strtable = "kh_t1";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableKhT1();
            return trinfo;
        }
        public TransitInfo CreateTableKhT2()
        {
            string strtable = "kh_t2";
            if (publicDAO.ExistTable(strtable))
            {
                //清除表
                trinfo = LS_installDAO.DelTable(strtable);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableKhT2();
            return trinfo;
        }
        /// <summary>
        /// Installs the eight tables in the order listed. The first step whose StrException is set
        /// ends the run and its result is returned; tables before it have already been dropped and
        /// rebuilt, and later ones are left untouched. The final step's result is returned without
        /// a check.
        /// </summary>
        public TransitInfo CreateTableKH()
        {
            trinfo = CreateTableEvaluation();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableEvaluationSet();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableProjectB();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableLevel();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableSummary();
            if(trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKhT1();
            if(trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableKhT2();
            return trinfo;
        }
        /// <summary>
        /// 插入历史月份考核数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsExample()
        {
            // Names of the four sample weight fields inserted below.
            string[] s1 = { "工作态度", "任务完成", "出勤", "工作实绩" };
            //增加KH_权重字段列
            trinfo = projectB_BLL.UpdateProjectBDepartment();
            if (trinfo.StrException != null) { return trinfo; }
            
            //增加数据
            for (int i = 0; i < s1.Length; i++)
            {
                // InsField skips a name that is already in kh_project_b and returns a result with
                // RowsCount set and no exception. Because of this, rerunning the seed does not
                // stop here.
                trinfo = projectB_BLL.InsField(s1[i]);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // UpField walks the rows from SelectId and adds an evaluation column named "A"
            // followed by each row's 序号.
            trinfo = projectB_BLL.UpField();
            if (trinfo.StrException != null) { return trinfo; }
            //以上是字段列
            //下面是字段列与部门的关系
            trinfo = projectB_BLL.UpdateFieldId(1, 1, "办公室");
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = projectB_BLL.UpdateFieldId(2, 5, "办公室");
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = projectB_BLL.UpdateFieldId(3, 1, "办公室");
            if (trinfo.StrException != null) { return trinfo; }
            trinfo = projectB_BLL.UpdateFieldId(4, 3, "办公室");
            if (trinfo.StrException != null) { return trinfo; }

            //设置等级
            trinfo = KHLevelBLL.InsLevel("优秀", "85");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = KHLevelBLL.InsLevel("良好", "70");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = KHLevelBLL.InsLevel("合格", "60");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = KHLevelBLL.InsLevel("不合格", "0");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            //增加考核数据
            for (int i = 1; i < 2; i++)
            {
                string strenddate = DateTime.Now.AddMonths(-i).ToString("yyyyMM", mg.Cu());
                trinfo = evaluationBLL.AddEvaluationDate(strenddate, "所有", 50);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
