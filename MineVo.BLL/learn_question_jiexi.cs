/*
 * Business-layer pass-through for the jiexi question table. The constructor builds one data-access
 * object from the table prefix, and every method hands its arguments to it unchanged and returns
 * its result. Paging, random picking and test assembly all happen in the data layer.
 */
using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// spt_learn_question_jiexi (校园服务器)
	/// </summary>
	public partial class learn_question_jiexi
	{
        private readonly MineVo.DAL.learn_question_jiexi dal;
        public learn_question_jiexi(string prefix)
		{
            dal = new MineVo.DAL.learn_question_jiexi(prefix);
		}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
        public int Add(SymeTec.Model.learn_question_jiexi_full model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_question_jiexi_full model)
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
        /// 得到完整字段列表
        /// </summary>
        public DataTable GetListFull(int category_id, int pageSize, int pageIndex, string strWhere, string filedOrder, out int recordCount)
        {
            return dal.GetListFull(category_id, pageSize, pageIndex, strWhere, filedOrder, out recordCount);
        }
        /// <summary>
        /// 根据组卷计划进行组卷
        /// </summary>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, ref string strXuan, ref int jiexi_standard_score)
        {
            // The caller's ref values are passed on as out arguments, so whatever they held is
            // overwritten with the picked id list and the summed standard score.
            return dal.CreateTest(model, where, out strXuan, out jiexi_standard_score);
        }
        /// <summary>
        /// 得到一个随机的列表
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from)
        {
            // from chooses whether done and wrong ids are excluded, used as the only pool, or
            // ignored.
            return dal.GetRndList(category_id, done, wrong, n, where, from);
        }
        /// <summary>
        /// 分类下的ID列表
        /// </summary>
        public DataTable GetIdList(int category_id)
        {
            return dal.GetIdList(category_id);
        }
		#endregion  BasicMethod
	}
}
