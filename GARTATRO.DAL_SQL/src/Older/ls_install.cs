using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版各模块安装类所用）：表是否存在、删除表，交给 LSInstallDAO / LSPublicClassDAO。
    /// </summary>
    public class ls_install : LSInstallDAO
    {
        /// <summary>
        /// 删除表
        /// </summary>
        public transitinfo delTable(string strTableName)
        {
            return OlderInfo.Old(DelTable(strTableName));
        }

        /// <summary>
        /// 表是否存在：存在时 rowsnum 为 1
        /// </summary>
        public transitinfo selectTable(string strTableName)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.rowsnum = new LSPublicClassDAO().ExistTable(strTableName) ? 1 : 0;
            return trinfo;
        }
    }
}
