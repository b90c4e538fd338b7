/*
 * Installs the module's database schema and, optionally, sample data. Each CreateTable method
 * drops its table if it exists and then has RLInstallDAO create it afresh, so running one deletes
 * every row in that table. The field-name and dictionary tables are also seeded right after
 * creation. CreateTableRl runs every table step in a fixed order and stops at the first result
 * whose StrException is set. InsExample then writes one sample staff record through the RLList,
 * RLOtherInfo, RLAssess and RLWorkExperience business classes.
 */
using System.Data;

namespace RL.BLL
{
    public  class RLInstall
    {
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Holds the latest step result and is reassigned by every method. A non-null StrException
        /// is the only failure signal these methods check.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.DAL_SQL.LSInstallDAO LS_installDAO = new GARTATRO.DAL_SQL.LSInstallDAO();
        private RL.DAL_SQL.RLInstallDAO rl_installDAO = new RL.DAL_SQL.RLInstallDAO();
        private RL.DAL_SQL.RLFieldDictDAO rl_fielddictDAO = new RL.DAL_SQL.RLFieldDictDAO();
        private GARTATRO.DAL_SQL.LSPublicClassDAO publicDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
        /// <summary>
        /// Business classes used only by InsExample.
        /// </summary>
        private RLList rl_listBLL = new RLList();
        private RLOtherInfo rl_otherinfoBLL = new RLOtherInfo();
        private RLAssess rl_assessBLL = new RLAssess();
        private RLWorkExperience rl_workexperienceBLL = new RLWorkExperience();
        #region 创建档案表

        public GARTATRO.Model.TransitInfo CreateTableArchivalData()
        {
            string strTableName = "rl_archivaldata";
            // Drop-then-create pattern shared by every CreateTable method: if the drop fails, that
            // error is returned and nothing is created.
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The create result is returned whether or not it reports an error; callers such as
            // CreateTableRl check it.
            trinfo = rl_installDAO.CreateTableArchivalData();
            return trinfo;
        }

        public GARTATRO.Model.TransitInfo CreateTableProjectB()
        {
            string strTableName = "rl_project_b";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableProjectB();
            return trinfo;
        }


        #endregion


        #region 创建其他信息表
        public GARTATRO.Model.TransitInfo CreateTableOtherInfo()
        {
            string strTableName = "rl_otherinfo";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableOtherInfo();
            return trinfo;
        }
        #endregion
        #region 创建合同表
        public GARTATRO.Model.TransitInfo CreateTableContract()
        {
            string strTableName = "rl_contract";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableContract();
            return trinfo;
        }
        #endregion

        #region 考核表
        public GARTATRO.Model.TransitInfo CreateTableAssess()
        {
            string strTableName = "rl_assess";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableAssess();
            return trinfo;
        }
        #endregion
        #region 工作经历表
        public GARTATRO.Model.TransitInfo CreateTableWorkExperience()
        {
            string strTableName = "rl_workexperience";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableWorkExperience();
            return trinfo;
        }
         
       
        #endregion
        #region 工作经历审核表
        public GARTATRO.Model.TransitInfo CreateTableEditWorkExperience()
        {
            string strTableName = "rl_editworkexperience";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableEditWorkExperience();
            return trinfo;
        }
        #endregion
        #region 考核审核表

        public GARTATRO.Model.TransitInfo CreateTableEditAssess()
        {
            string strTableName = "rl_editassess";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableEditAssess();
            return trinfo;
        }
        #endregion


        #region 档案表审核表
        public GARTATRO.Model.TransitInfo CreateTableEditArchivalData()
        {
            string strTableName = "rl_editarchivaldata";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableEditArchivalData();
            return trinfo;
        }

        #endregion
        #region 岗位和部门
        public GARTATRO.Model.TransitInfo CreateTablePostAndDepartment()
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strTableName = "rl_postanddepartment";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTablePostAndDepartment();
            return trinfo;
        }

        #endregion

        #region 字段对应名称
        public GARTATRO.Model.TransitInfo CreateTableFieldName()
        {
             

            string strTableName = "rl_fieldname";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The table must exist before the rows below are inserted, so a create error ends the
            // method here.
            trinfo = rl_installDAO.CreateTableFfieldName();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // 57 labels in column order; position i-1 becomes the label for field "A" + i.
            string[] arrayFieldName = { "人员编号", "姓名", "身份证号", "所属机构", "性别", "民族", "籍贯", "出生日期", "健康状况", "婚姻状况",
                "人员性质", "外语语种", "外语水平", "宗教信仰", "住址", "邮编", "固定电话", "移动电话", "电子信箱", "最高学历", "最高学历学校", "最高学历专业",
                "最高学历时间", "最高学位", "第一学历", "第一学历学校", "第一学历专业", "第一学历时间", "参加工作年月", "工龄", "进入本单位时间", "进入方式", "现任职务", "在职情况",
                "职业资格", "职业资格证书编号", "职业资格证书颁发日期", "职业资格认定机构", "行政职务", "行政职务任职年月", "行政职务任命单位", "党派", "参加党派时间", "党内职务",
                "党内职务任职年月", "党内职务任命单位", "主专业技术职称", "主专业技术职称级别", "主专业技术职称取得时间", "聘任职称", "聘任日期", "其他专业技术职称", "其他专业技术职称级别", "工人技术等级",
                "工人技术等级取得时间", "工人技术等级聘任职务", "工人技术等级聘任时间" };

            // i runs from 1 to 57, matching the 57 labels. Example: i = 4 inserts "A4" with
            // arrayFieldName[3], "所属机构", the department field that RLAssess checks. The first
            // failed insert stops the seeding and leaves earlier rows in place.
            for (int i = 1; i < 58; i++)
            {
                trinfo = rl_installDAO.InsFieldName("A" + i.ToString(mg.Cu()), arrayFieldName[i - 1]);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 下拉列表
        public GARTATRO.Model.TransitInfo CreateTableFielddict()
        {

            string strTableName = "rl_fielddict";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableFieldDict();

            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Parallel arrays of 27 entries each: arrayField[i] is the field and arrayData[i] a
            // value it may take, so a field such as "A34" appears once per allowed value. The loop
            // counts by arrayData, so any value added there needs its field added at the same
            // index.
            string[] arrayField = { "A4", "A5", "A5", "A6", "A9", "A10", "A10", "A10", "A10", "A11", "A12", "A13", "A14", "A20", "A25", "A32", "A33", "A34", "A34", "A34", "A34", "A34", "A34", "A34", "A42", "A44", "assess" };
            string[] arrayData = { "办公室", "男", "女", "汉族", "健康", "已婚", "未婚", "离婚", "其他", "合同", "英语", "精通", "无", "大学本科毕业", "大学本科毕业", "录用毕业生", "管理", "在职", "退休", "调出", "辞职", "辞退", "交流出", "其他", "共产党员", "无", "合格" };
            for (int i = 0; i < arrayData.Length; i++)
            {
                // Rows are inserted in array order, all with the third argument "0". The first
                // failure stops the seeding, with earlier entries already stored.
                trinfo = rl_fielddictDAO.Ins(arrayField[i], arrayData[i], "0");
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            } 
            return trinfo;
        }
        #endregion


        #region 图纸级别表1
        public GARTATRO.Model.TransitInfo CreateTableRlT1()
        {
            string strTableName = "rl_t1";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableRlT1();
            return trinfo;
        }
        #endregion

        #region 图纸级别表2
        public GARTATRO.Model.TransitInfo CreateTableRlT2()
        {
            string strTableName = "rl_t2";
            if (publicDAO.ExistTable(strTableName))
            {
                trinfo = LS_installDAO.DelTable(strTableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = rl_installDAO.CreateTableRlT2();
            return trinfo;
        }
        #endregion


        #region 系统安装
        /// <summary>
        /// Full install order: field names and the dictionary first, then the archival, assess and
        /// work-experience tables, their review tables, rl_project_b, contract, other-info, rl_t1,
        /// rl_t2 and post/department. A failure stops the chain, leaving earlier tables recreated
        /// and later ones untouched. The last step's result is returned unchecked.
        /// </summary>
        public GARTATRO.Model.TransitInfo CreateTableRl()
        {
            trinfo = CreateTableFieldName();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableFielddict();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableArchivalData();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableAssess();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableWorkExperience();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableEditArchivalData();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableEditAssess();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableEditWorkExperience();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableProjectB();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableContract();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableOtherInfo();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableRlT1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableRlT2();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTablePostAndDepartment();
            return trinfo;
        }

        #endregion
        #region 插入示例数据
        /// <summary>
        /// Sample-data steps run in order and stop at the first StrException. They expect the
        /// tables and dictionary that CreateTableRl creates.
        /// </summary>
        public GARTATRO.Model.TransitInfo InsExample()
        {
            #region 入编信息更新入档案表

            trinfo = rl_listBLL.UpdateA1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            #endregion
            #region 其他信息表更新
            // Runs after the RLList UpdateA1 step; as with every step here, a set StrException
            // returns at once and skips the rest of the sample data.
            trinfo = rl_otherinfoBLL.UpdateA1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            #endregion

            #region 基本信息导入
            // Field codes "A1" to "A57"; index i pairs with arrayFieldName[i], which also names
            // column i of the sample table.
            string[] arrayField;
            arrayField = new string[57];
            for (int i = 0; i < arrayField.Length; i++)
            {
                arrayField[i] = "A" + (i + 1).ToString();
            }
            string[] arrayFieldName;
            arrayFieldName = new string[] { "人员编号", "姓名", "身份证号", "所属机构", "性别", "民族", "籍贯", "出生日期", "健康状况", "婚姻状况",
                "人员性质", "外语语种", "外语水平", "宗教信仰", "住址", "邮编", "固定电话", "移动电话", "电子信箱", "最高学历", "最高学历学校", "最高学历专业",
                "最高学历时间", "最高学位", "第一学历", "第一学历学校", "第一学历专业", "第一学历时间", "参加工作年月", "工龄", "进入本单位时间", "进入方式", "现任职务", "在职情况",
                "职业资格", "职业资格证书编号", "职业资格证书颁发日期", "职业资格认定机构", "行政职务", "行政职务任职年月", "行政职务任命单位", "党派", "参加党派时间", "党内职务",
                "党内职务任职年月", "党内职务任命单位", "主专业技术职称", "主专业技术职称级别", "主专业技术职称取得时间", "聘任职称", "聘任日期", "其他专业技术职称", "其他专业技术职称级别", "工人技术等级",
                "工人技术等级取得时间", "工人技术等级聘任职务", "工人技术等级聘任时间" };

            // One-row table whose column headers are the field labels, so each value lines up with
            // its field through the label at the same position.
            DataTable dtAll = new DataTable();

            for (int i = 0; i < arrayFieldName.Length; i++)
            {
                dtAll.Columns.Add(arrayFieldName[i]);
            }
            // NewRow only builds a row with the table's schema; Rows.Add attaches it so that
            // Rows[0] exists for the fill loop.
            DataRow drAll = dtAll.NewRow();
            dtAll.Rows.Add(drAll);

            string[] arrayDate = { "123", "张飞", "321324198212120058", "办公室", "男", "汉族",
                "江苏南京", "19821212", "健康", "未婚", "全民", "英语", "精通", "无","江苏省南京市鼓楼区XXXX路XX号","210001",
                "025-1122222","139012311231","sample@mail.example","大学本科毕业","南京大学","经理管理","200807","管理硕士","大学专科毕业",
                "南京城市大学","经济","200307","200307","10","200308","毕业生分配","业务经理","在岗","经济师",
                "2003071245457840","200307","南京市人事局","经理","201112","本单位","共产党员","200712","支部委员","201112",
                "单位党总支","中级经济师","中级","201112","中级经济师","201201","初级会计师","初级","无","200012","无","200012" };

            // Fills the single row by position. The 57 sample values match the 57 columns; a
            // longer array would throw on the out-of-range column index.
            for (int i = 0; i < arrayDate.Length; i++)
            {
                dtAll.Rows[0][i] = arrayDate[i];
            }
            dtAll.TableName = "all";
            DataSet dsAll = new DataSet();
            dsAll.Tables.Add(dtAll);
            // The import result is checked before grades are added, because the grade step depends
            // on the imported record.
            trinfo = rl_listBLL.UpdateAll(arrayField, arrayFieldName, dsAll);


            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            #endregion


            #region 考核
            // "合格" is added to the assess dictionary before InsAssess converts it to an id;
            // CreateTableFielddict already seeds the same value.
            trinfo = rl_listBLL.InsFielddict("assess", "合格", "0");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Grade for sample staff "123" in year 2014. InsAssess inserts only when that staff's
            // archival record has non-blank A2 and A4, which is why the basic-info import runs
            // first.
            trinfo = rl_assessBLL.InsAssess("123", "2014", "合格");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            #endregion

            #region 工作经历
            // Adds a work-experience entry for the same sample staff number "123"; the other
            // arguments are passed as given, two of them empty.
            trinfo = rl_workexperienceBLL.UpdateWorkExperience("123", "200307", "", "江苏省XXXX公司", "业务经理", "");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            #endregion
            return trinfo;
        }
        #endregion
    }
}
