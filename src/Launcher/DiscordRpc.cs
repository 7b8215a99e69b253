/*
 * Declares Cdecl P/Invoke entry points into a native discord-rpc library, along with the managed
 * layout of the presence record passed to it. Callers initialize once, push presence updates, pump
 * callbacks periodically, and shut down at exit.
 */
using System;
using System.Runtime.InteropServices;

namespace Launcher
{
    public static class DiscordRpc
    {
        private const string DllName = "discord-rpc.dll";

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_Initialize(string applicationId, IntPtr handlers, bool autoRegister, string optionalSteamId);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_UpdatePresence(ref RichPresence presence);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_Shutdown();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_RunCallbacks();

        public struct Button
        {
            public string label;
            public string url;
        }

        /// <summary>
        /// Fields are marshaled sequentially in declaration order, so reordering or retyping them
        /// changes what the native side reads.
        /// </summary>
        public struct RichPresence
        {
            public string state;
            public string details;
            public long startTimestamp;
            public long endTimestamp;
            public string largeImageKey;
            public string largeImageText;
            public string smallImageKey;
            public string smallImageText;
            public string partyId;
            public int partySize;
            public int partyMax;
            public string matchSecret;
            public string joinSecret;
            public string spectateSecret;
            public int instance;

            /// <summary>
            /// The buttons are embedded inline as exactly two entries, so the managed array must
            /// have length two. That is why UpdatePresence allocates two slots.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Button[] buttons;
        }
    }
}
