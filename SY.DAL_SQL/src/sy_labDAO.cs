using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版 SY_Lab 所用）：实验室 sy_lab，交给 SYLabDAO，结果为旧版 transitinfo / datasetinfo。
    /// </summary>
    public class sy_labDAO : SYLabDAO
    {
        /// <summary>
        /// 实验室名称重复时 strException 为提示
        /// </summary>
        public transitinfo selectconn(string strLabname)
        {
            return OlderInfo.Old(Rows(strLabname));
        }

        public transitinfo inslab(string strLabname, string strLabmanagerid, string strLabmanagername, string strDays, string strLabclassnum, string strCategories)
        {
            return OlderInfo.Old(Ins(strLabname, strLabmanagerid, strLabmanagername, strDays, strLabclassnum, strCategories));
        }

        public datasetinfo selectlab()
        {
            return OlderInfo.Old(SelectLab());
        }

        public datasetinfo selectlab(string strCategories)
        {
            return OlderInfo.Old(SelectLab(strCategories));
        }

        public datasetinfo selectlab(string strManagerid, string strCategories)
        {
            return OlderInfo.Old(SelectLab(strManagerid, strCategories));
        }

        /// <summary>
        /// 按实验室名称
        /// </summary>
        public datasetinfo selectlab_lab(string strlab)
        {
            return OlderInfo.Old(SelectLabA(strlab));
        }

        public transitinfo dellab(string strid)
        {
            return OlderInfo.Old(Del(strid));
        }

        public transitinfo updatelab(string strLabmanagerid, string strLabmanagername, string strDays, string strLabclassnum, string strId)
        {
            return OlderInfo.Old(Up(strLabmanagerid, strLabmanagername, strDays, strLabclassnum, strId));
        }
    }
}
