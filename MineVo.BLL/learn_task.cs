using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 任务 (校园服务器)
	/// </summary>
	public partial class learn_task
	{
        private readonly MineVo.DAL.learn_task dal;
        public learn_task(string prefix)
		{
			dal = new MineVo.DAL.learn_task(prefix);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.learn_task model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.learn_task model)
		{
			return dal.Update(model);
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int id)
		{
			return dal.Delete(id);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SymeTec.Model.learn_task GetModel(int id)
		{
			return dal.GetModel(id);
		}
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        /// <param name="category_id">任务类别(含子类)</param>
        /// <param name="strWhere">附加条件,以" and "开头</param>
        public DataSet GetList(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetList(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
	}
}
