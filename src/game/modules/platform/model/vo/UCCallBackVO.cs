/*
 * Result of an SDK callback: a status code and a JSON payload.
 */
using LitJson;
namespace game.modules.platform.model.vo
{
    public class UCCallBackVO
    {
        public int code;
        public JsonData data;

        public UCCallBackVO()
        {
        }
    }
}
