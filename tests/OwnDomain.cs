using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit.Sdk;

namespace Tests
{
    /// <summary>
    /// Runs a test in an AppDomain of its own, with statics of its own: the engine and its manager (one per
    /// process, stopped for good by the add-in's Shutdown), the settings, the content tree. Each test that runs
    /// a whole Outlook session through the host, or otherwise shuts the engine down, runs there:
    /// <c>[Fact] public void Job() => OwnDomain.Run(JobSession);</c> with <c>JobSession</c> a named method of the
    /// test class, static or of a class with a parameterless constructor (a lambda's captures don't cross
    /// domains), holding all the test's work and asserts. What it throws fails the test. The domain is not
    /// unloaded: the session's late work (the engine's threads, the add-in's tasks) may still run there, and
    /// unloading a domain with live threads may hang; it ends with the runner.
    /// </summary>
    public class OwnDomain : MarshalByRefObject
    {
        public static void Run(Action body)
        {
            MethodInfo method = body.Method;
            if (method.DeclaringType.IsDefined(typeof(CompilerGeneratedAttribute), false))
                throw new ArgumentException("the body must be a named method: a lambda's captures don't cross domains");
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase = Path.GetDirectoryName(typeof(OwnDomain).Assembly.Location);
            AppDomain domain = AppDomain.CreateDomain(method.Name, null, setup);
            var runner = (OwnDomain)domain.CreateInstanceAndUnwrap(typeof(OwnDomain).Assembly.FullName, typeof(OwnDomain).FullName);
            string failure = runner.Invoke(method.DeclaringType.AssemblyQualifiedName, method.Name);
            if (failure != null)
                throw new XunitException(failure);
        }

        /// <summary>In the new domain: runs the method, and gives what it threw as text (assertions don't cross domains).</summary>
        public string Invoke(string typeName, string methodName)
        {
            Type type = Type.GetType(typeName, true);
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance, null, Type.EmptyTypes, null);
            try
            {
                method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type, true), null);
                return null;
            }
            catch (TargetInvocationException e)
            {
                return e.InnerException.ToString();
            }
        }
    }
}
