// The start: the loader's part (the plugin binds its settings and patches) and the game's (one
// scene and one portal), then where each pet stands and looks.
using TPWolves;
using UnityEngine;

new GameObject().AddComponent<Plugin>();
Player player = new GameObject().AddComponent<Player>();
player.m_sneaking = args.Length > 0 && args[0] == "sneak";
// Wolves at x = 3 to 18: four tamed and following, one tamed and idle, one wild and following.
for (int i = 1; i <= 6; i++)
{
    GameObject wolf = new GameObject();
    wolf.transform.position = new Vector3(3 * i, 0, 0);
    wolf.AddComponent<Character>().m_tamed = i <= 5;
    wolf.AddComponent<MonsterAI>().m_follow = i == 5 ? null : player.gameObject;
}
player.TeleportTo(new Vector3(100, 0, 100), new Quaternion(0, 0.7071068f, 0, 0.7071068f), true);
while (player.IsTeleporting()) player.UpdateTeleport(0.02f);
foreach (Character pet in Plugin.Pets) System.Console.WriteLine(pet.transform.position + " looking " + pet.m_lookDir);
