using game.service.data;
using System.Collections.Generic;

namespace game.modules.roleModule.model.vo
{
    /// <summary>
    /// 选择灵魂窗口 请求数据
    /// </summary>
    public class RoleSelectedGhostDataVO
    {
        /// <summary>
        /// 选择灵魂回调代理
        /// </summary>
        public delegate bool RoleSelcetedBackDelegate(int petID, int index);


        public int index;

        /// <summary>
        /// 排除列表
        /// </summary>
        public List<StructMatrix> exceptList;

        /// <summary>
        /// 回调
        /// </summary>
        public RoleSelcetedBackDelegate callBack;
    }
}
