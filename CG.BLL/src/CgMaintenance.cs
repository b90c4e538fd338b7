/*
 * Records maintenance arrangements for an application through CGMaintenanceDAO. When a record is
 * completed, it also updates the application through CgApplicationDAO. Two Ins overloads create a
 * record either with full contractor details or with only the title, state and manager.
 */
using System;
using System.Data;
using GARTATRO.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CGMaintenance
    {
        private TransitInfo trinfo=new TransitInfo();

        private readonly CGMaintenanceDAO MaintenanceDAO = new CGMaintenanceDAO();
        private readonly CgApplicationDAO ApplicationDAO = new CgApplicationDAO();

        public TransitInfo Ins(string Appiouid, string Title, string MaintenanceCom, DateTime MaintenanceEndDate,
            string MaintenanceContacts, string MaintenanceTel, string State, string ManagerId, string ManagerName)
        {
            return MaintenanceDAO.Ins(Appiouid, Title, MaintenanceCom, MaintenanceEndDate, MaintenanceContacts, MaintenanceTel,
                State, ManagerId,  ManagerName);
        }

        public DataTable SelectM(string Manatger)
        {
            return MaintenanceDAO.SelectM(Manatger);
        }

        public int Rows(string Manatger,string State,DateTime Date)
        {
            return MaintenanceDAO.Rows(Manatger,State,Date);
        }

        public DataTable Select(string Iouid)
        {
            return MaintenanceDAO.Select(Iouid);
        }

        public string GetTitle(string Iouid)
        {
            return MaintenanceDAO.GetTitle(Iouid);
        }
        /// <summary>
        /// When State is "完成" (ordinal match), the application with this Iouid is updated with that
        /// state before the maintenance row. Only the TransitInfo from MaintenanceDAO.Up is
        /// returned, because it overwrites the one from the application update.
        /// </summary>
        public TransitInfo Up(string Iouid, 
            string MaintenanceCom, DateTime MaintenanceEndDate, string MaintenanceContacts, string MaintenanceTel, 
            string State)
        {
            if(String.Equals(State,"完成",StringComparison.Ordinal))
            {
                trinfo=ApplicationDAO.UpdateApplicationIouid(Iouid, State);
            }
            trinfo = MaintenanceDAO.Up(Iouid,  MaintenanceCom, MaintenanceEndDate,
                MaintenanceContacts, MaintenanceTel,  State);
            return trinfo;
        }

        /// <summary>
        /// Creates a record without the contractor, end date or contact fields that the
        /// nine-argument overload takes.
        /// </summary>
        public TransitInfo Ins(string Appiouid, string Title, string State, string ManagerId,
            string ManagerName)
        {
            return MaintenanceDAO.Ins(Appiouid, Title, State, ManagerId, ManagerName);
        }
        public TransitInfo Del(string Iouid)
        {
            return MaintenanceDAO.Del(Iouid);
        }
    }
}
