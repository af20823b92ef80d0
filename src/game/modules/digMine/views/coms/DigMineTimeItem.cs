/*
 * Shows one mining-duration option as text with its reward. A click starts mining with that
 * option's id and time type, then closes the duration-choice window.
 */
using game.modules.digMine.model;
using game.modules.digMine.model.vo;
using teltabex.assistants.ui.comps;
using teltabex.display;
using teltabex.mvc;

namespace game.modules.digMine.views.coms
{
    public class DigMineTimeItem : WListItem
    {
        public UILabel txtDesc;

        public DigMineTimeItem()
        {

        }
        protected override void _updateUI(object objParam)
        {
            base._updateUI(objParam);
            DigMineTimeItemVO cData = (DigMineTimeItemVO)objParam;
            string diff = string.Empty;
            // Durations under 60 are shown in minutes only.
            if (cData.duration < 60)
            {
                diff = "[EE8900]" + cData.duration + "分钟[-]";
            }
            else
            {
                // Larger durations are split into hours and remaining minutes. For example, 150
                // gives 2 and 30, shown as 2 hours 30 minutes.
                int _minute = cData.duration / 60;
                int _second = cData.duration % 60;
                diff = "[EE8900]" + _minute + "小时" + _second + "分钟[-]";
            }
            string text = "采矿{0}\n";
            text += "获得[00ff00]{1}[-]{2}";

            text = string.Format(text, diff, cData.name, cData.counts);

            txtDesc.text = text;
        }


        public override void onTargetClick(DisplayObject objTarget)
        {
            base.onTargetClick(objTarget);

            // The base list data holds this item's DigMineTimeItemVO.
            DigMineTimeItemVO data_ = (DigMineTimeItemVO)data;
            mvcCharge.fetchModel<DigMineModel>().request_MsgStartMineData(data_.id, data_.timeType);

            // Closes the chooser right after the request is sent, without waiting for the server
            // reply.
            this.sendCommand<teltabex.commands.CloseWindowCommand>("DigMineTimeWindow");
        }
    }

}
