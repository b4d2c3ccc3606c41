/*
 * Business-layer pass-through for the xuan question table. The constructor builds one data-access
 * object from a table prefix and a database suffix. Every call goes to that object with its
 * arguments unchanged, and its result is returned as is.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// spt_learn_question_xuan (校园服务器)
	/// </summary>
	public partial class learn_question_xuan
	{
        private readonly MineVo.DAL.learn_question_xuan dal;
        public learn_question_xuan(string prefix, string _databasesuffix)
		{
            // Prefix and suffix are handed on untouched; this class does not use them itself.
            dal = new MineVo.DAL.learn_question_xuan(prefix, _databasesuffix);
		}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
        public int Add(SymeTec.Model.learn_question_xuan_full model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.learn_question_xuan_full model)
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
        /// 按ID列表得到对象实体列表
        /// </summary>
        public List<SymeTec.Model.learn_question_xuan_full> GetQuestionList(string strQuestionId)
        {
            // The id string is forwarded untouched, so any splitting or checking of its
            // comma-separated ids is left to the data layer.
            return dal.GetQuestionList(strQuestionId);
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
        /// <param name="model">组卷计划类</param>
        /// <param name="where">筛选条件</param>
        /// <param name="strXuan">输出题目ID,多个用逗号连接</param>
        /// <param name="xuan_standard_score">输出标准分合计</param>
        public DataTable CreateTest(SymeTec.Model.learn_test_config model, string where, ref string strXuan, ref int xuan_standard_score)
        {
            // As in the other CreateTest wrappers, the ref arguments are handed on as out. Their
            // incoming values are ignored and replaced by the picked ids and the summed standard
            // score.
            return dal.CreateTest(model, where, out strXuan, out xuan_standard_score);
        }
        /// <summary>
        /// 得到一个随机的列表
        /// </summary>
        public DataSet GetRndList(int category_id, string done, string wrong, int n, string where, int from)
        {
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
