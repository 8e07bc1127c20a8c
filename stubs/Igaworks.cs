// Stand-in for the IGAWorks plug-in (IgaworksUnityAOS: analytics sessions and the cross-promotion
// ad), an ad service that is not rebuilt: each call is printed.
using System;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static Action OnPlayBtnClickListener;

        static void Print(string call) { Console.WriteLine("igaworks: " + call); }

        public static void InitPlugin() => Print("InitPlugin()");

        public static class Common
        {
            public static void startApplication() => Print("Common.startApplication()");
            public static void startSession() => Print("Common.startSession()");
            public static void endSession() => Print("Common.endSession()");
            public static void setUserId(string userId) => Print("Common.setUserId(" + userId + ")");
        }

        public static class Promotion
        {
            public static void showAD(string spaceKey) => Print("Promotion.showAD(" + spaceKey + ")");
            public static void hideAD() => Print("Promotion.hideAD()");
        }
    }
}
