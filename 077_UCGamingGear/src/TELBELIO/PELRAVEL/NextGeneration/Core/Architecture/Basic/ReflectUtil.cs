/*
 * Reads the name of a method on the current call stack, along with its declaring type's name and
 * namespace.
 */
using System.Diagnostics;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public static class ReflectUtil
    {
        public static string[] GetMethodName(int skipFrames = 1, bool hasNameSpace = true, bool hasClassName = true)
        {
            // skipFrames 0 is this method, 1 is its caller, and so on.
            var method = new StackFrame(skipFrames, true).GetMethod();
            // Slot 0 holds the method name, slot 1 the class name and slot 2 the namespace; parts
            // that are not requested, or a frame with no method, leave slots null.
            var name = new string[3];

            if (method == null)
            {
                return name;
            }
            name[0] = method.Name;
            if (hasClassName)
            {
                name[1] = method.DeclaringType.Name;
            }
            if (hasNameSpace)
            {
                name[2] = method.DeclaringType.Namespace;
            }

            return name;
        }
    }
}
