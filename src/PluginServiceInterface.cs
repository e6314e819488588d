/*
 * Declares the entry points of the native PluginServiceConnecter library for P/Invoke, using
 * default string marshaling. The library is looked up by name when one of these methods is first
 * called, not when the class loads.
 */
using System.Runtime.InteropServices;

namespace QuaviVex
{
    public static class PluginServiceInterface
    {
        private const string Connecter = "PluginServiceConnecter";

        [DllImport(Connecter)]
        public static extern string PSC_SendMsg(string szInfo);
        [DllImport(Connecter)]
        public static extern string PSC_SendMsg2(string szInfo);
        [DllImport(Connecter)]
        public static extern string PSC_SendMsg3(string szInfo, string szResultId);
        [DllImport(Connecter)]
        public static extern void PSC_ReleaseConnecter();
        [DllImport(Connecter)]
        public static extern void PSC_ReleaseBuff(string szBuff);
        [DllImport(Connecter)]
        public static extern void PSC_ReleaseBuff3(string szId);
    }
}
