/*
 * Builds the database schema for the printing module: each create method drops the named table if
 * it is present, then asks the DAO to create it again. Any data in an existing table is lost.
 * CreateTableYS runs the eight table creations in a fixed order and stops at the first one that
 * reports an error.
 */
using GARTATRO.Model;

namespace YS.BLL
{
    public class YSInstall
    {
        /// <summary>
        /// Used only to drop tables; checking for them and creating them use the other two DAOs.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSInstallDAO LS_installDAO = new GARTATRO.DAL_SQL.LSInstallDAO();
        private TransitInfo trinfo = new TransitInfo();
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO publicDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
        private readonly YS.DAL_SQL.YsInstallDAO installDAO = new YS.DAL_SQL.YsInstallDAO();

        //创建各表
        public TransitInfo CreateTableApplication()
        {
            // A failed drop returns at once, so the create is not attempted over a table that
            // still exists.
            const string tableName = "ys_application";
            // With no existing table, the drop is skipped and the create runs straight away.
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableApplication();
            return trinfo;
        }

        public TransitInfo CreateTableCategories()
        {
            const string tableName = "ys_categories";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableCategories();
            return trinfo;
        }

        public TransitInfo CreateTableDepartment()
        {
            const string tableName = "ys_department";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableDepartment();
            return trinfo;
        }

        public TransitInfo CreateTableOperation()
        {
            const string tableName = "ys_operation";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableOperation();
            return trinfo;
        }

        public TransitInfo CreateTablePlace()
        {
            const string tableName = "ys_place";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTablePlace();
            return trinfo;
        }

        public TransitInfo CreateTableWorker()
        {
            const string tableName = "ys_worker";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableWorker();
            return trinfo;
        }

        public TransitInfo CreateTableYsT1()
        {
            const string tableName = "ys_t1";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableYsT1();
            return trinfo;
        }

        public TransitInfo CreateTableYsT2()
        {
            const string tableName = "ys_t2";
            if (publicDAO.ExistTable(tableName))
            {
                trinfo = LS_installDAO.DelTable(tableName);
                if (trinfo.StrException != null)
                { return trinfo; }
            }
            trinfo = installDAO.CreateTableYsT2();
            return trinfo;
        }

        /// <summary>
        /// A failure part way leaves the tables before it already dropped and created again, and
        /// the tables after it untouched. Running it again drops and recreates every table from the
        /// start.
        /// </summary>
        public TransitInfo CreateTableYS()
        {
            trinfo = CreateTableApplication();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTableCategories();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTableDepartment();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTableOperation();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTablePlace();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTableWorker();
            if (trinfo.StrException != null)
            { return trinfo; }
            trinfo = CreateTableYsT1();
            if (trinfo.StrException != null)
            { return trinfo; }
            // The last step returns its own result, so a success here stands for the whole run.
            trinfo = CreateTableYsT2();
            return trinfo;
        }
    }
}
