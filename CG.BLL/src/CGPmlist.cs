/*
 * Passes the audit project list through to CGPmListDAO: listing by manager and state, looking up
 * the contract name, inserting, deleting by Iouid and updating state. It adds no checks of its
 * own.
 */
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGPmlist
    {
        /// <summary>
        /// Overwritten by both list queries and then returned.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly CGPmListDAO pmlistDAO = new CGPmListDAO();
        /// <summary>
        /// Select and SelectState take the same arguments but call different DAO queries.
        /// </summary>
        public DataSetInfo SelectPmList(string  Manatger, string  State)
        {
            dsinfo = pmlistDAO.Select(Manatger, State);
            return dsinfo;
        }
        public DataSetInfo SelectPmListState(string  Manatger, string  State)
        {
            dsinfo = pmlistDAO.SelectState(Manatger, State);
            return dsinfo;
        }
        public string GetConName(string Iouid)
        {
            return pmlistDAO.GetConName(Iouid);

        }
        public TransitInfo Ins(string  Iouid, string  ConName, string  State, string  ManagerId, string  ManagerName)
        {
            return pmlistDAO.Ins( Iouid, ConName, State, ManagerId, ManagerName);
        }
        /// <summary>
        /// 删除审计项目
        /// </summary>
        /// <param name="Iouid">Iouid</param>
        /// <returns></returns>
        public TransitInfo Del(string  Iouid)
        {
            return pmlistDAO.Del(Iouid);
        }
        /// <summary>
        /// 更新项目状态
        /// </summary>
        /// <param name="IouId">Iouid</param>
        /// <param name="State">状态</param>
        public void Up(string  IouId, string  State)
        {
            pmlistDAO.Up(IouId, State);
        }

    }


}
