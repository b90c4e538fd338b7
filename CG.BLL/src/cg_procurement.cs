/*
 * Passes the procurement fields unchanged to the data-access object and returns its result, with
 * no checks of its own.
 */
namespace CG.BLL
{
	public class CG_Procurement
	{
		#region "变量定义"
		private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
		private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
		private CG.DAL_SQL.cg_procurementDAO procurementDAO = new CG.DAL_SQL.cg_procurementDAO();
		#endregion
		
		#region "方法实现"
		public GARTATRO.Model.transitinfo insProcurement(string iouid, string contract, string bid, string procurement, string maintenance, string pay)
		{
			// Each call overwrites the shared trinfo field with the result from the data-access
			// object.
			trinfo = procurementDAO.insProcurement(iouid, contract, bid, procurement, maintenance, pay);
			return trinfo;
			
		}
		#endregion
	}
}
