/*
 * Holds one login row: numeric id, login name, display name, shenfenzheng, rank, status string and
 * two integer counters, plus an error code. Setters keep values unchanged, so trimming, format
 * checks and any rule described in the zhuangtai summary are left to callers.
 */
namespace GARTATRO.Model
{
	/// <summary>
	/// 登录表 实体对象
	/// </summary>
	public class logininfo
	{
		#region Model
		private int _id;
		private string _loginname;
		private string _name;
        private string _shenfenzheng;
		private string _rank;
	    private string _zhuangtai;
        private int _errormessage;
        private int _testnum;

		/// <summary>
		/// ID 主键自动增加 唯一性
		/// </summary>
		public int id
		{
			set { _id = value; }
			get { return _id; }
		}
		/// <summary>
		/// 用户名 登录名
		/// </summary>
		public string loginname
		{
			set { _loginname = value; }
			get { return _loginname; }
		}
		/// <summary>
		/// 登录名对应的各称
		/// </summary>
		public string name
		{
			set { _name = value; }
			get { return _name; }
		}
        /// <summary>
        /// 输入的身份证号
        /// </summary>
        public string shenfenzheng
        {
            set { _shenfenzheng = value; }
            get { return _shenfenzheng; }
        }
		/// <summary>
		/// 等级
		/// </summary>
		public string rank
		{
			set { _rank = value; }
			get { return _rank; }
		}
		/// <summary>
		/// 与本系统24小时连续使用本系统，若与本系统5天不连续使用本系统，则其会自动变成停用状态，需要停用状态的用户，跟与之持平且能够授权管理员请求帮助，其才能重新启用。
		/// </summary>
		public string zhuangtai
		{
			set { _zhuangtai = value; }
			get { return _zhuangtai; }
		}

        /// <summary>
        /// Integer counters with no summary; both start at 0 and accept any int, negative included.
        /// </summary>
        public int errormessage
        {
            set { _errormessage = value; }
            get { return _errormessage; }
        }
        public int testnum
        {
            set { _testnum = value; }
            get { return _testnum; }
        }
		#endregion Model

        /// <summary>
        /// Defaults to 0; the summary marks 1 as an internal system error, held in a separate field
        /// from errormessage.
        /// </summary>
        private int _nException = 0;
        
        /// <summary>
        /// 系统内部错误 =1
        /// </summary>
        public int nException
        {
            set { _nException = value; }
            get { return _nException; }
        }

    
	}
}
