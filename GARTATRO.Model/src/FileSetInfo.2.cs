/*
 * Holds an array of FileInfo entries as one object; ImgFiles is null until assigned.
 */
using System.IO;

namespace GARTATRO.Model
{
    public class FileSetInfo
    {
        /// <summary>
        /// 图片文件得到对象
        /// </summary>
        public FileInfo[] ImgFiles { get; set; }
    }
}
