// Stand-in of Boo.Lang's runtime and of two engine namespaces, written for this project.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, string right) => left + right;

        public static object Coerce(object value, Type toType) => Convert.ChangeType(value, toType);
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
