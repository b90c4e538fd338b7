/*
 * Passes project detail entries for a contract straight through to CGPmDetailsDAO: listing by
 * Iouid, fetching one by Id, inserting, reading or updating the attachment, and deleting by Iouid
 * or by Id. It has no fields other than the DAO and no checks of its own.
 */
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.BLL
{
    public class CGPmDetails
    {
        private readonly CGPmDetailsDAO pmdetailsDAO = new CGPmDetailsDAO();


        public DataTable Select(string Iouid)
        {
            return pmdetailsDAO.Select(Iouid);
        }
        public DataTable SelectId(string Id)
        {
            return pmdetailsDAO.SelectId(Id);
        }


        /// <summary>
        /// Returns the DAO's int result directly, not a TransitInfo.
        /// </summary>
        public int Ins(string Iouid, string Title, string Contents, string ManagerId, string ManagerName)
        {
            return pmdetailsDAO.Ins(Iouid, Title, Contents,  ManagerId,  ManagerName);
        }

        public string GetAttachment(string Id)
        {
            return pmdetailsDAO.GetAttachment(Id);
        }
        /// <summary>
        /// This Up overload changes only the attachment of the entry with this string Id.
        /// </summary>
        public TransitInfo Up(string Id, string Att)
        {
            return pmdetailsDAO.Up( Id,  Att);
        }

        /// <summary>
        /// 删除合同相关的项目明细
        /// </summary>
        /// <param name="Iouid">合同内部编号</param>
        /// <returns></returns>
        public TransitInfo Del(string Iouid)
        {
            // Targets every entry of the contract, whereas DelId removes a single entry by its Id.
            return pmdetailsDAO.Del(Iouid);
        }
        public TransitInfo DelId(string Id)
        {
            return pmdetailsDAO.DelId(Id);
        }

        /// <summary>
        /// Edits title, contents and manager. This overload takes the Id as an int, while the other
        /// methods here take a string.
        /// </summary>
        public TransitInfo Up(int Id, string  Title, string  Contents ,string MgId,string MgName)
        {
            return pmdetailsDAO.Up(Id,Title,Contents, MgId,MgName);
        }
    }
}
