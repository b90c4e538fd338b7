/*
 * Handles laboratory records through SYLabDAO. Insertion first runs a Rows check on the lab name
 * and returns that TransitInfo if it carries a StrException. The parameterless SelectLab rewrites
 * each row's days field from English day names into Chinese weekday labels for display. The
 * filtered overloads return rows exactly as the DAO gives them.
 */
using System;
using System.Text;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYLab {
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SYLabDAO sy_labDAO=new SYLabDAO();
        //插入一个实验室
        public GARTATRO.Model.TransitInfo Ins(string strLabname,string strLabmanagerid,string strLabmanagername,string strDays,
string strLabclassnum,string strCategories){
trinfo=sy_labDAO.Rows(strLabname);
if(trinfo.StrException!=null)return trinfo;
trinfo=sy_labDAO.Ins(strLabname,strLabmanagerid,strLabmanagername,strDays,strLabclassnum,strCategories);
return trinfo;
        }
        //查询实验室
        public GARTATRO.Model.DataSetInfo SelectLab(){
dsinfo=sy_labDAO.SelectLab();
for(int i=0;i<dsinfo.Ds.Tables[0].Rows.Count;i++){
// days is stored as names joined by '、'; for example, "monday、friday" splits into two tokens and
// becomes "星期一、星期五".
string[] arry=dsinfo.Ds.Tables[0].Rows[i]["days"].ToString().Split('、');
StringBuilder sb=new StringBuilder();
for(int j=0;j<arry.Length;j++){
// Matching is exact and case-sensitive. A token that fits no case, such as "Monday" or an empty
// string, is left out of the output.
switch(arry[j]){
case "sunday":
sb.Append("星期日、");
break;
case "monday":
sb.Append("星期一、");
break;
case "tuesday":
sb.Append("星期二、");
break;
case "wednesday":
sb.Append("星期三、");
break;
case "thursday":
sb.Append("星期四、");
break;
case "friday":
sb.Append("星期五、");
break;
case "saturday":
sb.Append("星期六、");
break;
}
}
// Each label carries a trailing '、', which is trimmed once the row is built; a row with no
// recognised days ends up as an empty string.
dsinfo.Ds.Tables[0].Rows[i]["days"]=sb.ToString().TrimEnd('、');
}
return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectLab(string strCategories){
dsinfo=sy_labDAO.SelectLab(strCategories);
return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectLab(string strManagerid,string strCategories){
dsinfo=sy_labDAO.SelectLab(strManagerid,strCategories);
return dsinfo;
        }
        public int RowsLab(string strManagerid,string strCategories){
return sy_labDAO.RowsLab(strManagerid,strCategories);
        }
        public GARTATRO.Model.DataSetInfo SelectLabB(string strlab){
dsinfo=sy_labDAO.SelectLabA(strlab);
return dsinfo;
        }
        //删除实验室
        public GARTATRO.Model.TransitInfo Del(string strid){
trinfo=sy_labDAO.Del(strid);
return trinfo;
        }
        //更新实验室
        public GARTATRO.Model.TransitInfo Up(string strLabmanagerid,string strLabmanagername,string strDays,string strLabclassnum,
string strId){
trinfo=sy_labDAO.Up(strLabmanagerid,strLabmanagername,strDays,strLabclassnum,strId);
return trinfo;
        }
    }
}
