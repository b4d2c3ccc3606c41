using System;
using System.Data;
using SymeTec.Model;
namespace MineVo.BLL
{
	/// <summary>
	/// 类别树,如班级 ("spt_","learn_class") (校园服务器)
	/// </summary>
	public partial class sys_category
	{
        private readonly MineVo.DAL.sys_category dal;
        public sys_category(string prefix, string suffix)
		{
			dal = new MineVo.DAL.sys_category(prefix, suffix);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.sys_category model)
		{
			return dal.Add(model);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(SymeTec.Model.sys_category model)
		{
			return dal.Update(model);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public SymeTec.Model.sys_category GetModel(int id)
		{
			return dal.GetModel(id);
		}
		/// <summary>
		/// 按调用标识(班级识别码)得到一个对象实体
		/// </summary>
		public SymeTec.Model.sys_category GetModel(string call_index)
		{
			return dal.GetModel(call_index);
		}
		/// <summary>
		/// 获得子类数据列表
		/// </summary>
		public DataTable GetChildList(int parent_id, int channel_id)
		{
			return dal.GetChildList(parent_id, channel_id);
		}
		/// <summary>
		/// 获得某层数据列表
		/// </summary>
		public DataTable GetLayerList(int channel_id, int class_layer)
		{
			return dal.GetLayerList(channel_id, class_layer);
		}
		/// <summary>
		/// 类别标题列表,以逗号分隔
		/// </summary>
		/// <param name="ids">类别ID,多个用逗号连接</param>
		public string GetTitleList(string ids)
		{
			return dal.GetTitleList(ids);
		}
	}
}
