/*
 * Spreads config parsing over calls from EnterFrame. execute shows a loading cover and hands the
 * Hashtable to EnterFrame; each _parseTotal call pulls out one entry and passes its value to the
 * DBModel named after its key. Once the table is empty, the callback is removed, loading is hidden
 * and DBReadyCommand follows.
 */
using System.Collections.Generic;

using System.Collections;

using UnityEngine;

using teltabex.mvc;
using teltabex.assistants.manager;

using game.modules.config.models;
using game.common.commands;
using teltabex.vo;


namespace game.modules.config.commands
{
    /// <summary>
    /// 每次设置一个表的数据
    /// </summary>
    public class InitDBListCommand:WCommand
    {
        public InitDBListCommand() : base() {
        }


        public override void execute(object param)
        {
			string jsonStr = param.ToString ();
            this.sendCommand<ShowLoadingCommand>(new LoadingVO(1, 100, "InitDBListCommand", "InitDBListCommand", "cover", null));
            EnterFrame.Instance.add(_parseTotal, param);
        }

        private void _parseTotal(object objData)
        {
            Hashtable initConfig = (Hashtable)objData;
            if (initConfig.Count == 0)
            {
                this.sendCommand<ShowLoadingCommand>(null);
                EnterFrame.Instance.remove(_parseTotal);
                this.sendCommand<DBReadyCommand>(null);
                base.execute(null);
                return;
            }

            string configName = string.Empty;
            object objJSON = null;
            // Takes only the first entry, in unspecified Hashtable order; break leaves the
            // enumeration before Remove changes the table.
            foreach (DictionaryEntry item in initConfig)
            {
                configName = item.Key.ToString();
                objJSON = item.Value;
                break;
            }

            initConfig.Remove(configName);

            // Key CItem resolves to game.modules.config.models.CItemDBModel, which the cast
            // requires to be a DBModel.
            string modelName = "game.modules.config.models." + configName + "DBModel";
            DBModel dbModel = (DBModel)mvcCharge.fetchModel(modelName);
            dbModel.parse(objJSON);
        }
    }
}
