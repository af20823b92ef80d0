/*
 * Lets the player choose how long to mine and is shown on the top layer. It turns the MineInfoVO
 * passed to show into three DigMineTimeItemVO rows, one for each time type 1 to 3. Each row takes
 * the matching template interval and drop count. The mine id is read from the server record, so
 * the passed entry needs a non-null info.
 */
using teltabex.mvc;
using teltabex.display;
using teltabex.assistants.ui.layers;
using game.modules.digMine.model.vo;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using teltabex.assistants.ui.comps;

namespace game.modules.digMine.views
{
    public class DigMineTimeWindow : WWindow
    {
        public WList listTimes;

        protected override void _addToDisplay()
        {
            TopLayer.Instance.add(this);
        }

        public override void show(object param = null)
        {
            base.show(param);

            MineInfoVO info = (MineInfoVO)param;
            CMiningTempleteVO data = info.cdata;
            string tmpName = data.name;
            DigMineTimeItemVO[] vos = new DigMineTimeItemVO[] { 
                new DigMineTimeItemVO() { duration = data.intervalTime, name = tmpName, counts = data.dropNumber, id = info.info.MineId, timeType = 1, info = info }, 
                new DigMineTimeItemVO() { duration = data.intervalTime2, name = tmpName, counts = data.dropNumber2, id = info.info.MineId, timeType = 2, info = info }, 
                new DigMineTimeItemVO() { duration = data.intervalTime3, name = tmpName, counts = data.dropNumber3, id = info.info.MineId, timeType = 3, info = info } };
            listTimes.setDataSource(vos);
        }
    }
}
