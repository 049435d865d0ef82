/*
 * Teleports tamed creatures with the player in Valheim through BepInEx and Harmony. Awake binds
 * the settings and applies the patches. The TeleportTo prefix fills the shared static Pets list
 * from nearby tamed characters. The UpdateTeleport postfix moves the characters in that list to
 * the teleport target. The list is rebuilt on each TeleportTo, so the postfix only ever moves the
 * creatures picked for the latest teleport.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace TPWolves
{
    internal static class PluginInfo
    {
        public const string PLUGIN_NAME = "Teleport Wolves";
        public const string PLUGIN_ID = "Melrorix.TPWolves";
        public const string PLUGIN_VERSION = "0.2.0";
    }

    [BepInPlugin(PluginInfo.PLUGIN_ID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    [BepInProcess("valheim.exe")]
    [BepInProcess("valheim_server.exe")]
    public class Plugin : BaseUnityPlugin
    {
        public static bool IsPortal = false;
        /// <summary>
        /// Static so both patch classes share it: the prefix writes it and the postfix reads it.
        /// </summary>
        public static List<Character> Pets = new List<Character>();
        public Vector3 Offset = new Vector3();

        public static ConfigEntry<int> nexusID;
        public static ConfigEntry<int> maxTeleportedAnimals;
        public static ConfigEntry<int> detectionRange;
        public static ConfigEntry<bool> sneakToTeleportAllTamed;
        public static ConfigEntry<int> sneakDetectionRange;

        void Awake()
        {
            // The prefix reads these entries through Value on each teleport, so it always uses
            // their current values.
            nexusID = Config.Bind("General", "NexusID", 217, "Nexus mod ID for updates");
            maxTeleportedAnimals = Config.Bind("General", "maxTeleportedAnimals", 4, "The number of animals that can be teleportet at once. A higher number could lead to occupation of the target portal as the player eventually gets burried under a giant pile of animals.");
            detectionRange = Config.Bind("General", "detectionRange", 20, "Animals farther away from the player than this won't be teleported.");
            sneakToTeleportAllTamed = Config.Bind("General", "sneakToTeleportAllTamed", false, "When enabled, all tamed animals will be teleportet when you sneak through the portal.");
            sneakDetectionRange = Config.Bind("General", "sneakDetectionRange", 10, "Animals farther away from the player than this won't be teleported when entering the portal while sneaking.");

            Harmony harmony = new Harmony("Melrorix.TPPets");
            // Applies every Harmony-attributed patch class in this assembly, which here means the
            // two Player patches below.
            harmony.PatchAll();
        }
    }

    [HarmonyPatch(typeof(Player))]
    [HarmonyPatch("UpdateTeleport")]
    public static class Player_PatchUpdateTeleport
    {
        /// <summary>
        /// Harmony fills the triple-underscore parameters with the Player private fields of the
        /// same names, and the postfix runs after the original UpdateTeleport.
        /// </summary>
        private static void Postfix(ref bool ___m_teleporting, ref float ___m_teleportTimer, ref Vector3 ___m_teleportTargetPos, ref Quaternion ___m_teleportTargetRot)
        {
            // Pets are placed again on every call while this holds, not only on the first.
            if (___m_teleporting && ___m_teleportTimer > 2)
            {
                foreach (Character pet in Plugin.Pets)
                {
                    // Adding a random point in the unit circle to (1, 0) puts each pet at x
                    // between 0 and 2 and z between -1 and 1, half a unit up, so several pets do
                    // not land on the same spot.
                    Vector2 offsetxy = new Vector2(1, 0) + UnityEngine.Random.insideUnitCircle;
                    Vector3 offset = new Vector3(offsetxy.x, 0.5f, offsetxy.y);
                    // Rotating forward by the target rotation makes pets face the same way as the
                    // player on arrival.
                    Vector3 lookDir = ___m_teleportTargetRot * Vector3.forward;
                    pet.transform.position = ___m_teleportTargetPos + offset;
                    pet.transform.rotation = ___m_teleportTargetRot;
                    pet.SetLookDir(lookDir);
                }
            }
        }
    }

    [HarmonyPatch(typeof(Player))]
    [HarmonyPatch("TeleportTo")]
    public static class Player_PatchGetPets
    {
        public static void Prefix(Player __instance)
        {
            // Clearing drops pets from an earlier teleport so they are not dragged along again.
            Plugin.Pets.Clear();
            List<Character> characters = new List<Character>();
            Character.GetCharactersInRange(__instance.transform.position, __instance.IsSneaking() ? Plugin.sneakDetectionRange.Value : Plugin.detectionRange.Value, characters);
            int n = 0;
            foreach (Character character in characters)
            {
                if (character.IsTamed())
                {
                    MonsterAI monsterAI = character.GetComponent<MonsterAI>();

                    // A tamed character qualifies if sneak-all is on and the player sneaks, or if
                    // its MonsterAI follows this player. Characters without a MonsterAI fail the
                    // second test.
                    bool shouldBeTeleported = (
                        (Plugin.sneakToTeleportAllTamed.Value && __instance.IsSneaking()) ||
                        (monsterAI && monsterAI.GetFollowTarget() && monsterAI.GetFollowTarget().Equals(__instance.gameObject))
                    );

                    // Because of short-circuiting, n counts only qualifying characters. For
                    // example, with a limit of 4 and 6 qualifying, the first 4 are added and n
                    // ends at 6.
                    if (shouldBeTeleported && ++n <= Plugin.maxTeleportedAnimals.Value)
                    {
                        Plugin.Pets.Add(character);
                    }
                }
            }
            Debug.Log("Teleported " + Plugin.Pets.Count + " out of " + n + " animals.");
        }
    }
}
