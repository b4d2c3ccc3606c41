/*
 * Business-layer wrapper that looks up one cache entry by its item key by forwarding to a
 * data-access object built from the table prefix.
 */
using MineVo.DAL;

namespace MineVo.BLL
{
    /// <summary>
    /// 缓存表
    /// </summary>
    public partial class learn_cache
    {
        private readonly MineVo.DAL.learn_cache dal;
        public learn_cache(string prefix)
        {
            dal = new MineVo.DAL.learn_cache(prefix);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public MineVo.SModel.learn_cache GetModel(string item)
        {
            return dal.GetModel(item);
        }
    }
}
