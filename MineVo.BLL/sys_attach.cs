/*
 * Business-layer wrapper for the attachment table. Calls are forwarded to a MineVo.DAL.sys_attach
 * instance built from a prefix and a database suffix supplied by the caller. Its own logic is in
 * DeleteFile, which loads a record and removes the file it points to when the path differs from
 * one the caller passes in. Everything else covers lookup, lists by parent or by id string, paged
 * listing, field updates, download counts and the attachment download.
 */
using System.Collections.Generic;
using System.Data;
using SymeTec.Common;
using SymeTec.Model;
using MineVo.DAL;
namespace MineVo.BLL
{
	/// <summary>
	/// 数据表
	/// </summary>
	public partial class sys_attach
	{
		private readonly MineVo.DAL.sys_attach dal;
        public sys_attach(string sysdatabaseprefix,string _databasesuffix)
		{
            // Both the prefix and the suffix come from the caller, with no defaults.
            dal = new MineVo.DAL.sys_attach(sysdatabaseprefix, _databasesuffix);
		}
		#region  BasicMethod
		/// <summary>
		/// 是否已经存在该记录
		/// </summary>
		public bool Exists(int id)
		{
			return dal.Exists(id);
		}
        /// <summary>
        /// 得到下载数
        /// </summary>
        public int GetDownNum(int id)
        {
            return dal.GetDownNum(id);
        }
        /// <summary>
        /// 统计图集数
        /// </summary>
        public int GetCountNum(int parent_id)
        {
            // Counts the attachments that share parent_id.
            return dal.GetCountNum(parent_id);
        }
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            dal.UpdateField(id,strValue);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public SymeTec.Model.sys_attach GetModel(int id)
        {
            return dal.GetModel(id);
        }
        
        /// <summary>
        /// 删除文件
        /// </summary>
        public void DeleteFile(int id, string filePath)
        {
            // Reads the stored record first, to learn which file it points to.
            SymeTec.Model.sys_attach model=GetModel(id);
            // The file is removed only when the record exists and its path differs from filePath.
            // For example, with "a.jpg" stored and "b.jpg" passed in, a.jpg is deleted, while
            // passing "a.jpg" keeps it. The table row itself is not touched.
            if (model != null && model.file_path != filePath)
            {
                Utils.DeleteFile(model.file_path);
            }
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(int parent_id)
        {
            return dal.GetList(parent_id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public List<SymeTec.Model.sys_attach> GetList(string strId)
        {
            // strId names the attachments to fetch as one string, and the data layer returns a
            // list of models.
            return dal.GetList(strId);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        
        /// <summary>
        /// 附件下载
        /// </summary>
        public bool DownAttach(string domain, string strId, string path, string pathbak="")
        {
            // pathbak defaults to an empty string when the caller leaves it out; all four values
            // go to the data layer unchanged.
            return dal.DownAttach(domain,strId, path, pathbak);
        }
        #endregion  BasicMethod
    }
}
