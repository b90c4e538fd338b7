/*
 * Pairs an array of FileInfo entries with the string strPatch plus an error code; the array and
 * string both start null, so readers must check before enumerating.
 */
using System;

namespace GARTATRO.Model
{
	/// <summary>
	/// 每个文件夹
	/// </summary>
	public class filesetinfo
	{

		#region Model
		private System.IO.FileInfo[] _imgFiles;
		private String _strPatch;

		/// <summary>
		/// 文件组
		/// </summary>
        public System.IO.FileInfo[] imgFiles
		{
			set { _imgFiles = value; }
			get { return _imgFiles; }
		}
		/// <summary>
		/// 文件夹路径
		/// </summary>
		public string strPatch
		{
			set { _strPatch = value; }
			get { return _strPatch; }
		}
		#endregion Model
       
        /// <summary>
        /// 0 by default; the summary marks 1 as an internal error.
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
