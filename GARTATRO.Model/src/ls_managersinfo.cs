/*
 * Mirrors the login model for managers: id, login name, name, shenfenzheng, rank, status, two
 * integer counters and an error code. Each property is a direct get/set over its backing field, so
 * nothing is trimmed, checked or defaulted beyond the language defaults of 0 and null.
 */
namespace GARTATRO.Model
{
	/// <summary>
	/// 管理员登录表 实体类
	/// </summary>
	public class ls_managersinfo
	{

        #region Model
		private int _id;
		private string _managersloginname;
		private string _managersname;
        private string _shenfenzheng;
		private string _rank;
        private string _zhuangtai;
        private int _errormessage;
        private int _testnum;

		/// <summary>
		/// ID
		/// </summary>
		public int id
		{
			set { _id = value; }
			get { return _id; }
		}
		/// <summary>
		/// 管理员登录名
		/// </summary>
		public string managersloginname
		{
			set { _managersloginname = value; }
			get { return _managersloginname; }
		}
		/// <summary>
		/// 管理员姓名
		/// </summary>
		public string managersname
		{
			set { _managersname = value; }
			get { return _managersname; }
		}
        /// <summary>
        /// 身份证号 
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
        /// No summary; starts at 0 and accepts any int value.
        /// </summary>
        public int errormessage
        {
            set { _errormessage = value; }
            get { return _errormessage; }
        }

        /// <summary>
        /// Like errormessage, an unchecked counter defaulting to 0.
        /// </summary>
        public int testnum
        {
            set { _testnum = value; }
            get { return _testnum; }
        }
        #endregion Model

        /// <summary>
        /// Set to 0 explicitly, matching the other models, so a fresh object signals no error.
        /// </summary>
        private int _nException = 0;

        /// <summary>
        /// 系统内部错误 
        /// </summary>
        public int nException
        {
            set { _nException = value; }
            get { return _nException; }
        }
     
    }
}
