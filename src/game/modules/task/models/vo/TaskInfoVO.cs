/*
 * Plain data holders: TaskInfoVO pairs a server task record with its config row, and Day7RewardVO
 * groups an equipment config, a quality, a task config and a count.
 */
using game.modules.config.models.dbvo;
using game.service.data;


namespace game.modules.task.models.vo
{
    /// <summary>
    /// 领取任务奖励界面 7日签到
    /// </summary>
    public class Day7RewardVO 
    {
         public CEquipmentVO cvo;
          public int qulity;
          public CTaskSubVO data;
          public int count;
           

    }
    public class TaskInfoVO
    {
        public StructTaskInfo TaskData;
        public CTaskSubVO CData;
    }
}
