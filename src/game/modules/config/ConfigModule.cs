/*
 * On startUp, runs the base startup first and then asks ConfigModel to load its initial config.
 */
using UnityEngine;

using teltabex.mvc;
using game.modules.config.models;

namespace game.modules.config
{
    public class ConfigModule:WModule
    {
        public ConfigModule() : base() {
        }

        public override void startUp()
        {
            base.startUp();

            mvcCharge.fetchModel<ConfigModel>().loadInitConfig();
        }
    }
}
