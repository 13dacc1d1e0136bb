/*
 * Test helpers over the one static engine. The static constructor registers the scenes once, Run
 * feeds Program.Play input lines, and Find, Clones and Spawn look up or copy objects by name.
 * Every test reuses the same engine lists, so tests must not run in parallel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static Play() => Program.Register();

    public static void Begin(string scene) => Engine.Begin(scene);

    public static CharacterController Game()
    {
        Begin("TestZallelio");
        // Turned off so no random enemies join the test.
        Find<EnemySpawner>().enabled = false;
        return Find<CharacterController>();
    }

    public static void Run(string line) => Program.Play(line);

    public static T Find<T>(string name = null) =>
        Engine.objects.Where(g => name == null || g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);

    public static GameObject[] Clones(string name) => Engine.objects.Where(g => g.name == name + "(Clone)").ToArray();

    public static GameObject Spawn(string prefab, float x, float y, float angle = 0) =>
        Object.Instantiate(Engine.objects.First(g => g.name == prefab), new Vector3(x, y, 0), Quaternion.Euler(new Vector3(0, 0, angle)));

    public static float Angle(Component c) => c.transform.rotation.eulerAngles.z;
}
