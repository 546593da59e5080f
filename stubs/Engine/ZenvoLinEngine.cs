// Stand-in for the native Hermes sync engine behind ZenvoLinPINVOKE (see 012_ZenvoLin/src/Generated/).
// Every bridge entry point calls ZenvoLinEngine.Call with its SWIG name, return type and arguments.
using System;

namespace ZenvoLin
{
    internal static class ZenvoLinEngine
    {
        internal static object Call(string name, Type returnType, object[] args)
        {
            throw new NotImplementedException("ZenvoLin engine entry point " + name);
        }
    }
}
