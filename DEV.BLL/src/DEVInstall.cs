/*
 * Rebuilds the dev_class and dev_project tables, dropping each one first if it exists, then calls
 * InsProject. Each step returns a TransitInfo, and a non-null StrException ends the sequence and
 * goes back to the caller.
 */
using static System.Net.Mime.MediaTypeNames;

namespace DEV.BLL
{
    public class DEVInstall
    {
        private readonly GARTATRO.DAL_SQL.LSInstallDAO LS_installDAO = new GARTATRO.DAL_SQL.LSInstallDAO();
        private readonly DEV.DAL_SQL.DevInstallDAO DevInstallDAO = new DEV.DAL_SQL.DevInstallDAO();
        /// <summary>
        /// Shared by all three methods; each step overwrites it, so the returned value reflects
        /// only the last step that ran.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO publicDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();

        public GARTATRO.Model.TransitInfo CreateTableClass()
        {
            string TableName = "dev_class";

            // Rows already in an existing table are lost by the drop; a failed drop returns before
            // the create runs.
            if (publicDAO.ExistTable(TableName))
            {
                trinfo = LS_installDAO.DelTable(TableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = DevInstallDAO.CreateTableClass();
            return trinfo;
        }
        public GARTATRO.Model.TransitInfo CreateTableProject()
        {
            string TableName = "dev_project";

            if (publicDAO.ExistTable(TableName))
            {
                trinfo = LS_installDAO.DelTable(TableName);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = DevInstallDAO.CreateTableProject();
            return trinfo;
        }

        public GARTATRO.Model.TransitInfo CreateTableDEV()
        {
            trinfo = CreateTableClass();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableProject();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // Reached only when both tables were created without an exception.
            trinfo = DevInstallDAO.InsProject();
            return trinfo;
        }
    }
}
