// Stub of the XML-RPC client library: builds at run time a class that derives from XmlRpcClientProtocol
// and implements the given interface, each method handing its MethodInfo and arguments to Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace CookComputing.XmlRpc
{
    public static class XmlRpcProxyGen
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<Type, Type> Built = new Dictionary<Type, Type>();
        private static ModuleBuilder _module;

        public static T Create<T>()
        {
            return (T)Create(typeof(T));
        }

        public static object Create(Type itf)
        {
            Type proxyType;
            lock (Sync)
            {
                if (!Built.TryGetValue(itf, out proxyType))
                {
                    proxyType = Build(itf);
                    Built[itf] = proxyType;
                }
            }
            return Activator.CreateInstance(proxyType);
        }

        private static Type Build(Type itf)
        {
            if (!itf.IsInterface)
            {
                throw new ArgumentException(itf.FullName + " is not an interface");
            }
            if (_module == null)
            {
                AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(
                    new AssemblyName("XmlRpcProxies"), AssemblyBuilderAccess.Run);
                _module = ab.DefineDynamicModule("XmlRpcProxies");
            }
            TypeBuilder tb = _module.DefineType("XmlRpcProxy_" + itf.FullName.Replace('.', '_') + "_" + Built.Count,
                TypeAttributes.Public | TypeAttributes.Class | TypeAttributes.Sealed,
                typeof(XmlRpcClientProtocol), new[] { itf });
            tb.DefineDefaultConstructor(MethodAttributes.Public);

            MethodInfo invoke = typeof(XmlRpcClientProtocol).GetMethod("Invoke", new[] { typeof(MethodInfo), typeof(object[]) });
            MethodInfo fromHandle = typeof(MethodBase).GetMethod("GetMethodFromHandle", new[] { typeof(RuntimeMethodHandle), typeof(RuntimeTypeHandle) });

            List<Type> itfs = new List<Type> { itf };
            itfs.AddRange(itf.GetInterfaces());
            foreach (Type t in itfs)
            {
                if (t.IsAssignableFrom(typeof(XmlRpcClientProtocol)))
                {
                    continue; // IXmlRpcProxy and the like: the base class holds them
                }
                // Every method, whatever its name or attributes, becomes one synchronous Invoke
                // call; the library instead turns methods marked XmlRpcBegin and XmlRpcEnd into
                // asynchronous calls.
                foreach (MethodInfo mi in t.GetMethods())
                {
                    ParameterInfo[] ps = mi.GetParameters();
                    Type[] pTypes = Array.ConvertAll(ps, p => p.ParameterType);
                    MethodBuilder mb = tb.DefineMethod(t.Name + "." + mi.Name,
                        MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.Final |
                        MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                        mi.ReturnType, pTypes);
                    ILGenerator il = mb.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldtoken, mi);
                    il.Emit(OpCodes.Ldtoken, t);
                    il.Emit(OpCodes.Call, fromHandle);
                    il.Emit(OpCodes.Castclass, typeof(MethodInfo));
                    il.Emit(OpCodes.Ldc_I4, ps.Length);
                    il.Emit(OpCodes.Newarr, typeof(object));
                    for (int i = 0; i < ps.Length; i++)
                    {
                        il.Emit(OpCodes.Dup);
                        il.Emit(OpCodes.Ldc_I4, i);
                        il.Emit(OpCodes.Ldarg, i + 1);
                        if (pTypes[i].IsValueType)
                        {
                            il.Emit(OpCodes.Box, pTypes[i]);
                        }
                        il.Emit(OpCodes.Stelem_Ref);
                    }
                    il.Emit(OpCodes.Call, invoke);
                    if (mi.ReturnType == typeof(void))
                    {
                        il.Emit(OpCodes.Pop);
                    }
                    else if (mi.ReturnType.IsValueType)
                    {
                        il.Emit(OpCodes.Unbox_Any, mi.ReturnType);
                    }
                    else
                    {
                        il.Emit(OpCodes.Castclass, mi.ReturnType);
                    }
                    il.Emit(OpCodes.Ret);
                    tb.DefineMethodOverride(mb, mi);
                }
            }
            return tb.CreateType();
        }
    }
}
