using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body on fresh copies of the game, the engine stand-in and the player, in an empty data
/// folder, so the game's static state starts anew as it does when the program starts.
/// </summary>
public static class Isolated
{
    static readonly string[] fresh = { "Game", "Stubs", "Player", "Tests" };

    class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true) { }

        protected override Assembly Load(AssemblyName name)
        {
            if (Array.IndexOf(fresh, name.Name) < 0)
            {
                return null;
            }
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }
    }

    /// <summary>
    /// The body must capture nothing: it runs as the same method of the fresh Tests assembly.
    /// dataFolder, when given, is used instead of a new empty one (to start again on saved data).
    /// </summary>
    public static void Run(Action body, string dataFolder = null)
    {
        string folder = dataFolder ?? Directory.CreateTempSubdirectory("player-data-").FullName;
        Environment.SetEnvironmentVariable("PLAYER_DATA", folder);
        var context = new Context();
        try
        {
            MethodInfo method = body.Method;
            Assembly tests = context.LoadFromAssemblyName(new AssemblyName("Tests"));
            Type type = tests.GetType(method.DeclaringType.FullName, true);
            MethodInfo copy = type.GetMethod(method.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            object target = copy.IsStatic ? null : Activator.CreateInstance(type, true);
            copy.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }
}
