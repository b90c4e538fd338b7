/*
 * Rebuilds the RL module's database tables and seeds some of them with starting rows. Each
 * createTable_ method runs the same three steps: it asks ls_publicclass.selectTable whether the
 * named table exists, drops the table through ls_install.delTable when rowsnum is positive, and
 * then calls the matching rl_install method to create it again, so any rows already in that table
 * are lost. createTable_rl runs these installers in a fixed order and stops at the first result
 * whose strException is set, returning that result. insexample writes one worked example record
 * through the list, other-info, assess and work-experience business classes. Every method reports
 * through the shared trinfo field, which each step overwrites with its latest result.
 */
using System;
using System.Linq;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;

namespace RL.BLL
{
    /// <summary>
    /// 安装数据表
    /// </summary>
    public class RL_Install
    {
        /// <summary>
        /// Shared result holder for every method. Each call replaces it, so after a method returns
        /// it holds the last step's outcome, or the first outcome that set strException.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        //多个操作
        private GARTATRO.DAL_SQL.ls_install LS_installDAO = new GARTATRO.DAL_SQL.ls_install();
        /// <summary>
        /// Creates each RL table and inserts the seed rows for the field-name table.
        /// </summary>
        private RL.DAL_SQL.rl_install rl_installDAO = new RL.DAL_SQL.rl_install();
        /// <summary>
        /// Used only by createTable_fielddict to insert the seed dictionary entries.
        /// </summary>
        private RL.DAL_SQL.rl_fielddictDAO rl_fielddictDAO = new rl_fielddictDAO();

        //底层方法
        private ls_publicclass publicDAO = new ls_publicclass();
        /// <summary>
        /// These business objects are used only by insexample to write the example record. Each one
        /// is created together with this instance.
        /// </summary>
        private RL_List rl_listBLL = new RL_List();
        private RL_Otherinfo rl_otherinfoBLL = new RL_Otherinfo();
        private RL_Assess rl_assessBLL = new RL_Assess();
        private RL_Workexperience rl_workexperienceBLL = new RL_Workexperience();

        /// <summary>
        /// 创建档案表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_Archivaldata()
        {
            // This name is passed to both the existence check and the drop. The create call below
            // takes no name, so the string and the create method must be kept matching by hand.
            string strtablename = "rl_archivaldata";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            // A failed existence check returns before anything is dropped or created.
            if (trinfo.strException != null) return trinfo;

            // A rowsnum above zero means selectTable found the table. Dropping it first lets the
            // create call run against an absent table, at the cost of the table's existing rows.
            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                // If the drop fails, the method returns without creating anything, and the old
                // table stays as it was.
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_Archivaldata();

            return trinfo;
        }

        /// <summary>
        /// 创建基本信息表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_project_b()
        {
            // Uses the same check, drop and create sequence as createTable_Archivaldata, here for
            // the basic-information table.
            string strtablename = "rl_project_b";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_project_b();

            // Returns the create call's result as it is, with no further check.
            return trinfo;
        }

        /// <summary>
        /// 创建其他信息表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_otherinfo()
        {
            // The same drop-and-recreate sequence as above. Column names elsewhere in RL_ProjectB
            // are added to and removed from this table.
            string strtablename = "rl_otherinfo";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_otherinfo();

            return trinfo;
        }

        /// <summary>
        /// 合同信息表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_contract()
        {
            // The same sequence, here for the contract table.
            string strtablename = "rl_contract";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_contract();
            return trinfo;
        }

        /// <summary>
        /// 创建考核信息表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_Assess()
        {
            // The same sequence, here for the assess table.
            string strtablename = "rl_assess";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_assess();

            return trinfo;
        }

        /// <summary>
        /// 创建 工作经历 数据表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_Workexperience()
        {
            // The same sequence, here for the work-experience table.
            string strtablename = "rl_workexperience";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_workexperience();

            return trinfo;
        }

        /// <summary>
        /// 创建 工作经历 编辑表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_editworkexperience()
        {
            // The edit tables are rebuilt separately from their data tables. createTable_rl
            // creates them after the three data tables.
            string strtablename = "rl_editworkexperience";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_editworkexperience();
            return trinfo;
        }


        /// <summary>
        /// 创建 考核 编辑表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_editassess()
        {
            // The same sequence, here for the assess edit table.
            string strtablename = "rl_editassess";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_editassess();
            return trinfo;
        }

        /// <summary>
        /// 创建 档案 编辑表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_editarchivaldata()
        {
            // The same sequence, here for the archival-data edit table.
            string strtablename = "rl_editarchivaldata";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_editarchivaldata();


            return trinfo;
        }




        /// <summary>
        /// Drops and recreates the post-and-department table with the same existence check as the
        /// other installers. createTable_rl calls this step last.
        /// </summary>
        public transitinfo createTable_postanddepartment()
        {
            trinfo = new transitinfo();

             string strtablename = "rl_postanddepartment";

             trinfo = new GARTATRO.Model.transitinfo();

            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_postanddepartment();

            return trinfo;
        }





        /// <summary>
        /// 安装 字段名词 数据表
        /// 此表初始化有内容
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_fieldname()
        {
            // Unlike most installers, this one also seeds rows after creating the table.
            string strtablename = "rl_fieldname";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_fieldname();
            // Seeding starts only after the create call succeeds, so no insert is attempted
            // against a missing table.
            if (trinfo.strException != null) return trinfo;

            // Field labels in column order. The label at index k is stored under code "A" + (k +
            // 1). The same 57 labels appear in the same order in insexample's strColumn.
            string[] strArray = 
            {
                "职工号",
                "姓名",
                "身份证号",
                "部门",
                "性别",
                "民族",
                "籍贯",
                "出生日期",
                "健康状况",
                "婚姻状况",
                "人员性质",
                "外语语种",
                "外语水平",
                "宗教信仰",
                "住址",
                "邮编",
                "固定电话",
                "移动电话",
                "电子信箱",
                "最高学历",
                "最高学历学校",
                "最高学历专业",
                "最高学历时间",
                "最高学位",
                "第一学历",
                "第一学历学校",
                "第一学历专业",
                "第一学历时间",
                "参加工作年月",
                "工龄",
                "进入本单位时间",
                "进入方式",
                "现任岗位",
                "在岗情况",
                "职业资格",
                "职业资格证书编号",
                "职业资格证书颁发日期",
                "职业资格认定机构",
                "行政职务",
                "行政职务任职年月",
                "行政职务任命单位",
                "党派",
                "参加党派时间",
                "党内职务",
                "党内职务任职年月",
                "党内职务任命单位",
                "主专业技术职称",
                "主专业技术职称级别",
                "主专业技术职称取得时间",
                "聘任职称",
                "聘任日期",
                "其他专业技术职称",
                "其他专业技术职称级别",
                "工人技术等级",
                "工人技术等级取得时间",
                "工人技术等级聘任职务",
                "工人技术等级聘任时间"
            };
            // i runs from 1 to 57 and reads strArray[0] to strArray[56]. For example, i = 5
            // inserts code A5 with the fifth label. Raising the bound past the array length would
            // throw IndexOutOfRangeException.
            for (int i = 1; i < 58; i++)
            {
                trinfo = rl_installDAO.ins_fieldname("A" + i.ToString(), strArray[i - 1]);
                // If an insert fails, seeding stops, and the rows already inserted stay in the
                // table.
                if (trinfo.strException != null) return trinfo;
            }

            return trinfo;
        }

        /// <summary>
        /// 安装 字典表
        /// rl_fielddict表
        /// 此表初始化有内容
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_fielddict()
        {
            // This installer seeds rows after creating the table, like createTable_fieldname.
            string strtablename = "rl_fielddict";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_fielddict();
            // A failed create returns before any dictionary entry is inserted.
            if (trinfo.strException != null) return trinfo;


            // Field codes that the dictionary entries belong to. A code repeats once for each
            // allowed value, so A5 appears twice and A10 four times. The last entry is "assess"
            // rather than an A code.
            string[] strA = {
                "A4",
                "A5",
                "A5",
                "A6",
                "A9",
                "A10",
                "A10",
                "A10",
                "A10",
                "A11",
                "A12",
                "A13",
                "A14",
                "A20",
                "A25",
                "A32",
                "A33",
                "A34",
                "A42",
                "A44",
                "assess"
            };
            // This array must have the same length and order as strA, because the value at index i
            // is stored under strA[i]. For example, strA[1] and strA[2] are both A5, so the second
            // and third values become the two entries for the fifth field. Both arrays hold 21
            // entries.
            string[] strValue = {
                "办公室",
                "男",
                "女",
                "汉族",
                "健康",
                "已婚",
                "未婚",
                "离婚",
                "其他",
                "合同",
                "英语",
                "精通",
                "无",
                "大学本科毕业",
                "大学本科毕业",
                "录用毕业生",
                "管理",
                "在岗",
                "共产党员",
                "无",
                "合格"
            };
            // The loop is bounded by strA.Length, so a value added to strValue without a matching
            // code is never inserted.
            for (int i = 0; i < strA.Length; i++)
            {
                // Every seed entry is inserted with "0" as its third argument.
                trinfo = rl_fielddictDAO.ins_fielddict(strA[i], strValue[i], "0");
                if (trinfo.strException != null) return trinfo;
            }

            return trinfo;
        }


        /// <summary>
        /// 创建 退休表
        /// rl_T1表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_rlT1()
        {
            // The same drop-and-recreate sequence, here for the retirement table.
            string strtablename = "rl_t1";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_rlT1();


            return trinfo;
        }

        /// <summary>
        /// 创建 旧数据表
        /// rl_T2表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_rlT2()
        {
            // The same drop-and-recreate sequence, here for the old-data table.
            string strtablename = "rl_t2";
            //判断数据表是否存在
            trinfo = this.publicDAO.selectTable(strtablename);
            if (trinfo.strException != null) return trinfo;

            if (trinfo.rowsnum > 0)
            {
                trinfo = this.LS_installDAO.delTable(strtablename);
                if (trinfo.strException != null) return trinfo;
            }

            //创建数据表
            trinfo = rl_installDAO.createTable_rlT2();


            return trinfo;
        }





        /// <summary>
        /// 安装全部数据表
        /// </summary>
        /// <returns></returns>
        public transitinfo createTable_rl()
        {
            //创建 rl_rank 表 枚举表
            trinfo = this.rl_installDAO.ins_rlrank();
            // ins_rlrank runs first. Unlike the later steps, this class does not check for or drop
            // an existing table before calling it.
            if (trinfo.strException != null) return trinfo;

            //创建  字段名词数据表
            trinfo = this.createTable_fieldname();
            // The field-name and dictionary tables are built next. Both installers also insert
            // seed rows.
            if (trinfo.strException != null) return trinfo;

            //创建 字典表
            trinfo = this.createTable_fielddict();
            if (trinfo.strException != null) return trinfo;

            //创建 档案表
            trinfo = this.createTable_Archivaldata();
            // From here on, each check returns the failing step's result at once. Tables later in
            // the list are left untouched, while tables already recreated stay recreated.
            if (trinfo.strException != null) return trinfo;

            //创建 考核表
            trinfo = this.createTable_Assess();
            if (trinfo.strException != null) return trinfo;

            //创建 工作表
            trinfo = this.createTable_Workexperience();
            if (trinfo.strException != null) return trinfo;

            //创建 档案编辑表
            trinfo = this.createTable_editarchivaldata();
            if (trinfo.strException != null) return trinfo;

            //创建 考核编辑表
            trinfo = this.createTable_editassess();
            if (trinfo.strException != null) return trinfo;

            //创建 工作经历编辑表
            trinfo = this.createTable_editworkexperience();
            // The three edit tables follow the archival, assess and work-experience tables they
            // pair with.
            if (trinfo.strException != null) return trinfo;

            //创建 基本信息表
            trinfo = this.createTable_project_b();
            if (trinfo.strException != null) return trinfo;

            //创建 合同信息表
            trinfo = this.createTable_contract();
            if (trinfo.strException != null) return trinfo;

            //创建 其他信息表
            trinfo = this.createTable_otherinfo();
            if (trinfo.strException != null) return trinfo;

            //创建 rl_T1 退休表
            trinfo = this.createTable_rlT1();
            // The retirement and old-data tables are rebuilt empty, the same way as the other
            // tables.
            if (trinfo.strException != null) return trinfo;

            //创建 rl_T2 旧数据表
            trinfo = this.createTable_rlT2();
            if (trinfo.strException != null) return trinfo;

            //创建 岗位部门表
            trinfo = this.createTable_postanddepartment();
            if (trinfo.strException != null) return trinfo;

            // On success, this is the result of createTable_postanddepartment, the last step.
            return trinfo;
        }

        /// <summary>
        /// 安装实例数据
        /// </summary>
        /// <returns></returns>
        public transitinfo insexample()
        {
            //我们需要增加几个列
            trinfo = rl_listBLL.updateA1();
            // Both updateA1 calls must succeed before any example data is written. A failure in
            // either one stops the method.
            if (trinfo.strException != null) return trinfo;

            //给信息表增加列
            trinfo = rl_otherinfoBLL.updateA1();
            if (trinfo.strException != null) return trinfo;


            // Builds the codes A1 to A57, where index i holds "A" + (i + 1). So strColumnA[0] is
            // A1 and strColumnA[56] is A57.
            string[] strColumnA = new string[57];
            for (int i = 0; i < strColumnA.Length; i++)
            {
                strColumnA[i] = "A" + (i + 1).ToString();
            }

            // The same 57 labels, in the same order as createTable_fieldname, so strColumn[i] and
            // strColumnA[i] describe the same field.
            string[] strColumn = { 
                                "职工号", "姓名", "身份证号", "部门", "性别", "民族", "籍贯", "出生日期", "健康状况", "婚姻状况", "人员性质", "外语语种", "外语水平", "宗教信仰",
                                "住址", "邮编", "固定电话", "移动电话", "电子信箱", "最高学历", "最高学历学校", "最高学历专业", "最高学历时间", "最高学位", "第一学历", "第一学历学校",
                                "第一学历专业", "第一学历时间", "参加工作年月", "工龄", "进入本单位时间", "进入方式", "现任岗位", "在岗情况", "职业资格", "职业资格证书编号", "职业资格证书颁发日期",
                                "职业资格认定机构", "行政职务", "行政职务任职年月", "行政职务任命单位", "党派", "参加党派时间", "党内职务", "党内职务任职年月", "党内职务任命单位",
                                "主专业技术职称", "主专业技术职称级别", "主专业技术职称取得时间", "聘任职称", "聘任日期", "其他专业技术职称", "其他专业技术职称级别", "工人技术等级",
                                "工人技术等级取得时间", "工人技术等级聘任职务", "工人技术等级聘任时间" };

            // A one-row table whose columns are named by the labels, not by the A codes.
            DataTable dt = new DataTable();
            for (int i = 0; i < strColumn.Count(); i++)
            {
                dt.Columns.Add(strColumn[i]);
            }

            // The row is added to the table before it is filled, because the loop below writes
            // through dt.Rows[0].
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);

            //添加项目 s
            string[] strvalue = { "123", "张飞", "000000000000000000", "办公室", "男", "汉族", "江苏南京","19821212" ,"健康" , "未婚", "全民", "英语",
                                  "精通", "无", "江苏省南京市鼓楼区XXXX路XX号", "210001", "025-1122222", "139012311231", "sample@mail.example",
                                  "大学本科毕业", "南京大学", "经理管理", "200807", "管理硕士", "大学专科毕业", "南京城市大学", "经济", "200307", "200307", "10", "200308", 
                                  "毕业生分配", "业务经理", "在岗", "经济师", "2003071245457840", "200307", "南京市人事局", "经理", "201112", "本单位", "共产党员",
                                  "200712", "支部委员", "201112", "单位党总支", "中级经济师", "中级", "201112", "中级经济师", "201201", "初级会计师", "初级",  "无",
                                  "200012", "无", "200012" };

            // Values are set by column position: strvalue[i] goes into the i-th label column, so
            // the value order must follow strColumn. The 57 values fill every column, and a longer
            // array would make the DataRow indexer throw.
            for (int i = 0; i < strvalue.Count(); i++)
            {
                dt.Rows[0][i] = strvalue[i];
            }

            dt.TableName = "all";

            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            //修改档案表
            trinfo = rl_listBLL.update_all(strColumnA, strColumn, ds);
            if (trinfo.strException != null) return trinfo;

            //添加字典项
            trinfo = rl_listBLL.ins_fielddict("asse", "合格", "0");
            if (trinfo.strException != null) return trinfo;


            //添加考核表
            trinfo = rl_assessBLL.ins_assess(strvalue[0], "2014", "合格");
            // strvalue[0] is the example row's first-column value, which ties the assess row to
            // that same record.
            if (trinfo.strException != null) return trinfo;


            //添加工作经历
            string[] arrId = {  "123", "200307", "", "江苏省XXXX公司", "业务经理", "" };
            // The arguments are passed by position. arrId[0] repeats the value used in
            // strvalue[0], which links the work-experience row to the example record. Empty
            // strings fill the third and sixth positions.
            trinfo = rl_workexperienceBLL.updateWorkexperience(arrId[0], arrId[1], arrId[2], arrId[3], arrId[4], arrId[5]);
            if (trinfo.strException != null) return trinfo;

            // On success, this holds the work-experience update's result.
            return trinfo;
        }


    }
}
