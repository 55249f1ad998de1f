/*
 * Supplies a portal client assembly for the portal controller tests to load. BuildAssembly emits a
 * type that derives from FakePortalClient and implements SiIPortalInterface, each method packing
 * its arguments into an object array and calling Invoke. Invoke records calls, keeps event
 * handlers so a test can Raise them, and returns a result fitting the declared type.
 * ResolvePresentationFramework, as an assembly-resolve handler, answers the PresentationFramework
 * name with a dynamic assembly holding only the named empty types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using SiCommonPortalInterface;

namespace Evvovik.Tests.PortalController
{
    /// <summary>
    /// A portal client for 022 to load: Evvovik.PortalClient.dll holding Evvovik.PortalClient.PortalManagerHub,
    /// built at run time as a SiIPortalInterface whose members all go to FakePortalClient.Invoke. The interface
    /// names WPF's ResourceDictionary, which Mono lacks, so an empty PresentationFramework with that type is
    /// handed to the loader while the tests run (with the Window, Panel and ContentControl that the portal
    /// client's runtime data and states managers name, for 043's tests).
    /// </summary>
    public class FakePortalClient
    {
        /// <summary>
        /// Each constructor overwrites it, so it holds the latest client, including one the loader
        /// created from the emitted assembly.
        /// </summary>
        public static FakePortalClient Last;
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
        private readonly Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate>();

        public FakePortalClient()
        {
            Last = this;
        }

        /// <summary>
        /// Arguments of the latest recorded call of that method; throws if it was never called.
        /// </summary>
        public object[] ArgsOf(string method) => Calls.Last(c => c.Key == method).Value;

        /// <summary>
        /// The first argument of every recorded call of that method, in call order.
        /// </summary>
        public IEnumerable<object> FirstArgsOf(string method) => Calls.Where(c => c.Key == method).Select(c => c.Value[0]);

        /// <summary>
        /// Throws if no handler was added for that event; DynamicInvoke calls every combined
        /// handler and returns the last one's result.
        /// </summary>
        public object Raise(string eventName, params object[] args) => handlers[eventName].DynamicInvoke(args);

        public object Invoke(string method, Type returnType, object[] args)
        {
            // Event subscriptions arrive as add_ accessor calls; the handler is combined under the
            // event name and not recorded in Calls.
            if (method.StartsWith("add_"))
            {
                // On the first subscription TryGetValue leaves handler null, and Combine(null, d)
                // gives d.
                handlers.TryGetValue(method.Substring(4), out Delegate handler);
                handlers[method.Substring(4)] = Delegate.Combine(handler, (Delegate)args[0]);
                return null;
            }
            Calls.Add(new KeyValuePair<string, object[]>(method, args));
            // bool answers true, Task a completed task, Task<T> a completed task with default(T),
            // other value types their default, void and reference types null.
            if (returnType == typeof(bool)) return true;
            if (returnType == typeof(Task)) return Task.CompletedTask;
            if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = returnType.GetGenericArguments()[0];
                // FromResult is generic, so it is closed over T by reflection; the value is a new
                // default for value types and null otherwise.
                return typeof(Task).GetMethod("FromResult").MakeGenericMethod(result).Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }
            return returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
        }

        private static Assembly presentationFramework;

        public static Assembly ResolvePresentationFramework(object sender, ResolveEventArgs args)
        {
            // Null for any other name leaves that load to other resolvers or the normal failure.
            if (!args.Name.StartsWith("PresentationFramework,")) return null;
            // Built once and cached, so every request gets the same assembly and types.
            if (presentationFramework == null)
            {
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                var module = assembly.DefineDynamicModule("PresentationFramework");
                foreach (string name in new[] { "System.Windows.ResourceDictionary", "System.Windows.Window", "System.Windows.Controls.Panel", "System.Windows.Controls.ContentControl" })
                    module.DefineType(name, TypeAttributes.Public).CreateType();
                presentationFramework = assembly;
            }
            return presentationFramework;
        }

        /// <summary>The bytes of Evvovik.PortalClient.dll.</summary>
        public static byte[] BuildAssembly(string hubName)
        {
            string folder = Path.Combine(Path.GetTempPath(), "portal-emit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Save access lets the module be written to folder as a file, whose bytes are read
            // back before the folder is removed.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Evvovik.PortalClient"), AssemblyBuilderAccess.Save, folder);
            TypeBuilder hub = assembly.DefineDynamicModule("Evvovik.PortalClient", "Evvovik.PortalClient.dll")
                .DefineType(hubName, TypeAttributes.Public, typeof(FakePortalClient), new[] { typeof(SiIPortalInterface) });
            hub.DefineDefaultConstructor(MethodAttributes.Public);
            MethodInfo invoke = typeof(FakePortalClient).GetMethod(nameof(Invoke));
            foreach (MethodInfo method in typeof(SiIPortalInterface).GetMethods())
            {
                Type[] parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
                // Virtual, Final and NewSlot together with DefineMethodOverride make each method
                // the implementation of its interface method.
                MethodBuilder implementation = hub.DefineMethod(method.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot, method.ReturnType, parameters);
                ILGenerator il = implementation.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldstr, method.Name);
                // Ldtoken plus GetTypeFromHandle pushes the declared return type as a Type for
                // Invoke's second parameter.
                il.Emit(OpCodes.Ldtoken, method.ReturnType);
                il.Emit(OpCodes.Call, typeof(Type).GetMethod(nameof(Type.GetTypeFromHandle)));
                il.Emit(OpCodes.Ldc_I4, parameters.Length);
                il.Emit(OpCodes.Newarr, typeof(object));
                for (int i = 0; i < parameters.Length; i++)
                {
                    il.Emit(OpCodes.Dup);
                    il.Emit(OpCodes.Ldc_I4, i);
                    // Argument i+1, since argument 0 is this; value types are boxed to fit the
                    // object array.
                    il.Emit(OpCodes.Ldarg, (short)(i + 1));
                    if (parameters[i].IsValueType) il.Emit(OpCodes.Box, parameters[i]);
                    il.Emit(OpCodes.Stelem_Ref);
                }
                il.Emit(OpCodes.Call, invoke);
                // Invoke returns object: a void method drops it, a value type is unboxed and a
                // reference type cast to the declared type.
                if (method.ReturnType == typeof(void)) il.Emit(OpCodes.Pop);
                else il.Emit(method.ReturnType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, method.ReturnType);
                il.Emit(OpCodes.Ret);
                hub.DefineMethodOverride(implementation, method);
            }
            hub.CreateType();
            assembly.Save("Evvovik.PortalClient.dll");
            byte[] bytes = File.ReadAllBytes(Path.Combine(folder, "Evvovik.PortalClient.dll"));
            Directory.Delete(folder, true);
            return bytes;
        }
    }
}
