using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;


#if WINDOWS || XBOX
using System.IO.IsolatedStorage;
#endif

namespace ThatOrangeGuy
{
    static class SaveComponent
    {
        public static Boolean HasDeviceBeenSelected = false;
        public static Texture2D BackgroundScreen;
        public static Boolean DrawOptionScreenItem = false;
        public static bool GameSaveRequested = false;
    }
}
