namespace GARTATRO.Model
{
    /// <summary>
    /// Carries import progress for one data table: its size, the column where entry begins, failure
    /// and success counts with their messages, and the operator ID used when adding rows. All
    /// counts start at zero and strings at null until set.
    /// </summary>
    public class TransitInfo
    {
        /// <summary>
        /// dataTable的行数
        /// </summary>
        public int RowsCount { get; set; }

        /// <summary>
        /// 数据table的列数
        /// </summary>
        public int ColumnsCount { get; set; }
    

        /// <summary>
        /// 录入的开始列号
        /// </summary>
        public int ColumnsNum { get; set; }

        /// <summary>
        /// 写入错误次数
        /// </summary>
        public int ErrNum { get; set; }

        /// <summary>
        ///记录错误值
        /// </summary>
        public string StrFail { get; set; }

        /// <summary>
        ///  捕获错误提示信息
        /// </summary>
        public string StrException { get; set; }

        /// <summary>
        /// 成功的行数
        /// </summary>
        public int SuccessRows { get; set; }

        //成功的条件(ST11,OD06)
        public string RowId { get; set; }

        // 工号，添加时用
        public string Iouid { get; set; }


    }
}
