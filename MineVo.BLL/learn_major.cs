using System;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 专业 (校园服务器)
	/// </summary>
	public partial class learn_major
	{
        private readonly MineVo.DAL.learn_major dal;
        public learn_major(string prefix)
		{
			dal = new MineVo.DAL.learn_major(prefix);
		}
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
		public int Add(SymeTec.Model.learn_major model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.learn_major model)
		{
			return dal.Update(model);
		}
		/// <summary>
		/// 获得全部专业
		/// </summary>
		public System.Data.DataTable GetList()
		{
			return dal.GetList();
		}
	}
}
