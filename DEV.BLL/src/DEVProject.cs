using System;

namespace DEV.BLL
{
    /// <summary>
    /// Project tree operations on dev_project. Each node carries ParentId, Grade and Xuhao, and all
    /// calls go straight to the data layer.
    /// </summary>
    public class DEVProject
    {
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO PublicClassDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
        private readonly DEV.DAL_SQL.DevProjectDAO DevProjectDAO = new DEV.DAL_SQL.DevProjectDAO();

        /// <summary>
        /// Grade and Xuhao come from the caller. This method does not derive them from ParentId.
        /// </summary>
        public GARTATRO.Model.TransitInfo Ins(string ProjectName, string ParentId, int Grade, int Xuhao)
        {
            return DevProjectDAO.Ins(ProjectName, ParentId, Grade, Xuhao);

        }
        /// <summary>
        /// 呼唤定序
        /// </summary>
        /// <param name="Xuhao"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Up(int Xuhao, int Id)
        {
            // Sets only the sort position. This overload takes Id as an int, while the rename
            // overload takes it as a string.
            return DevProjectDAO.Up(Xuhao, Id);
        }
        /// <summary>
        /// 获取项目ID
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public string GetId(string ProjectName)
        {
            // Looks up by name alone, without a parent, so the result depends on how names repeat
            // across the tree.
            return DevProjectDAO.GetId(ProjectName);
        }
        /// <summary>
        /// 获取项目
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectProject()
        {
            return DevProjectDAO.SelectProject();
        }
        /// <summary>
        /// 更改项目名
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Up(string Id, string ProjectName)
        {
            return DevProjectDAO.Up(Id, ProjectName);
        }
        /// <summary>
        /// 判断重名
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ParentName"></param>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public Boolean DuplicateName(string Id, string ParentName, string ProjectName)
        {
            // Checks a candidate name against the given parent. The Id is passed along to the data
            // layer unchanged.
            return DevProjectDAO.DuplicateName(Id, ParentName, ProjectName);
        }
        /// <summary>
        /// 查询是否存在记录
        /// </summary>
        /// <param name="ParentId"></param>
        /// <returns></returns>
        public int Rows(string ParentId)
        {
            // Counts projects whose parentid matches, so a nonzero result means the node still has
            // children.
            return PublicClassDAO.Rows("dev_project", "parentid", ParentId);
        }
        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo DelId(string Id)
        {
            return DevProjectDAO.DelId(Id);
        }
        /// <summary>
        /// 查询子集
        /// </summary>
        /// <param name="ParentId"></param>
        /// <returns></returns>
        public GARTATRO.Model.DataSetInfo SelectlManager(string ParentId)
        {
            return DevProjectDAO.SelectlManager(ParentId);
        }
        /// <summary>
        /// 获取等级
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public int GetGrade(string Id)
        {
            return DevProjectDAO.GetGrade(Id);
        }
    }
}
