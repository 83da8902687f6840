using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game keeps its state in statics, as Unity scripts do, and Unity starts each play from a fresh domain.
// Each test body therefore runs in a fresh copy of the game, the stand-ins, the host and this assembly,
// loaded in its own AssemblyLoadContext: a new start, as a new process would be.
public static class Isolated
{
    public static void Run(Action body) => Invoke(body.Method, Array.Empty<object>());

    public static void Run(Action<string> body, string argument) => Invoke(body.Method, new object[] { argument });

    private static void Invoke(MethodInfo method, object[] arguments)
    {
        Fresh context = new Fresh();
        try
        {
            // The Load override below sends this assembly's dependencies in Own into the same
            // context, so the copy runs against fresh statics.
            Assembly copy = context.LoadFromAssemblyPath(method.DeclaringType.Assembly.Location);
            // The copy is loaded from the same file, so the method keeps its metadata token.
            MethodBase body = copy.ManifestModule.ResolveMethod(method.MetadataToken);
            // Test classes are instantiated here because xUnit's instance is in the other context;
            // true allows a non-public constructor.
            object target = body.IsStatic ? null : Activator.CreateInstance(body.DeclaringType, true);
            body.Invoke(target, arguments);
        }
        catch (TargetInvocationException e)
        {
            // Rethrowing the inner exception with its stack lets the runner report the failed
            // assertion itself.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            // The context is unloaded even when the body throws.
            context.Unload();
        }
    }

    private sealed class Fresh : AssemblyLoadContext
    {
        private static readonly string[] Own = { "Game", "Stubs", "Host", "Game.Tests" };

        /// <summary>
        /// Collectible, which Unload requires.
        /// </summary>
        public Fresh() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(Own, name.Name) < 0)
            {
                // Returning null leaves every other assembly, xUnit included, in the default
                // context, so assertion exceptions are the types the runner knows.
                return null;
            }
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }
}
