// Stand-in for ArcReactor (lightning arcs): an arc drawn between its shape transforms; nothing is drawn here.
// It starts with two (empty) shape slots, start and end, as the game's arc prefabs are set up.
using UnityEngine;

public class ArcReactor_Arc : MonoBehaviour
{
    public Transform[] shapeTransforms = new Transform[2];
}
