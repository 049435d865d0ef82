// Stand-in for the game's own classes, which can't be had here: the characters that the plugin
// finds, the player's teleport, and the animals' follow target.
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    private static readonly List<Character> all = new List<Character>();
    public bool m_tamed;
    public Vector3 m_lookDir;

    public Character() { all.Add(this); }

    public static void GetCharactersInRange(Vector3 point, float radius, List<Character> characters)
    {
        foreach (Character character in all)
        {
            Vector3 p = character.transform.position;
            float dx = p.x - point.x, dy = p.y - point.y, dz = p.z - point.z;
            if (dx * dx + dy * dy + dz * dz <= radius * radius) characters.Add(character);
        }
    }

    public bool IsTamed() => m_tamed;
    public void SetLookDir(Vector3 dir) { m_lookDir = dir; }
}

public class Player : Character
{
    public bool m_sneaking;
    private bool m_teleporting;
    private float m_teleportTimer;
    private Vector3 m_teleportTargetPos;
    private Quaternion m_teleportTargetRot;

    public bool IsSneaking() => m_sneaking;
    public bool IsTeleporting() => m_teleporting;

    public void TeleportTo(Vector3 pos, Quaternion rot, bool distantTeleport)
    {
        m_teleportTargetPos = pos;
        m_teleportTargetRot = rot;
        m_teleportTimer = 0;
        m_teleporting = true;
    }

    // Once a frame: the player stands at the target past 2 and the teleport ends past 8.
    public void UpdateTeleport(float dt)
    {
        m_teleportTimer += dt;
        if (m_teleportTimer > 2) transform.position = m_teleportTargetPos;
        if (m_teleportTimer > 8) m_teleporting = false;
    }
}

public class MonsterAI : MonoBehaviour
{
    public GameObject m_follow;
    public GameObject GetFollowTarget() => m_follow;
}
