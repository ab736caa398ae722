// Part of the engine stand-in (Unity engine): what the stand-ins for Unity's services (IAP, Ads) answer
// on a later frame, as their real services answer asynchronously.
using System;

namespace UnityEngine
{
    /// <summary>Runs an action after Update on a later frame; dropped if Engine.Reset runs first.</summary>
    internal static class LaterFrame
    {
        internal static void Call(Action action)
        {
            int frame = Time.frameCount;
            Action hook = null;
            hook = () =>
            {
                if (Time.frameCount != frame)
                {
                    Engine.AfterUpdate -= hook;
                    if (Time.frameCount > frame)
                    {
                        action();
                    }
                }
            };
            Engine.AfterUpdate += hook;
        }
    }
}
