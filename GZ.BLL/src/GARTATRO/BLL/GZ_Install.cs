/*
 * Rebuilds a fixed set of tables in order. For each of gz_info, gz_postanddepartment, gz_project_a
 * and gz_project_b, ls_install queries the table name first, and a positive rowsnum makes it call
 * delTable on that name before gz_install's create call runs. For all but gz_project_a, the create
 * is followed by that table's ins_ calls. Every step returns a transitinfo, and the first one with
 * a positive nException ends the method with that result. createTable_GZ runs ins_gzrank and then
 * the four table methods in that order.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace GARTATRO.BLL
{
    public class GZ_Install
    {
        /// <summary>
        /// ls_install serves only the lookup and removal by table name. gz_install holds every
        /// create and ins_ call.
        /// </summary>
        private ls_install LS_installDAO = new ls_install();
        private gz_install installDAO = new gz_install();
        /// <summary>
        /// Every method reassigns this one field at each step and returns whatever it holds at the
        /// end. Results from successive calls on one instance therefore pass through the same
        /// field.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        public transitinfo createTable_info()
        {
            trinfo = new transitinfo();
            string strTable = "gz_info";
            // Only a positive nException counts as failure and is returned as is; zero or -1 lets
            // the sequence go on.
            trinfo = LS_installDAO.selectTable(strTable);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }
              
               
            }
            trinfo = null;

            // ins_info runs only if the create step reported no positive nException, and its
            // result becomes the method's result.
            trinfo = installDAO.createTable_info();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = installDAO.ins_info();
            return trinfo;
        }
        /// <summary>
        /// Same lookup, remove and create steps for gz_postanddepartment, followed by two inserts:
        /// ins_Field_postanddepartment and then ins_postanddepartment. Each step runs only if the
        /// previous one returned an nException of zero or less.
        /// </summary>
        public transitinfo createTable_postanddepartment()
        {
            trinfo = new transitinfo();
            string strTable = "gz_postanddepartment";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(strTable);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }


            }
            trinfo = null;

            trinfo = installDAO.createTable_postanddepartment();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = installDAO.ins_Field_postanddepartment();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = installDAO.ins_postanddepartment();
            return trinfo;
        }
        /// <summary>
        /// gz_project_a gets only the lookup, remove and create steps, with no ins_ call. The
        /// create call's result is returned.
        /// </summary>
        public transitinfo createTable_project_a()
        {
            trinfo = new transitinfo();
            string strTable = "gz_project_a";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(strTable);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }


            }
            trinfo = null;

            trinfo = installDAO.createTable_project_a();
            return trinfo;
        }
        /// <summary>
        /// The create is followed by ins_Field_project_b alone, and that call's result is returned.
        /// </summary>
        public transitinfo createTable_project_b()
        {
            trinfo = new transitinfo();
            string strTable = "gz_project_b";
            trinfo.nException = -1;
            trinfo = LS_installDAO.selectTable(strTable);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {
                trinfo = null;
                trinfo = LS_installDAO.delTable(strTable);
                if (trinfo.nException > 0)
                {
                    return trinfo;
                }


            }
            trinfo = null;

            trinfo = installDAO.createTable_project_b();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = installDAO.ins_Field_project_b();
            return trinfo;
        }
        /// <summary>
        /// ins_gzrank runs first, with no lookup or removal before it. The four table methods then
        /// run in a fixed order, and the first positive nException stops the chain with that
        /// result. If every step passes, the result of createTable_project_b is returned.
        /// </summary>
        public transitinfo createTable_GZ()
        {
            trinfo = installDAO.ins_gzrank();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_info();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_postanddepartment();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_project_a();
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = createTable_project_b();
            return trinfo;
        }
    }
}
