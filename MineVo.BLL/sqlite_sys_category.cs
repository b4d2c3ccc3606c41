/*
 * Business-layer wrapper for the category table. Every call is forwarded to a
 * MineVo.DAL.sqlite_sys_category instance built from a prefix and a database suffix supplied by
 * the caller; there is no default. Besides record handling, it passes through the tree queries by
 * parent, channel and layer, the role-based access checks, parent lookup, tag totals and
 * per-category counts. No method adds logic of its own.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SymeTec.Model;
using MineVo.DAL;
namespace MineVo.BLL
{
	/// <summary>
	/// 分类表
	/// </summary>
	public partial class sqlite_sys_category
	{
private readonly MineVo.DAL.sqlite_sys_category dal;
        public sqlite_sys_category( string prefix, string _databasesuffix)
		{
            // Both values must be given by the caller, since no other constructor exists.
            dal = new MineVo.DAL.sqlite_sys_category(prefix, _databasesuffix);
		}
		#region  BasicMethod

		/// <summary>
		/// 是否已经存在该记录
		/// </summary>
		public bool Exists(int id)
		{
			return dal.Exists(id);
		}
        public string GetTitle(int id)
        {
            // The title lookup is left to the data layer, where the major class builds it from
            // GetModel.
            return dal.GetTitle(id);
        }

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(SymeTec.Model.sys_category model)
		{
			return dal.Add(model);
		}
        /// <summary>
        /// 更新一个字段
        /// </summary>
        public void UpdateField(int id, string strValue)
        {
            dal.UpdateField(id, strValue);
        }
		/// <summary>
		/// 更新一条数据
		/// </summary>
        public bool Update(SymeTec.Model.sys_category model)
		{
			return dal.Update(model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int id)
		{
			// Returns nothing, so callers cannot tell from this call whether a row was removed.
			dal.Delete(id);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public SymeTec.Model.sys_category GetModel(int id)
		{
			return dal.GetModel(id);
		}

        /// <summary>
        /// 班级权限
        /// </summary>
        public bool IsAccess(int role_id,int category_id)
        {
            // Asks the data layer whether role_id may reach category_id.
            return dal.IsAccess(role_id, category_id);
        }
        /// <summary>
        /// 班级权限
        /// </summary>
        public string[] GetCategoryArr(int role_id)
        {
            // Returns, as strings, the category ids the role can reach, in the form GetList
            // overloads take as arrCategory.
            return dal.GetCategoryArr(role_id);
        }

        /// <summary>
        /// 获得子类数据列表
        /// </summary>
        public DataTable GetChildList(int parent_id, int channel_id)
        {
            return dal.GetChildList(parent_id, channel_id);
        }
        /// <summary>
        /// 获取同栏目同级类别
        /// </summary>
        public DataTable GetLayerList(int channel_id, int class_layer)
        {
            return dal.GetLayerList(channel_id, class_layer);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int parent_id, int channel_id)
        {
            return dal.GetList(parent_id,channel_id);
        }
        /// <summary>
        /// 获得所有栏目
        /// </summary>
        public DataTable GetAllList()
        {
            return dal.GetAllList();
        }
        /// <summary>
        /// 获得非指定栏目数据列表
        /// </summary>
        public DataTable GetListNotInPackageOrder()
        {
            return dal.GetListNotInPackageOrder();
        }
        /// <summary>
        /// 获取父ID
        /// </summary>
        public int GetParentId(int id)
        {
            return dal.GetParentId(id);
        }
        /// <summary>
        /// 初始化标签
        /// </summary>
        public List<SymeTec.Model.learn_category_total> InitTotal(string strElementType, List<SymeTec.Model.sys_category> list, DataTable ds, int rCount)
        {
            // Builds category totals from the element type, the category list, the extra table ds
            // and rCount.
            return dal.InitTotal(strElementType,list,ds,rCount);
        }
        /// <summary>
        /// 统计条数
        /// </summary>
        public int Count(string tx, int category_id)
        {
            // Counts rows for the given tx value within category_id.
            return dal.Count(tx,category_id);
        }
		#endregion  BasicMethod
    }
}
