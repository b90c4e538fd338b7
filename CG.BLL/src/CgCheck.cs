/*
 * Reads and writes review rows through CGCheckDAO. Permission data from CGPermissionDAO decides
 * when a count is allowed and which pending rows are cleared after a review. Most methods pass
 * straight through; PermitCheckState and the seven-argument Up combine the two DAOs.
 */
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGCheck
    {
        /// <summary>
        /// Holds the last TransitInfo from a write; each write method reassigns it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        private readonly CGCheckDAO CheckDAO = new CGCheckDAO();
        private readonly CGPermissionDAO CgPermissionDAO = new CGPermissionDAO();

        public DataTable Select(string Iouid, string Role)
        {
            return CheckDAO.SelectCheck(Iouid, Role);
        }

        public string GetChecker(string Iouid, string Role, string CheckState)
        {
            return CheckDAO.GetChecker(Iouid, Role, CheckState);
        }

        /// <summary>
        /// Returns 0 without querying the check table when ManagerId does not hold Role in
        /// Department. Otherwise it returns the count that CheckDAO.Rows gives for this record,
        /// type and state.
        /// </summary>
        public int PermitCheckState(string Iouid, string Role, string ManagerId, string Department, string State,string Type)
        {
            int i = 0;
            if (CgPermissionDAO.ExistStaff(ManagerId, Role, Department))
            {
                i = CheckDAO.Rows(Iouid, ManagerId, Type, State);
            }
            return i;
        }

        public int PermitCheckState(string Iouid,  string State, string Type)
        {
            return CheckDAO.Rows2(Iouid,  Type, State);
        }


        public TransitInfo DelNotCheck(string Iouid, string Type)
        {
            trinfo=CheckDAO.DelNotCheck(Iouid, Type);
            return trinfo;
        }
        public TransitInfo Del(string Iouid)
        {
            trinfo=CheckDAO.Del(Iouid);
            return trinfo;
        }

        public string GetChecker(string Iouid, string Role)
        {
            return CheckDAO.GetChecker(Iouid, Role);
        }

        public string GetCheckDcided(string Iouid, string Role, string ChecdId)
        {
            return CheckDAO.GetCheckDcided(Iouid, Role, ChecdId);
        }

        public TransitInfo Ins(string Type, string Iouid, string Checker, string CheckerName, string RoleRank,
            string CheckDecided, string CheckNote)
        {
            trinfo = CheckDAO.InsertCheck(Type, Iouid, Checker, CheckerName, RoleRank, CheckDecided, CheckNote);
            return trinfo;
        }

        public TransitInfo Up(string Iouid, string Checker, string CheckDecided, string CheckNote, string State,string Type)
        {
            trinfo = CheckDAO.UpdateCheck(Iouid, Checker, CheckDecided, CheckNote, State,Type);
            return trinfo;
        }

        /// <summary>
        /// Records a first-stage review by updating the "待审核" row for Checker, then looks up the
        /// checker's rank for Role and Department. An update error returns before the rank lookup
        /// runs. A rank of -1 skips the clean-up and returns the update's result. Any other rank is
        /// passed to DelNotCheck, and that call's result becomes the return value.
        /// </summary>
        public TransitInfo Up(string Iouid, string Checker, string CheckDecided, string CheckNote, string Role,
            string Department,string Type)
        {
            trinfo = CheckDAO.UpdateCheck(Iouid, Checker, CheckDecided, CheckNote, "待审核",Type);
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            int rank = CgPermissionDAO.Rank(Checker, Role, Department);
            if (rank != -1)
            {
                trinfo = CheckDAO.DelNotCheck(Iouid, rank, Type);
            }
            return trinfo;
        }

    }
}
