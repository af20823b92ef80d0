/*
 * Scene entry component: after base start-up it attaches the FPS label and starts the config
 * module, and on quit it disposes the socket service singleton.
 */
using game.common;
using game.common.components;
using game.modules.config;
using UnityEngine;
using teltabex;

public class Game : WMain
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        this.addChild(this.getChildByName("txtFPS"));
        this.mvcCharge.fetchModule<ConfigModule>().startUp();
    }

    void OnApplicationQuit()
    {
        game.service.socket.SocketSevice.Instance.dispose();
    }

}
