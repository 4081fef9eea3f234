using UnityEngine;
using Xunit;

// The stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes with the example's own commands.
/// </summary>
internal static class Game
{
    public static void Load(string scene)
    {
        Scenes.Register();
        Run("load " + scene);
    }

    public static void Run(string command) => Assert.True(Program.Execute(command), command);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Vector2 At(string name) => GameObject.Find(name).transform.position;
}
