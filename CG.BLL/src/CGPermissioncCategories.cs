/*
 * Manages staff permission records per role and department through CGPermissionDAO, and uses
 * LSStaffDAO to look up the staff name stored with each new record. Queries and deletes pass
 * straight through. The two Ins overloads check existing rows before inserting: no duplicate
 * (staff, role, department) row, and a record for department "所有" cannot sit alongside
 * department-specific records for the same staff and role. When a check fails, the method writes a
 * message into StrException on the shared trinfo field, returns it and inserts nothing.
 */
using System;
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.BLL
{
    public class CGPermissioncCategories
    {
        private DataSetInfo dsinfo = new DataSetInfo();
       private TransitInfo trinfo = new TransitInfo();
       private readonly CGPermissionDAO cgPermissionDAO = new CGPermissionDAO();
       private readonly LSStaffDAO LSStaffDAO = new LSStaffDAO();


       /// <summary>
       /// Returns the staff rows for a StaffId and Role as a DataTable. SelectPermission below adds
       /// a department filter and returns a DataSetInfo.
       /// </summary>
       public DataTable SelectStaff(string StaffId,string Role)
       {
           return cgPermissionDAO.SelectPermissionStaff( StaffId, Role);
       }

       public DataSetInfo SelectPermission(string  StaffId,string  Role, string  Department)
       {
           return cgPermissionDAO.SelectPermission(StaffId,  Role, Department);
       }

       //根据RolE 查询所有权限。角色内权限不重复。
       public DataSetInfo SelectPermissionG(string  StaffId, string  Role)
       {
           return cgPermissionDAO.SelectPermissionG(StaffId, Role);
       }
       /// <summary>
       /// 获取人员姓名
       /// </summary>
       /// <param name="StaffId">人员编号</param>
       /// <returns></returns>
       public DataSetInfo SelectStaff(string  StaffId)
       {
           return cgPermissionDAO.SelectStaff(StaffId);
       }
       public bool ExistStaff(string  StaffId,string  Role)
       {
           return cgPermissionDAO.ExistStaff( StaffId, Role);
       }
       public DataSetInfo SelectPermissionDep(string  StaffId)
       {
           dsinfo = cgPermissionDAO.SelectPermissionDep(StaffId);
           return dsinfo;
       }
       /// <summary>
       /// Same DAO method name as SelectPermission, but this overload filters by role and
       /// department only and returns a DataTable.
       /// </summary>
       public DataTable Select(string  Role, string  Department)
       {
           return cgPermissionDAO.SelectPermission(  Role, Department);
       }
       /// <summary>
       /// 获取权限，从N个管理权限集中取最小定额
       /// </summary>
       /// <param name="Role">角色</param>
       /// <param name="Department">部门</param>
       /// <returns>返回DT</returns>
       public DataTable GetPermission(string  Role, string  Department)
       {
           return cgPermissionDAO.GetPermission(Role, Department);
       }

       public TransitInfo Ins(string  StaffId, string  Rank, string  Role, string  Department, int  Quota)
       {


           // RowsA counts rows with this exact staff, role and department. Any count above zero
           // stops the method before the "所有" checks run.
           if (cgPermissionDAO.RowsA(StaffId, Role, Department) > 0)//先验证重复
           {
               trinfo.StrException = "重复设置";
               return trinfo;
           }

           // string.Equals is an ordinal, case-sensitive match, so only the exact string "所有"
           // takes this branch.
           if (string.Equals(Department, "所有"))
           {//如果是所有权限，先检查在应用机构设置的记录
               // Rows(StaffId, Role) counts this staff's rows for the role across departments. Any
               // hit means department-specific rights exist, and they must be deleted first.
               if (cgPermissionDAO.Rows(StaffId, Role) > 0)
               {
                   trinfo.StrException = "该管理员已有部分机构管理权限，如改为所有权限，须先删除对特定机构的管理权限。";
                   return trinfo;
               }
               //再检查同一级别已设置的所有机构人员。
               if (cgPermissionDAO.RowsC(Rank, Role) > 0 && !string.Equals(Rank, "0"))
               {
                   trinfo.StrException = "已有机构设置了等级为 " + Rank +" 的管理人员。如在该级别设置所有机构的权限，应先删除所有 " + Rank + " 级权限再设置。";
                   return trinfo;
               }

           }
           else
           {//如果是某一机构，先检查所有机构的权限
               // A department-specific grant is refused when the staff already holds a "所有" row
               // for this role.
               if (cgPermissionDAO.RowsA(StaffId, Role, "所有") > 0)
               {
                   trinfo.StrException = "该管理员已有所有机构管理权限，不可对特定机构设置管理权限。";
                   return trinfo;
               }

           }
           // Allows only one manager per non-zero rank in a department. For example, a second Rank
           // "1" for the same role and department is rejected, but any number of Rank "0" rows may
           // exist.
           if (cgPermissionDAO.RowsB(Rank, Role, Department) > 0 && !string.Equals(Rank, "0"))
           {
               trinfo.StrException = "等级 " + Rank +" 已存在管理人员，不可重复设置。";
               return trinfo;
           }
           // The staff name is looked up at insert time and stored alongside the id, rank and
           // quota.
           trinfo = cgPermissionDAO.Ins(StaffId, LSStaffDAO.GetStaffName(StaffId), Rank, Role, Department, Quota);
           return trinfo;
       }

       /// <summary>
       /// A simpler grant that always uses rank "0" and quota 0. Here "所有" replaces existing rows
       /// instead of being refused.
       /// </summary>
       public TransitInfo Ins(string  StaffId, string  Role, string  Department)
       {
           if (cgPermissionDAO.RowsA(StaffId, Role, Department) == 0)
           {
               if (string.Equals(Department, "所有"))//如果部门是所有，先清除该管理员在所有部门的权限，再设置所有权限
               {
                   // Deletes all of this staff's rows for the role before the insert below. This
                   // delete and the insert are separate DAO calls.
                   cgPermissionDAO.Del(StaffId, Role);
               }
               else
               {
                  //如果设置部门权限，先检查该管理员是否已有所有部门的权限。已设置所有权限的管理员，不能再设置部门管理权限
                   if ( cgPermissionDAO.RowsA(StaffId, Role, "所有") > 0)
                   {
                       trinfo.StrException = "已经设置“所有”权限";
                       return trinfo;
                   }

               }

               trinfo = cgPermissionDAO.Ins(StaffId, LSStaffDAO.GetStaffName(StaffId), "0", Role, Department, 0);
           }
           else
           {
               // A duplicate writes the message onto the current trinfo object instead of
               // returning a new one.
               trinfo.StrException = "重复设置";
           }
           return trinfo;
       }

       /// <summary>
       /// Deletes one record by its id, unlike the Del(StaffId, Role) call used inside Ins.
       /// </summary>
       public TransitInfo Del(string  Id)
       {

           return cgPermissionDAO.Del(Id);
       }

       /// <summary>
       /// Sets the quota per role, not per staff member or department.
       /// </summary>
       public TransitInfo Up(string  Role, int  Quota)
       {
           trinfo = cgPermissionDAO.Up(  Role, Quota);
           return trinfo;
       }

    }
}
