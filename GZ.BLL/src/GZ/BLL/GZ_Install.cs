/*
 * Rebuilds the salary module's database tables: each createTable_ method looks up a named table,
 * drops it when the lookup reports rows, then creates it again through the GZ install DAO.
 * createTable_GZ first inserts rank data, then runs the four table builders in a fixed order.
 * Every step stops at the first result whose nException is greater than zero and hands that result
 * back unchanged. All methods share the trinfo field, so each call overwrites the result the
 * instance held before.
 */
namespace GZ.BLL
{
    public class GZ_Install
    {
        /// <summary>
        /// Drop-table calls go through the shared GARTATRO installer, while table creation and seed
        /// inserts go through the GZ-specific installDAO declared next.
        /// </summary>
        GARTATRO.DAL_SQL.ls_install LS_installDAO = new GARTATRO.DAL_SQL.ls_install();
        GZ.DAL_SQL.gz_install installDAO = new GZ.DAL_SQL.gz_install();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.DAL_SQL.ls_publicclass publicDAO = new GARTATRO.DAL_SQL.ls_publicclass();


        /// <summary>
        /// 创建table
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_info()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string strTablename = "gz_info";

            //1.查询是否存在给定表名的表
            trinfo = publicDAO.selectTable(strTablename);
            // A positive nException marks a failed call; returning at once means the caller
            // receives the failing step's own result rather than a later one.
            if (trinfo.nException > 0) { return trinfo; }

            //2.若存在则删除
            if (trinfo.rowsnum > 0)
            {
                // A positive rowsnum from selectTable is taken to mean the table exists, so it is
                // dropped before being recreated, and any rows it held are lost.
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.nException > 0) { return trinfo; }
            }

            //3.创建table
            trinfo = null;
            trinfo = installDAO.createTable_info();
            if (trinfo.nException > 0) { return trinfo; }
            else
            {
                // Seed rows are inserted only after the create succeeded, and the insert's result,
                // success or failure, is what the method returns.
                trinfo = installDAO.ins_info();
                return trinfo;
            }

        }

        public GARTATRO.Model.transitinfo createTable_postanddepartment()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string strTablename = "gz_postanddepartment";

            trinfo.nException = -1;

            //1.查询是否存在给定表名的表
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.nException > 0) { return trinfo; }

            //2.若存在则删除
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.nException > 0) { return trinfo; }
            }

            //3.创建table
            trinfo = null;
            // The create call's result is returned as is; unlike createTable_info, no seed rows
            // follow.
            trinfo = installDAO.createTable_postanddepartment();
            return trinfo;
        }

        public GARTATRO.Model.transitinfo createTable_project_a()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string strTablename = "gz_project_a";

            trinfo.nException = -1;

            //1.查询是否存在给定表名的表
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.nException > 0) { return trinfo; }

            //2.若存在则删除
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.nException > 0) { return trinfo; }
            }

            //3.创建table
            trinfo = null;
            trinfo = installDAO.createTable_project_a();
            return trinfo;
        }

        public GARTATRO.Model.transitinfo createTable_project_b()
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string strTablename = "gz_project_b";

            trinfo.nException = -1;

            //1.查询是否存在给定表名的表
            trinfo = publicDAO.selectTable(strTablename);
            if (trinfo.nException > 0) { return trinfo; }

            //2.若存在则删除
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTablename);
                if (trinfo.nException > 0) { return trinfo; }
            }

            //3.创建table
            trinfo = null;
            trinfo = installDAO.createTable_project_b();
            return trinfo;
        }

        /// <summary>
        /// 安装工资table
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo createTable_GZ()
        {
            //工资职等职级表
            trinfo = installDAO.ins_gzrank();
            // Rank data is inserted before any table is rebuilt; if this insert fails, none of the
            // four tables below are touched.
            if (trinfo.nException > 0)
            {
                return trinfo;
            }

            //工资基础信息
            trinfo = null;
            trinfo = createTable_info();
            if (trinfo.nException > 0) { return trinfo; }

            //工资部门职务表
            trinfo = null;
            trinfo = createTable_postanddepartment();
            if (trinfo.nException > 0) { return trinfo; }

            //创建工资项目管理表
            trinfo = null;
            trinfo = createTable_project_a();
            if (trinfo.nException > 0) { return trinfo; }

            //创建工资项目结构表
            trinfo = null;
            // The last table's result is returned directly, so a caller sees a positive nException
            // from whichever step failed first, or the final create's result when all succeed.
            trinfo = createTable_project_b();
            return trinfo;
        }
    }
}
