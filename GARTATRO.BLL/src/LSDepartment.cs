using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 机构
    /// </summary>
    public class LSDepartment
    {
        private readonly LSDepartmentDAO departmentDAO = new LSDepartmentDAO();

        /// <summary>
        /// 全部机构，一列 department（DataTextField "department"）。
        /// </summary>
        public DataTable SelectDepartment()
        {
            return departmentDAO.SelectDepartment();
        }

        /// <summary>
        /// 校验人员导入数据 Ds.Tables["all"]（全空的行不看）。有误时 StrStaffNum 为
        /// nozhengjian（人员编号为空或过长）、nologinid、nopassword、nocardid、noname（姓名为空或过长）、nodepartment（所属机构为空或过长）、
        /// notel（电话有数字、空格、+、- 以外的字符或过长）、noemail（邮箱无 @ 或过长），DsRowsCount 为出错的 EXCEL 行号（表头为第 1 行）。
        /// 无误时 StrStaffNum 为空字符串，并在 Ds 中加入 "depart" 表（一列 department）：导入数据中尚未建立的机构。
        /// </summary>
        public DataSetInfo SelectDepartment(DataSetInfo dsinfo)
        {
            DataTable all = dsinfo.Ds.Tables["all"];
            DataTable depart = new DataTable("depart");
            depart.Columns.Add("department");
            List<string> known = new List<string>(departmentDAO.GetDepartment());
            for (int i = 0; i < all.Rows.Count; i++)
            {
                DataRow row = all.Rows[i];
                if (IsEmptyRow(row)) continue;
                string error = CheckRow(row);
                if (error != null)
                {
                    dsinfo.StrStaffNum = error;
                    dsinfo.DsRowsCount = i + 2;
                    return dsinfo;
                }
                string dep = Cell(row, "所属机构");
                if (dep.Length > 0 && !known.Contains(dep))
                {
                    known.Add(dep);
                    depart.Rows.Add(dep);
                }
            }
            if (dsinfo.Ds.Tables.Contains("depart"))
            {
                dsinfo.Ds.Tables.Remove("depart");
            }
            dsinfo.Ds.Tables.Add(depart);
            dsinfo.StrStaffNum = string.Empty;
            dsinfo.DsRowsCount = 0;
            return dsinfo;
        }

        /// <summary>
        /// 添加导入数据 "depart" 表中尚未建立的机构。SuccessRows 为添加的个数。
        /// </summary>
        public TransitInfo UpdateDepartmentAndPost(DataSet ds)
        {
            TransitInfo trinfo = new TransitInfo();
            if (ds == null || !ds.Tables.Contains("depart")) return trinfo;
            foreach (DataRow row in ds.Tables["depart"].Rows)
            {
                string dep = row[0].ToString().Trim();
                if (dep.Length == 0 || departmentDAO.Exist(dep)) continue;
                TransitInfo one = departmentDAO.Ins(dep);
                if (one.StrException != null) return one;
                trinfo.SuccessRows += one.SuccessRows;
            }
            return trinfo;
        }

        /// <summary>
        /// 添加机构。名称为空或已存在时给出提示，不添加。
        /// </summary>
        public TransitInfo Ins(string strDepartment)
        {
            string dep = (strDepartment ?? string.Empty).Trim();
            if (dep.Length == 0) return new TransitInfo { StrException = "请输入机构名称。" };
            if (dep.Length > 100) return new TransitInfo { StrException = "机构名称过长。" };
            if (departmentDAO.Exist(dep)) return new TransitInfo { RowsCount = 1, StrException = "机构已经存在。" };
            return departmentDAO.Ins(dep);
        }

        /// <summary>
        /// 机构改名，人员的所属机构和管理权限随之修改。新名称为空或已存在时给出提示，不修改。
        /// </summary>
        public TransitInfo Up(string strOld, string strNew)
        {
            string dep = (strNew ?? string.Empty).Trim();
            if (dep.Length == 0) return new TransitInfo { StrException = "请输入机构名称。" };
            if (dep == (strOld ?? string.Empty).Trim()) return new TransitInfo();
            if (departmentDAO.Exist(dep)) return new TransitInfo { RowsCount = 1, StrException = "机构已经存在。" };
            return departmentDAO.Up(strOld, dep);
        }

        /// <summary>
        /// 删除机构：其人员改为“未设置”，管理该机构的权限删除。
        /// </summary>
        public TransitInfo Del(string strDepartment)
        {
            return departmentDAO.Del(strDepartment);
        }

        private static string CheckRow(DataRow row)
        {
            string staffid = Cell(row, "人员编号");
            if (staffid.Length == 0 || staffid.Length > 50) return "nozhengjian";
            if (Cell(row, "登录名").Length > 50) return "nologinid";
            if (Cell(row, "密码").Length > 100) return "nopassword";
            if (Cell(row, "智能卡").Length > 50) return "nocardid";
            if (row.Table.Columns.Contains("姓名"))
            {
                string name = Cell(row, "姓名");
                if (name.Length == 0 || name.Length > 50) return "noname";
            }
            if (row.Table.Columns.Contains("所属机构"))
            {
                string dep = Cell(row, "所属机构");
                if (dep.Length == 0 || dep.Length > 100) return "nodepartment";
            }
            string tel = Cell(row, "电话");
            if (tel.Length > 50 || !Regex.IsMatch(tel, @"^[0-9 +\-]*$")) return "notel";
            string email = Cell(row, "邮箱");
            if (email.Length > 100 || (email.Length > 0 && !email.Contains("@"))) return "noemail";
            return null;
        }

        private static string Cell(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == System.DBNull.Value) return string.Empty;
            return row[column].ToString().Trim();
        }

        private static bool IsEmptyRow(DataRow row)
        {
            foreach (object o in row.ItemArray)
            {
                if (o != null && o != System.DBNull.Value && o.ToString().Trim().Length > 0) return false;
            }
            return true;
        }
    }
}
