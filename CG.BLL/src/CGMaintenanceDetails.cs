/*
 * Passes maintenance-detail reads and writes straight to one CGMaintenanceDetailsDAO instance,
 * adding no checks and changing no values. Records are reached in two ways: Select and Del work on
 * every detail under a parent Iouid, while SelectId, GetAttachment, DelId and both Up overloads
 * work on a single record's Id.
 */
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGMaintenanceDetails
    {
        private readonly CGMaintenanceDetailsDAO maintenancedetailsDAO = new CGMaintenanceDetailsDAO();

        public DataTable Select(string Iouid)
        {
            return maintenancedetailsDAO.Select(Iouid);
        }
        public DataTable SelectId(string Id)
        {
            return maintenancedetailsDAO.SelectId(Id);
        }

        public string GetAttachment(string Id)
        {
            return maintenancedetailsDAO.GetAttachment(Id);
        }

        public int Ins(string Iouid, string Title, string Contents,string ManagerId,string ManagerName)
        {
            return maintenancedetailsDAO.Ins(Iouid, Title, Contents, ManagerId, ManagerName);
        }

        public TransitInfo Up(int Id, string Title,string Contents,string MgId,string MgName)
        {
            return maintenancedetailsDAO.Up(Id, Title, Contents,MgId,MgName);
        }

        /// <summary>
        /// This overload changes only the attachment, keyed by a string Id. The other Up takes an
        /// int Id and rewrites the title, contents and manager fields.
        /// </summary>
        public TransitInfo Up(string Id,string Att)
        {
            return maintenancedetailsDAO.Up(Id, Att);
        }
        public TransitInfo Del(string Iouid)
        {
            return maintenancedetailsDAO.Del(Iouid);
        }

        public TransitInfo DelId(string Id)
        {
            return maintenancedetailsDAO.DelId(Id);
        }
    }
}
