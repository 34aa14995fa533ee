/*
 * Holds the team heroes and their levels, serialized to JSON and sent with a new Chaos Gate
 * record.
 */
using UnityEngine;
[System.Serializable]

public class FormationChaoGate
{
    public int[] heroesBattle = new int[3];
    public int[] levelHeroesBattle = new int[3];
    public FormationChaoGate(int[] heroesBattle, int[] levelHeroesBattle)
    {
        this.heroesBattle = heroesBattle;
        this.levelHeroesBattle = levelHeroesBattle;
    }
}
