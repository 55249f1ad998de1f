/*
 * Plugin that does its only work in Start, which sends the auto-update start notification; Init
 * and Stop do nothing and report success.
 */
using System;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.ConnectCenterUpdate
{
    public class Update : IPlugin
    {
        public bool Init(PluginContextDto ctx)
        {
            return true;
        }

        public bool Start(PluginContextDto ctx)
        {
            var connect = new RenneVexCenterNotificationController();
            // The send runs on a background task, so Start returns true before delivery, whatever
            // the outcome.
            connect.SendStartNotificationForAutoUpdate(ctx.AssemblyName, ctx.Version);
            return true;
        }

        public bool Stop(PluginContextDto ctx)
        {
            return true;
        }
    }
}
