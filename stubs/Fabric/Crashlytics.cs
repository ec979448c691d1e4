// Stand-in for Fabric's Crashlytics (crash reporting): a fatal crash throws, a non-fatal one is
// logged.
using System;
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Crash()
        {
            throw new InvalidOperationException("Crashlytics test crash");
        }

        public static void ThrowNonFatal()
        {
            Debug.LogException(new InvalidOperationException("Crashlytics non-fatal test"));
        }
    }
}
