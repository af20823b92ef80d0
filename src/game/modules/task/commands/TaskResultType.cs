/*
 * Two integer codes that task code compares with the type and status fields of synced task
 * records.
 */
namespace game.modules.task.commands
{
    /// <summary>
    /// 任务同步（StructTaskInfo）中的类型与状态
    /// </summary>
    public class TaskResultType
    {
        public const int TASK_TYPE_DAILY = 1;   //TaskType：1人物任务（主线/日常），2血盟任务
        public const int TASK_STATUS_WIN = 1;   //TaskStatus：0未完成，1已完成可领奖，2已领奖
    }
}
