/*
 * Business-layer pass-through for test papers: the data-access object built from the table prefix
 * receives every call unchanged. That covers the numeric id check, lookups and deletes by test
 * number, paged listing, and fetching several papers by a comma-separated number list.
 */
using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 试卷 (校园服务器)
	/// </summary>
	public partial class learn_test
	{
        private readonly MineVo.DAL.learn_test dal;
        public learn_test(string prefix)
		{
            dal = new MineVo.DAL.learn_test(prefix);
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
		/// 增加一条数据
		/// </summary>
        public int Add(SymeTec.Model.learn_test_full model)
		{
			// Papers with an id above zero keep that id when stored, and others get a new one; the
			// returned int is that id.
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_test_full model)
		{
			return dal.Update(model);
		}
		/// <summary>
		/// 根据试卷编号删除一条数据
		/// </summary>
		public bool Delete(string test_no)
		{
			return dal.Delete(test_no);
		}
		/// <summary>
		/// 根据试卷编号得到一个对象实体
		/// </summary>
        public SymeTec.Model.learn_test_full GetModel(string test_no)
		{
			return dal.GetModel(test_no);
		}
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 分类下的ID列表
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            return dal.GetIdList(category_id);
        }
        /// <summary>
        /// 任务中的试卷列表
        /// </summary>
        /// <param name="no_list">试卷编号,多个用逗号连接</param>
        public DataTable GetTestList(string no_list)
        {
            // no_list goes through as is; an empty list yields an empty table that still has the
            // paper columns.
            return dal.GetTestList(no_list);
        }
		#endregion  BasicMethod
	}
}
