using System.Linq;

namespace DEV.BLL
{
    /// <summary>
    /// Snippet operations on the dev_class table. Every call goes straight to the data layer, with
    /// no checks made here.
    /// </summary>
    public class DEVClass
    {
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO PublicClassDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
        private readonly DEV.DAL_SQL.DevClassDAO DevClassDAO = new DEV.DAL_SQL.DevClassDAO();

        /// <summary>
        /// 更新代码
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ClassName"></param>
        /// <param name="ClassFunction"></param>
        /// <param name="ClassInput"></param>
        /// <param name="ClassOutputType"></param>
        /// <param name="ClassOutput"></param>
        /// <param name="Err"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Up(
            string Id,
            string ClassName,
            string ClassFunction,
            string ClassInput,
            string ClassOutputType,
            string ClassOutput,
            string Err
            )
        {
            // Overwrites all content fields of the snippet with this Id. The sort position is set
            // separately through Up(int, string).
            return DevClassDAO.Up(Id, ClassName, ClassFunction, ClassInput, ClassOutputType, ClassOutput, Err);

        }
        /// <summary>
        /// 插入代码
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="Xuhao"></param>
        /// <param name="ClassName"></param>
        /// <param name="ClassFunction"></param>
        /// <param name="ClassInput"></param>
        /// <param name="ClassOutputType"></param>
        /// <param name="ClassOutput"></param>
        /// <param name="Err"></param>
        /// <returns></returns>
        public string Ins(
            string ProjectId,
            int Xuhao,
            string ClassName,
            string ClassFunction,
            string ClassInput,
            string ClassOutputType,
            string ClassOutput,
            string Err
            )
        {
            // The caller supplies Xuhao as the snippet's position within the project. Nothing here
            // picks the next free number.
            return DevClassDAO.Ins(ProjectId, Xuhao, ClassName, ClassFunction, ClassInput, ClassOutputType, ClassOutput, Err);
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectList(string ProjectId)
        {
            return DevClassDAO.SelectList(ProjectId);
        }
        /// <summary>
        /// 获取代码
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo Select(string Id)
        {
            return DevClassDAO.Select(Id);
        }
        /// <summary>
        /// 呼唤定序
        /// </summary>
        /// <param name="Xuhao"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Up(int Xuhao, string Id)
        {
            // Changes only the sort position of one snippet and leaves its content as it is.
            return DevClassDAO.Up(Xuhao, Id);
        }
        /// <summary>
        /// 查询是否存在记录
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        public int Rows(string ProjectId)
        {
            // Counts dev_class rows whose projectid matches, so a nonzero result means the project
            // still holds snippets.
            return PublicClassDAO.Rows("dev_class", "projectid", ProjectId);
        }
        /// <summary>
        /// 删除代码
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo DelId(string Id)
        {
            return DevClassDAO.DelId(Id);
        }
    }
}
